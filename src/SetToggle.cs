/*
 * Sets a UI Toggle on the same GameObject from one saved boolean, picked by toggleType, once at
 * Start after savedValues.init. Setting isOn raises the Toggle's onValueChanged, so any listener
 * on it runs once at startup. Nothing in this class writes changes back.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetToggle : MonoBehaviour {

    

    public enum ToggleType
    {
        /// <summary>
        /// All 11 values have a case below.
        /// </summary>
        MUTE_MESSAGES, JOIN_SFX_STOP_SPIN, JOIN_SFX_STOP_WIN, SPIN_SFX_STOP_WIN,
        LOOP_SPIN, LOOP_WIN, LOOP_JOIN,
        ALLOW_PREV_WINNERS, KICK_REPEATERS, VERBATIM, LOOP_MENU
    }

    public ToggleType toggleType;

    // Use this for initialization
    void Start () {
        savedValues.init();
        Toggle inputToggle = gameObject.GetComponent<Toggle>();

        switch (toggleType)
        {
            case ToggleType.MUTE_MESSAGES:
                // Inverted: the toggle is on when SILENT is false, so on means messages are not
                // silent.
                inputToggle.isOn = !savedValues.SILENT;
                break;
            case ToggleType.JOIN_SFX_STOP_SPIN:
                inputToggle.isOn = savedValues.JOIN_SFX_STOP_SPIN;
                break;
            case ToggleType.JOIN_SFX_STOP_WIN:
                inputToggle.isOn = savedValues.JOIN_SFX_STOP_WIN;
                break;
            case ToggleType.SPIN_SFX_STOP_WIN:
                inputToggle.isOn = savedValues.SPIN_SFX_STOP_WIN;
                break;
            case ToggleType.LOOP_MENU:
                inputToggle.isOn = savedValues.LOOP_MENU;
                break;
            case ToggleType.LOOP_SPIN:
                inputToggle.isOn = savedValues.LOOP_SPIN;
                break;
            case ToggleType.LOOP_WIN:
                inputToggle.isOn = savedValues.LOOP_WIN;
                break;
            case ToggleType.LOOP_JOIN:
                inputToggle.isOn = savedValues.LOOP_JOIN;
                break;
            case ToggleType.ALLOW_PREV_WINNERS:
                inputToggle.isOn = savedValues.ALLOW_PREV_WINNERS;
                break;
            case ToggleType.KICK_REPEATERS:
                inputToggle.isOn = savedValues.KICK_REPEATERS;
                break;
            case ToggleType.VERBATIM:
                inputToggle.isOn = savedValues.VERBATIM;
                break;
            default:
                break;
        }

	}
}
