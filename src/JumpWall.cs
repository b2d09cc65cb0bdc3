/*
 * Wall jump, allowed only while the manager reports the player at the border. StartAction plays
 * the take-off state and computes an arc as Jump does, plus the total flight time. UpdateAction
 * moves the player along the arc in animator state 1, lands them as a squat and spawns a landing
 * effect once. It switches to Idle when state 2 plays after landing.
 */
using UnityEngine;

public class JumpWall : ActionFightBase
{
    /// <summary>
    /// With these defaults g is 5.6, vertical speed 5.6 and horizontal speed 2.5, with the peak
    /// after 1 second.
    /// </summary>
    public float jumpHigh = 2.8f;
    public float jumpTime = 2f;
    public float jumpDistance = 5f;
    private float verticalSpeed;
    private float horizontalSpeed;
    private float g;
    private float floatWholeTime;

    public override bool CheckIsCanDoAction(CommandType type)
    {
        if (!base.CheckIsCanDoAction(type))
        {
            return false;
        }

        if (!actionManager.isBorder)
        {
            return false;
        }

        return true;
    }

    public override void StartAction()
    {
       
        base.StartAction();
        PlayAction(0, 0);
        animator.SetBool(Jump.IsLanding, false);
        posType = ActionPosType.Air;
        TweenJumpStart();
    }

    private void TweenJumpStart()
    {
        g = 2 * jumpHigh / ((jumpTime / 2) * (jumpTime / 2));
        verticalSpeed = Mathf.Sqrt(2 * jumpHigh * g);
        horizontalSpeed = jumpDistance / jumpTime;

        // Adds the fall from the peak, measured from the current altitude; from ground level with
        // the defaults that is 1 + 1 = 2 seconds.
        float totalHeight = jumpHigh + playerTrans.position.y;
        float fallToGroundTime = Mathf.Sqrt(2 * totalHeight / g);
        floatWholeTime = jumpTime / 2 + fallToGroundTime;
    }

    public override void GetJumpInfo(out float g, out float verticalSpeed, out float horizontalSpeed)
    {
        g = this.g;
        verticalSpeed = this.verticalSpeed;
        horizontalSpeed = this.horizontalSpeed;
    }

    public override void UpdateAction()
    {
        base.UpdateAction();


        if (CheckIsActionEqualCurState(1))
        {
            if (CheckIsActionEqualCurState(1))
            {
                float length = curStateInfo.length;
                float speedRate = length / floatWholeTime;
                // Stretches state 1's clip over the whole flight.
                animator.speed = speedRate;
            }

            playerTrans.Translate((Vector3.up * verticalSpeed + Vector3.forward * horizontalSpeed) * Time.deltaTime);
            verticalSpeed -= g * Time.deltaTime;

            posType = ActionPosType.Air;

            if (playerTrans.position.y < 0)
            {
                Vector3 pos = playerTrans.position;
                pos.y = 0;
                playerTrans.position = pos;
                // Touchdown reports GroundSquat rather than GroundIdle.
                posType = ActionPosType.GroundSquat;
            }

            // y is exactly 0 after the clamp above; IsLanding keeps the effect to one spawn.
            if (playerTrans.position.y == 0 && !animator.GetBool(Jump.IsLanding))
            {
                ObjectPool.Instance.Create(15, playerTrans.position, Quaternion.identity, false);
                animator.SetBool(Jump.IsLanding, true);
            }
        }

        if (CheckIsActionEqualCurState(2) && animator.GetBool(Jump.IsLanding))
        {
            OnJumpOver();
        }
    }

    public override void OnActionOver()
    {
        base.OnActionOver();
        // posType is left at Air whether the jump ends normally or is cut short.
        posType = ActionPosType.Air;
        animator.SetBool(Jump.IsLanding, false);
    }

    private void OnJumpOver()
    {
        base.OnActionOver();
        posType = ActionPosType.Air;
        animator.SetBool(Jump.IsLanding, false);

        // Leaves a WithoutPlayIdle flag in the manager's hash before switching to Idle.
        actionManager.hash.Add("WithoutPlayIdle", true);
        actionManager.ChangeActionByType(StateType.Idle, ChangeActionType.Local);
    }
}
