/*
 * Sets a player's control mode and switches its input components to match; RequireComponent makes
 * Unity add the listed siblings along with this one.
 */
using UnityEngine;

/// <summary>
/// 玩家属性管理，分本地，AI，网络
/// </summary>
[RequireComponent(typeof(KeyInputController))]
[RequireComponent(typeof(CommandController))]
[RequireComponent(typeof(HitBoxManager))]
[RequireComponent(typeof(ActionManager))]
[RequireComponent(typeof(PlayerEntity))]
[RequireComponent(typeof(EffectCenter))]
[RequireComponent(typeof(TimerManager))]
public class PlayerController : PlayerComponent<Player>
{
    public PlayerType playerType;


    /// <summary>
    /// Only AI and NetMirror disable keyboard input; AI also adds a new AIManager on every call, so
    /// calling this twice adds two.
    /// </summary>
    public void InitPlayerController(PlayerType playerType)
    {
        this.playerType = playerType;
        if (playerType == PlayerType.AI)
        {
            GetComponent<KeyInputController>().enabled = false;
            AIManager aiManager = this.gameObject.AddComponent<AIManager>();
        }
        if (playerType == PlayerType.NetMirror)
        {
            GetComponent<KeyInputController>().enabled = false;
        }
    }

    /// <summary>
    /// Changes the type without touching any input component.
    /// </summary>
    public void SetPlayerType(PlayerType setType)
    {
        playerType = setType;
    }
}
