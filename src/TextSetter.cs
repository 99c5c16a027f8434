using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Applies one string, font size or colour to every Text in texts together.
/// </summary>
public class TextSetter : MonoBehaviour {

    public Text[] texts;
    public string text;

	// Use this for initialization
	void Start () {
	    
	}
    public void setText(string text)
    {
        // Keeps the last string so other code can read it from here.
        this.text = text;
        foreach(Text t in texts)
        {
            t.text = text;
        }
    }
    public void changeFontSize(int size)
    {
        foreach(Text t in texts)
        {
            t.fontSize = size;
        }
    }
    public void setColor(Color col)
    {
        for(int i = 0; i < texts.Length; i++)
        {
            texts[i].color = col;
            
        }
    }
    

    // Update is called once per frame
    void Update () {
	}
}
