/*
 * Crouching hit reaction. It plays the hit clip, stretched to a freeze time from the hit data, and
 * returns to Squat when the clip ends. After the hit shake it pushes back the defender, or the
 * attacker when the defender is at the border.
 */
using UnityEngine;

public class SquatBeHit : ActionFightBase
{
    private float hitFrozen;

    public override void OnBeHit(FileData hitInfoData, FileData singleHitData, HitResult hitResult)
    {
        base.OnBeHit(hitInfoData, singleHitData, hitResult);
        PlayAction(0, 0);
        // Field 19 divided by 1000, e.g. 400 gives 0.4 seconds.
        hitFrozen = hitInfoData.GetInt(19) / 1000f;
    }

    public override void UpdateAction()
    {
        base.UpdateAction();

        if (CheckIsActionEqualCurState(0))
        {
            // Zero leaves the animator speed as it is; otherwise a 0.5 s clip with a 0.25 s freeze
            // plays at speed 2.
            if (hitFrozen != 0)
            {
                float length = curStateInfo.length;
                float speedRate = length / hitFrozen;
                animator.speed = speedRate;
            }
        }

        if (CheckIsActionOver(0, 1))
        {
            actionManager.ChangeActionByType(StateType.Squat, ChangeActionType.Local);
        }
    }

    public override void OnBeHitAfterShake(FileData hitInfoData, FileData singleHitData, HitResult hitResult)
    {
        base.OnBeHitAfterShake(hitInfoData, singleHitData, hitResult);
        float targetShakeDistance = singleHitData.GetFloat(3);
        float shakeTime = singleHitData.GetFloat(5);
        // At the border the attacker is pushed instead, unless hitResult.isEffect is set;
        // iTween.Stop cancels any slide still running first.
        if (!actionManager.isBorder)
        {
            iTween.Stop(playerTrans.gameObject);
            iTween.MoveBy(playerTrans.gameObject, iTween.Hash("z", -targetShakeDistance, "time", shakeTime));
        }
        else if (!hitResult.isEffect)
        {
            iTween.Stop(targetTrans.gameObject);
            iTween.MoveBy(targetTrans.gameObject, iTween.Hash("z", -targetShakeDistance, "time", shakeTime));
        }
    }
}
