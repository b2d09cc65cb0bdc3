/*
 * Answers whether the owning player is networked, and on which side, from its PlayerController
 * type. Sibling references are cached in Awake, so CheckIsNetPlayer works before registration.
 * CheckIsMainPlayer and CheckIsMirrorPlayer read through belongToPlayer, so RegisterCompoent must
 * have run before they are called.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 角色操作管理类 
/// </summary>
public class PlayerNetController : PlayerComponent<Player>
{
    private PlayerController playerController;
    private ActionManager actionManager;
    private PlayerEntity entity;
    public PlayerEntity Entity { get { return entity; } set { entity = value; } }

    private void Awake()
    {
        playerController = GetComponent<PlayerController>();
        actionManager = GetComponent<ActionManager>();
        entity = GetComponent<PlayerEntity>();
    }

    public override void RegisterCompoent(Player mBelongToPlayer)
    {
        base.RegisterCompoent(mBelongToPlayer);
    }

    float timeOut;
    public override void BWUpdate()
    {
        base.BWUpdate();
        // timeOut moves to the current time once 0.05 s or more have passed since its last move.
        if (Time.time - timeOut >= 0.05)
        {
            timeOut = Time.time;
        }
    }

    public bool CheckIsNetPlayer()
    {
        // NetMain and NetMirror both count as networked; any other type does not.
        if (playerController.playerType == PlayerType.NetMain || playerController.playerType == PlayerType.NetMirror)
        {
            return true;
        }
        else return false;
    }

    public bool CheckIsMainPlayer()
    {
        return CheckIsMain(belongToPlayer.PlayerController.playerType);
    }

    public bool CheckIsMirrorPlayer()
    {
        return CheckIsMirror(belongToPlayer.PlayerController.playerType);
    }

    bool CheckIsMirror(PlayerType playerType)
    {
        if (playerType == PlayerType.NetMirror)
        {
            return true;
        }
        else return false;
    }

    bool CheckIsMain(PlayerType playerType)
    {
        if (playerType == PlayerType.NetMain)
        {
            return true;
        }
        else return false;
    }
}
