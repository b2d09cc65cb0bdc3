/*
 * Moves the fighter down by a fixed amount each frame until it reaches ground height, then marks a
 * landing and switches to Idle.
 */
using UnityEngine;

/// <summary>
/// 落地类
/// </summary>
public class FallDown : ActionFightBase
{
    public float fallDownSpeed;//下落速度

    /// <summary>
    /// 开始进行该行为
    /// </summary>
    public override void StartAction()
    {
        base.StartAction();

        PlayAction(0);
    }

    /// <summary>
    /// 每帧更新行为
    /// </summary>
    public override void UpdateAction()
    {
        base.UpdateAction();

        //不断下落
        playerTrans.position += Vector3.down * fallDownSpeed;

        // The step is applied per frame, not scaled by delta time, so fall speed depends on frame
        // rate.
        if (playerTrans.position.y <= 0)
        {
            // Clamps to ground so no negative height carries into Idle.
            playerTrans.position = new Vector3(playerTrans.position.x, 0, playerTrans.position.z);


            //记录可立即跳跃：
            actionManager.hash.Add("IsLanding", true);
            // The "IsLanding" key is read by Idle.StartAction to play the landing clip.
            actionManager.ChangeActionByType(StateType.Idle);
        }
    }
}
