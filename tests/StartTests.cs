/*
 * Tests the Start screen by entering settings through ButtonActions and then reading them back. A
 * setting is read back either from the settings file through PlayerPrefs.Load, or from the screen
 * after Game.Restart and Game.Open, which act like a new run. The image and sound tests write
 * files into Game.Data and pass their file URIs. Padding the files makes their loads slow, so
 * Start can be opened again while a load is still running. The last test runs the program in a
 * separate mono process on the same data folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The Start screen: settings shown, saved and refused, sliders, menu image and sound, preloads.
/// </summary>
public class StartTests {

    [Fact]
    public void SettingsSavedThroughButtonActionsFillTheScreenAfterARestart() {
        ButtonActions buttons = Game.Fresh();
        buttons.updatePrize("Keyboard");
        buttons.updateMessageSending(true);
        buttons.updateFontSize("48");

        Game.Restart();
        Game.Open("Start");

        // The prize is stored with a leading space, while PHRASE and the menu volume show their
        // defaults of "HYPE" and 1 because they were never set.
        Assert.Equal(" Keyboard", Game.Get<InputField>("PRIZE").text);
        Assert.Equal("48", Game.Get<InputField>("FONTSIZE").text);
        Assert.Equal("HYPE", Game.Get<InputField>("PHRASE").text);
        Assert.True(Game.Get<Toggle>("MUTE_MESSAGES").isOn);
        Assert.Equal(1f, Game.Get<Slider>("VOLUME_MENU").value);
    }

    [Fact]
    public void RefusedSettingsChangeNothingAndDestroyPrefsClearsAll() {
        ButtonActions buttons = Game.Fresh();
        // The refused values leave the defaults "HYPE", 60 and 30. "#1" and "#" are refused as
        // colours, and the stub parser likewise returns false for both, since they have 1 and 0
        // hex digits.
        buttons.updateKey("GO");
        buttons.updateTimer("0.5");
        buttons.updateWinDelay("-1");
        buttons.updateJoinColor("#1");
        buttons.updateTextColorWin("#");
        // A value that is not a number throws FormatException out of updateTimer instead of being
        // quietly refused.
        Assert.Throws<FormatException>(() => buttons.updateTimer("abc"));

        // Reloading reads the settings file, so the checks below see what was written to disk and
        // not only what is held in memory.
        PlayerPrefs.Load();
        Assert.Equal("HYPE", PlayerPrefs.GetString("key"));
        Assert.Equal(60f, PlayerPrefs.GetFloat("timer"));
        Assert.Equal(30f, PlayerPrefs.GetFloat("windelay"));
        Assert.False(PlayerPrefs.HasKey("colorJoin"));
        Assert.False(PlayerPrefs.HasKey("textColorWin"));

        buttons.destroyPrefs();
        PlayerPrefs.Load();
        Assert.False(PlayerPrefs.HasKey("key"));
    }

    [Fact]
    public void ASliderIsSavedWithinATenthOfASecond() {
        Game.Fresh();
        Game.Get<Slider>("WHEEL").value = 0.25f;
        // One frame of 0.02 s is too soon for the value to be saved; the five frames after it
        // bring the total to 0.12 s.
        Game.Frames(1, 0.02f);
        Assert.NotEqual(0.25f, savedValues.VOLUME_TICK);
        Game.Frames(5, 0.02f);

        PlayerPrefs.Load();
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("volumeWheel"));
    }

    [Fact]
    public void MenuImageShowsTheBackgroundFileAtItsSize() {
        ButtonActions buttons = Game.Fresh();
        string file = png("menu.png", 3, 2);
        // Bytes after the image keep the file loading while the menu opens again.
        File.AppendAllText(file, new string(' ', 8 << 20));
        buttons.updateBGMenu(new Uri(file).AbsoluteUri);
        SceneManager.LoadScene("Start");
        Game.Frames(2, 0.01f);
        Game.Open("Start");

        Image menu = Game.Get<Image>("MenuImage");
        Game.Until(() => menu.sprite != null);
        Assert.Equal(Color.white, menu.color);
        Assert.Equal(3, menu.sprite.texture.width);
        Assert.Equal(2, menu.sprite.texture.height);

        // After an address that fails, MenuInit is set and the image is left fully transparent.
        buttons.updateBGMenu("file:///nowhere/menu.png");
        Game.Open("Start");
        Game.Until(() => MenuImage.MenuInit);
        Assert.Equal(Color.clear, Game.Get<Image>("MenuImage").color);
    }

    [Fact]
    public void MenuSoundPlaysInTheAlarmMinuteOnly() {
        // A test started after second 55 waits 5 s, so the current minute used below does not
        // change while the test runs.
        if (DateTime.Now.Second > 55) {
            Thread.Sleep(5000);
        }
        DateTime now = DateTime.Now;
        string sound = Path.Combine(Game.Data, "menu.wav");
        File.WriteAllBytes(sound, new byte[8 << 20]);
        ButtonActions buttons = Game.Fresh();
        buttons.updateMenuSFX(new Uri(sound).AbsoluteUri);
        // An alarm two minutes ahead, in H:mm form such as 9:05, must not start the sound.
        buttons.updateAlarms(now.AddMinutes(2).ToString("H:mm"));
        // The menu opens again while the sound still loads.
        SceneManager.LoadScene("Start");
        Game.Frames(2, 0.01f);
        Game.Open("Start");
        AudioSource player = Game.Get<AudioSource>("MenuAudio");
        Game.Until(() => player.clip != null);
        Game.Frames(10);
        Assert.False(player.isPlaying);

        // Adding the current minute makes the sound play, and the clip is named after its URI.
        buttons.updateAlarms(now.AddMinutes(2).ToString("H:mm") + "," + now.ToString("H:mm"));
        Game.Open("Start");
        player = Game.Get<AudioSource>("MenuAudio");
        Game.Frames(10);
        Assert.True(player.isPlaying);
        Assert.Equal(new Uri(sound).AbsoluteUri, player.clip.name);

        // After an empty address, Start is opened twice and the menu clip is expected to be null.
        buttons.updateMenuSFX(string.Empty);
        Game.Open("Start");
        Game.Open("Start");
        Assert.Null(Game.Get<AudioSource>("MenuAudio").clip);
    }

    [Fact]
    public void PhaseFilesPreloadAndAFailingAddressKeepsThePlaceholder() {
        ButtonActions buttons = Game.Fresh();
        buttons.updateJoinImg(new Uri(png("join.png", 4, 3)).AbsoluteUri);
        // The failing spin address and the empty win address leave placeholders one pixel wide.
        // The wheel sound is given the bytes of a 1×1 PNG, and the test only expects some clip to
        // be set, while AUDIO_JOIN, never set, stays null.
        buttons.updateSpinImg("file:///nowhere/spin.png");
        buttons.updateWinImg(string.Empty);
        buttons.updateWheelSFX(new Uri(png("wheel.wav", 1, 1)).AbsoluteUri);
        Game.Open("Start");

        Assert.Equal(4, savedValues.BG_TEX_JOIN.width);
        Assert.Equal(1, savedValues.BG_TEX_SPIN.width);
        Assert.Equal(1, savedValues.BG_TEX_WIN.width);
        Assert.NotNull(savedValues.AUDIO_WHEEL);
        Assert.Null(savedValues.AUDIO_JOIN);
    }

    [Fact]
    public void TheStartOpensStartAndShowListsTheSavedSettings() {
        Game.Fresh().updatePrize("Keyboard");
        // The program is the test assembly run under mono, pointed at the same data folder through
        // GIVEAWAY_DATA.
        ProcessStartInfo start = new ProcessStartInfo("mono", typeof(Scenes).Assembly.Location) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
        start.EnvironmentVariables["GIVEAWAY_DATA"] = Game.Data;
        Process program = Process.Start(start);
        program.StandardInput.WriteLine("show");
        // Input is closed after the single "show" command, so the program reads no more commands.
        program.StandardInput.Close();
        string output = program.StandardOutput.ReadToEnd();
        program.WaitForExit();

        Assert.Contains("Scene Start", output);
        Assert.Contains("PRIZE: field \" Keyboard\"", output);
        Assert.Contains("VERBATIM: on", output);
    }

    static string png(string name, int width, int height) {
        string path = Path.Combine(Game.Data, name);
        // Writes a PNG encoded from a new texture of the given size and returns its path.
        File.WriteAllBytes(path, new Texture2D(width, height).EncodeToPNG());
        return path;
    }
}
