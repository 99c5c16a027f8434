using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the program's scenes in this process, frame by frame, with its files in a temporary folder.
/// </summary>
static class Game {
    public static readonly string Data = Path.Combine(Path.GetTempPath(), "giveaway-tests-" + Guid.NewGuid().ToString("N"));

    static Game() {
        Environment.SetEnvironmentVariable("GIVEAWAY_DATA", Data);
        Scenes.Register();
    }

    /// <summary>
    /// A first run: no saved settings; the Start scene is open.
    /// </summary>
    public static ButtonActions Fresh() {
        // The last test's scene starts first, so that it can't take the fresh run's first loads.
        Frames(1);
        PlayerPrefs.Load();
        PlayerPrefs.DeleteAll();
        Restart();
        savedValues.SETUP = false;
        return Open("Start");
    }

    /// <summary>
    /// What a new run has: the settings' file, and savedValues as the process starts.
    /// </summary>
    public static void Restart() {
        PlayerPrefs.Load();
        typeof(savedValues).TypeInitializer.Invoke(null, null);
    }

    /// <summary>
    /// Loads the scene and waits for its files, as a user does before going on.
    /// </summary>
    public static ButtonActions Open(string scene) {
        SceneManager.LoadScene(scene);
        Frames(2);
        Until(() => savedValues.LOADING_IMAGES == 0 && savedValues.LOADING_SOUNDS == 0);
        return UnityEngine.Object.FindObjectOfType<ButtonActions>();
    }

    public static void Frames(int count, float deltaTime = 0.05f) {
        for (int i = 0; i < count; i++) {
            Engine.Frame(deltaTime);
        }
    }

    /// <summary>
    /// Steps frames of 0.05 s, about ten times faster than real time, until done or 15 s pass.
    /// </summary>
    public static void Until(Func<bool> done) {
        for (int i = 0; i < 3000 && !done(); i++) {
            Engine.Frame(0.05f);
            Thread.Sleep(5);
        }
        Assert.True(done());
    }

    public static T Get<T>(string name) {
        return Engine.scene.Find(g => g.name == name).GetComponent<T>();
    }

    public static List<GameObject> All(string name) {
        return Engine.scene.FindAll(g => g.name == name);
    }
}

/// <summary>
/// Twitch chat's stand-in: ngircd from stubs/ngircd.conf on a free loopback port.
/// </summary>
public class Chat : IDisposable {
    Process server;

    public Chat() {
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        MonitorChat.server = "127.0.0.1";
        MonitorChat.port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        Directory.CreateDirectory(Game.Data);
        string conf = Path.Combine(Game.Data, "ngircd.conf");
        File.WriteAllText(conf, File.ReadAllText("ngircd.conf").Replace("Ports = 6667", "Ports = " + MonitorChat.port));
        server = Process.Start(new ProcessStartInfo("sh", "-c 'exec /usr/sbin/ngircd -n -f " + conf + " > /dev/null'") { UseShellExecute = false });
        for (int i = 0; i < 50; i++) {
            try {
                new TcpClient("127.0.0.1", MonitorChat.port).Close();
                return;
            } catch (SocketException) {
                Thread.Sleep(100);
            }
        }
    }

    public void Dispose() {
        server.Kill();
    }
}

/// <summary>
/// A viewer in the channel, who hears every line the server sends.
/// </summary>
class Viewer : IDisposable {
    TcpClient client;
    StreamWriter writer;
    List<string> heard = new List<string>();

    public Viewer(string nick) {
        client = new TcpClient("127.0.0.1", MonitorChat.port);
        StreamReader reader = new StreamReader(client.GetStream());
        writer = new StreamWriter(client.GetStream()) { NewLine = "\r\n", AutoFlush = true };
        writer.WriteLine("PASS giveaway\r\nNICK " + nick + "\r\nUSER " + nick + " 0 * :" + nick + "\r\nJOIN #giveawaybot");
        new Thread(() => {
            try {
                string line;
                while ((line = reader.ReadLine()) != null) {
                    lock (heard) heard.Add(line);
                }
            } catch (Exception) {
            }
        }) { IsBackground = true }.Start();
        Game.Until(() => Heard(" JOIN :#giveawaybot"));
    }

    public void Say(string text) {
        writer.WriteLine("PRIVMSG #giveawaybot :" + text);
    }

    public bool Heard(string part) {
        lock (heard) return heard.Any(l => l.Contains(part));
    }

    public void Dispose() {
        client.Close();
    }
}
