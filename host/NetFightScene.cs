using SteamMultiplayer.Core;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Online versus in the map scene: the network player the fight spawns once both sides have
    /// loaded, as the scene's FightSceneController holds it, and the tips panel for the notices of
    /// a rematch or a rival who left.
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
            GameObject tips = new GameObject("TipsContainer");
            for (int i = 1; i <= 3; i++)
            {
                Scenes.Child(tips, "DynamicTopTip/Transform" + i).transform.localPosition = new Vector3(0f, 40f * i, 0f);
            }
        }
    }
}
