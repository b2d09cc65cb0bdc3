/*
 * Plays the thrown fighter's reaction. OnBeHit turns off body hit checks, turns on root motion and
 * plays the state named in the hit data. UpdateAction goes back to Idle once that state ends.
 * OnBeHitAfterShake pushes this fighter back, or pushes the attacker instead when at the border.
 */
using UnityEngine;

/// <summary>
/// 被投掷状态
/// </summary>
public class BeThrowing : ActionFightBase
{
    /// <summary>
    /// Set in OnBeHit and checked each frame by UpdateAction.
    /// </summary>
    int stateHash;

    /// <summary>
    /// 被命中时调用：针对受击者自身
    /// </summary>
    /// <param name="hitInfoData">本次攻击命中信息数据</param>
    /// <param name="hitResult">命中结果信息</param>
    public override void OnBeHit(FileData hitInfoData, FileData singleHitData, HitResult hitResult)
    {
        base.OnBeHit(hitInfoData, singleHitData, hitResult);

        actionManager.isOpenBodyHitCheck = false;
        // Root motion lets the throw clip move the character. It is turned off just before
        // returning to Idle.
        animator.applyRootMotion = true;

        // Full-path hash built from the state name kept at index 8 of the single-hit data.
        stateHash = Animator.StringToHash("Base Layer." + singleHitData.GetString(8));
        Play(stateHash, 0);
    }

    /// <summary>
    /// 每帧更新行为
    /// </summary>
    public override void UpdateAction()
    {
        base.UpdateAction();

        if (CheckIsStateOver(stateHash, 1))
        {
            //恢复第一个摔的状态：
            animator.applyRootMotion = false;
            actionManager.ChangeActionByType(StateType.Idle);
        }
    }

    /// <summary>
    /// 是Hit费Throw攻击类型时，被击者将进入该方法，且要在震动之后立即推出
    /// </summary>
    public override void OnBeHitAfterShake(FileData hitInfoData, FileData singleHitData, HitResult hitResult)
    {
        base.OnBeHitAfterShake(hitInfoData, singleHitData, hitResult);
        //投掷需要的处理：
        float throwedWideOffset = singleHitData.GetFloat(3);
        float throwedWideTime = singleHitData.GetFloat(5);
        // Away from the border this fighter moves back by the hit's offset. At the border, only
        // when the hit has no effect, the attacker's tween is stopped and the attacker is pushed
        // instead.
        if (!actionManager.isBorder)
        {
            iTween.MoveBy(playerTrans.gameObject, iTween.Hash("z", -throwedWideOffset, "time", throwedWideTime));
        }
        else
        {
            if (!hitResult.isEffect)
            {
                iTween.Stop(targetTrans.gameObject);
                iTween.MoveBy(targetTrans.gameObject, iTween.Hash("z", -throwedWideOffset, "time", throwedWideTime));
            }
        }
    }

    /// <summary>
    /// 行为结束时调用
    /// </summary>
    public override void OnActionOver()
    {
        base.OnActionOver();
        // Restores body hit checks turned off in OnBeHit.
        actionManager.isOpenBodyHitCheck = true;
    }
}
