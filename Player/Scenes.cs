using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code, as the Unity scene would hold them, and registers the
/// builders by scene name.
/// </summary>
public static class Scenes {

    public static void Register() {
        SceneManager.builders["Start"] = buildStart;
        SceneManager.builders["Giveaway"] = buildGiveaway;
        SceneManager.builders["TweetWinner"] = buildTweetWinner;
    }

    static T add<T>(string name) where T : Component, new() {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// The menu and its settings: one field, toggle or slider per saved value, named after its type.
    /// </summary>
    static void buildStart() {
        add<savedValues>("savedValues");
        add<Image>("MenuImage").gameObject.AddComponent<MenuImage>();
        AudioSource menuAudio = add<AudioSource>("MenuAudio");
        menuAudio.gameObject.AddComponent<MenuAudio>().player = menuAudio;
        add<ButtonActions>("ButtonActions");
        add<Text>("NotifyText").gameObject.AddComponent<NotifyText>();
        foreach (SetInput.InputType t in Enum.GetValues(typeof(SetInput.InputType))) {
            add<InputField>(t.ToString()).gameObject.AddComponent<SetInput>().inputType = t;
        }
        foreach (SetToggle.ToggleType t in Enum.GetValues(typeof(SetToggle.ToggleType))) {
            add<Toggle>(t.ToString()).gameObject.AddComponent<SetToggle>().toggleType = t;
        }
        foreach (SetSlider.SliderType t in Enum.GetValues(typeof(SetSlider.SliderType))) {
            add<Slider>(t.ToString()).gameObject.AddComponent<SetSlider>().sliderType = t;
        }
    }

    static void buildGiveaway() {
        RectTransform canvas = add<RectTransform>("Canvas");
        canvas.gameObject.AddComponent<ScreenShake>();
        Image background = add<Image>("Background");
        BackgroundController bg = background.gameObject.AddComponent<BackgroundController>();
        bg.bg = background;

        GiveawayController giveaway = add<GiveawayController>("GiveawayController");
        giveaway.bg = bg;
        giveaway.canvas = canvas;
        giveaway.joinPrefab = prefab("Join");
        giveaway.entryPrefab = prefab("Entry");
        giveaway.timerText = add<Text>("TimerText");
        giveaway.winTopText = add<Text>("WinTopText");
        giveaway.winBottomText = add<Text>("WinBottomText");
        giveaway.audioPlayer = add<AudioSource>("AudioPlayer");
        giveaway.joinPlayer = add<AudioSource>("JoinPlayer");
        giveaway.spinPlayer = add<AudioSource>("SpinPlayer");
        add<ButtonActions>("ButtonActions");
    }

    /// <summary>
    /// A name row, kept out of the scene and copied by Instantiate.
    /// </summary>
    static GameObject prefab(string name) {
        RectTransform row = add<RectTransform>(name);
        Engine.scene.Remove(row.gameObject);
        row.gameObject.AddComponent<TextSetter>().texts = new Text[] { row.gameObject.AddComponent<Text>() };
        return row.gameObject;
    }

    /// <summary>
    /// The app's consumer key and secret come from TWITTER_CONSUMER_KEY and TWITTER_CONSUMER_SECRET.
    /// </summary>
    static void buildTweetWinner() {
        TwitterSetup twitter = add<TwitterSetup>("TwitterSetup");
        twitter.messages = add<Text>("Messages");
        twitter.pinBox = add<InputField>("PinBox");
        twitter.CONSUMER_KEY = Environment.GetEnvironmentVariable("TWITTER_CONSUMER_KEY");
        twitter.CONSUMER_SECRET = Environment.GetEnvironmentVariable("TWITTER_CONSUMER_SECRET");
        add<ButtonActions>("ButtonActions");
    }
}
