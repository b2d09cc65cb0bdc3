/*
 * Neutral standing state. On start it snaps to ground and plays the landing clip if a landing was
 * marked, otherwise the idle clip, unless "WithoutPlayIdle" is set. It then resumes the last
 * movement or falls back to the advance state. Each frame it turns via clip 1 when a turn is
 * needed.
 */
using UnityEngine;

/// <summary>
/// 正常状态类
/// </summary>
public class Idle : ActionFightBase
{
    bool isNeedChangeDirction;//是否需要改变方向

    /// <summary>
    /// 开始进行该行为
    /// </summary>
    public override void StartAction()
    {
        // Snaps to ground height and z = 0 before the base start runs.
        playerTrans.position = new Vector3(playerTrans.position.x, 0, 0);
        base.StartAction();

        //空中行走：
        if (actionManager.hash["IsLanding"] != null)
        {
            // A landing flag from FallDown plays landing clip 2 and skips the rest of the start.
            animator.SetBool(Jump.IsLanding, true);
            CrossFadeAction(2, 0.04f);
            return;
        }

        if (actionManager.hash["WithoutPlayIdle"] == null)
        {
            CrossFadeAction(0, 0.05f);
        }
        // When the last movement cannot be resumed the advance state is tried. Otherwise it is
        // cleared so it does not fire later.
        if (!actionManager.ChangeToLastMovement())
        {
            actionManager.ChangeToAdvanceState();
        }
        else
        {
            actionManager.ClearAdvanceStateType();
        }
    }

    /// <summary>
    /// 每帧更新行为
    /// </summary>
    public override void UpdateAction()
    {
        base.UpdateAction();

        ChangeIdleDirection();

        if (CheckIsActionEqualCurState(0))
        {
            // Retried every frame while in plain idle.
            actionManager.ChangeToLastMovement();
        }
    }

    /// <summary>
    /// 转身
    /// </summary>
    void ChangeIdleDirection()
    {
        //下一个攻击行为是否需要转身
        isNeedChangeDirction = CheckNeedChangeDirection();
        if (isNeedChangeDirction)
        {
            // The bool starts the turn clip. The turn itself happens only while clip 1 plays.
            animator.SetBool("IdleDirection", true);

        }

        if (CheckIsActionEqualCurState(1))
        {
            // Calls the base turn directly, because this class overrides ChangeDirection to do
            // nothing.
            base.ChangeDirection();
            animator.SetBool("IdleDirection", false);
        }
    }

    /// <summary>
    /// 行为结束时调用
    /// </summary>
    public override void OnActionOver()
    {
        base.OnActionOver();

        // Clears the turn request so it does not carry into the next idle.
        animator.SetBool("IdleDirection", false);
    }

    /// <summary>
    /// 重写的转身方法
    /// </summary>
    protected override void ChangeDirection()
    {
        //不需要
    }
}
