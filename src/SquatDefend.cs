/*
 * Crouching block. Entering crossfades to the crouch-guard state. Each blocked hit plays state 0
 * and starts a block time read from the hit data, and until that time runs out only Defend actions
 * may replace this one. Each frame it raises PreSquatDefend when the opponent is within 8 units on
 * x and attacking. It also handles turning through state 2 and calls ChangeToLastMovement once the
 * block time is over.
 */
using UnityEngine;

public class SquatDefend : ActionFightBase
{
    private float blockFrozen;
    private float frozenTimer;
    private bool isNeedChangeDirction;

    public override bool CheckIsCanChangeTo(ActionBase changeToAction, ChangeActionType changeActionType)
    {
        // Same lock as the standing block: only Defend actions may interrupt a running block.
        if (CheckIsDefending() && changeToAction.moveType != ActionMoveType.Defend)
        {
            return false;
        }
        return base.CheckIsCanChangeTo(changeToAction, changeActionType);
    }

    public override void StartAction()
    {
        base.StartAction();
        animator.SetBool(Jump.IsLanding, false);
        // Skips the crossfade when the guard state is already playing.
        if (!CheckIsActionEqualCurState(1))
        {
            CrossFadeAction(1, 0.05f, 0);
        }
    }

    public override void OnBeHit(FileData hitInfoData, FileData singleHitData, HitResult hitResult)
    {
        base.OnBeHit(hitInfoData, singleHitData, hitResult);
        PlayAction(0, 0);
        frozenTimer = 0;
        // Field 20 divided by 1000, e.g. 300 gives 0.3 seconds.
        blockFrozen = hitInfoData.GetInt(20) / 1000f;
    }

    public override void OnActionOver()
    {
        base.OnActionOver();
        frozenTimer = 0;
        // The flags are cleared so the next action does not inherit a pending guard or turn.
        animator.SetBool("PreSquatDefend", false);
        animator.SetBool("SquatDirection", false);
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

        if ((Mathf.Abs(playerTrans.position.x - targetTrans.position.x) < 8f)
            && targetActionManager.currentAction.IsAttacking())
        {
            animator.SetBool("PreSquatDefend", true);
        }
        else
        {
            animator.SetBool("PreSquatDefend", false);
        }

        ChangeSquatDirection();
        // The timer advances after the direction handling, so a turn is still processed on the
        // frame the block ends.
        frozenTimer += Time.deltaTime;

        if (!CheckIsDefending())
        {
            actionManager.ChangeToLastMovement();
        }
    }

    private void ChangeSquatDirection()
    {
        isNeedChangeDirction = CheckNeedChangeDirection();

        if (isNeedChangeDirction)
        {
            animator.SetBool("SquatDirection", true);
        }

        if (CheckIsActionEqualCurState(2))
        {
            // State 2 is where the base turn is applied, past the empty override below.
            base.ChangeDirection();
            animator.SetBool("SquatDirection", false);
        }
    }

    protected override void ChangeDirection()
    {

    }

    public override void OnBeHitAfterShake(FileData hitInfoData, FileData singleHitData, HitResult hitResult)
    {
        base.OnBeHitAfterShake(hitInfoData, singleHitData, hitResult);
        float targetShakeDistance = singleHitData.GetFloat(3);
        float shakeTime = singleHitData.GetFloat(5);
        // Away from the border the defender slides back; at the border the attacker is pushed
        // unless hitResult.isEffect is set.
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
