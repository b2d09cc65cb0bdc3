/*
 * Plays a standing hit reaction. OnBeHit picks the upper- or lower-body clip and reads the freeze
 * time. UpdateAction scales clip speed so the clip lasts that time, then returns to Idle.
 * OnBeHitAfterShake pushes this fighter back, or pushes the attacker when at the border.
 */
using UnityEngine;

/// <summary>
/// 正常状态被击类
/// </summary>
public class IdleBeHit : ActionFightBase
{
    /// <summary>
    /// Seconds, from a millisecond value; for example 150 becomes 0.15.
    /// </summary>
    float hitFrozen; //停顿时间

    /// <summary>
    /// 被击者自身:在被击状态下可格挡
    /// </summary>
    public override void OnBeHit(FileData hitInfoData, FileData singleHitData, HitResult hitResult)
    {
        base.OnBeHit(hitInfoData, singleHitData, hitResult);

        //播放被击动作：
        if (hitResult.bodyBeHitType == BodyBeHitType.UpBody)
        {
            // Any other body type plays no new clip.
            PlayAction(0);
        }
        else if (hitResult.bodyBeHitType == BodyBeHitType.DownBody)
        {
            PlayAction(1);
        }

        //冻结时间：Hit中的hitFrozen用在被击者受击效果顿帧时间上
        hitFrozen = hitInfoData.GetInt(19) / 1000.0f;
    }

    /// <summary>
    /// 每帧更新行为
    /// </summary>
    public override void UpdateAction()
    {
        base.UpdateAction();

        //速度:
        if (CheckIsActionEqualCurState(0) || CheckIsActionEqualCurState(1))
        {
            // Zero keeps the normal speed. Otherwise speed = length / freeze, so the clip lasts
            // that long; 0.3 over 0.15 gives 2.
            if (hitFrozen != 0)
            {
                //状态长度 = 冻结时间 * speed
                //speed = 状态长度/冻结时间
                animator.speed = curStateInfo.length / hitFrozen;
            }

        }

        //当动作结束时切换成闲置：
        if (CheckIsActionOver(0) || CheckIsActionOver(1))
        {
            actionManager.ChangeActionByType(StateType.Idle);
        }
    }

    /// <summary>
    /// 被击者在震动之后发生的事情
    /// 这过程要在震动之后立即执行
    /// </summary>
    public override void OnBeHitAfterShake(FileData hitInfoData, FileData singleHitData, HitResult hitResult)
    {
        base.OnBeHitAfterShake(hitInfoData, singleHitData, hitResult);

        //撞墙反弹的处理
        float targetGoBackDistance = singleHitData.GetFloat(3);
        float targetGoBackTime = singleHitData.GetFloat(5);

        //在边界的时候，撞的时候如果没有发生效果则使用推角色
        if (!actionManager.isBorder)
        {
            iTween.MoveBy(playerTrans.gameObject, iTween.Hash("z", -targetGoBackDistance, "time", targetGoBackTime));
        }
        else
        {
            //关闭对方吧的缓动
            if (!hitResult.isEffect)
            {
                iTween.Stop(targetTrans.gameObject);
                iTween.MoveBy(targetTrans.gameObject, iTween.Hash("z", -targetGoBackDistance, "time", targetGoBackTime));
            }

        }
    }
}
