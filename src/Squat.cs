/*
 * Crouch that turns only through a dedicated animator state. When a turn is needed it raises
 * SquatDirection, and the turn itself is applied once state 1 plays. The empty ChangeDirection
 * override keeps inherited code from turning the player through that method.
 */
using UnityEngine;

public class Squat : ActionFightBase
{
    private bool isNeedChangeDirction;

    public override void StartAction()
    {
        base.StartAction();
        animator.SetBool(Jump.IsLanding, false);
        // Skips the crossfade when already crouching, so the pose is not restarted.
        if (!CheckIsActionEqualCurState(0))
        {
            CrossFadeAction(0, 0.04f, 0);
        }
        actionManager.ChangeToLastMovement();
    }

    public override void UpdateAction()
    {
        base.UpdateAction();
        ChangeSquatDirection();

        if (CheckIsActionEqualCurState(0))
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

        if (CheckIsActionEqualCurState(1))
        {
            // Calls the base turn directly, past the empty override below.
            base.ChangeDirection();
            animator.SetBool("SquatDirection", false);
        }
    }

    public override void OnActionOver()
    {
        base.OnActionOver();
        animator.SetBool("SquatDirection", false);
    }

    protected override void ChangeDirection()
    {

    }
}
