/*
 * Holds the giveaway's settings in static fields, loads them from PlayerPrefs once through init,
 * and writes changes back through setters. Start runs init, rebuilds the set of earlier winners
 * and resets the countdown. When updateImages or updateSFX is raised, Start also launches
 * coroutines that fetch background images and sound clips. Each fetch raises LOADING_IMAGES or
 * LOADING_SOUNDS before it begins and lowers it when its coroutine ends, so zero means nothing of
 * that kind is pending. The image and sound setters raise those flags, so new paths take effect on
 * the next Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// All state is static, so values outlive scene loads and are shared by every instance; the
/// instance only supplies Start and the coroutines, which need a MonoBehaviour.
/// </summary>
public class savedValues : MonoBehaviour {
	//Timer on Join for entries to join, does NOT include match and will be stopped after Join
	public static float		JOINTIMER;
	//The Access Token for your Twitch Chat Bot Account(NOT STREAM CHANNEL)
	public static string 	OAUTH;
	//The Username for your Twitch Chat Bot Account(NOT STREAM CHANNEL)
	public static string 	USERNAME = string.Empty;
	//Do not send messages to chat
	public static bool		SILENT = true;
	//The Keystroke to enter raffle, can only be letters and numbers
	public static string	KEY;
	//Prize String
	public static string	PRIZE;
	//Does this holder have registered fields yet
	public static bool		SETUP;
	//keeps previous winners in a comma separated list so they can't win again
	public static string	PREV_WINNERS = string.Empty;
	//allow previous winners 
	public static bool		ALLOW_PREV_WINNERS = true;
	//announce previous winners if they try to enter
	public static bool		KICK_REPEATERS = true;

	//The Color of the background of the JOINING screen
	//Format Example: White would be "#FFFFFFFF" in RRGGBBAA
	public static string 	BG_COLOR_JOIN = "#36293DFF";
	//The Color of the background of the SPINNING screen
	//Format Example: White would be "#FFFFFFFF" in RRGGBBAA
	public static string 	BG_COLOR_SPIN = "#36293DFF";
	//The Color of the background of the WIN screen
	//Format Example: White would be "#FFFFFFFF" in RRGGBBAA
	public static string 	BG_COLOR_WIN  = "#FFFFFFFF";

	/// <summary>
	/// Text colors for the join caption, the two win captions and the entry names in each phase, in
	/// the same RRGGBBAA form as the backgrounds; their setters accept any value two characters or
	/// longer.
	/// </summary>
	public static string 	JOIN_DISPLAY_COLOR		= "#FFFFFFFF";
	public static string 	WIN_DISPLAY_TOP_COLOR	= "#FFFFFFFF";
	public static string 	WIN_DISPLAY_BOTTOM_COLOR= "#FFFFFFFF";
	public static string 	ENTRY_TEXT_COLOR_JOIN	= "#FFFFFFFF";
	public static string 	ENTRY_TEXT_COLOR_SPIN	= "#FFFFFFFF";
	public static string 	ENTRY_TEXT_COLOR_WIN	= "#FFFFFFFF";

	//Global twit messages
	public static string 	TWITMSG					= string.Empty;
	//Menu sound alarm times, comma separated HH:MM
	public static string 	ALARMS 					= string.Empty;

	//Reload the background images on next Start
	public static bool		updateImages 			= true;

	/// <summary>
	/// Default image sources, used until init finds a saved imageJoin, imageSpin or imageWin key;
	/// Start fetches each one only if it passes validUrl.
	/// </summary>
	public static string 	BG_IMAGE_JOIN	= "file:///C://UnityProjects/TwitchGiveaway/Windows/BG1.png";
	public static string 	BG_IMAGE_SPIN	= "file:///C://UnityProjects/TwitchGiveaway/Windows/BG2.png";
	public static string 	BG_IMAGE_WIN	= "file:///C://UnityProjects/TwitchGiveaway/Windows/BG3.png";
	/// <summary>
	/// Saved and loaded like the other paths, but Start never fetches it.
	/// </summary>
	public static string	BG_MENU         = string.Empty;

	//Joining phase sfx
	public static string 	SFX_JOIN    = string.Empty;
	//Spining phase sfx
	public static string 	SFX_SPIN    = string.Empty;
	//Winning phase sfx
	public static string 	SFX_WIN     = string.Empty;
	//Wheel spin phase sfx
	public static string 	SFX_WHEEL   = string.Empty;
	/// <summary>
	/// Saved and loaded like the phase sounds, but Start loads no clip for it and its setter raises
	/// no reload flag.
	/// </summary>
	public static string 	SFX_MENU    = string.Empty;

	//Font size of the name entries when spinning
	public static int    	FONTSIZE   	     = 60;
	//The spacing of each entry
	public static int    	ENTRY_SPACING    = 70;

	//The maximum speed for the entries scrolling
	public static float		VELOCITY		 = 3000f;
	//How fast it accelerates to reach max velocity
	public static float		ACCELERATION	 = 0.7f;
	//Current timer that subtracts until it hits 0.0
	public static float 	CUR_JOINTIMER;
	//Set the volume of the sfx when joining
	public static float		VOLUME_JOIN 	 = 1f;
	//Set the volume of the sfx when spinning
	public static float		VOLUME_SPIN 	 = 1f;
	//Set the volume of the sfx when won
	public static float		VOLUME_WIN  	 = 1f;
	//Set the volume of the sfx during wheelspin
	public static float		VOLUME_TICK 	 = 1f;
	//Set the volume of the sfx of the menu
	public static float		VOLUME_MENU  	 = 1f;
	//How fast the names spin
	public static float		HYPE             = 1f;
	//How fast the wheel spins on last part
	public static float		HYPE_WHEEL       = 1f;
	//Last saved Winner from the last raffle
	public static string 	LASTWINNER 		 = string.Empty;
	//Delay before the winner screen is shown
	public static float		WINDELAY;

	//Update sfx
	public static bool		updateSFX 			= true;
	//Stop JOIN sfx when spin is hit
	public static bool		JOIN_SFX_STOP_SPIN	= true;
	//Stop JOIN sfx when win is hit
	public static bool		JOIN_SFX_STOP_WIN	= true;
	//Stop SPIN sfx when win is hit
	public static bool		SPIN_SFX_STOP_WIN	= true;
	//Loop sfx track
	public static bool		LOOP_SPIN			= false;
	//Loop sfx track
	public static bool		LOOP_WIN			= false;
	//Loop join menu track after it ends
	public static bool		LOOP_JOIN			= false;
	public static bool		LOOP_MENU			= true;
	
	//Option to not parse the entries from their unity layout,
	//it will instead be adapted to streamer style
	public static bool		VERBATIM    		= true;
	
	//Texture Cache
	public static Texture2D BG_TEX_JOIN = null;
	/// <summary>
	/// Replaced by new texture objects each time Start handles updateImages, so code holding an
	/// older reference keeps the old texture.
	/// </summary>
	public static Texture2D BG_TEX_SPIN = null;
	public static Texture2D BG_TEX_WIN  = null;
	public static Texture2D SCREENSHOT  = null;
	
	//Audio Cache reset
	public static AudioClip AUDIO_JOIN  = null;
	/// <summary>
	/// Each clip stays null until its coroutine finishes, and stays null for good when its path
	/// fails validUrl.
	/// </summary>
	public static AudioClip AUDIO_SPIN  = null;
	public static AudioClip AUDIO_WIN   = null;
	public static AudioClip AUDIO_WHEEL = null;

	/// <summary>
	/// The win captions default to empty and get no fallback in init, while the message and join
	/// templates below do.
	/// </summary>
	public static string	WIN_DISPLAY_TOP    = string.Empty;
	public static string	WIN_DISPLAY_BOTTOM = string.Empty;
	/// <summary>
	/// Null until init runs; init then fills each one from PlayerPrefs or stores a default template
	/// through its setter.
	/// </summary>
	public static string	JOIN_MSG;
	public static string	SPIN_MSG;
	public static string	WIN_MSG;
	public static string	JOIN_DISPLAY;
	//winner dict
	public static Dictionary<string, bool> PREV_WINNERS_DICT;

	//Number of images and sounds still loading
	public static int		LOADING_IMAGES;
	public static int		LOADING_SOUNDS;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start (){
		// init must run first so ALLOW_PREV_WINNERS and PREV_WINNERS hold their saved values
		// before the set is built; its guard makes later calls return at once.
		init ();

		//at start read all winners
		PREV_WINNERS_DICT = new Dictionary<string, bool>();
		// When earlier winners are allowed, the dictionary stays empty. Otherwise each
		// comma-separated name becomes a key, and the ContainsKey check matters because
		// Dictionary.Add throws on a duplicate: "ann,bob,ann" gives the two keys ann and bob.
		// Names are not trimmed, so "ann, bob" stores " bob" with its leading space.
		if(!ALLOW_PREV_WINNERS){
			foreach(string s in PREV_WINNERS.Split(',')){
				if(!PREV_WINNERS_DICT.ContainsKey(s))
					PREV_WINNERS_DICT.Add(s, true);
			}
		}

		// The countdown restarts from the saved length every time this component starts.
		CUR_JOINTIMER = JOINTIMER;

		// Fresh 1x1 white textures exist before any fetch begins, so the screens have something to
		// draw while downloads run; Apply pushes the single pixel to the GPU.
		if (updateImages) {
			BG_TEX_JOIN 	= new Texture2D(1, 1);
			BG_TEX_JOIN.SetPixel(0,0,Color.white); 
			BG_TEX_JOIN.Apply();
			BG_TEX_JOIN.name= "bg_tex_join";
			
			BG_TEX_SPIN 	= new Texture2D(1, 1);
			BG_TEX_SPIN.SetPixel(0,0,Color.white); 
			BG_TEX_SPIN.Apply();
			BG_TEX_SPIN.name= "bg_tex_spin";
			
			BG_TEX_WIN  	= new Texture2D(1, 1);
			BG_TEX_WIN.SetPixel(0,0,Color.white); 
			BG_TEX_WIN.Apply();
			BG_TEX_WIN.name = "bg_tex_win";
			
			// The count restarts at zero here and rises once per fetch started. With three valid
			// paths it reaches 3, then falls back to 0 as each coroutine ends.
			LOADING_IMAGES = 0;
			WWW img;
			
			// A path that fails validUrl keeps the white placeholder and adds nothing to the
			// count.
			if(validUrl(BG_IMAGE_JOIN)){
				img = new WWW (BG_IMAGE_JOIN);
				LOADING_IMAGES++;
				StartCoroutine(UpdateTEX_JOIN(img));
			}
			if(validUrl(BG_IMAGE_SPIN)){
				img = new WWW (BG_IMAGE_SPIN);
				LOADING_IMAGES++;
				StartCoroutine(UpdateTEX_SPIN(img));
			}
			if(validUrl(BG_IMAGE_WIN)){
				img = new WWW (BG_IMAGE_WIN);
				LOADING_IMAGES++;
				StartCoroutine(UpdateTEX_WIN(img));
			}
			// The flag is cleared when the fetches start, not when they end, so a second Start
			// during loading launches no new set.
			updateImages = false;
		}
		
		if (updateSFX) {
			// Old clips are dropped first, so a clip whose path was cleared or fails validUrl
			// stays null instead of keeping the previous sound.
			AUDIO_JOIN = null;
			AUDIO_SPIN = null;
			AUDIO_WHEEL= null;
			AUDIO_WIN  = null;
			// Counted like the images: with valid join and win paths only, LOADING_SOUNDS goes 0,
			// 1, 2 and back to 0 as each coroutine ends.
			LOADING_SOUNDS = 0;
			WWW sfx; 
			
			if(validUrl(SFX_JOIN)){
				sfx = new WWW (SFX_JOIN);
				LOADING_SOUNDS++;
				StartCoroutine(UpdateSFX_JOIN(sfx));
			}
			if(validUrl(SFX_SPIN)){
				sfx = new WWW (SFX_SPIN);
				LOADING_SOUNDS++;
				StartCoroutine(UpdateSFX_SPIN(sfx));
			}
			if(validUrl(SFX_WIN)){
				sfx = new WWW (SFX_WIN);
				LOADING_SOUNDS++;
				StartCoroutine(UpdateSFX_WIN(sfx));
			}
			if(validUrl(SFX_WHEEL)){
				sfx = new WWW (SFX_WHEEL);
				LOADING_SOUNDS++;
				StartCoroutine(UpdateSFX_WHEEL(sfx));
			}
			updateSFX = false;
		}
	}
	
	/// <summary>
	/// Determine if the input is a valid image or sound address, not pretty
	/// </summary>
	/// <returns><c>true</c>, if url is valid, <c>false</c> otherwise.</returns>
	/// <param name="url">URL.</param>
	static bool validUrl(string url){
		if (url != null && url.Length > 2) {
			if(url.Contains("file:///")||url.Contains("http://")||url.Contains("https://"))
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Polls every 0.1 seconds until the request is done. GetAudioClip(false, false) asks for a 2D
	/// clip that is fully loaded rather than streamed. The counter drops once the request is done,
	/// whether or not it produced a usable clip.
	/// </summary>
	private IEnumerator UpdateSFX_JOIN(WWW sfx){
		while(!sfx.isDone)
			yield return new WaitForSeconds(0.1f);
		AUDIO_JOIN = sfx.GetAudioClip (false, false);
		LOADING_SOUNDS--;
	}
	/// <summary>
	/// Same wait and count as UpdateSFX_JOIN, filling AUDIO_SPIN.
	/// </summary>
	private IEnumerator UpdateSFX_SPIN(WWW sfx){
		while(!sfx.isDone)
			yield return new WaitForSeconds(0.1f);
		AUDIO_SPIN = sfx.GetAudioClip (false, false);
		LOADING_SOUNDS--;
	}
	/// <summary>
	/// Same wait and count as UpdateSFX_JOIN, filling AUDIO_WIN.
	/// </summary>
	private IEnumerator UpdateSFX_WIN(WWW sfx){
		while(!sfx.isDone)
			yield return new WaitForSeconds(0.1f);
		AUDIO_WIN  = sfx.GetAudioClip (false, false);
		LOADING_SOUNDS--;
	}
	/// <summary>
	/// Same wait and count as UpdateSFX_JOIN, filling AUDIO_WHEEL.
	/// </summary>
	private IEnumerator UpdateSFX_WHEEL(WWW sfx){
		while(!sfx.isDone)
			yield return new WaitForSeconds(0.1f);
		AUDIO_WHEEL= sfx.GetAudioClip (false, false);
		LOADING_SOUNDS--;
	}
	/// <summary>
	/// LoadImageIntoTexture replaces the placeholder's pixels and size in place, so anything
	/// already holding BG_TEX_JOIN shows the image without being reassigned.
	/// </summary>
	private IEnumerator UpdateTEX_JOIN(WWW img){
		while(!img.isDone)
			yield return new WaitForSeconds(0.1f);
		img.LoadImageIntoTexture (BG_TEX_JOIN);
		LOADING_IMAGES--;
	}
	/// <summary>
	/// Same as UpdateTEX_JOIN for BG_TEX_SPIN.
	/// </summary>
	private IEnumerator UpdateTEX_SPIN(WWW img){
		while(!img.isDone)
			yield return new WaitForSeconds(0.1f);
		img.LoadImageIntoTexture (BG_TEX_SPIN);
		LOADING_IMAGES--;
	}
	/// <summary>
	/// Same as UpdateTEX_JOIN for BG_TEX_WIN.
	/// </summary>
	private IEnumerator UpdateTEX_WIN(WWW img){
		while(!img.isDone)
			yield return new WaitForSeconds(0.1f);
		img.LoadImageIntoTexture (BG_TEX_WIN);
		LOADING_IMAGES--;
	}
	
	//Reset global values from unity scripts
	static bool initialized = false;
	/// <summary>
	/// Reads each stored key into its field. For the timer, delay, key, prize and message
	/// templates, a missing key is filled by the matching setter, which also saves the default, so
	/// the key exists on the next run. Other missing keys leave the field at its declared default.
	/// </summary>
	public static void init(){

		if (initialized) {
			return;
		}
		
		// setTimer(60f) passes its lower bound of 1, so a first run both sets and stores 60
		// seconds.
		if(PlayerPrefs.HasKey("timer")){
			JOINTIMER = PlayerPrefs.GetFloat("timer");
		}else{
			setTimer(60f);
		}
		
		if(PlayerPrefs.HasKey("windelay")){
			WINDELAY = PlayerPrefs.GetFloat("windelay");
		}else{
			setWinDelay(30f);
		}
		
		// SETUP turns true only when both the name and the auth keys exist. Each is stored by its
		// own setter, so after saving only one of them SETUP stays false.
		if(PlayerPrefs.HasKey("name")&&PlayerPrefs.HasKey("auth")){
			SETUP    = true;
			USERNAME = PlayerPrefs.GetString("name");
			OAUTH    = PlayerPrefs.GetString("auth");
		}
		if(PlayerPrefs.HasKey("key")){
			KEY = PlayerPrefs.GetString("key");
		}else{
			setKey("HYPE");
		}
		
		if(PlayerPrefs.HasKey("prize")){
			PRIZE = PlayerPrefs.GetString("prize");
		}else{
			setPrize(string.Empty);
		}
		
		// These three checks are independent despite sharing lines; each loads its key on its own.
		if (PlayerPrefs.HasKey ("imageJoin")) {
			BG_IMAGE_JOIN  = PlayerPrefs.GetString("imageJoin");
		} if (PlayerPrefs.HasKey ("ALARMS")) {
			ALARMS  = PlayerPrefs.GetString("ALARMS");
		} if (PlayerPrefs.HasKey ("BG_MENU")) {
			BG_MENU  = PlayerPrefs.GetString("BG_MENU");
		}
		
		if (PlayerPrefs.HasKey ("colorJoin")) {
			BG_COLOR_JOIN  = PlayerPrefs.GetString("colorJoin");
		}
		
		if (PlayerPrefs.HasKey ("sfxJoin")) {
			SFX_JOIN  = PlayerPrefs.GetString("sfxJoin");
		}
		
		if (PlayerPrefs.HasKey ("imageSpin")) {
			BG_IMAGE_SPIN  = PlayerPrefs.GetString("imageSpin");
		}
		
		if (PlayerPrefs.HasKey ("colorSpin")) {
			BG_COLOR_SPIN  = PlayerPrefs.GetString("colorSpin");
		}
		
		if (PlayerPrefs.HasKey ("sfxSpin")) {
			SFX_SPIN  = PlayerPrefs.GetString("sfxSpin");
		}
		
		if (PlayerPrefs.HasKey ("SFX_MENU")) {
			SFX_MENU  = PlayerPrefs.GetString("SFX_MENU");
		}
		
		if (PlayerPrefs.HasKey ("TWITMSG")) {
			TWITMSG  = PlayerPrefs.GetString("TWITMSG");
		}
		
		if (PlayerPrefs.HasKey ("imageWin")) {
			BG_IMAGE_WIN  = PlayerPrefs.GetString("imageWin");
		}
		
		if (PlayerPrefs.HasKey ("colorWin")) {
			BG_COLOR_WIN  = PlayerPrefs.GetString("colorWin");
		}
		
		if (PlayerPrefs.HasKey ("sfxWin")) {
			SFX_WIN  = PlayerPrefs.GetString("sfxWin");
		}
		
		if (PlayerPrefs.HasKey ("sfxWheel")) {
			SFX_WHEEL  = PlayerPrefs.GetString("sfxWheel");
		}
		
		if(PlayerPrefs.HasKey("fontSize")){
			FONTSIZE = PlayerPrefs.GetInt("fontSize");
		}
		
		if(PlayerPrefs.HasKey("fontSpacing")){
			ENTRY_SPACING = PlayerPrefs.GetInt("fontSpacing");
		}
		
		if(PlayerPrefs.HasKey("velocity")){
			VELOCITY = PlayerPrefs.GetFloat("velocity");
		}
		
		if(PlayerPrefs.HasKey("acceleration")){
			ACCELERATION = PlayerPrefs.GetFloat("acceleration");
		}
		
		if(PlayerPrefs.HasKey("winner")){
			LASTWINNER = PlayerPrefs.GetString("winner");
		}
		
		if(PlayerPrefs.HasKey("VOLUME_MENU")){
			VOLUME_MENU = PlayerPrefs.GetFloat("VOLUME_MENU");
		}
		
		if(PlayerPrefs.HasKey("volumeJoin")){
			VOLUME_JOIN = PlayerPrefs.GetFloat("volumeJoin");
		}
		
		if(PlayerPrefs.HasKey("volumeSpin")){
			VOLUME_SPIN = PlayerPrefs.GetFloat("volumeSpin");
		}
		
		if(PlayerPrefs.HasKey("volumeWin")){
			VOLUME_WIN = PlayerPrefs.GetFloat("volumeWin");
		}
		
		if(PlayerPrefs.HasKey("volumeWheel")){
			// Stored keys don't always match field names: "volumeWheel" fills VOLUME_TICK and
			// "noMsgs" fills SILENT.
			VOLUME_TICK = PlayerPrefs.GetFloat("volumeWheel");
		}
		
		if(PlayerPrefs.HasKey("HYPE")){
			HYPE = PlayerPrefs.GetFloat("HYPE");
		}
		
		if(PlayerPrefs.HasKey("HYPEWHEEL")){
			HYPE_WHEEL = PlayerPrefs.GetFloat("HYPEWHEEL");
		}
		
		// The default templates are composite format strings with numbered placeholders that the
		// callers fill. Changing a default changes only first runs, because a stored value always
		// wins.
		if(PlayerPrefs.HasKey("joinMsg")){
			JOIN_MSG = PlayerPrefs.GetString("joinMsg");
		}else{
			setJoinMsg("Starting Giveaway! Type in the keyword \"{0}\" to enter the pool of entries! Individuals who try to enter multiple times will be disqualified.");
		}
		
		if(PlayerPrefs.HasKey("spinMsg")){
			SPIN_MSG = PlayerPrefs.GetString("spinMsg");
		}else{
			setSpinMsg("Usernames recorded! Preparing the giveaway, no new names will be added.");
		}
		
		if(PlayerPrefs.HasKey("winMsg")){
			WIN_MSG = PlayerPrefs.GetString("winMsg");
		}else{
			setWinMsg("Congratulations {2}, you have won{1}!");
		}
		
		if(PlayerPrefs.HasKey("joinDisplay")){
			JOIN_DISPLAY = PlayerPrefs.GetString("joinDisplay");
		}else{
			// {3:0.0} prints its argument with one decimal place, so 12.345 shows as "12.3".
			setJoinDisplay("Type \"{0}\" to join!\nTime Remaining:{3:0.0}");
		}
		
		if(PlayerPrefs.HasKey("winDisplayTop")){
			WIN_DISPLAY_TOP = PlayerPrefs.GetString("winDisplayTop");
		}
		if(PlayerPrefs.HasKey("winDisplayBottom")){
			WIN_DISPLAY_BOTTOM = PlayerPrefs.GetString("winDisplayBottom");
		}
		
		if(PlayerPrefs.HasKey("joinDisplayColor")){
			JOIN_DISPLAY_COLOR = PlayerPrefs.GetString("joinDisplayColor");
		}
		if(PlayerPrefs.HasKey("winDisplayColorBottom")){
			WIN_DISPLAY_BOTTOM_COLOR = PlayerPrefs.GetString("winDisplayColorBottom");
		}
		if(PlayerPrefs.HasKey("winDisplayColorTop")){
			WIN_DISPLAY_TOP_COLOR = PlayerPrefs.GetString("winDisplayColorTop");
		}
		
		if(PlayerPrefs.HasKey("textColorJoin")){
			ENTRY_TEXT_COLOR_JOIN = PlayerPrefs.GetString("textColorJoin");
		}
		if(PlayerPrefs.HasKey("textColorSpin")){
			ENTRY_TEXT_COLOR_SPIN = PlayerPrefs.GetString("textColorSpin");
		}
		if(PlayerPrefs.HasKey("textColorWin")){
			ENTRY_TEXT_COLOR_WIN = PlayerPrefs.GetString("textColorWin");
		}
		
		if(PlayerPrefs.HasKey("VERBATIM")){
			// Booleans are stored as ints: 1 reads as true and any other stored int reads as
			// false.
			VERBATIM = PlayerPrefs.GetInt("VERBATIM") == 1 ? true:false;
		}
		if(PlayerPrefs.HasKey("noMsgs")){
			SILENT = PlayerPrefs.GetInt("noMsgs") == 1 ? true:false;
		}
		
		if(PlayerPrefs.HasKey("JOIN_SFX_STOP_SPIN")){
			JOIN_SFX_STOP_SPIN = PlayerPrefs.GetInt("JOIN_SFX_STOP_SPIN") == 1 ? true:false;
		}
		if(PlayerPrefs.HasKey("JOIN_SFX_STOP_WIN")){
			JOIN_SFX_STOP_WIN = PlayerPrefs.GetInt("JOIN_SFX_STOP_WIN") == 1 ? true:false;
		}
		if(PlayerPrefs.HasKey("SPIN_SFX_STOP_WIN")){
			SPIN_SFX_STOP_WIN = PlayerPrefs.GetInt("SPIN_SFX_STOP_WIN") == 1 ? true:false;
		}
		
		if(PlayerPrefs.HasKey("LOOP_SPIN")){
			LOOP_SPIN = PlayerPrefs.GetInt("LOOP_SPIN") == 1 ? true:false;
		}
		if(PlayerPrefs.HasKey("LOOP_WIN")){
			LOOP_WIN = PlayerPrefs.GetInt("LOOP_WIN") == 1 ? true:false;
		}
		if(PlayerPrefs.HasKey("LOOP_JOIN")){
			LOOP_JOIN = PlayerPrefs.GetInt("LOOP_JOIN") == 1 ? true:false;
		}
		if(PlayerPrefs.HasKey("LOOP_MENU")){
			LOOP_MENU = PlayerPrefs.GetInt("LOOP_MENU") == 1 ? true:false;
		}
		
		if(PlayerPrefs.HasKey("KICK_REPEATERS")){
			KICK_REPEATERS = PlayerPrefs.GetInt("KICK_REPEATERS") == 1 ? true:false;
		}
		if(PlayerPrefs.HasKey("ALLOW_PREV_WINNERS")){
			ALLOW_PREV_WINNERS = PlayerPrefs.GetInt("ALLOW_PREV_WINNERS") == 1 ? true:false;
		}
		if(PlayerPrefs.HasKey("PREV_WINNERS")){
			PREV_WINNERS = PlayerPrefs.GetString("PREV_WINNERS");
		}
		
		// Set only after every key is read, so a call that stops partway would run in full next
		// time.
		initialized = true;
	}
	
	/// <summary>
	/// Non-empty prizes gain a leading space, so "Hat" is stored as " Hat" and can follow a word
	/// with no separator; an empty prize stays empty. The stored value keeps the space, and init
	/// reads it back unchanged.
	/// </summary>
	public static void setPrize(string prize){
		if (prize.Equals (string.Empty)) {
			PRIZE = string.Empty;
		} else {
			PRIZE = " " + prize;
		}
		PlayerPrefs.SetString("prize",PRIZE);
	}
	
	/// <summary>
	/// Values below one second are ignored without saving, so 0.5 leaves the old timer; 60 is
	/// stored.
	/// </summary>
	public static void setTimer(float timer){
		if (timer < 1f) {
			return;
		}
		
		JOINTIMER 	= timer;
		PlayerPrefs.SetFloat("timer",JOINTIMER);
	}
	
	/// <summary>
	/// Zero is allowed and means no delay; negative values are ignored without saving.
	/// </summary>
	public static void setWinDelay(float delay){
		if (delay < 0f) {
			return;
		}
		
		WINDELAY 	= delay;
		PlayerPrefs.SetFloat("windelay",WINDELAY);
	}
	
	/// <summary>
	/// An empty name is ignored. Clearing initialized makes the next init reread all keys, which
	/// can turn SETUP true once auth is also stored.
	/// </summary>
	public static void setUsername(string name){
		if (name.Length < 1) {
			return;
		}
		
		USERNAME 	= name;
		PlayerPrefs.SetString("name",USERNAME);
		initialized = false;
	}
	
	/// <summary>
	/// Values shorter than five characters are ignored; otherwise it stores the value and forces a
	/// full reread on the next init, like setUsername.
	/// </summary>
	public static void setOauth(string auth){
		if (auth.Length < 5) {
			return;
		}
		
		OAUTH 		= auth;
		PlayerPrefs.SetString("auth",OAUTH);
		initialized = false;
	}
	
	/// <summary>
	/// Keys shorter than three characters are ignored, so "ab" keeps the old key and "HYPE" is
	/// stored.
	/// </summary>
	public static void setKey(string key){
		if (key.Length < 3) {
			return;
		}
		
		KEY 		= key;
		PlayerPrefs.SetString("key",KEY);
	}
	
	public static void setTwit(string val){
		TWITMSG = val;
		PlayerPrefs.SetString("TWITMSG",val);
	}
	
	/// <summary>
	/// Background colors need at least three characters; shorter values are ignored without saving.
	/// </summary>
	public static void setJoinColor(string val){
		if (val.Length < 3) {
			return;
		}
		BG_COLOR_JOIN = val;
		PlayerPrefs.SetString("colorJoin",val);
	}
	
	/// <summary>
	/// Raising updateImages makes the next Start rebuild and reload all three background textures,
	/// not only this one.
	/// </summary>
	public static void setJoinImage(string val){
		BG_IMAGE_JOIN = val;
		PlayerPrefs.SetString("imageJoin",val);
		updateImages = true;
	}
	
	/// <summary>
	/// Raising updateSFX makes the next Start drop and reload all four phase clips.
	/// </summary>
	public static void setJoinSFX(string val){
		SFX_JOIN = val;
		PlayerPrefs.SetString("sfxJoin",val);
		updateSFX = true;
	}
	
	public static void setSpinColor(string val){
		if (val.Length < 3) {
			return;
		}
		BG_COLOR_SPIN = val;
		PlayerPrefs.SetString("colorSpin",val);
	}
	
	public static void setSpinImage(string val){
		BG_IMAGE_SPIN = val;
		PlayerPrefs.SetString("imageSpin",val);
		updateImages = true;
	}
	
	/// <summary>
	/// Stores the path without raising updateSFX, so Start's reload step is not triggered.
	/// </summary>
	public static void setMenuSFX(string val){
		SFX_MENU = val;
		PlayerPrefs.SetString("SFX_MENU",val);
	}
	
	public static void setSpinSFX(string val){
		SFX_SPIN = val;
		PlayerPrefs.SetString("sfxSpin",val);
		updateSFX = true;
	}
	
	public static void setWinColor(string val){
		if (val.Length < 3) {
			return;
		}
		BG_COLOR_WIN = val;
		PlayerPrefs.SetString("colorWin",val);
	}
	
	public static void setWinImage(string val){
		BG_IMAGE_WIN = val;
		PlayerPrefs.SetString("imageWin",val);
		updateImages = true;
	}
	
	public static void setWinSFX(string val){
		SFX_WIN = val;
		PlayerPrefs.SetString("sfxWin",val);
		updateSFX = true;
	}
	
	/// <summary>
	/// The numeric setters take any value and store it unchecked.
	/// </summary>
	public static void setFontSize(int val){
		FONTSIZE = val;
		PlayerPrefs.SetInt("fontSize",val);
	}
	
	public static void setFontSpacing(int val){
		ENTRY_SPACING = val;
		PlayerPrefs.SetInt("fontSpacing",val);
	}
	
	public static void setVelocity(float val){
		VELOCITY = val;
		PlayerPrefs.SetFloat("velocity",val);
	}
	
	public static void setAcceleration(float val){
		ACCELERATION = val;
		PlayerPrefs.SetFloat("acceleration",val);
	}
	
	public static void setWheelSFX(string val){
		SFX_WHEEL = val;
		PlayerPrefs.SetString("sfxWheel",val);
		updateSFX = true;
	}
	
	public static void setAlarms(string val){
		ALARMS = val;
		PlayerPrefs.SetString("ALARMS",val);
	}
	
	public static void setBGMenu(string val){
		BG_MENU = val;
		PlayerPrefs.SetString("BG_MENU",val);
	}
	
	public static void setLastWinner(string val){
		LASTWINNER = val;
		PlayerPrefs.SetString("winner",val);
	}
	
	public static void setVolumeMenu(float val){
		VOLUME_MENU = val;
		PlayerPrefs.SetFloat("VOLUME_MENU",val);
	}
	
	public static void setVolumeJoin(float val){
		VOLUME_JOIN = val;
		PlayerPrefs.SetFloat("volumeJoin",val);
	}
	
	public static void setVolumeWin(float val){
		VOLUME_WIN = val;
		PlayerPrefs.SetFloat("volumeWin",val);
	}
	
	public static void setVolumeSpin(float val){
		VOLUME_SPIN = val;
		PlayerPrefs.SetFloat("volumeSpin",val);
	}
	
	public static void setVolumeWheel(float val){
		VOLUME_TICK = val;
		PlayerPrefs.SetFloat("volumeWheel",val);
	}
	
	public static void setHype(float val){
		HYPE = val;
		PlayerPrefs.SetFloat("HYPE",val);
	}
	
	public static void setHypeWheel(float val){
		HYPE_WHEEL = val;
		PlayerPrefs.SetFloat("HYPEWHEEL",val);
	}
	
	/// <summary>
	/// Stored as 1 or 0 under "noMsgs", which init reads back into SILENT.
	/// </summary>
	public static void setSilent(bool val){
		SILENT = val;
		PlayerPrefs.SetInt("noMsgs",val?1:0);
	}
	
	/// <summary>
	/// Templates are stored as given, with no check of their placeholders.
	/// </summary>
	public static void setJoinMsg(string val){
		JOIN_MSG = val;
		PlayerPrefs.SetString("joinMsg",JOIN_MSG);
	}
	
	public static void setSpinMsg(string val){
		SPIN_MSG = val;
		PlayerPrefs.SetString("spinMsg",SPIN_MSG);
	}
	
	public static void setWinMsg(string val){
		WIN_MSG = val;
		PlayerPrefs.SetString("winMsg",WIN_MSG);
	}
	
	public static void setJoinDisplay(string val){
		JOIN_DISPLAY = val;
		PlayerPrefs.SetString("joinDisplay",JOIN_DISPLAY);
	}
	
	public static void setWinDisplayTop(string val){
		WIN_DISPLAY_TOP = val;
		PlayerPrefs.SetString("winDisplayTop",WIN_DISPLAY_TOP);
	}
	
	public static void setWinDisplayBottom(string val){
		WIN_DISPLAY_BOTTOM = val;
		PlayerPrefs.SetString("winDisplayBottom",WIN_DISPLAY_BOTTOM);
	}
	
	/// <summary>
	/// Display and entry text colors need at least two characters, one fewer than the background
	/// colors.
	/// </summary>
	public static void setJoinDisplayColor(string val){
		if (val.Length < 2) {
			return;
		}
		JOIN_DISPLAY_COLOR = val;
		PlayerPrefs.SetString("joinDisplayColor",val);
	}
	
	public static void setWinDisplayColorTop(string val){
		if (val.Length < 2) {
			return;
		}
		WIN_DISPLAY_TOP_COLOR = val;
		PlayerPrefs.SetString("winDisplayColorTop",val);
	}
	
	public static void setWinDisplayColorBottom(string val){
		if (val.Length < 2) {
			return;
		}
		WIN_DISPLAY_BOTTOM_COLOR = val;
		PlayerPrefs.SetString("winDisplayColorBottom",val);
	}
	
	public static void setTextColorJoin(string val){
		if (val.Length < 2) {
			return;
		}
		ENTRY_TEXT_COLOR_JOIN = val;
		PlayerPrefs.SetString("textColorJoin",val);
	}
	
	public static void setTextColorSpin(string val){
		if (val.Length < 2) {
			return;
		}
		ENTRY_TEXT_COLOR_SPIN = val;
		PlayerPrefs.SetString("textColorSpin",val);
	}
	
	public static void setTextColorWin(string val){
		if (val.Length < 2) {
			return;
		}
		ENTRY_TEXT_COLOR_WIN = val;
		PlayerPrefs.SetString("textColorWin",val);
	}
	
	/// <summary>
	/// Boolean setters store 1 or 0 under a key named like the field, matching how init reads them.
	/// </summary>
	public static void setJoinSFXstopSpin(bool val){
		JOIN_SFX_STOP_SPIN = val;
		PlayerPrefs.SetInt("JOIN_SFX_STOP_SPIN", val ? 1:0);
	}
	
	public static void setJoinSFXstopWin(bool val){
		JOIN_SFX_STOP_WIN = val;
		PlayerPrefs.SetInt("JOIN_SFX_STOP_WIN", val ? 1:0);
	}
	
	public static void setSpinSFXstopWin(bool val){
		SPIN_SFX_STOP_WIN = val;
		PlayerPrefs.SetInt("SPIN_SFX_STOP_WIN", val ? 1:0);
	}
	
	public static void setLoopJoin(bool val){
		LOOP_JOIN = val;
		PlayerPrefs.SetInt("LOOP_JOIN", val ? 1:0);
	}
	public static void setLoopMenu(bool val){
		LOOP_MENU = val;
		PlayerPrefs.SetInt("LOOP_MENU", val ? 1:0);
	}
	public static void setLoopSpin(bool val){
		LOOP_SPIN = val;
		PlayerPrefs.SetInt("LOOP_SPIN", val ? 1:0);
	}
	public static void setLoopWin(bool val){
		LOOP_WIN = val;
		PlayerPrefs.SetInt("LOOP_WIN", val ? 1:0);
	}
	public static void setVerbatim(bool val){
		VERBATIM = val;
		PlayerPrefs.SetInt("VERBATIM", val ? 1:0);
	}
	/// <summary>
	/// The winner set is built only in Start, so a new value here changes filtering only after the
	/// next Start.
	/// </summary>
	public static void setAllowPrevWinners(bool val){
		ALLOW_PREV_WINNERS = val;
		PlayerPrefs.SetInt("ALLOW_PREV_WINNERS", val ? 1:0);
	}
	public static void setKickRepeat(bool val){
		KICK_REPEATERS = val;
		PlayerPrefs.SetInt("KICK_REPEATERS", val ? 1:0);
	}
	
	/// <summary>
	/// Stores the list as given; PREV_WINNERS_DICT is rebuilt from it only on the next Start, and
	/// only when earlier winners are not allowed.
	/// </summary>
	public static void setPrevWinners(string val){
		PREV_WINNERS = val;
		PlayerPrefs.SetString("PREV_WINNERS", val);
	}

	void Update () {
	
	}
}
