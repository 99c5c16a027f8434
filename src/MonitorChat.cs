using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// The Twitch chat bot. Run reads chat on GiveawayController's background thread, while the
/// giveaway calls come from the main thread, so shared state is locked on this object.
/// </summary>
public class MonitorChat {
    // Twitch's chat server. The start points it at a local IRC server for runs and tests.
    public static string server = "irc.chat.twitch.tv";
    public static int port = 6667;

    public GiveawayController parent;
    public bool running = true;

    private TcpClient client;
    private StreamWriter writer;
    private string channel;
    private bool inChannel = false;
    private bool joining = false;
    private List<string> entries = new List<string>();
    private List<string> disqualified = new List<string>();
    // Messages said before the bot is in the channel wait here.
    private Queue<string> unsent = new Queue<string>();

    /// <summary>
    /// Logs in as the bot account, joins #USERNAME after the welcome and reads chat until exit.
    /// </summary>
    public void Run() {
        try {
            TcpClient c = new TcpClient(server, port);
            StreamReader reader = new StreamReader(c.GetStream());
            lock (this) {
                client = c;
                channel = "#" + savedValues.USERNAME.ToLower();
                writer = new StreamWriter(c.GetStream());
                writer.NewLine = "\r\n";
                writer.AutoFlush = true;
                send("PASS " + savedValues.OAUTH);
                send("NICK " + savedValues.USERNAME);
                send("USER " + savedValues.USERNAME + " 0 * :" + savedValues.USERNAME);
            }
            while (running) {
                string line = reader.ReadLine();
                if (line == null) {
                    break;
                }
                read(line);
            }
        } catch (System.Exception e) {
            // exit() closes the connection under the reader, which is no fault.
            if (running) {
                Debug.Log("Chat bot stopped: " + e.Message);
            }
        }
    }

    private void read(string line) {
        // ":nick!user@host PRIVMSG #channel :text" splits into prefix, command, target and text.
        string[] part = line.Split(new char[] { ' ' }, 4);
        if (part[0] == "PING") {
            send("PONG" + line.Substring(4));
        } else if (part.Length > 1 && part[1] == "001") {
            lock (this) {
                send("JOIN " + channel);
                inChannel = true;
                while (unsent.Count > 0) {
                    say(unsent.Dequeue());
                }
            }
        } else if (part.Length > 3 && part[1] == "PRIVMSG" && part[2].ToLower() == channel) {
            enter(part[0].Substring(1).Split('!')[0], part[3].Substring(1));
        }
    }

    private void enter(string name, string text) {
        bool typedKey = savedValues.VERBATIM ? text == savedValues.KEY : text.ToLower().Contains(savedValues.KEY.ToLower());
        lock (this) {
            if (!joining || !typedKey || disqualified.Contains(name)) {
                return;
            }
            if (entries.Contains(name)) {
                // Entering twice disqualifies for the rest of the round, as the join message warns.
                entries.Remove(name);
                disqualified.Add(name);
            } else if (!savedValues.ALLOW_PREV_WINNERS && savedValues.PREV_WINNERS_DICT.ContainsKey(name)) {
                if (savedValues.KICK_REPEATERS) {
                    say(name + " has already won a giveaway and can't enter again.");
                }
            } else {
                entries.Add(name);
                parent.joinQueue.Enqueue(name);
            }
        }
    }

    public void giveawayStart() {
        lock (this) {
            entries.Clear();
            disqualified.Clear();
            joining = true;
            say(format(savedValues.JOIN_MSG, savedValues.LASTWINNER));
        }
    }

    /// <summary>
    /// Closes joining and returns the entrants still in, in the order they joined.
    /// </summary>
    public List<string> giveawayEnd() {
        lock (this) {
            joining = false;
            say(format(savedValues.SPIN_MSG, savedValues.LASTWINNER));
            return new List<string>(entries);
        }
    }

    public void broadcastWinner(string winner) {
        lock (this) {
            say(format(savedValues.WIN_MSG, winner));
        }
    }

    /// <summary>
    /// Leaves chat and closes the connection, so that Run returns.
    /// </summary>
    public void exit() {
        lock (this) {
            if (client == null) {
                return;
            }
            if (inChannel) {
                send("PART " + channel);
            }
            client.Close();
        }
    }

    /// <summary>
    /// Placeholders as on the screens: {0} key, {1} prize, {2} winner, {3} remaining join time.
    /// </summary>
    private string format(string message, string winner) {
        return string.Format(message, savedValues.KEY, savedValues.PRIZE, winner, savedValues.CUR_JOINTIMER);
    }

    // Callers hold the lock.
    private void say(string message) {
        if (savedValues.SILENT) {
            return;
        }
        if (inChannel) {
            send("PRIVMSG " + channel + " :" + message);
        } else {
            unsent.Enqueue(message);
        }
    }

    private void send(string line) {
        lock (this) {
            writer.WriteLine(line);
        }
    }
}
