// Stand-in for Steamworks.NET (Steam sign-in, stats, matchmaking and P2P): callback and call-result structs.
namespace Steamworks
{
    /// <summary>
    /// Callback and call-result structs; several lack fields that Steam's have, such as
    /// LobbyEnter_t's chat permissions and locked flag, LobbyChatUpdate_t's member making the
    /// change and LobbyDataUpdate_t's member id.
    /// </summary>
    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
        public CSteamID m_steamIDUser;
    }

    public struct UserStatsStored_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public string m_rgchAchievementName;
        public uint m_nCurProgress;
        public uint m_nMaxProgress;
    }

    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }

    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public byte m_bSuccess;
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public int m_nScore;
        public byte m_bScoreChanged;
        public int m_nGlobalRankNew;
        public int m_nGlobalRankPrevious;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
        public int m_cDetails;
    }

    public struct LobbyMatchList_t
    {
        public uint m_nLobbiesMatching;
    }

    public struct LobbyCreated_t
    {
        public EResult m_eResult;
        public ulong m_ulSteamIDLobby;
    }

    public struct LobbyEnter_t
    {
        public ulong m_ulSteamIDLobby;
        public uint m_EChatRoomEnterResponse;
    }

    public struct LobbyChatUpdate_t
    {
        public ulong m_ulSteamIDLobby;
        public ulong m_ulSteamIDUserChanged;
        public uint m_rgfChatMemberStateChange;
    }

    public struct LobbyDataUpdate_t
    {
        public ulong m_ulSteamIDLobby;
        public byte m_bSuccess;
    }

    public struct P2PSessionRequest_t
    {
        public CSteamID m_steamIDRemote;
    }
}
