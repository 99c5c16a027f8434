/*
 * Paints a UI Image with the background for each giveaway stage (join, spin or win), reading that
 * stage's hex color and optional texture from savedValues. Start applies the join look, and
 * GiveawayController switches stages by calling the other loaders.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundController : MonoBehaviour {

    public Image bg;

	// Use this for initialization
	void Start () {
        loadJoin();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void loadJoin() {
        Color c = new Color();
        ColorUtility.TryParseHtmlString(savedValues.BG_COLOR_JOIN, out c);
        bg.color = c;

        // Without a stored texture the plain new Sprite is assigned, so only the parsed color
        // shows. A stored texture becomes a full-size sprite pivoted at its center.
        Sprite s = new Sprite();
        if (savedValues.BG_TEX_JOIN != null)
            s = Sprite.Create(savedValues.BG_TEX_JOIN, new Rect(0, 0, savedValues.BG_TEX_JOIN.width, savedValues.BG_TEX_JOIN.height), new Vector2(0.5f, 0.5f));
        bg.sprite = s;
    }

    public void loadSpin() {
        Color c = new Color();
        ColorUtility.TryParseHtmlString(savedValues.BG_COLOR_SPIN, out c);
        bg.color = c;
        Sprite s = new Sprite();
        if (savedValues.BG_TEX_SPIN != null)
            s = Sprite.Create(savedValues.BG_TEX_SPIN, new Rect(0, 0, savedValues.BG_TEX_SPIN.width, savedValues.BG_TEX_SPIN.height), new Vector2(0.5f, 0.5f));
        bg.sprite = s;


    }

    public void loadWin() {      
        Color c = new Color();
        ColorUtility.TryParseHtmlString(savedValues.BG_COLOR_WIN, out c);
        bg.color = c;
        Sprite s = new Sprite();
        if (savedValues.BG_TEX_WIN != null)
        s = Sprite.Create(savedValues.BG_TEX_WIN, new Rect(0, 0, savedValues.BG_TEX_WIN.width, savedValues.BG_TEX_WIN.height), new Vector2(0.5f, 0.5f));
        bg.sprite = s;
    }
}
