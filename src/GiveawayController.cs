/*
 * Runs one giveaway round as a state machine driven from Update. A join phase counts down while
 * queued names animate in, a spin phase scrolls a wheel of shuffled names until it settles on one,
 * and a win phase reveals texts and broadcasts the winner. A MonitorChat runs on a background
 * thread started in Awake, and the controller calls it to start and end collection and to announce
 * the winner. Escape, Enter on the win screen, quitting and destruction all stop that thread
 * through killThread.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GiveawayController : MonoBehaviour {
    private MonitorChat chatbot;
    private Thread childThread;

    public BackgroundController bg;
    public GameObject joinPrefab;
    public GameObject entryPrefab;
    public RectTransform canvas;
    public Text timerText;
    public Text winTopText;
    public Text winBottomText;

    /// <summary>
    /// WAIT is only the initial value. startGiveaway moves to JOIN, and managePreGiveaway,
    /// manageGiveAwaySpin and manageWinning each act only in their own state.
    /// </summary>
    private enum BOTSTATE { WAIT, JOIN, SPIN, WIN }
    private BOTSTATE state = BOTSTATE.WAIT;

    public Queue<string> joinQueue;

    private struct Entry {
        public RectTransform rect;
        public TextSetter text;
        public Entry (RectTransform re, TextSetter tx) {
            rect = re;
            text = tx;
        }
    }

    /// <summary>
    /// Counts down after the win before the winner is broadcast.
    /// </summary>
    public float giveawayDelay;
    private float joinTimeRemaining = 1.0f;
    private float startCooldown = 0;

    private List<Entry> entries;
    private List<string> validEntries;

    /// <summary>
    /// Defaults only: Awake overwrites maxVelocity and acceleration from savedValues, and
    /// velocityRange adds a random 0 to 150 on top of the start speed.
    /// </summary>
    private float maxVelocity = 3000;
    private float velocityRange = 150;
    private float acceleration = 0.7f;
    private float velocity = 0;
    private float winTextDelay = 0;

    public float joinTimerLength = 1;
    /// <summary>
    /// Total height of the wheel, entry count times spacing. An entry that scrolls past the top is
    /// moved down by this much to loop.
    /// </summary>
    private float bottomDistance;

    public AudioSource audioPlayer;
    public AudioSource joinPlayer;
    public AudioSource spinPlayer;

    private RectTransform winner;
    /// <summary>
    /// Index of the entry last inside the center window, so the tick sound plays on each newly
    /// centered entry rather than every frame.
    /// </summary>
    private int lastWin;

    private bool killedThread = false;
    private float tremble;
    private float wheelTickDelay = 0;
    
    // Use this for initialization
    void Awake() {
        // Everything below depends on loaded settings; without setup Awake stops before any audio,
        // thread or round starts.
        savedValues.init();

        if (!savedValues.SETUP)
        {
            Debug.Log("NOT SETUP WHY ARE YOU EVEN HERE");
            return;
        }

        if (savedValues.AUDIO_JOIN != null) {
            joinPlayer.clip = savedValues.AUDIO_JOIN;
            joinPlayer.volume = savedValues.VOLUME_JOIN;
            joinPlayer.loop = savedValues.LOOP_JOIN;
            joinPlayer.Play();
        }

        Color c = new Color();
        ColorUtility.TryParseHtmlString(savedValues.JOIN_DISPLAY_COLOR, out c);
        timerText.color = c;

        c = new Color();
        ColorUtility.TryParseHtmlString(savedValues.WIN_DISPLAY_TOP_COLOR, out c);
        winTopText.color = c;
        winTopText.gameObject.SetActive(false);
        c = new Color();
        ColorUtility.TryParseHtmlString(savedValues.WIN_DISPLAY_BOTTOM_COLOR, out c);
        winBottomText.color = c;
        winBottomText.gameObject.SetActive(false);

        joinTimerLength = savedValues.JOINTIMER;
        maxVelocity = savedValues.VELOCITY;
        acceleration = savedValues.ACCELERATION;

        chatbot = new MonitorChat();
        chatbot.parent = this;
        childThread = new Thread(chatbot.Run);
        childThread.IsBackground = true;
        childThread.Start();

        Thread.Sleep(10);

        startGiveaway();
    }

    /// <summary>
    /// Waits for the end of frame so ReadPixels captures the fully rendered screen, stores it in
    /// savedValues.SCREENSHOT for the next scene, then stops the bot before leaving.
    /// </summary>
    IEnumerator screenshot() {
        yield return new WaitForEndOfFrame();
        savedValues.SCREENSHOT = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        savedValues.SCREENSHOT.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        savedValues.SCREENSHOT.Apply();
        killThread();
        SceneManager.LoadScene("TweetWinner");
    }

    void LateUpdate() {
        if (Input.GetKeyDown(KeyCode.Return))  {
            if (state == BOTSTATE.WIN && winTextDelay <= 0)  {
                StartCoroutine(screenshot());
            }
        }
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape))  {
            killThread();
            SceneManager.LoadScene("Start");
        }

        managePreGiveaway();
        manageGiveAwaySpin();
        manageWinning();
    }

    private void manageWinning() {
        if (state != BOTSTATE.WIN)  {
            return;
        }
        // Two timers run at once. After 2 seconds the top and bottom texts appear, filled with {0}
        // key, {1} prize, {2} last winner and {3} join time left.
        if (winTextDelay > 0)   {
            winTextDelay -= Time.deltaTime;
            if (winTextDelay <= 0) {
                winTopText.text = string.Format(savedValues.WIN_DISPLAY_TOP, savedValues.KEY, savedValues.PRIZE, savedValues.LASTWINNER, savedValues.CUR_JOINTIMER);
                winBottomText.text = string.Format(savedValues.WIN_DISPLAY_BOTTOM, savedValues.KEY, savedValues.PRIZE, savedValues.LASTWINNER, savedValues.CUR_JOINTIMER);
                winTopText.gameObject.SetActive(true);
                winBottomText.gameObject.SetActive(true);
            }
        }

        // The winner is announced in the frame giveawayDelay crosses zero. On a following frame
        // the else branch stops the bot, and killedThread keeps that to once.
        if (giveawayDelay > 0)  {
            giveawayDelay -= Time.deltaTime;
            if (giveawayDelay <= 0) {
                chatbot.broadcastWinner(winner.gameObject.GetComponent<TextSetter>().text);
            }
        } else if (!killedThread)  {
            killThread();
            killedThread = true;
        }

        foreach (Entry e in entries) {
            RectTransform rect = e.rect;
            tremble += Time.deltaTime;

            if (rect == winner) {

            } else {
                // Losers sway sideways up to 10 units, with the phase offset by height, and shrink
                // toward zero scale by 60% of frame time per step. The winner stays still.
                rect.anchoredPosition = new Vector2(Mathf.Sin(tremble + rect.anchoredPosition.y) * 10, rect.anchoredPosition.y);
                rect.localScale = Vector3.Lerp(rect.localScale, Vector3.zero, Time.deltaTime * 0.6f);
            }
        }
    }

    void manageGiveAwaySpin() {
        if (state != BOTSTATE.SPIN) {
            return;
        }

        // Every entry moves up by the same delta; at 3000 units/s and 0.016 s per frame that is 48
        // units.
        Vector2 delta = new Vector2(0, velocity * Time.deltaTime);
        int winNumber = 0;
        winner = entries[0].rect;

        wheelTickDelay -= Time.deltaTime;
        // An entry counts as centered when it is within a third of the spacing of zero; with
        // spacing 60 that is between -20 and 20.
        int buffer = savedValues.ENTRY_SPACING / 3;
        string winName = string.Empty;
        TextSetter win = entries[0].text;

        for (int i = 0; i < entries.Count; i++) {
            Entry e = entries[i];
            RectTransform rect = e.rect;
            rect.anchoredPosition += delta;

            // Wrapping by the full wheel height keeps the column continuous, which is why
            // fillEntries guarantees enough names to cover the screen.
            if (rect.anchoredPosition.y > Screen.height / 2 + 60) {
                rect.anchoredPosition -= new Vector2(0, bottomDistance);
            }

            if (rect.anchoredPosition.y < buffer && rect.anchoredPosition.y > -buffer) {
                if (lastWin != i) {
                    if (wheelTickDelay <= 0) {
                        if (savedValues.AUDIO_WHEEL != null) {
                            audioPlayer.PlayOneShot(savedValues.AUDIO_WHEEL, savedValues.VOLUME_TICK);
                        }
                        wheelTickDelay = 0.1f;
                        ScreenShake.shake(0.3f, 3, 0.2f, true);
                    }
                }
                
                lastWin = i;
                win = e.text;
                winName = e.text.text;
                winner = rect;
                e.text.changeFontSize((int)(savedValues.FONTSIZE * 1.5f));
                winNumber++;
            } else {
                e.text.changeFontSize(savedValues.FONTSIZE);
            }
        }

        
        // Lerp toward zero multiplies speed by 1 - acceleration × deltaTime each frame, so 0.7 ×
        // 0.016 leaves about 98.9%. At 10 or below the speed stays fixed, and the wheel creeps
        // until exactly one entry is in the center window.
        if (velocity > 10) {
            velocity = Mathf.Lerp(velocity, 0, acceleration * Time.deltaTime);
        } else {
            if (winNumber == 1) {
                velocity = 0;
                giveawayDelay = savedValues.WINDELAY;
                // The single centered entry is snapped to the exact center. Its name becomes the
                // last winner and, unless it is the nobody filler, is appended to the comma list
                // of previous winners.
                winner.anchoredPosition = Vector2.zero;
                savedValues.setLastWinner(winName);
                if (!winName.Equals("nobody")) {
                    savedValues.setPrevWinners(savedValues.PREV_WINNERS + "," + winName);
                }

                state = BOTSTATE.WIN;
                winTextDelay = 2.0f;
                ScreenShake.shake(2f, 20, 1f, false);

                Color c = new Color();
                ColorUtility.TryParseHtmlString(savedValues.ENTRY_TEXT_COLOR_WIN, out c);
                win.setColor(c);

                if (savedValues.JOIN_SFX_STOP_WIN) {
                    joinPlayer.Stop();
                }

                if (savedValues.SPIN_SFX_STOP_WIN) {
                    spinPlayer.Stop();
                }

                if (savedValues.AUDIO_WIN != null) {
                    audioPlayer.clip = savedValues.AUDIO_WIN;
                    audioPlayer.volume = savedValues.VOLUME_WIN;
                    audioPlayer.loop = savedValues.LOOP_WIN;

                    audioPlayer.Play();
                }

                bg.loadWin();
            }
        }
    }

    /// <summary>
    /// Entries are stacked downward from half a screen below zero, ENTRY_SPACING apart and all in
    /// the spin text color, so the wheel scrolls up into view.
    /// </summary>
    void createWheel() {
        entries = new List<Entry>();
        Color c = new Color();
        ColorUtility.TryParseHtmlString(savedValues.ENTRY_TEXT_COLOR_SPIN, out c);
        for (int i = 0; i < validEntries.Count; i++) {
            GameObject entry = Instantiate(entryPrefab);
            RectTransform entryRect = entry.GetComponent<RectTransform>();

            entryRect.SetParent(canvas);
            entryRect.anchoredPosition = new Vector2(0, -Screen.height / 2 - i * savedValues.ENTRY_SPACING);

            TextSetter entryText = entry.GetComponent<TextSetter>();
            entryText.setText(validEntries[i]);
            entryText.changeFontSize(savedValues.FONTSIZE);
            entryText.setColor(c);
            
            entries.Add(new Entry(entryRect, entryText));
        }

        bottomDistance = validEntries.Count * savedValues.ENTRY_SPACING;
    }
    
    public void startGiveaway() {
        if (startCooldown <= 0) {
            startCooldown = 2f;
            // A repeat call within 2 seconds is ignored. Otherwise speed, join timer and a fresh
            // queue are reset, and the bot is told to start collecting.
            velocity = maxVelocity + UnityEngine.Random.Range(0, velocityRange);
            joinTimeRemaining = joinTimerLength;
            state = BOTSTATE.JOIN;

            joinQueue = new Queue<string>();
            chatbot.giveawayStart();
        }
    }

    private void managePreGiveaway() {
        if (startCooldown > 0) {
            startCooldown -= Time.deltaTime;
        }

        if (state == BOTSTATE.JOIN)  {
            timerText.gameObject.SetActive(true);
            timerText.text = string.Format(savedValues.JOIN_DISPLAY, savedValues.KEY, savedValues.PRIZE, savedValues.LASTWINNER, savedValues.CUR_JOINTIMER);

            if (joinQueue != null)  {
                // At most one queued name is animated per frame, so a burst of joins is shown over
                // several frames.
                if (joinQueue.Count > 0) {
                    joinGiveaway(joinQueue.Dequeue());
                }
            }

            joinTimeRemaining -= Time.deltaTime;
            if (joinTimeRemaining <= 0) {
                joinTimeRemaining = 0;
                state = BOTSTATE.SPIN;

                if (savedValues.JOIN_SFX_STOP_SPIN) {
                    joinPlayer.Stop();
                }

                if (savedValues.AUDIO_SPIN != null) {
                    spinPlayer.clip = savedValues.AUDIO_SPIN;
                    spinPlayer.volume = savedValues.VOLUME_SPIN;
                    spinPlayer.loop = savedValues.LOOP_SPIN;

                    spinPlayer.Play();
                }

                bg.loadSpin();

                // The bot returns the collected names. An empty result gets the single entry
                // nobody, so the wheel and winner logic always have one entry.
                validEntries = chatbot.giveawayEnd();
                if (validEntries.Count == 0) {
                    validEntries.Add("nobody");
                }
                Shuffle(validEntries);
                fillEntries();

                createWheel();
            }
            savedValues.CUR_JOINTIMER = joinTimeRemaining;
        } else {
            timerText.gameObject.SetActive(false);
        }
    }

    private void fillEntries() {
        if (validEntries.Count == 0) {
            return;
        }

        // Doubles the list until it has at least screen height / spacing + 2 names; with 1080 and
        // 60 that is 20, so 3 names grow 3, 6, 12, 24.
        int required = (Screen.height / savedValues.ENTRY_SPACING) + 2;
        while (validEntries.Count < required) {
            for (int i = 0, max = validEntries.Count; i < max; i++) {
                validEntries.Add(validEntries[i]);
            }
        }
    }

    private void OnApplicationQuit() {
        killThread();
    }

    private void OnDestroy() {
        killThread();
    }

    private void killThread() {
        if(childThread != null) {
            if (childThread.IsAlive) {
                Debug.Log("Ending bot!");
                chatbot.running = false;
                chatbot.exit();
                
                Thread.Sleep(10);

                // The bot is first asked to stop by flag and exit(), then Abort and a join of at
                // most 500 ms follow. IsAlive makes later calls do nothing once the thread has
                // ended.
                childThread.Abort();
                childThread.Join(500);
            }
        }
    }

    public void joinGiveaway(string name) {
        Debug.Log("Starting animation for " + name);

        GameObject joinee = Instantiate(joinPrefab);
        RectTransform joinRect = joinee.GetComponent<RectTransform>();
        joinRect.SetParent(canvas);
        joinRect.anchoredPosition = Vector2.zero;
        TextSetter joinText = joinee.GetComponent<TextSetter>();
        joinText.setText(name);

        Color c = new Color();
        ColorUtility.TryParseHtmlString(savedValues.ENTRY_TEXT_COLOR_JOIN, out c);
        joinText.setColor(c);
        joinText.changeFontSize(savedValues.FONTSIZE);
    }

    /// <summary>
    /// Fisher–Yates shuffle: the int Range excludes its maximum, so each position swaps with itself
    /// or a later one.
    /// </summary>
    public void Shuffle(List<string> list) {
        for (int i = 0; i < list.Count; i++) {
            Swap(list, i, UnityEngine.Random.Range(i, list.Count));
        }
    }

    public void Swap(List<string> list, int i, int j) {
        var temp = list[i];
        list[i] = list[j];
        list[j] = temp;
    }
}
