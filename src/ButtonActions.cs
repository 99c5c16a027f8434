/*
 * Receives values from menu UI controls and forwards each one to the matching savedValues setter,
 * turning text into numbers where the setter takes one. Most handlers pass the value unchanged,
 * but the message-sending toggle is inverted into a silent flag. loadScene also guards entry to
 * the Giveaway scene. It refuses with a notice until setup is done and all pending image and sound
 * loads have finished.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonActions : MonoBehaviour {
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// A checked toggle means messages are sent, so it is stored as silent = false.
    /// </summary>
    public void updateMessageSending(bool val)
    {
        savedValues.setSilent(!val);
    }

    public void updateVerbatim(bool val) {
        savedValues.setVerbatim(val);
    }

    public void updateJoinSFXstopSpin(bool val) {
        savedValues.setJoinSFXstopSpin(val);
    }

    public void updateJoinSFXstopWin(bool val) {
        savedValues.setJoinSFXstopWin(val);
    }

    public void updateSpinSFXstopWin(bool val) {
        savedValues.setSpinSFXstopWin(val);
    }

    public void updateLoopMenu(bool val) {
        savedValues.setLoopMenu(val);
    }

    public void updateLoopJoin(bool val) {
        savedValues.setLoopJoin(val);
    }

    public void updateLoopSpin(bool val) {
        savedValues.setLoopSpin(val);
    }

    public void updateLoopWin(bool val) {
        savedValues.setLoopWin(val);
    }

    /// <summary>
    /// The alarm text is later split by MenuAudio into comma-separated hour:minute pairs.
    /// </summary>
    public void updateTwit(string val) {
        savedValues.setTwit(val);
    }

    public void updateAlarms(string val) {
        savedValues.setAlarms(val);
    }

    public void updatePrevWinners(string val) {
        savedValues.setPrevWinners(val);
    }

    public void updateAllowPrevWinners(bool val) {
        savedValues.setAllowPrevWinners(val);
    }

    public void updateKickRepeat(bool val) {
        savedValues.setKickRepeat(val);
    }

    /// <summary>
    /// Any scene other than Giveaway loads without checks. For Giveaway the setup check runs first
    /// and then the loading counters, and each failure shows its own text through the NotifyText
    /// found in the scene and returns.
    /// </summary>
    public void loadScene(string level)
    {
        if (level.Equals("Giveaway"))
        {
            if (!savedValues.SETUP)
            {
                FindObjectOfType<NotifyText>().updateText("Not initialized, setup twitch username and pin first!");
                return;
            }
        }

        if (level.Equals("Giveaway")) {
            // Both counters must be zero, so a single outstanding image or sound keeps the
            // giveaway blocked.
            if (savedValues.LOADING_IMAGES > 0 || savedValues.LOADING_SOUNDS > 0)  {
                FindObjectOfType<NotifyText>().updateText("Not initialized, please wait for files to load!");
                return;
            }
        }        
        SceneManager.LoadScene(level);
    }

    public void updateUsername(string val)
    {
        savedValues.setUsername(val);
    }

    public void updatePrize(string val)
    {
        savedValues.setPrize(val);
    }

    public void updateBGMenu(string val) {
        savedValues.setBGMenu(val);
    }

    public void updateKey(string val) {
        savedValues.setKey(val);
    }

    public void updateAuth(string val) {
        savedValues.setOauth(val);
    }

    /// <summary>
    /// float.Parse uses the current culture and throws FormatException on empty or non-numeric
    /// text, so the setter is not reached for such input.
    /// </summary>
    public void updateTimer(string val) {
        savedValues.setTimer(float.Parse(val));
    }

    /// <summary>
    /// Parsed like the timer. The value later seeds the countdown before the winner is broadcast,
    /// which is decremented by frame time.
    /// </summary>
    public void updateWinDelay(string val) {
        savedValues.setWinDelay(float.Parse(val));
    }

    public void updateJoinColor(string val) {
        savedValues.setJoinColor(val);
    }

    public void updateJoinImg(string val) {
        savedValues.setJoinImage(val);
    }

    public void updateJoinSfx(string val) {
        savedValues.setJoinSFX(val);
    }

    public void updateSpinColor(string val) {
        savedValues.setSpinColor(val);
    }

    public void updateSpinImg(string val) {
        savedValues.setSpinImage(val);
    }

    public void updateSpinSfx(string val) {
        savedValues.setSpinSFX(val);
    }

    public void updateWinColor(string val) {
        savedValues.setWinColor(val);
    }

    public void updateWinImg(string val) {
        savedValues.setWinImage(val);
    }

    public void updateWinSfx(string val) {
        savedValues.setWinSFX(val);
    }

    /// <summary>
    /// int.Parse rejects decimals as well as non-numeric text, so 12.5 throws rather than rounding.
    /// </summary>
    public void updateFontSpacing(string val) {
        savedValues.setFontSpacing(int.Parse(val));
    }

    public void updateFontSize(string val) {
        savedValues.setFontSize(int.Parse(val));
    }

    /// <summary>
    /// Velocity and acceleration feed the wheel's starting speed and its per-frame slowdown in the
    /// giveaway.
    /// </summary>
    public void updateVelocty(string val) {
        savedValues.setVelocity(float.Parse(val));
    }

    public void updateAcceleration(string val) {
        savedValues.setAcceleration(float.Parse(val));
    }

    public void updateWheelSFX(string val) {
        savedValues.setWheelSFX(val);
    }

    public void updateMenuSFX(string val) {
        savedValues.setMenuSFX(val);
    }

    public void updateJoinMsg(string val) {
        savedValues.setJoinMsg(val);
    }

    public void updateSpinMsg(string val) {
        savedValues.setSpinMsg(val);
    }

    public void updateWinMsg(string val) {
        savedValues.setWinMsg(val);
    }

    public void updateJoinDisplay(string val) {
        savedValues.setJoinDisplay(val);
    }

    public void updateWinDisplayTop(string val) {
        savedValues.setWinDisplayTop(val);
    }

    public void updateWinDisplayBottom(string val) {
        savedValues.setWinDisplayBottom(val);
    }

    public void updateJoinDisplayColor(string val) {
        savedValues.setJoinDisplayColor(val);
    }

    public void updateWinDisplayColorTop(string val) {
        savedValues.setWinDisplayColorTop(val);
    }

    public void updateWinDisplayColorBottom(string val) {
        savedValues.setWinDisplayColorBottom(val);
    }

    public void updateTextColorJoin(string val) {
        savedValues.setTextColorJoin(val);
    }

    public void updateTextColorSpin(string val) {
        savedValues.setTextColorSpin(val);
    }

    public void updateTextColorWin(string val) {
        savedValues.setTextColorWin(val);
    }

    /// <summary>
    /// Clears every PlayerPrefs key, not only those this menu writes. This method does not touch
    /// values already held in savedValues.
    /// </summary>
    public void destroyPrefs() {
        PlayerPrefs.DeleteAll();
    }



}
