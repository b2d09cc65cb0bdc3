/*
 * Lists the kinds of peer-to-peer packages with fixed int codes, so each kind keeps its number
 * however the members are ordered.
 */
namespace SteamMultiplayer.Core
{
    public enum P2PPackageType : int
    {
        SyncTransform = 0,
        SeverClose = 1,
        Instantiate = 2,
        Broadcast = 3,
        SendMessage = 4,
        Sync = 5,
        DeleteObject = 6,
        LoadScene = 7,
        RPC = 8,
        Custom = 9,
        #region Assistance
        AnimatorState = 10,
        AnimatorParamter = 11,
        #endregion
        /// <summary>
        /// 离开游戏大厅
        /// </summary>
        LeftLobby = 12,
        FightSceneCmd = 13,
    }
}
