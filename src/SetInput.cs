/*
 * Fills an InputField on the same GameObject with one saved setting, picked by inputType, when the
 * scene starts. savedValues.init is called first, and then a switch copies the matching value,
 * turning numbers into text with ToString. Nothing in this class writes edits back, so the field
 * only starts out showing the saved value.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetInput : MonoBehaviour {

    /// <summary>
    /// Each value selects one saved setting. Unity stores a serialized enum as its index, so
    /// inserting a value in the middle shifts what objects already set in the inspector point to;
    /// add new values at the end.
    /// </summary>
    public enum InputType
    {
        PRIZE, PHRASE, USERNAME, WINDELAY, JOINTIME, JOIN_COLOR, JOIN_IMG, JOIN_SFX,
        SPIN_COLOR, SPIN_IMG, SPIN_SFX, WIN_COLOR, WIN_IMG, WIN_SFX, WHEEL_SFX, 
        FONTSPACING, FONTSIZE, VELOCITY, ACCELERATION,
        JOIN_MSG, SPIN_MSG, WIN_MSG, 
        JOIN_DISPLAY, WIN_DISPLAY_TOP, WIN_DISPLAY_BOTTOM, JOIN_DISPLAY_COLOR, 
        WIN_DISPLAY_TOP_COLOR, WIN_DISPLAY_BOTTOM_COLOR, 
        ENTRY_TEXT_COLOR_JOIN, ENTRY_TEXT_COLOR_SPIN, ENTRY_TEXT_COLOR_WIN,
        TWITMSG, PREV_WINNERS,
        BG_MENU, SFX_MENU, ALARMS
    }
    
    /// <summary>
    /// Set in the inspector for each input field this script sits on.
    /// </summary>
    public InputType inputType;    

	// Use this for initialization
	void Start () {
        // Called before any saved value is read, since every case below reads from savedValues.
        savedValues.init();
        // Needs an InputField on the same GameObject, or each case below has nothing to write to.
        InputField inputText = gameObject.GetComponent<InputField>();

        switch (inputType)
        {
            case InputType.PRIZE:
                inputText.text = savedValues.PRIZE;
                break;
            case InputType.PHRASE:
                // PHRASE shows the value stored as KEY, the same value SendTweet puts into the
                // tweet text.
                inputText.text = savedValues.KEY;
                break;
            case InputType.BG_MENU:
                inputText.text = savedValues.BG_MENU;
                break;
            case InputType.USERNAME:
                inputText.text = savedValues.USERNAME;
                break;
            case InputType.JOINTIME:
                // The setting is named JOINTIMER, not JOINTIME, and it goes through ToString like
                // the other numeric settings.
                inputText.text = savedValues.JOINTIMER.ToString();
                break;
            case InputType.WINDELAY:
                inputText.text = savedValues.WINDELAY.ToString();
                break;
            case InputType.JOIN_COLOR:
                inputText.text = savedValues.BG_COLOR_JOIN;
                break;
            case InputType.JOIN_IMG:
                inputText.text = savedValues.BG_IMAGE_JOIN;
                break;
            case InputType.JOIN_SFX:
                inputText.text = savedValues.SFX_JOIN;
                break;
            case InputType.SPIN_COLOR:
                inputText.text = savedValues.BG_COLOR_SPIN;
                break;
            case InputType.SPIN_IMG:
                inputText.text = savedValues.BG_IMAGE_SPIN;
                break;
            case InputType.SPIN_SFX:
                inputText.text = savedValues.SFX_SPIN;
                break;
            case InputType.WIN_COLOR:
                inputText.text = savedValues.BG_COLOR_WIN;
                break;
            case InputType.ALARMS:
                inputText.text = savedValues.ALARMS;
                break;
            case InputType.WIN_IMG:
                inputText.text = savedValues.BG_IMAGE_WIN;
                break;
            case InputType.WIN_SFX:
                inputText.text = savedValues.SFX_WIN;
                break;

            case InputType.SFX_MENU:
                inputText.text = savedValues.SFX_MENU;
                break;
            case InputType.WHEEL_SFX:
                // WHEEL_SFX reads SFX_WHEEL; the enum name and the setting name are in a different
                // order.
                inputText.text = savedValues.SFX_WHEEL;
                break;
            case InputType.FONTSIZE:
                inputText.text = savedValues.FONTSIZE.ToString();
                break;
            case InputType.FONTSPACING:
                // FONTSPACING shows ENTRY_SPACING.
                inputText.text = savedValues.ENTRY_SPACING.ToString();
                break;
            case InputType.VELOCITY:
                inputText.text = savedValues.VELOCITY.ToString();
                break;
            case InputType.ACCELERATION:
                inputText.text = savedValues.ACCELERATION.ToString();
                break;

            case InputType.JOIN_MSG:
                inputText.text = savedValues.JOIN_MSG;
                break;
            case InputType.SPIN_MSG:
                inputText.text = savedValues.SPIN_MSG;
                break;
            case InputType.WIN_MSG:
                inputText.text = savedValues.WIN_MSG;
                break;

            case InputType.JOIN_DISPLAY:
                inputText.text = savedValues.JOIN_DISPLAY;
                break;
            case InputType.WIN_DISPLAY_TOP:
                inputText.text = savedValues.WIN_DISPLAY_TOP;
                break;
            case InputType.WIN_DISPLAY_BOTTOM:
                inputText.text = savedValues.WIN_DISPLAY_BOTTOM;
                break;
            case InputType.JOIN_DISPLAY_COLOR:
                inputText.text = savedValues.JOIN_DISPLAY_COLOR;
                break;
            case InputType.WIN_DISPLAY_BOTTOM_COLOR:
                inputText.text = savedValues.WIN_DISPLAY_BOTTOM_COLOR;
                break;
            case InputType.WIN_DISPLAY_TOP_COLOR:
                inputText.text = savedValues.WIN_DISPLAY_TOP_COLOR;
                break;
            case InputType.ENTRY_TEXT_COLOR_JOIN:
                inputText.text = savedValues.ENTRY_TEXT_COLOR_JOIN;
                break;
            case InputType.ENTRY_TEXT_COLOR_SPIN:
                inputText.text = savedValues.ENTRY_TEXT_COLOR_SPIN;
                break;
            case InputType.ENTRY_TEXT_COLOR_WIN:
                inputText.text = savedValues.ENTRY_TEXT_COLOR_WIN;
                break;
            case InputType.TWITMSG:
                inputText.text = savedValues.TWITMSG;
                break;
            case InputType.PREV_WINNERS:
                inputText.text = savedValues.PREV_WINNERS;
                break;
            // Each of the 36 enum values has a case, so only an integer cast outside the enum gets
            // here and leaves the field unchanged.
            default:
                break;
        }

	}

}
