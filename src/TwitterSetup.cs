using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This is a sample script as how to use Twitter class.
/// The following sequences are required to post a tweet when a user is not autheticated.
/// 1. get your consumer key and consumer secret from https://dev.twitter.com/apps/ for your app
///      CONSUMER_KEY
///      CONSUMER_SECRET
/// 2. call Twitter.API.GetRequestToken(CONSUMER_KEY, CONSUMER_SECRET, onGetRequestTokenCallback)
/// 3. when onGetRequestTokenCallback is called, it means the request token is successfully acquired.
///      use OpenAuthorizationPage(response.Token) to launch web browser to ask the end user to authenticate your app(and log to Twitter).
///      the web page shows a PIN code.
/// 4. ask the user to type the PIN code into the input field.
/// 5. call Twitter.API.GetAccessToken(CONSUMER_KEY, CONSUMER_SECRET, m_RequestTokenResponse.Token, input-pin-code, onGetAccessTokenCallback)
/// 6. when onGetAccessTokenCallback is called, it means the access token is successfully acquired.
///     the response consists of the following information
///      USER_ID
///      SCREEN_NAME
///      TOKEN
///      TOKEN_SECRET
///      you may store these information into storage, so when the same player plays your app, these information can be retrieved and used.
///      when you want to post a tweet,
///      call Twitter.API.PostTweet(tweetMessage, CONSUMER_KEY, CONSUMER_SECRET, accessTokenResponse, onPostTweet);
/// </summary>
public class TwitterSetup : MonoBehaviour {
    /// <summary>
    /// These keys must stay unchanged, or a stored account is no longer found and must be linked
    /// again.
    /// </summary>
    private const string PLAYER_PREFS_TWITTER_USER_ID = "TwitterUserID";
	private const string PLAYER_PREFS_TWITTER_USER_SCREEN_NAME = "TwitterUserScreenName";
	private const string PLAYER_PREFS_TWITTER_USER_TOKEN = "TwitterUserToken";
	private const string PLAYER_PREFS_TWITTER_USER_TOKEN_SECRET = "TwitterUserTokenSecret";

	public string CONSUMER_KEY;
	public string CONSUMER_SECRET;

	Twitter.RequestTokenResponse m_RequestTokenResponse;
	Twitter.AccessTokenResponse m_AccessTokenResponse;
    public Text messages;
    public InputField pinBox;


