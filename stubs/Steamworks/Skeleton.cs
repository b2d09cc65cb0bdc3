// Stand-in for Steamworks.NET (Steam sign-in, stats, matchmaking and P2P): type skeleton.
namespace Steamworks
{
    public struct CSteamID { }
    public struct CGameID { }
    public class Callback<T> { }
    public class CallResult<T> { }
    public struct UserStatsStored_t { }
    public struct UserStatsReceived_t { }
    public struct UserAchievementStored_t { }
    public struct LeaderboardScoresDownloaded_t { }
    public struct LeaderboardScoreUploaded_t { }
    public struct LeaderboardFindResult_t { }
    public struct GameOverlayActivated_t { }
    public struct SteamLeaderboard_t { }
    public struct ControllerHandle_t { }
    public struct ControllerDigitalActionHandle_t { }
    public struct ControllerAnalogActionHandle_t { }
    public struct ControllerActionSetHandle_t { }
    public struct LobbyMatchList_t { }
}
