/*
 * Drives the program from the console: Main reads an optional --chat host:port, registers the
 * scene builders and queues Start, then runs frames in real time while a background thread turns
 * each trimmed line of standard input into a queued command. The main thread drains that queue
 * between frames, so commands run on the frame thread but never inside a frame. run sends each
 * command to show, set, a key press or fire, which calls a public method by reflection on the
 * first component of the named type found on an active object. When input ends, quit is queued; it
 * sends OnApplicationQuit and returns from Main.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: loads Start, runs about 60 frames a second and, between frames, the commands typed
/// on standard input in place of clicks, typing and keys.
/// </summary>
public static class Program {

    public static void Main(string[] args) {
        int chat = Array.IndexOf(args, "--chat");
        if (chat >= 0) {
            // The value after --chat is split as host:port; a missing value or colon throws before
            // any scene is built.
            string[] address = args[chat + 1].Split(':');
            MonitorChat.server = address[0];
            MonitorChat.port = int.Parse(address[1]);
        }
        Scenes.Register();
        // This only marks Start as pending; its builder runs at the end of the first frame.
        SceneManager.LoadScene("Start");

        BlockingCollection<string> commands = new BlockingCollection<string>();
        Thread input = new Thread(() => {
            string line;
            while ((line = Console.ReadLine()) != null) {
                commands.Add(line.Trim());
            }
            // Closing standard input queues quit, so the main loop ends.
            commands.Add("quit");
        });
        input.IsBackground = true;
        input.Start();

        // The first frame loads Start; commands are taken once its first frame has run.
        Engine.Frame(0);
        // The clock starts after the first frame, so the first timed delta is measured from here.
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        double last = 0;
        while (true) {
            double now = clock.Elapsed.TotalSeconds;
            // The delta is wall time since the previous frame, including the 16 ms sleep and any
            // commands run, so frames come at roughly 60 a second when commands are quick.
            Engine.Frame((float)(now - last));
            last = now;
            Thread.Sleep(16);
            string command;
            // Every queued command runs before the next frame, so if one loads a scene, later
            // commands in the same batch still see the old scene until that frame ends.
            while (commands.TryTake(out command)) {
                if (command == "quit") {
                    Engine.Quit();
                    return;
                }
                run(command);
            }
        }
    }

    static void run(string command) {
        // Only the first space splits, so "set Name two words" passes "Name two words", which set
        // splits again at its first space.
        string[] words = command.Split(new char[] { ' ' }, 2);
        string arg = words.Length > 1 ? words[1] : string.Empty;
        try {
            if (words[0] == "show") {
                show();
            } else if (words[0] == "set") {
                set(arg.Split(new char[] { ' ' }, 2));
            } else if (words[0] == "key") {
                // Enum.Parse takes a name such as Return or a number such as 13; an unknown name
                // throws and its message is printed below.
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
            } else if (words[0].Contains(".")) {
                fire(words[0].Split('.'), arg);
            } else if (words[0].Length > 0) {
                Console.WriteLine("Commands: show | set NAME VALUE | Type.method [ARG] | key Return | key Escape | quit");
            }
        } catch (TargetInvocationException e) {
            // Errors raised inside an invoked handler arrive wrapped, so the inner exception is
            // logged in full, while other failures print only their message.
            Debug.Log(e.InnerException);
        } catch (Exception e) {
            Console.WriteLine(e.Message);
        }
    }

    /// <summary>
    /// Fires a handler of the first such component, as a button's or a field's event does.
    /// </summary>
    static void fire(string[] typeAndMethod, string arg) {
        // Only types from the assembly that holds Scenes resolve, by their full name.
        Type type = typeof(Scenes).Assembly.GetType(typeAndMethod[0]);
        // Find skips inactive objects and takes the first match in scene order.
        Component target = type == null ? null : Engine.Find(type);
        if (target == null) {
            Console.WriteLine("No " + typeAndMethod[0] + " in this scene");
            return;
        }
        // GetMethod sees public methods only; an unknown name gives null, and the next line then
        // throws.
        MethodInfo method = type.GetMethod(typeAndMethod[1]);
        ParameterInfo[] parameters = method.GetParameters();
        // Only the first parameter gets a value, converted from the text with invariant culture,
        // so "2.5" becomes a float 2.5 for a float parameter.
        object[] values = parameters.Length == 0 ? null : new object[] { Convert.ChangeType(arg, parameters[0].ParameterType, CultureInfo.InvariantCulture) };
        method.Invoke(target, values);
    }

    /// <summary>
    /// Types into the InputField, sets the Toggle or moves the Slider of the named object.
    /// </summary>
    static void set(string[] nameAndValue) {
        // Takes the first object with exactly that name, active or not; no match leaves target
        // null and the loop throws.
        GameObject target = Engine.scene.Find(g => g.name == nameAndValue[0]);
        string value = nameAndValue.Length > 1 ? nameAndValue[1] : string.Empty;
        // Every field, toggle or slider on the object gets the same value; bool.Parse takes true
        // or false in any letter case.
        foreach (Component c in target.components) {
            if (c is InputField) {
                ((InputField)c).text = value;
            } else if (c is Toggle) {
                ((Toggle)c).isOn = bool.Parse(value);
            } else if (c is Slider) {
                ((Slider)c).value = float.Parse(value, CultureInfo.InvariantCulture);
            }
        }
    }

    /// <summary>
    /// Prints each active object with what a screen would show of it.
    /// </summary>
    static void show() {
        Console.WriteLine("Scene " + Engine.sceneName);
        foreach (GameObject g in Engine.scene) {
            // Inactive objects are left out entirely.
            if (!g.activeSelf) {
                continue;
            }
            List<string> shown = new List<string>();
            foreach (Component c in g.components) {
                if (c is Text) {
                    shown.Add("text \"" + ((Text)c).text.Replace("\n", "\\n") + "\"");
                } else if (c is InputField) {
                    shown.Add("field \"" + ((InputField)c).text.Replace("\n", "\\n") + "\"");
                } else if (c is Toggle) {
                    shown.Add(((Toggle)c).isOn ? "on" : "off");
                } else if (c is Slider) {
                    shown.Add("slider " + ((Slider)c).value.ToString(CultureInfo.InvariantCulture));
                } else if (c is Image) {
                    Image image = (Image)c;
                    // With a textured sprite, the sprite's rect size follows the colour, for
                    // example image 512x256.
                    shown.Add("colour " + image.color + (image.sprite == null || image.sprite.texture == null ? "" : " image " + image.sprite.rect.width + "x" + image.sprite.rect.height));
                } else if (c is AudioSource) {
                    AudioSource audio = (AudioSource)c;
                    shown.Add(audio.clip == null ? "no sound" : audio.clip.name + (audio.isPlaying ? " playing" : " stopped"));
                } else if (c is RectTransform && g.name.EndsWith("(Clone)")) {
                    shown.Add("at " + ((RectTransform)c).anchoredPosition);
                }
            }
            // Objects with none of these components print no line.
            if (shown.Count > 0) {
                Console.WriteLine(g.name + ": " + string.Join(", ", shown));
            }
        }
    }
}