    // Use this for initialization
    void Start () {
        LoadTwitterUserInfo();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Requires RegisterTwitter to have succeeded first; otherwise the request token is null and
    /// this call fails.
    /// </summary>
    public void EnterPin()
    {
        StartCoroutine(Twitter.API.GetAccessToken(CONSUMER_KEY, CONSUMER_SECRET, m_RequestTokenResponse.Token, pinBox.text, OnAccessTokenCallback));
    }

    public void RegisterTwitter()
    {
        StartCoroutine(Twitter.API.GetRequestToken(CONSUMER_KEY, CONSUMER_SECRET, OnRequestTokenCallback));
    }

	/// <summary>
	/// Missing keys come back as empty strings, which leads to the register prompt.
	/// </summary>
	private void LoadTwitterUserInfo()
	{
		m_AccessTokenResponse = new Twitter.AccessTokenResponse();
		
		m_AccessTokenResponse.UserId = PlayerPrefs.GetString(PLAYER_PREFS_TWITTER_USER_ID);
		m_AccessTokenResponse.ScreenName = PlayerPrefs.GetString(PLAYER_PREFS_TWITTER_USER_SCREEN_NAME);
		m_AccessTokenResponse.Token = PlayerPrefs.GetString(PLAYER_PREFS_TWITTER_USER_TOKEN);
		m_AccessTokenResponse.TokenSecret = PlayerPrefs.GetString(PLAYER_PREFS_TWITTER_USER_TOKEN_SECRET);
		
		// The Token check appears twice while UserId is never checked, so a stored account with an
		// empty UserId still counts as loaded.
		if (!string.IsNullOrEmpty(m_AccessTokenResponse.Token)
		    && !string.IsNullOrEmpty(m_AccessTokenResponse.ScreenName)
		    && !string.IsNullOrEmpty(m_AccessTokenResponse.Token)
		    && !string.IsNullOrEmpty(m_AccessTokenResponse.TokenSecret))
		{
			string log = "LoadTwitterUserInfo - succeeded";
			log += "\n    UserId : " + m_AccessTokenResponse.UserId;
			log += "\n    ScreenName : " + m_AccessTokenResponse.ScreenName;
			
			print(log);

            messages.text = "Hello " + m_AccessTokenResponse.ScreenName + ".";
        }
        else
        {
            messages.text = "Please Register Account and Pin";
        }
	}


	
	private void OnRequestTokenCallback(bool success, Twitter.RequestTokenResponse response)
	{
		if(success)
		{
			string log = "OnRequestTokenCallback - succeeded";
			log += "\n    Token : " + response.Token;
			print(log);
			
			// Kept so EnterPin can exchange it together with the typed PIN.
			m_RequestTokenResponse = response;
			
			// open authentication web page
			Twitter.API.OpenAuthorizationPage(response.Token);

            messages.text = "Token Success!";
        }
		else
		{
			print("OnRequestTokenCallback - failed.");
            messages.text = "OnRequestTokenCallback - failed.";
        }
	}

	private void OnAccessTokenCallback(bool success, Twitter.AccessTokenResponse response)
	{
		if(success)
		{
			string log = "OnAccessTokenCallback - succeeded";
			log += "\n    UserId : " + response.UserId;
			log += "\n    ScreenName : " + response.ScreenName;
			print(log);

            // The new access token is used at once for posting, without reloading from
            // PlayerPrefs.
            m_AccessTokenResponse = response;
			
			// remember the user and should use them next time.
			PlayerPrefs.SetString(PLAYER_PREFS_TWITTER_USER_ID, response.UserId);
			PlayerPrefs.SetString(PLAYER_PREFS_TWITTER_USER_SCREEN_NAME, response.ScreenName);
			PlayerPrefs.SetString(PLAYER_PREFS_TWITTER_USER_TOKEN, response.Token);
			PlayerPrefs.SetString(PLAYER_PREFS_TWITTER_USER_TOKEN_SECRET, response.TokenSecret);

            messages.text = "Account " + response.ScreenName + " stored!";
        }
        else
        {
            print("OnAccessTokenCallback - failed.");
            messages.text = "OnAccessTokenCallback - failed.";
        }
	}

	public void SendTweet()
    {
        messages.text = "Tweeting...";

        // TWITMSG is a format string: {0} is the key phrase, {1} the prize, {2} the last winner,
        // {3} the current join timer; a malformed or higher placeholder throws FormatException.
        string tweet = string.Format(savedValues.TWITMSG, savedValues.KEY, savedValues.PRIZE, savedValues.LASTWINNER, savedValues.CUR_JOINTIMER);

        StartCoroutine(Twitter.API.PostImage(tweet, CONSUMER_KEY, CONSUMER_SECRET, m_AccessTokenResponse, OnUploadImage));
    }

    private void OnUploadImage(bool success, string webdata, string tweet)
    {

        // Splitting on quotes is done before success is checked, so a null webdata throws even
        // when the upload failed.
        string[] data = webdata.Split('"');
        if (success) {
            // Takes the sixth quote-delimited piece of the upload reply as the media reference for
            // the post; a reply with fewer pieces throws IndexOutOfRangeException. On a failed
            // upload nothing is posted and the status stays at "Tweeting...".
            StartCoroutine(Twitter.API.PostTweet(tweet, data[5], CONSUMER_KEY, CONSUMER_SECRET, m_AccessTokenResponse, OnPostTweet));
        }
    }

    private void OnPostTweet(bool success)
	{
		print("OnPostTweet - " + (success ? "succedded." : "failed."));
        messages.text = "Tweet " + (success?"succedded!":"failed.");
    }


}
