// Stand-in for Steamworks.NET (Steam sign-in, stats, matchmaking and P2P): the local users of the stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Steamworks
{
    // Stand-in only (not part of Steamworks): the users living in this process. By default one local
    // user with a fixed id, named by the STEAM_PERSONA_NAME environment variable or "Player". A test can
    // add users and switch CurrentUser, so two users can meet in lobbies and P2P. Stats and
    // achievements are kept in memory, and also in DataFolder (one file per user) when it is set
    // (default: the STEAM_STANDIN_DATA environment variable).
    public static class SteamStandIn
    {
        public const ulong DefaultUserID = 76561197960265729UL;

        public const uint AppId = 480;

        public static string DataFolder = Environment.GetEnvironmentVariable("STEAM_STANDIN_DATA");

        public static CSteamID CurrentUser = new CSteamID(DefaultUserID);

        private static readonly Dictionary<ulong, UserRecord> users = new Dictionary<ulong, UserRecord>();
        private static readonly List<StandInController> controllers = new List<StandInController>();
        private static ulong nextUserID = DefaultUserID + 1;
        private static ulong nextControllerHandle = 1;

        // Adds a user with a new id and returns the id.
        public static CSteamID AddUser(string personaName)
        {
            CSteamID id = new CSteamID(nextUserID++);
            users[id.m_SteamID] = new UserRecord(id, personaName);
            return id;
        }

        // Back to the one default user with no stats: forgets the other users, the pads, the lobbies, the
        // leaderboards and the results not yet delivered (a test's fresh start).
        public static void Reset()
        {
            users.Clear();
            controllers.Clear();
            CurrentUser = new CSteamID(DefaultUserID);
            SteamUserStats.Clear();
            SteamMatchmaking.Clear();
            Dispatcher.Clear();
        }

        // Plugs in a pad; SteamController lists it from then on.
        public static StandInController ConnectController()
        {
            StandInController pad = new StandInController(new ControllerHandle_t(nextControllerHandle++));
            controllers.Add(pad);
            return pad;
        }

        public static void DisconnectController(StandInController pad)
        {
            controllers.Remove(pad);
        }

        internal static List<StandInController> Controllers
        {
            get { return controllers; }
        }

        internal static UserRecord Current
        {
            get { return User(CurrentUser); }
        }

        // The record of a user; the default user is made on first use, other unknown ids give null.
        internal static UserRecord User(CSteamID id)
        {
            UserRecord user;
            if (!users.TryGetValue(id.m_SteamID, out user) && id.m_SteamID == DefaultUserID)
            {
                string name = Environment.GetEnvironmentVariable("STEAM_PERSONA_NAME");
                user = new UserRecord(id, string.IsNullOrEmpty(name) ? "Player" : name);
                users[id.m_SteamID] = user;
            }
            return user;
        }
    }

    // Stand-in only: a pad a test plugs in. Buttons and sticks are set by action name.
    public class StandInController
    {
        public readonly ControllerHandle_t Handle;

        internal ControllerActionSetHandle_t actionSet;
        private readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
        private readonly Dictionary<string, float[]> sticks = new Dictionary<string, float[]>();

        internal StandInController(ControllerHandle_t handle)
        {
            Handle = handle;
        }

        public void SetButton(string action, bool pressed)
        {
            buttons[action] = pressed;
        }

        public void SetStick(string action, float x, float y)
        {
            sticks[action] = new float[] { x, y };
        }

        internal bool GetButton(string action)
        {
            bool pressed;
            return buttons.TryGetValue(action, out pressed) && pressed;
        }

        internal float[] GetStick(string action)
        {
            float[] value;
            return sticks.TryGetValue(action, out value) ? value : new float[] { 0f, 0f };
        }
    }

    internal class P2PPacket
    {
        public CSteamID sender;
        public byte[] data;
    }

    // What the service keeps for one user.
    internal class UserRecord
    {
        public readonly CSteamID id;
        public readonly string name;
        public readonly Dictionary<string, int> intStats = new Dictionary<string, int>();
        public readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();
        public readonly List<string> unstoredUnlocks = new List<string>();
        public readonly Dictionary<int, Queue<P2PPacket>> inbox = new Dictionary<int, Queue<P2PPacket>>();
        public readonly HashSet<ulong> p2pSessions = new HashSet<ulong>();
        public readonly HashSet<ulong> p2pRequested = new HashSet<ulong>();
        public List<CSteamID> lobbyList = new List<CSteamID>();
        public bool loaded;

        public UserRecord(CSteamID id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public Queue<P2PPacket> Inbox(int channel)
        {
            Queue<P2PPacket> packets;
            if (!inbox.TryGetValue(channel, out packets))
            {
                packets = new Queue<P2PPacket>();
                inbox[channel] = packets;
            }
            return packets;
        }

        private string FilePath
        {
            get { return Path.Combine(SteamStandIn.DataFolder, id.m_SteamID + ".txt"); }
        }

        // Lines "int name value", "ach name 0|1".
        public void Load()
        {
            loaded = true;
            if (string.IsNullOrEmpty(SteamStandIn.DataFolder) || !File.Exists(FilePath))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split(' ');
                if (parts.Length != 3)
                {
                    continue;
                }
                if (parts[0] == "int")
                {
                    intStats[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                }
                else if (parts[0] == "ach")
                {
                    achievements[parts[1]] = parts[2] == "1";
                }
            }
        }

        public void Save()
        {
            if (string.IsNullOrEmpty(SteamStandIn.DataFolder))
            {
                return;
            }
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> stat in intStats)
            {
                lines.Add("int " + stat.Key + " " + stat.Value.ToString(CultureInfo.InvariantCulture));
            }
            foreach (KeyValuePair<string, bool> achievement in achievements)
            {
                lines.Add("ach " + achievement.Key + " " + (achievement.Value ? "1" : "0"));
            }
            Directory.CreateDirectory(SteamStandIn.DataFolder);
            File.WriteAllLines(FilePath, lines);
        }
    }
}
