/*
 * Shakes a UI RectTransform for a set time by driving its anchored position, z rotation and scale
 * from sines and cosines of the time left, then snaps it back to rest. The static shake call
 * writes into the one instance stored by Start, so Start must run before shake is called.
 * Intensity and scale are multiplied by the saved HYPE or HYPE_WHEEL factor.
 */
using UnityEngine;

public class ScreenShake : MonoBehaviour {

    RectTransform rt;
    float duration = 0;
    /// <summary>
    /// Each Start overwrites this, so with several in a scene shake drives only the last one
    /// started.
    /// </summary>
    static ScreenShake instance;
    float intensity = 10f;
    float speed = 25;
    float rotSpeed = 10;
    float offset = 3f;
    float scaleIntensity = 1f;

    // Use this for initialization
    void Start () {
        instance = this;
        rt = gameObject.GetComponent<RectTransform>();
    }

    void Update()
    {
        if (duration > 0)
        {
            duration -= Time.deltaTime;
            // Offset falls at a random rate, so the cosine on Y drifts out of step with the sine
            // on X.
            offset -= Time.deltaTime * Random.Range(0.7f, 1.2f);
            rt.anchoredPosition = new Vector2(Mathf.Sin(duration * speed) * intensity, Mathf.Cos(offset * speed) * intensity);
            rt.localEulerAngles = new Vector3(0, 0, Mathf.Sin(duration * rotSpeed) * intensity);
            // Scale stays between 1 and 1 + scaleIntensity; with 0.2 it ranges 1.0 to 1.2.
            rt.localScale = Vector3.one + Vector3.one*Mathf.Abs(Mathf.Sin(duration * rotSpeed)) * scaleIntensity;
            
            // Runs on the frame duration crosses zero, undoing the last frame's offsets.
            if (duration <= 0)
            {
                rt.localScale = Vector3.one;
                rt.anchoredPosition = Vector2.zero;
                rt.localEulerAngles = Vector3.zero;
            }
        }


    }

    public static void shake(float duration, float intensity, float scaleIntensity, bool wheel = false)
    {
        instance.duration = duration;
        // Starts offset 0.3 to 1.5 above duration so X and Y begin out of phase.
        instance.offset = duration + Random.Range(0.3f, 1.5f);

        if (wheel)
        {
            instance.intensity = intensity * savedValues.HYPE_WHEEL;
            instance.scaleIntensity = scaleIntensity * savedValues.HYPE_WHEEL;
        }
        else
        {
            instance.intensity = intensity * savedValues.HYPE;
            instance.scaleIntensity = scaleIntensity * savedValues.HYPE;
        }
    }

}
