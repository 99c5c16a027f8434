using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The TweetWinner screen on the Twitter stand-in: linking an account and tweeting the screenshot.
/// </summary>
public class TweetWinnerTests {

    static TwitterSetup open(string consumerKey) {
        // These are set before the scene opens, and an empty key makes requesting a token fail.
        Environment.SetEnvironmentVariable("TWITTER_CONSUMER_KEY", consumerKey);
        Environment.SetEnvironmentVariable("TWITTER_CONSUMER_SECRET", "secret");
        Game.Open("TweetWinner");
        return UnityEngine.Object.FindObjectOfType<TwitterSetup>();
    }

    static string messages() {
        return Game.Get<Text>("Messages").text;
    }

    /// <summary>
    /// Registers and returns the PIN that the authorization page showed.
    /// </summary>
    static string register(TwitterSetup twitter) {
        TextWriter console = Console.Out;
        StringWriter page = new StringWriter();
        Console.SetOut(page);
        try {
            twitter.RegisterTwitter();
        } finally {
            // The console is restored even if registration throws, so later output is not lost in
            // the StringWriter.
            Console.SetOut(console);
        }
        // If no PIN appears on the page, the failed match gives an empty string.
        return Regex.Match(page.ToString(), @"PIN: (\d+)").Groups[1].Value;
    }

    [Fact]
    public void RegisterEnterThePinAndTweetTheWinnersScreenshot() {
        ButtonActions buttons = Game.Fresh();
        // With key HYPE, prize " Keyboard" and winner alice, this gives "alice won Keyboard! Type
        // HYPE next time."
        buttons.updateTwit("{2} won{1}! Type {0} next time.");
        buttons.updatePrize("Keyboard");
        savedValues.setLastWinner("alice");
        TwitterSetup twitter = open("app");
        Assert.Equal("Please Register Account and Pin", messages());

        Game.Get<InputField>("PinBox").text = register(twitter);
        twitter.EnterPin();
        Assert.Equal("Account " + Environment.UserName + " stored!", messages());
        Assert.Equal(Environment.UserName, PlayerPrefs.GetString("TwitterUserScreenName"));

        twitter = open("app");
        Assert.Equal("Hello " + Environment.UserName + ".", messages());
        savedValues.SCREENSHOT = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        twitter.SendTweet();
        Assert.Equal("Tweet succedded!", messages());
        string tweets = File.ReadAllText(Path.Combine(Game.Data, "Twitter", "tweets.txt"));
        Assert.Contains("@" + Environment.UserName + ": alice won Keyboard! Type HYPE next time.", tweets);
        // The last media line is read, since the file can hold tweets from earlier tests that
        // share the data folder.
        byte[] png = File.ReadAllBytes(Regex.Matches(tweets, "media: (.*)").Cast<Match>().Last().Groups[1].Value);
        // 0x89 followed by "PNG" is the start of the PNG signature.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
    }

    [Fact]
    public void AWrongPinOrNoConsumerKeyFails() {
        Game.Fresh();
        TwitterSetup twitter = open("app");
        register(twitter);
        Game.Get<InputField>("PinBox").text = "123";
        twitter.EnterPin();
        Assert.Equal("OnAccessTokenCallback - failed.", messages());

        twitter = open(string.Empty);
        twitter.RegisterTwitter();
        Assert.Equal("OnRequestTokenCallback - failed.", messages());
    }
}
