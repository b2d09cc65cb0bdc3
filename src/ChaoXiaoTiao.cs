/*
 * Runs a parabolic jump. Start cross-fades to action 1, sets JumpID, clears IsLanding, derives
 * gravity and speeds from jumpHigh, jumpTime and jumpDistance, and spawns smoke. While state 0
 * plays, each frame moves the player along the arc, and touchdown snaps it to y = 0 and zeroes
 * JumpID. The landing effect then spawns once and IsLanding is set. Landed with state 2 current,
 * the jump ends into Idle.
 */
using UnityEngine;

public class ChaoXiaoTiao : ActionAttackBase {
    public static int JumpID = Animator.StringToHash("JumpID");
    public static int IsLanding = Animator.StringToHash("IsLanding");

    public float jumpHigh;
    public float jumpTime;
    public float jumpDistance;
    public int jumpID;

    float verticalSpeed;
    float horizontalSpeed;
    float g;

    public override void StartAction(){
        base.StartAction();

        StartJump();
    }

    /// <summary>
    /// Hands out the live gravity and speeds, with verticalSpeed as decayed so far, so an action
    /// started next can carry on the arc.
    /// </summary>
    public override void GetJumpInfo(out float g, out float verticalSpeed, out float horizontalSpeed){
        g = this.g;
        verticalSpeed = this.verticalSpeed;
        horizontalSpeed = this.horizontalSpeed;
    }

    protected virtual void StartJump(){
        CrossFadeAction(1, 0.04f);
        animator.SetInteger(JumpID, jumpID);
        animator.SetBool(IsLanding, false);
        // The jump begins as GroundSquat; UpdateAction switches to Air once state 0 is current.
        posType = ActionPosType.GroundSquat;
        TweenJumpStart();
        CreateJumpSmoke();
    }

    private void CreateJumpSmoke() {
        //起跳烟尘
        ObjectPool.Instance.Create(13, playerTrans.position, Quaternion.identity, false);
        //飞行烟尘
        Transform rightFootPos = hitboxManager.GetBodyTransformByPartType(BodyPartType.LeftFoot);
        var flySmoke = ObjectPool.Instance.Create(14, playerTrans.position, Quaternion.identity, false);
        // Parented to the foot bone at local zero, so the flying smoke travels with the foot.
        flySmoke.transform.parent = rightFootPos;
        flySmoke.transform.localPosition = Vector3.zero;
    }

    protected void TweenJumpStart(){
        // Example: jumpHigh 2 and jumpTime 1 give g = 4 / 0.25 = 16 and verticalSpeed = sqrt(64) =
        // 8, which peaks after 8 / 16 = 0.5 s (half of jumpTime) at 64 / 32 = 2 units.
        g = 2 * jumpHigh / ((jumpTime / 2) * (jumpTime / 2));
        verticalSpeed = Mathf.Sqrt(2 * jumpHigh * g);
        horizontalSpeed = jumpDistance / jumpTime;
    }

    public override void UpdateAction(){
        base.UpdateAction();

        if (CheckIsActionEqualCurState(0)) {
            if (CheckIsActionEqualCurState(0)) {
                float time = curStateInfo.length;
                // Stretches state 0 over jumpTime: a 0.8 s clip with jumpTime 1 plays at speed
                // 0.8.
                animator.speed = time / jumpTime;
            }

            playerTrans.Translate((Vector3.up * verticalSpeed + Vector3.forward * horizontalSpeed) * Time.deltaTime);
            verticalSpeed -= g * Time.deltaTime;

            posType = ActionPosType.Air;
            if (playerTrans.position.y < 0) {
                Vector3 pos = playerTrans.position;
                pos.y = 0;
                playerTrans.position = pos;
                animator.SetInteger(JumpID, 0);
                posType = ActionPosType.GroundSquat;
            }
        }

        if (animator.GetInteger(JumpID) == 0) {
            if (playerTrans.position.y == 0 && !animator.GetBool(IsLanding)) {
                ObjectPool.Instance.Create(15, playerTrans.position, Quaternion.identity, false);
                animator.SetBool(IsLanding, true);
            }
        }

        if (CheckIsActionEqualCurState(2) && animator.GetBool(IsLanding)) {
            OnJumpOver();
        }

        if (actionManager.LastMovementCommand == CommandType.UB || actionManager.LastMovementCommand == CommandType.UF) {
            if (!animator.GetBool(IsLanding)) {
                actionManager.ChangeToLastMovement();
            }
        }
    }

    public override void OnActionOver(){
        base.OnActionOver();
        posType = ActionPosType.GroundSquat;
        animator.SetInteger(JumpID, 0);
        animator.SetBool(IsLanding, false);
    }

    void OnJumpOver(){
        base.OnActionOver();
        posType = ActionPosType.GroundSquat;
        animator.SetInteger(JumpID, 0);
        animator.SetBool(IsLanding, false);
        actionManager.hash.Add("WithoutPlayIdle", true);
        actionManager.ChangeActionByType(StateType.Idle, ChangeActionType.Local);
    }
}
