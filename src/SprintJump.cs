/*
 * Starts the jump by playing action 0 directly, then calls TweenJumpStart.
 */
using UnityEngine;

public class SprintJump : Jump {
    protected override void StartJump(){
        PlayAction(0);
        animator.SetInteger("JumpID", jumpID);
        animator.SetBool(IsLanding, false);
        TweenJumpStart();
    }
}
