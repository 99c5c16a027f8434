/*
 * Runs the Giveaway scene against the Chat fixture's ngircd server, which every test in the class
 * shares, with Viewer clients in #giveawaybot acting as the audience. Each test builds a fresh run
 * through setUp, opens Giveaway through ButtonActions.loadScene, and has viewers speak. Game.Until
 * then steps frames until a chat line is heard or the scene changes. The outcome is checked in
 * what the viewers heard, in the Entry and Join clones of the scene, and in savedValues and
 * PlayerPrefs.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The Giveaway screen with its chat bot on ngircd: a round, the entry rules, the keys and the gate.
/// </summary>
public class GiveawayTests : IClassFixture<Chat> {
    /// <summary>
    /// The trailing space makes a match only where the bot's user@host is followed directly by the
    /// IRC command, so a viewer's own lines never match.
    /// </summary>
    const string Bot = "GiveawayBot@127.0.0.1 ";

    /// <summary>
    /// Sets up the bot with a 20 s join and a 1 s win delay, as a user does on the Start screen.
    /// </summary>
    static ButtonActions setUp(bool sendMessages, Action<ButtonActions> more = null) {
        // Fresh deletes all prefs and resets savedValues, so the values below are the only ones
        // set apart from the defaults.
        ButtonActions buttons = Game.Fresh();
        buttons.updateUsername("GiveawayBot");
        buttons.updateAuth("giveaway");
        buttons.updateMessageSending(sendMessages);
        buttons.updateTimer("20");
        buttons.updateWinDelay("1");
        buttons.updatePrize("Keyboard");
        // With the prize Keyboard and the winner alice, the check on WinTopText expects "alice won
        // Keyboard!", so {1} must bring its own leading space, like the PRIZE field " Keyboard" in
        // StartTests.
        buttons.updateWinDisplayTop("{2} won{1}!");
        if (more != null) {
            more(buttons);
        }
        // loadScene is called on the ButtonActions found in this new load of Start, after its
        // files have finished loading.
        return Game.Open("Start");
    }

    static string[] wheel() {
        // Names are made distinct and sorted, so the check does not depend on how often or in what
        // order a name is placed on the wheel.
        return Game.All("Entry(Clone)").Select(e => e.GetComponent<TextSetter>().text).Distinct().OrderBy(n => n).ToArray();
    }

    [Fact]
    public void TwoViewersJoinAndTheWheelStopsOnOneWhoIsAnnouncedThenEnterOpensTweetWinner() {
        ButtonActions buttons = setUp(true);
        using (Viewer alice = new Viewer("alice"), bob = new Viewer("bob"), carol = new Viewer("carol")) {
            buttons.loadScene("Giveaway");
            // The viewers speak only after the bot's announcement is heard, so their messages come
            // after the round has begun.
            Game.Until(() => alice.Heard(Bot + "PRIVMSG #giveawaybot :Starting Giveaway! Type in the keyword \"HYPE\""));
            alice.Say("HYPE");
            bob.Say("HYPE");
            // carol's line lacks the key, so only two Join clones are expected.
            carol.Say("hello");
            Game.Until(() => Game.All("Join(Clone)").Count == 2);
            Assert.StartsWith("Type \"HYPE\" to join!", Game.Get<Text>("TimerText").text);

            Text winText = Game.Get<Text>("WinTopText");
            // Each Until step moves game time by 0.05 s, so the 20 s join alone takes 400 of the
            // 3000 steps allowed, with the spin and the 1 s win delay after it.
            Game.Until(() => winText.gameObject.activeSelf);
            Assert.Equal(new[] { "alice", "bob" }, wheel());
            string winner = savedValues.LASTWINNER;
            Assert.Contains(winner, new[] { "alice", "bob" });
            Assert.Equal(winner + " won Keyboard!", winText.text);
            // Exactly one Entry clone sits at anchored y 0, and it shows the winner.
            Assert.Single(Game.All("Entry(Clone)"), e => e.GetComponent<RectTransform>().anchoredPosition.y == 0 && e.GetComponent<TextSetter>().text == winner);
            Assert.Equal(winner, PlayerPrefs.GetString("winner"));
            // PREV_WINNERS is a list led by commas, and a fresh run starts it empty, as the
            // ",dave" given in the next test also shows.
            Assert.Equal("," + winner, PlayerPrefs.GetString("PREV_WINNERS"));
            Assert.True(alice.Heard(Bot + "PRIVMSG #giveawaybot :Usernames recorded!"));
            // Chat lines reach a viewer on its reader thread, so the test waits for them instead
            // of asserting at once.
            Game.Until(() => bob.Heard(Bot + "PRIVMSG #giveawaybot :Congratulations " + winner + ", you have won Keyboard!"));
            Game.Until(() => bob.Heard(Bot + "PART #giveawaybot"));

            // Return on the win screen switches to TweetWinner within one frame, with a screenshot
            // as wide as the screen.
            Engine.PressKey(KeyCode.Return);
            Game.Frames(1);
            Assert.Equal("TweetWinner", Engine.sceneName);
            Assert.Equal(Screen.width, savedValues.SCREENSHOT.width);
        }
    }

    [Fact]
    public void RepeatEntryDisqualifiesAPreviousWinnerIsRefusedAndTheKeyMayStandInText() {
        ButtonActions buttons = setUp(true, b => {
            b.updateVerbatim(false);
            b.updateAllowPrevWinners(false);
            b.updateKickRepeat(true);
            b.updatePrevWinners(",dave");
        });
        using (Viewer alice = new Viewer("alice"), bob = new Viewer("bob"), dave = new Viewer("dave")) {
            buttons.loadScene("Giveaway");
            Game.Until(() => alice.Heard(Bot + "PRIVMSG #giveawaybot :Starting Giveaway!"));
            bob.Say("HYPE");
            bob.Say("hype again");
            bob.Say("HYPE");
            dave.Say("HYPE");
            // alice speaks only after dave has been refused, and the wheel is read once its first
            // Entry clone appears.
            Game.Until(() => alice.Heard(Bot + "PRIVMSG #giveawaybot :dave has already won"));
            alice.Say("I want the hYpE!");
            Game.Until(() => Game.All("Entry(Clone)").Count > 0);
            Assert.Equal(new[] { "alice" }, wheel());
        }
    }

    [Fact]
    public void VerbatimTakesOnlyTheExactKeyAndASilentBotSaysNothing() {
        // With message sending off, the bot's JOIN and PART lines are the only signs of the round.
        ButtonActions buttons = setUp(false);
        using (Viewer alice = new Viewer("alice"), bob = new Viewer("bob")) {
            buttons.loadScene("Giveaway");
            Game.Until(() => alice.Heard(Bot + "JOIN"));
            // Verbatim is on by default, so "hype" and "HYPE!" do not enter and only the exact
            // "HYPE" does.
            bob.Say("hype");
            bob.Say("HYPE!");
            alice.Say("HYPE");
            Game.Until(() => alice.Heard(Bot + "PART"));
            Assert.Equal(new[] { "alice" }, wheel());
            Assert.False(alice.Heard(Bot + "PRIVMSG"));
        }
    }

    [Fact]
    public void EscapeStopsTheBotAndReturnsToStart() {
        ButtonActions buttons = setUp(true);
        using (Viewer alice = new Viewer("alice")) {
            buttons.loadScene("Giveaway");
            Game.Until(() => alice.Heard(Bot + "JOIN"));
            Engine.PressKey(KeyCode.Escape);
            Game.Frames(1);
            Assert.Equal("Start", Engine.sceneName);
            // The bot leaves the channel after Start is already shown.
            Game.Until(() => alice.Heard(Bot + "PART"));
        }
    }

    [Fact]
    public void TheGiveawayIsRefusedBeforeSetupAndWhileFilesLoad() {
        // Fresh leaves SETUP false, so the first loadScene stays on Start and shows the setup
        // notice.
        ButtonActions buttons = Game.Fresh();
        buttons.loadScene("Giveaway");
        Game.Frames(1);
        Assert.Equal("Start", Engine.sceneName);
        Assert.Equal("Not initialized, setup twitch username and pin first!", Game.Get<Text>("NotifyText").text);

        buttons = setUp(true);
        // A non-zero sound counter makes the giveaway be refused as still loading; setting it back
        // to zero lets the same call open Giveaway.
        savedValues.LOADING_SOUNDS = 1;
        buttons.loadScene("Giveaway");
        Game.Frames(1);
        Assert.Equal("Not initialized, please wait for files to load!", Game.Get<Text>("NotifyText").text);

        savedValues.LOADING_SOUNDS = 0;
        buttons.loadScene("Giveaway");
        Game.Frames(1);
        Assert.Equal("Giveaway", Engine.sceneName);
    }
}
