/*
 * Standing block that holds the player in guard for a time read from the hit data, then returns to
 * the last movement. OnBeHit restarts the timer and sets its length, UpdateAction advances it each
 * frame, and CheckIsCanChangeTo refuses non-defend actions until it runs out.
 */
using UnityEngine;

public class IdleDefend : ActionFightBase
{
    private float blockFrozen;
    private float frozenTimer;

    /// <summary>
    /// While the block time is running only actions whose moveType is Defend may take over; after
    /// that the base rule decides.
    /// </summary>
    public override bool CheckIsCanChangeTo(ActionBase changeToAction, ChangeActionType changeActionType)
    {
        if (CheckIsDefending() && changeToAction.moveType != ActionMoveType.Defend)
        {
            return false;
        }
        return base.CheckIsCanChangeTo(changeToAction, changeActionType);
    }

    public override void OnBeHit(FileData hitInfoData, FileData singleHitData, HitResult hitResult)
    {
        base.OnBeHit(hitInfoData, singleHitData, hitResult);
        frozenTimer = 0;
        PlayAction(0, 0);
        // The integer in field 20 is divided by 1000, so 250 becomes 0.25 seconds of
        // Time.deltaTime to accumulate.
        blockFrozen = hitInfoData.GetInt(20) / 1000f;
    }

    public override void OnActionOver()
    {
        base.OnActionOver();
        frozenTimer = 0;
    }

    private bool CheckIsDefending()
    {
        // Until the first hit sets blockFrozen it is 0, so this is false and UpdateAction calls
        // ChangeToLastMovement from the first frame.
        return frozenTimer < blockFrozen;
    }

    public override void UpdateAction()
    {
        base.UpdateAction();
        frozenTimer += Time.deltaTime;

        if (!CheckIsDefending())
        {
            actionManager.ChangeToLastMovement();
        }
    }

    public override void OnBeHitAfterShake(FileData hitInfoData, FileData singleHitData, HitResult hitResult)
    {
        base.OnBeHitAfterShake(hitInfoData, singleHitData, hitResult);
        float targetShakeDistance = singleHitData.GetFloat(3);
        float shakeTime = singleHitData.GetFloat(5);
        // Away from the border the defender slides back; at the border the attacker is pushed
        // instead unless hitResult.isEffect is set. iTween.Stop first cancels a slide still
        // running on that object.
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
