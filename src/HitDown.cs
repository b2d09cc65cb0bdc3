/*
 * Plays a knock-down: snaps to ground with clip 0, keeps the fighter unhittable and unthrowable
 * during clip 1, and returns to Idle when clip 1 ends.
 */
using UnityEngine;

/// <summary>
/// 击倒类
/// </summary>
public class HitDown : ActionFightBase
{
    /// <summary>
    /// 开始进行该行为
    /// </summary>
    public override void StartAction()
    {
        base.StartAction();

        PlayAction(0);
        playerTrans.position = new Vector3(playerTrans.position.x, 0, 0);
    }

    /// <summary>
    /// 每帧更新行为
    /// </summary>
    public override void UpdateAction()
    {
        base.UpdateAction();

        // Rising: cannot be hit or thrown.
        if (CheckIsActionEqualCurState(1))
        {
            __isCantHit = true;
            __isCantThrow = true;
        }

        if (CheckIsActionOver(1))
        {
            actionManager.ChangeActionByType(StateType.Idle);
        }
    }
}
