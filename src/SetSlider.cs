/*
 * Links a UI Slider to one saved volume or hype setting. Start loads the saved value into the
 * slider. After that, Update writes the slider's value back through the matching savedValues
 * setter about every 0.1 s, whether or not it has changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetSlider : MonoBehaviour {

    public enum SliderType
    {
        JOIN, SPIN, WIN, WHEEL, HYPE, HYPE_WHEEL, VOLUME_MENU
    }
    
    public SliderType sliderType;
    Slider sl;
    /// <summary>
    /// Seconds until the next write-back; set back to 0.1 each time it runs out.
    /// </summary>
    float updateTimer = 0.1f;

    // Use this for initialization
    void Start () {
        sl = gameObject.GetComponent<Slider>();
        // sl is fetched before this, but the saved values are only read after init.
        savedValues.init();
        switch (sliderType)
        {
            case SliderType.JOIN:
                sl.value = savedValues.VOLUME_JOIN;
                break;
            case SliderType.SPIN:
                sl.value = savedValues.VOLUME_SPIN;
                break;
            case SliderType.WIN:
                sl.value = savedValues.VOLUME_WIN;
                break;
            case SliderType.WHEEL:
                // The WHEEL slider reads VOLUME_TICK, and updateVolumeWheel writes it back through
                // setVolumeWheel.
                sl.value = savedValues.VOLUME_TICK;
                break;
            case SliderType.VOLUME_MENU:
                sl.value = savedValues.VOLUME_MENU;
                break;
            case SliderType.HYPE:
                sl.value = savedValues.HYPE;
                break;
            case SliderType.HYPE_WHEEL:
                sl.value = savedValues.HYPE_WHEEL;
                break;
            default:
                break;
        }
    
    }

    void Update()
    {
        updateTimer -= Time.deltaTime;
        // Limits writes to about one per 0.1 s; at 60 fps that is roughly one every 6 frames.
        // Resetting to 0.1 rather than adding 0.1 lets the interval run slightly longer than 0.1
        // s.
        if (updateTimer <= 0)
        {
            updateTimer = 0.1f;
            switch (sliderType)
            {
                case SliderType.JOIN:
                    updateVolumeJoin();
                    break;
                case SliderType.SPIN:
                    updateVolumeSpin();
                    break;
                case SliderType.WIN:
                    updateVolumeWin();
                    break;
                case SliderType.WHEEL:
                    updateVolumeWheel();
                    break;
                case SliderType.HYPE:
                    updateHype();
                    break;
                case SliderType.HYPE_WHEEL:
                    updateHypeWheel();
                    break;
                case SliderType.VOLUME_MENU:
                    updateMenu();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Each of these public methods passes the slider's current value to one savedValues setter.
    /// Update picks one of them based on sliderType.
    /// </summary>
    public void updateMenu()
    {
        savedValues.setVolumeMenu(sl.value);
    }

    public void updateHype()
    {
        savedValues.setHype(sl.value);
    }
    /// <summary>
    /// Hype on the wheel, the factor ScreenShake.shake uses when wheel is true.
    /// </summary>
    public void updateHypeWheel()
    {
        savedValues.setHypeWheel(sl.value);
    }
    public void updateVolumeJoin()
    {
        savedValues.setVolumeJoin(sl.value);
    }
    public void updateVolumeSpin()
    {
        savedValues.setVolumeSpin(sl.value);
    }
    public void updateVolumeWin()
    {
        savedValues.setVolumeWin(sl.value);
    }
    public void updateVolumeWheel()
    {
        savedValues.setVolumeWheel(sl.value);
    }

}
