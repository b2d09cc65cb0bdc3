// Stand-in for Steamworks.NET (Steam sign-in, stats, matchmaking and P2P): lobbies, kept in this process.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamMatchmaking
    {
        private class Lobby
        {
            public CSteamID id;
            public CSteamID owner;
            public ELobbyType type;
            public int memberLimit;
            public bool joinable = true;
            public readonly List<CSteamID> members = new List<CSteamID>();
            public readonly List<KeyValuePair<string, string>> data = new List<KeyValuePair<string, string>>();
        }

        // Lobby ids are chat-room ids, as with Steam.
        private const ulong LobbyIDBase = 0x0186000000000000UL;

        private static readonly Dictionary<ulong, Lobby> lobbies = new Dictionary<ulong, Lobby>();
        private static ulong lastLobby;

        // No lobbies (a fresh start of the service).
        internal static void Clear()
        {
            lobbies.Clear();
        }

        private static Lobby Find(CSteamID steamIDLobby)
        {
            Lobby lobby;
            lobbies.TryGetValue(steamIDLobby.m_SteamID, out lobby);
            return lobby;
        }

        // The creator enters the lobby at once: LobbyCreated_t, then LobbyEnter_t.
        public static SteamAPICall_t CreateLobby(ELobbyType eLobbyType, int cMaxMembers)
        {
            CSteamID user = SteamStandIn.CurrentUser;
            Lobby lobby = new Lobby { id = new CSteamID(LobbyIDBase + ++lastLobby), owner = user, type = eLobbyType, memberLimit = cMaxMembers };
            lobby.members.Add(user);
            lobbies[lobby.id.m_SteamID] = lobby;
            LobbyCreated_t created = new LobbyCreated_t { m_eResult = EResult.k_EResultOK, m_ulSteamIDLobby = lobby.id.m_SteamID };
            SteamAPICall_t call = Dispatcher.Call(created);
            Dispatcher.Post(user, created);
            Dispatcher.Post(user, new LobbyEnter_t { m_ulSteamIDLobby = lobby.id.m_SteamID, m_EChatRoomEnterResponse = (uint)EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess });
            return call;
        }

        // LobbyEnter_t to the joiner (call result and callback); the other members get LobbyChatUpdate_t.
        public static SteamAPICall_t JoinLobby(CSteamID steamIDLobby)
        {
            CSteamID user = SteamStandIn.CurrentUser;
            Lobby lobby = Find(steamIDLobby);
            EChatRoomEnterResponse response = EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess;
            if (lobby == null)
            {
                response = EChatRoomEnterResponse.k_EChatRoomEnterResponseDoesntExist;
            }
            else if (!lobby.members.Contains(user))
            {
                if (lobby.members.Count >= lobby.memberLimit)
                {
                    response = EChatRoomEnterResponse.k_EChatRoomEnterResponseFull;
                }
                else if (!lobby.joinable)
                {
                    response = EChatRoomEnterResponse.k_EChatRoomEnterResponseNotAllowed;
                }
                else
                {
                    lobby.members.Add(user);
                    ChatUpdate(lobby, user, EChatMemberStateChange.k_EChatMemberStateChangeEntered);
                }
            }
            LobbyEnter_t enter = new LobbyEnter_t { m_ulSteamIDLobby = steamIDLobby.m_SteamID, m_EChatRoomEnterResponse = (uint)response };
            Dispatcher.Post(user, enter);
            return Dispatcher.Call(enter);
        }

        // The next member becomes owner; an empty lobby is gone.
        public static void LeaveLobby(CSteamID steamIDLobby)
        {
            CSteamID user = SteamStandIn.CurrentUser;
            Lobby lobby = Find(steamIDLobby);
            if (lobby == null || !lobby.members.Remove(user))
            {
                return;
            }
            if (lobby.members.Count == 0)
            {
                lobbies.Remove(lobby.id.m_SteamID);
                return;
            }
            if (lobby.owner == user)
            {
                lobby.owner = lobby.members[0];
            }
            ChatUpdate(lobby, user, EChatMemberStateChange.k_EChatMemberStateChangeLeft);
        }

        private static void ChatUpdate(Lobby lobby, CSteamID changed, EChatMemberStateChange change)
        {
            foreach (CSteamID member in lobby.members)
            {
                if (member != changed)
                {
                    Dispatcher.Post(member, new LobbyChatUpdate_t
                    {
                        m_ulSteamIDLobby = lobby.id.m_SteamID,
                        m_ulSteamIDUserChanged = changed.m_SteamID,
                        m_rgfChatMemberStateChange = (uint)change
                    });
                }
            }
        }

        // Lists the public lobbies that can be joined; GetLobbyByIndex reads this list.
        public static SteamAPICall_t RequestLobbyList()
        {
            List<CSteamID> found = new List<CSteamID>();
            foreach (Lobby lobby in lobbies.Values)
            {
                if (lobby.type == ELobbyType.k_ELobbyTypePublic && lobby.joinable)
                {
                    found.Add(lobby.id);
                }
            }
            SteamStandIn.Current.lobbyList = found;
            return Dispatcher.Call(new LobbyMatchList_t { m_nLobbiesMatching = (uint)found.Count });
        }

        public static CSteamID GetLobbyByIndex(int iLobby)
        {
            List<CSteamID> found = SteamStandIn.Current.lobbyList;
            return iLobby >= 0 && iLobby < found.Count ? found[iLobby] : new CSteamID(0);
        }

        // Only the owner may set data; every member gets LobbyDataUpdate_t.
        public static bool SetLobbyData(CSteamID steamIDLobby, string pchKey, string pchValue)
        {
            Lobby lobby = Find(steamIDLobby);
            if (lobby == null || lobby.owner != SteamStandIn.CurrentUser)
            {
                return false;
            }
            // Keys of any length are stored here, while Steam caps lobby data keys at 255
            // characters.
            int index = lobby.data.FindIndex(pair => pair.Key == pchKey);
            KeyValuePair<string, string> entry = new KeyValuePair<string, string>(pchKey, pchValue);
            if (index < 0)
            {
                lobby.data.Add(entry);
            }
            else
            {
                lobby.data[index] = entry;
            }
            foreach (CSteamID member in lobby.members)
            {
                Dispatcher.Post(member, new LobbyDataUpdate_t { m_ulSteamIDLobby = lobby.id.m_SteamID, m_bSuccess = 1 });
            }
            return true;
        }

        public static string GetLobbyData(CSteamID steamIDLobby, string pchKey)
        {
            Lobby lobby = Find(steamIDLobby);
            if (lobby == null)
            {
                return string.Empty;
            }
            int index = lobby.data.FindIndex(pair => pair.Key == pchKey);
            return index < 0 ? string.Empty : lobby.data[index].Value;
        }

        public static int GetLobbyDataCount(CSteamID steamIDLobby)
        {
            Lobby lobby = Find(steamIDLobby);
            return lobby == null ? 0 : lobby.data.Count;
        }

        public static bool GetLobbyDataByIndex(CSteamID steamIDLobby, int iLobbyData, out string pchKey, int cchKeyBufferSize, out string pchValue, int cchValueBufferSize)
        {
            Lobby lobby = Find(steamIDLobby);
            if (lobby == null || iLobbyData < 0 || iLobbyData >= lobby.data.Count)
            {
                pchKey = null;
                pchValue = null;
                return false;
            }
            pchKey = Fit(lobby.data[iLobbyData].Key, cchKeyBufferSize);
            pchValue = Fit(lobby.data[iLobbyData].Value, cchValueBufferSize);
            return true;
        }

        // A text cut to a buffer of the given size, one place kept for the terminating zero.
        private static string Fit(string text, int bufferSize)
        {
            return text.Length < bufferSize ? text : text.Substring(0, System.Math.Max(bufferSize - 1, 0));
        }

        /// <summary>
        /// Member counts, members by index and the owner are answered here for any lobby, even one
        /// the current user is not in; Steam gives them only to members of the lobby.
        /// </summary>
        public static int GetNumLobbyMembers(CSteamID steamIDLobby)
        {
            Lobby lobby = Find(steamIDLobby);
            return lobby == null ? 0 : lobby.members.Count;
        }

        public static CSteamID GetLobbyMemberByIndex(CSteamID steamIDLobby, int iMember)
        {
            Lobby lobby = Find(steamIDLobby);
            return lobby != null && iMember >= 0 && iMember < lobby.members.Count ? lobby.members[iMember] : new CSteamID(0);
        }

        public static CSteamID GetLobbyOwner(CSteamID steamIDLobby)
        {
            Lobby lobby = Find(steamIDLobby);
            return lobby == null ? new CSteamID(0) : lobby.owner;
        }

        public static int GetLobbyMemberLimit(CSteamID steamIDLobby)
        {
            Lobby lobby = Find(steamIDLobby);
            return lobby == null ? 0 : lobby.memberLimit;
        }

        public static bool SetLobbyJoinable(CSteamID steamIDLobby, bool bLobbyJoinable)
        {
            Lobby lobby = Find(steamIDLobby);
            if (lobby == null || lobby.owner != SteamStandIn.CurrentUser)
            {
                return false;
            }
            lobby.joinable = bLobbyJoinable;
            return true;
        }
    }
}
