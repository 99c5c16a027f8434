using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu background. The downloaded texture is static, so later scene loads reuse it without
/// fetching again.
/// </summary>
public class MenuImage : MonoBehaviour
{
    private Image img;
    private static Texture2D bgText;
    public static bool MenuInit = false;
    
    private static string bg_menu = string.Empty;

    // Use this for initialization
    void Start () {
        img = GetComponent<Image> ();
        // Kept transparent until a texture exists, so a blank white Image never shows.
        img.color = Color.clear;
        savedValues.init();
        // A changed background path clears MenuInit and the old texture, and forces a new download.
        if (!bg_menu.Equals(savedValues.BG_MENU)) {
            MenuInit = false;
            bgText = null;
        }

        if (!MenuInit)  {// only run this until a download has finished
            bg_menu = savedValues.BG_MENU;
            if (validUrl(savedValues.BG_MENU)) {
                WWW www = new WWW (savedValues.BG_MENU);
                StartCoroutine (UpdateTEX (www));
            }
        }
        else {
            setImage();
        }
    }

    public void setImage() {
        if (bgText != null) {
            img.color = Color.white;
            img.sprite = Sprite.Create(bgText, new Rect(0, 0, bgText.width, bgText.height), new Vector2(0.5f, 0.5f));
        } else {
            img.color = Color.clear;
        }
    }

    IEnumerator UpdateTEX (WWW www) {
        while (!www.isDone) {
            yield return new WaitForSeconds (0.1f);
        }
        // 1×1 placeholder. LoadImageIntoTexture resizes it to the image. A failed download leaves no
        // texture.
        if (string.IsNullOrEmpty(www.error)) {
            bgText = new Texture2D(1, 1);
            www.LoadImageIntoTexture(bgText);
        }
        www.Dispose();
        MenuInit = true;
        setImage();
    }

    private static bool validUrl (string url) {
        if (url != null) {
            if (url.Length > 2) {
                if (url.Contains("file:///") || url.Contains("http://") || url.Contains("https://")) {
                    return true;
                }
            }
        }
        return false;
    }

    void Update() {

    }
}
