using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a message to the user in the Text on the same object of the Start screen.
/// </summary>
public class NotifyText : MonoBehaviour {

    public void updateText(string message) {
        GetComponent<Text>().text = message;
    }
}
