// Plain stand-in for the Twitter client asset that TwitterSetup calls, together with the Twitter
// service behind it, which can't be had here. It issues tokens and PINs, and keeps accounts,
// uploaded images and posted tweets in the folder Twitter beside PlayerPrefs' file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Twitter {
    public class RequestTokenResponse {
        public string Token;
        public string TokenSecret;
    }

    public class AccessTokenResponse {
        public string UserId;
        public string ScreenName;
        public string Token;
        public string TokenSecret;
    }

    public delegate void RequestTokenCallback(bool success, RequestTokenResponse response);
    public delegate void AccessTokenCallback(bool success, AccessTokenResponse response);
    public delegate void PostImageCallback(bool success, string webdata, string tweet);
    public delegate void PostTweetCallback(bool success);

    public static class API {
        // The PIN that the authorization page shows for each request token issued in this run.
        static Dictionary<string, string> pins = new Dictionary<string, string>();
        static System.Random random = new System.Random();

        static string folder { get { return Path.Combine(PlayerPrefs.folder, "Twitter"); } }
        static string accountsFile { get { return Path.Combine(folder, "accounts.txt"); } }

        static string newToken() {
            return Guid.NewGuid().ToString("N");
        }

        // The service knows no app without a consumer key and secret.
        static bool knownApp(string consumerKey, string consumerSecret) {
            return !string.IsNullOrEmpty(consumerKey) && !string.IsNullOrEmpty(consumerSecret);
        }

        // Each line: access token, its secret, user id, screen name.
        static string[][] accounts() {
            return File.Exists(accountsFile) ? File.ReadAllLines(accountsFile).Select(l => l.Split('\t')).ToArray() : new string[0][];
        }

        static bool signedIn(AccessTokenResponse user) {
            return accounts().Any(a => a[0] == user.Token && a[1] == user.TokenSecret);
        }

        public static IEnumerator GetRequestToken(string consumerKey, string consumerSecret, RequestTokenCallback callback) {
            if (knownApp(consumerKey, consumerSecret)) {
                RequestTokenResponse response = new RequestTokenResponse { Token = newToken(), TokenSecret = newToken() };
                pins[response.Token] = random.Next(1000000, 10000000).ToString();
                callback(true, response);
            } else {
                callback(false, null);
            }
            yield break;
        }

        /// <summary>
        /// Stands in for the browser: logs the page's address and the PIN it shows.
        /// </summary>
        public static void OpenAuthorizationPage(string requestToken) {
            Debug.Log("Authorization page: https://api.twitter.com/oauth/authorize?oauth_token=" + requestToken + "\nPIN: " + pins[requestToken]);
        }

        /// <summary>
        /// Succeeds for a request token issued here with its PIN, for the account signed in on this
        /// machine.
        /// </summary>
        public static IEnumerator GetAccessToken(string consumerKey, string consumerSecret, string requestToken, string pin, AccessTokenCallback callback) {
            string expected;
            if (knownApp(consumerKey, consumerSecret) && pins.TryGetValue(requestToken, out expected) && expected == pin) {
                pins.Remove(requestToken);
                string name = Environment.UserName;
                string id = accounts().Where(a => a[3] == name).Select(a => a[2]).FirstOrDefault() ?? random.Next().ToString();
                AccessTokenResponse response = new AccessTokenResponse { UserId = id, ScreenName = name, Token = newToken(), TokenSecret = newToken() };
                Directory.CreateDirectory(folder);
                File.AppendAllText(accountsFile, string.Join("\t", response.Token, response.TokenSecret, id, name) + "\n");
                callback(true, response);
            } else {
                callback(false, null);
            }
            yield break;
        }

        /// <summary>
        /// Keeps savedValues.SCREENSHOT as PNG under a new media id and answers with the service's
        /// JSON reply.
        /// </summary>
        public static IEnumerator PostImage(string text, string consumerKey, string consumerSecret, AccessTokenResponse user, PostImageCallback callback) {
            if (!knownApp(consumerKey, consumerSecret) || !signedIn(user)) {
                callback(false, "{\"errors\":[{\"code\":89,\"message\":\"Invalid or expired token.\"}]}", text);
            } else if (savedValues.SCREENSHOT == null) {
                callback(false, "{\"errors\":[{\"code\":324,\"message\":\"No media was sent.\"}]}", text);
            } else {
                byte[] png = savedValues.SCREENSHOT.EncodeToPNG();
                string id = DateTime.UtcNow.Ticks.ToString();
                File.WriteAllBytes(Path.Combine(folder, id + ".png"), png);
                callback(true, "{\"media_id\":" + id + ",\"media_id_string\":\"" + id + "\",\"size\":" + png.Length + ",\"expires_after_secs\":86400}", text);
            }
            yield break;
        }

        /// <summary>
        /// Records the tweet with its image in tweets.txt.
        /// </summary>
        public static IEnumerator PostTweet(string text, string mediaId, string consumerKey, string consumerSecret, AccessTokenResponse user, PostTweetCallback callback) {
            string media = Path.Combine(folder, mediaId + ".png");
            bool success = knownApp(consumerKey, consumerSecret) && signedIn(user) && File.Exists(media);
            if (success) {
                File.AppendAllText(Path.Combine(folder, "tweets.txt"), "@" + user.ScreenName + ": " + text + "\nmedia: " + media + "\n\n");
            }
            callback(success);
            yield break;
        }
    }
}
