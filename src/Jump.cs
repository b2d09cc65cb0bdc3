/*
 * Ground jump. StartAction works out a parabola from height, time and distance. UpdateAction moves
 * the player along it while the airborne animator state plays, snaps them to the ground, spawns a
 * landing effect once and hands over to Idle when the landing state is reached. The JumpID and
 * IsLanding animator parameters mark each phase. GetJumpInfo shares the arc with actions that
 * follow in mid-air.
 */
using UnityEngine;

public class Jump : ActionFightBase
{
    /// <summary>
    /// Hashed once so animator calls use ids instead of strings.
    /// </summary>
    public static int JumpID = Animator.StringToHash("JumpID");
    public static int IsLanding = Animator.StringToHash("IsLanding");

    public float jumpHigh;
    public float jumpTime;
    public float jumpDistance;
    public int jumpID;

    private float verticalSpeed;
    private float horizontalSpeed;
    private float g;

    public override void StartAction()
    {
        base.StartAction();
        StartJump();
    }

    protected virtual void StartJump()
    {
        CrossFadeAction(1, 0.04f, 0);
        animator.SetInteger(JumpID, jumpID);
        animator.SetBool(IsLanding, false);
        TweenJumpStart();
        CreateJumpSmoke();
    }

    private void CreateJumpSmoke()
    {
        // Pool entry 13 stays at the take-off spot; entry 14 is parented to the left foot at zero
        // offset so it travels with the foot.
        ObjectPool.Instance.Create(13, playerTrans.position, Quaternion.identity);
        Transform footPosTrans = hitboxManager.GetBodyTransformByPartType(BodyPartType.LeftFoot);
        GameObject smokeObj = ObjectPool.Instance.Create(14, playerTrans.position, Quaternion.identity);
        smokeObj.transform.parent = footPosTrans;
        smokeObj.transform.localPosition = Vector3.zero;
    }

    protected void TweenJumpStart()
    {
        // Chosen so the peak comes at half of jumpTime: g = 8h/T² and v = sqrt(2hg) = 4h/T, so v/g
        // = T/2. With h 2.8 and T 2 this gives g 5.6, v 5.6 and a peak after 1 second.
        g = 2 * jumpHigh / ((jumpTime / 2) * (jumpTime / 2));
        verticalSpeed = Mathf.Sqrt(2 * jumpHigh * g);
        horizontalSpeed = jumpDistance / jumpTime;
    }

    /// <summary>
    /// Returns the live values; verticalSpeed drops every frame, so a follow-up action gets the
    /// speed at the moment of switching.
    /// </summary>
    public override void GetJumpInfo(out float g, out float verticalSpeed, out float horizontalSpeed)
    {
        g = this.g;
        verticalSpeed = this.verticalSpeed;
        horizontalSpeed = this.horizontalSpeed;
    }

    public override void UpdateAction()
    {
        base.UpdateAction();
        

        if (CheckIsActionEqualCurState(0))
        {
            if (CheckIsActionEqualCurState(0))
            {
                float length = curStateInfo.length;
                // Scales playback so the clip spans jumpTime, e.g. a 1 s clip over a 0.8 s jump
                // plays at 1.25.
                animator.speed = length / jumpTime;
            }
            
            // Moves with the speed from before this frame's gravity step, along the player's local
            // axes.
            playerTrans.Translate((Vector3.up * verticalSpeed + Vector3.forward * horizontalSpeed) * Time.deltaTime);
            verticalSpeed -= g * Time.deltaTime;

            posType = ActionPosType.Air;

            // Dropping below ground clamps y to 0 and clears JumpID, which the block below treats
            // as touchdown.
            if (playerTrans.position.y < 0)
            {
                Vector3 pos = playerTrans.position;
                pos.y = 0;
                playerTrans.position = pos;
                animator.SetInteger(JumpID, 0);
                posType = ActionPosType.GroundIdle;
            }
        }

        if (animator.GetInteger(JumpID) == 0)
        {
            // IsLanding lets the landing effect spawn only once per jump.
            if (playerTrans.position.y == 0 && !animator.GetBool(IsLanding))
            {
                ObjectPool.Instance.Create(15, playerTrans.position, Quaternion.identity);
                animator.SetBool(IsLanding, true);
            }
        }

        if (CheckIsActionEqualCurState(2) && animator.GetBool(IsLanding))
        {
            OnJumpOver();
        }
    }

    public override void OnActionOver()
    {
        base.OnActionOver();
        animator.SetInteger(JumpID, 0);
        animator.SetBool(IsLanding, false);
    }

    private void OnJumpOver()
    {
        base.OnActionOver();
        animator.SetInteger(JumpID, 0);
        animator.SetBool(IsLanding, false);

        // Leaves a WithoutPlayIdle flag in the manager's hash before switching to Idle.
        actionManager.hash.Add("WithoutPlayIdle", true);
        actionManager.ChangeActionByType(StateType.Idle, ChangeActionType.Local);
    }
}
