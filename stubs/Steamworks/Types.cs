// Stand-in for Steamworks.NET (Steam sign-in, stats, matchmaking and P2P): ids, handles and enums.
using System;

namespace Steamworks
{
    public struct CSteamID : IEquatable<CSteamID>
    {
        public ulong m_SteamID;

        public CSteamID(ulong ulSteamID)
        {
            m_SteamID = ulSteamID;
        }

        public bool Equals(CSteamID other)
        {
            return m_SteamID == other.m_SteamID;
        }

        public override bool Equals(object other)
        {
            return other is CSteamID && Equals((CSteamID)other);
        }

        public override int GetHashCode()
        {
            return m_SteamID.GetHashCode();
        }

        public override string ToString()
        {
            return m_SteamID.ToString();
        }

        public static bool operator ==(CSteamID x, CSteamID y)
        {
            return x.m_SteamID == y.m_SteamID;
        }

        public static bool operator !=(CSteamID x, CSteamID y)
        {
            return x.m_SteamID != y.m_SteamID;
        }
    }

    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }
    }

    public struct CGameID
    {
        public ulong m_GameID;

        public CGameID(AppId_t nAppID)
        {
            m_GameID = nAppID.m_AppId;
        }

        public static explicit operator ulong(CGameID id)
        {
            return id.m_GameID;
        }
    }

    public struct SteamAPICall_t
    {
        public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0);

        public ulong m_SteamAPICall;

        public SteamAPICall_t(ulong value)
        {
            m_SteamAPICall = value;
        }
    }

    public struct SteamLeaderboard_t
    {
        public ulong m_SteamLeaderboard;

        public SteamLeaderboard_t(ulong value)
        {
            m_SteamLeaderboard = value;
        }

        public override bool Equals(object other)
        {
            return other is SteamLeaderboard_t && ((SteamLeaderboard_t)other).m_SteamLeaderboard == m_SteamLeaderboard;
        }

        public override int GetHashCode()
        {
            return m_SteamLeaderboard.GetHashCode();
        }

        public static bool operator ==(SteamLeaderboard_t x, SteamLeaderboard_t y)
        {
            return x.m_SteamLeaderboard == y.m_SteamLeaderboard;
        }

        public static bool operator !=(SteamLeaderboard_t x, SteamLeaderboard_t y)
        {
            return x.m_SteamLeaderboard != y.m_SteamLeaderboard;
        }
    }

    public struct SteamLeaderboardEntries_t
    {
        public ulong m_SteamLeaderboardEntries;

        public SteamLeaderboardEntries_t(ulong value)
        {
            m_SteamLeaderboardEntries = value;
        }
    }

    public struct ControllerHandle_t
    {
        public ulong m_ControllerHandle;

        public ControllerHandle_t(ulong value)
        {
            m_ControllerHandle = value;
        }

        public override string ToString()
        {
            return m_ControllerHandle.ToString();
        }
    }

    public struct ControllerActionSetHandle_t
    {
        public ulong m_ControllerActionSetHandle;

        public ControllerActionSetHandle_t(ulong value)
        {
            m_ControllerActionSetHandle = value;
        }

        public override string ToString()
        {
            return m_ControllerActionSetHandle.ToString();
        }
    }

    public struct ControllerDigitalActionHandle_t
    {
        public ulong m_ControllerDigitalActionHandle;

        public ControllerDigitalActionHandle_t(ulong value)
        {
            m_ControllerDigitalActionHandle = value;
        }

        public override string ToString()
        {
            return m_ControllerDigitalActionHandle.ToString();
        }
    }

    public struct ControllerAnalogActionHandle_t
    {
        public ulong m_ControllerAnalogActionHandle;

        public ControllerAnalogActionHandle_t(ulong value)
        {
            m_ControllerAnalogActionHandle = value;
        }

        public override string ToString()
        {
            return m_ControllerAnalogActionHandle.ToString();
        }
    }

    public struct ControllerDigitalActionData_t
    {
        public byte bState;
        public byte bActive;
    }

    public struct ControllerAnalogActionData_t
    {
        public float x;
        public float y;
        public byte bActive;
    }

    /// <summary>
    /// Only two results are declared here, though Steamworks.NET's EResult has many more members
    /// with these same values, so no other result code can be named.
    /// </summary>
    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultInvalidParam = 8
    }

    public enum ESteamAPICallFailure
    {
        k_ESteamAPICallFailureNone = -1,
        k_ESteamAPICallFailureInvalidHandle = 2
    }

    /// <summary>
    /// Steamworks.NET also has private and invisible lobby types, but only friends-only and public
    /// are declared here.
    /// </summary>
    public enum ELobbyType
    {
        k_ELobbyTypeFriendsOnly = 1,
        k_ELobbyTypePublic = 2
    }

    public enum EChatRoomEnterResponse
    {
        k_EChatRoomEnterResponseSuccess = 1,
        k_EChatRoomEnterResponseDoesntExist = 2,
        k_EChatRoomEnterResponseNotAllowed = 3,
        k_EChatRoomEnterResponseFull = 4
    }

    [Flags]
    public enum EChatMemberStateChange
    {
        k_EChatMemberStateChangeEntered = 0x0001,
        k_EChatMemberStateChangeLeft = 0x0002
    }

    /// <summary>
    /// Steamworks.NET also has the no-delay unreliable and the buffered reliable send types, but
    /// only these two exist here.
    /// </summary>
    public enum EP2PSend
    {
        k_EP2PSendUnreliable = 0,
        k_EP2PSendReliable = 2
    }

    public enum ELeaderboardSortMethod
    {
        k_ELeaderboardSortMethodAscending = 1,
        k_ELeaderboardSortMethodDescending = 2
    }

    public enum ELeaderboardDisplayType
    {
        k_ELeaderboardDisplayTypeNumeric = 1
    }

    public enum ELeaderboardDataRequest
    {
        k_ELeaderboardDataRequestGlobal = 0,
        k_ELeaderboardDataRequestGlobalAroundUser = 1,
        k_ELeaderboardDataRequestFriends = 2
    }

    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodKeepBest = 1,
        k_ELeaderboardUploadScoreMethodForceUpdate = 2
    }
}
