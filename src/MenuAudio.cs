/*
 * Plays the menu sound clip as an alarm at listed clock times. Start loads the clip over WWW and
 * keeps it in static fields, so later menu scenes reuse it unless the configured path changes.
 * buildTime turns the alarm text into hour and minute entries. Update then checks the clock every
 * 0.1 seconds and plays the clip once per matching minute.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuAudio : MonoBehaviour {
    private static AudioClip sfx_menu;
    private static bool MenuInit = false;
    public AudioSource player;
    private string alarms = string.Empty;
    private float delay = 0.2f;
    private List<MTIME> alarmList;
    private Dictionary<string, bool> alarmTriggers;

    void Start() {
        savedValues.init();
        alarms = savedValues.ALARMS;
        // sfx_menu_url holds the last loaded path, so a changed path drops the old clip and
        // forces a reload.
        if (!sfx_menu_url.Equals(savedValues.SFX_MENU))  {
            MenuInit = false;
            sfx_menu = null;
        }
        if (!MenuInit)   {// only run this until a download has finished
            sfx_menu_url = savedValues.SFX_MENU;
            if (validUrl(savedValues.SFX_MENU))  {
                WWW sfx = new WWW (savedValues.SFX_MENU);
                StartCoroutine (UpdateSFX (sfx));
            }
        } else {
            if(sfx_menu != null)   {
                player.clip = sfx_menu;
            }
        }
        buildTime();
    }

    void buildTime() {
        alarmList = new List<MTIME>();
        alarmTriggers = new Dictionary<string, bool>();
        // Input such as 9:30,14:05 yields two entries keyed by their original text. Pieces without
        // a colon are skipped, int.Parse throws on non-numeric hours or minutes, and duplicate
        // times share one trigger.
        string[] times = alarms.Split(',');
        foreach (string s in times) {
            string[] parts = s.Split(':');
            if (parts.Length > 1) {
                MTIME t = new MTIME(s, int.Parse(parts[0]), int.Parse(parts[1]));
                alarmTriggers[s] = true;
                alarmList.Add(t);
            }
        }
    }

    void playAudio() {
        player.loop = savedValues.LOOP_MENU;
        player.volume = savedValues.VOLUME_MENU;
        player.Play();
    }

    // Update is called once per frame
    void Update () {
        // Nothing plays until the clip has downloaded; after that the first check waits 0.2
        // seconds.
        if (alarmList == null || alarmTriggers == null || sfx_menu == null) {            
            return;
        }

        if (delay > 0) {
            delay -= Time.deltaTime;
            return;
        }
        delay = 0.1f;


        int hour = System.DateTime.Now.Hour;
        int min = System.DateTime.Now.Minute;
        foreach (MTIME t in alarmList) {
            if (t.hour == hour && t.min == min) {
                // A trigger fires once and is re-armed only when the clock leaves that minute, so
                // the alarm does not repeat within it.
                if (alarmTriggers[t.hash]) {
                    playAudio();
                    alarmTriggers[t.hash] = false;
                }
            } else {
                alarmTriggers[t.hash] = true;
            }
        }
    }

    IEnumerator UpdateSFX (WWW sfx) {
        // Polls the download every 0.1 seconds. Once it is done, the static clip and MenuInit let
        // later Start calls skip the download.
        while (!sfx.isDone){
            yield return new WaitForSeconds (0.1f);
        }
        sfx_menu = sfx.GetAudioClip(false, false);
        sfx.Dispose();
        player.clip = sfx_menu;
        MenuInit = true;
    }

    private static string sfx_menu_url = string.Empty;
    /// <summary>
    /// Accepts only text containing a file, http or https scheme. Anything else starts no download,
    /// which leaves the clip null so Update stays idle.
    /// </summary>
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

    private class MTIME {
        public string hash;
        public int hour;
        public int min;

        public MTIME(string h, int hr, int m)  {
            hash = h;
            hour = hr;
            min = m;
        }
    }
}
