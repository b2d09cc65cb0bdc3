using SteamMultiplayer.Core;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Online versus in the map scene: the network player the fight spawns once both sides have
    /// loaded, as the scene's FightSceneController holds it.
    /// </summary>
    public static class NetFightScene
    {
        public static void Build(FightSceneController controller)
        {
            if (ScenesMansger.FightType != FightType.NetAgainst)
            {
                return;
            }
            controller.PlayerNetController = Resources.Load<GameObject>(NetScene.NetPlayer).GetComponent<Identity>();
        }
    }
}
