/*
 * An aerial move allowed only at or above lessHigh. It launches a fresh arc from the current
 * height, stretches state 0 over the whole flight, and ends into Idle once landed with state 1
 * current. GetJumpInfo exposes the arc to a following action.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class KongJiao : ActionAttackBase {
    public float jumpHigh = 2.8f;
    public float jumpTime = 2.0f;
    public float jumpDistance = 5.0f;

    public float lessHigh = 0.5f;

    float verticalSpeed;
    float horizontalSpeed;
    float g;
    float floatWholeTime;

    public override bool CheckIsCanDoAction(CommandType type){
        if (base.CheckIsCanDoAction(type)){
            return playerTrans.position.y >= lessHigh;
        }
        return false;
    }

    public override void StartAction(){
        base.StartAction();
        PlayAction(0);
        animator.SetBool(Jump.IsLanding, false);
        posType = ActionPosType.Air;
        TweenJumpStart();
    }

    protected override void ChangeDirection(){
    }

    void TweenJumpStart(){
        // The defaults give g = 5.6 / 1 = 5.6 and verticalSpeed = sqrt(31.36) = 5.6, peaking after
        // jumpTime / 2 = 1 s.
        g = 2 * jumpHigh / ((jumpTime / 2) * (jumpTime / 2));
        verticalSpeed = Mathf.Sqrt(2 * jumpHigh * g);
        horizontalSpeed = jumpDistance / jumpTime;

        // The fall from the peak to y = 0 includes the starting height: from y 1.2 the peak is
        // 4.0, the fall takes sqrt(8 / 5.6) ≈ 1.2 s, so floatWholeTime ≈ 2.2 s.
        float jumpPeakHigh = jumpHigh + playerTrans.position.y;
        float downWholeTime = Mathf.Sqrt(2 * jumpPeakHigh / g);
        floatWholeTime = jumpTime / 2 + downWholeTime;
    }

    public override void GetJumpInfo(out float g, out float verticalSpeed, out float horizontalSpeed){
        g = this.g;
        verticalSpeed = this.verticalSpeed;
        horizontalSpeed = this.horizontalSpeed;
    }

    public override void UpdateAction(){
        base.UpdateAction();

        if (CheckIsActionEqualCurState(0)) {
            float time = curStateInfo.length;
            // Scales state 0 so its clip lasts floatWholeTime.
            animator.speed = time / floatWholeTime;

            playerTrans.Translate((Vector3.up * verticalSpeed + Vector3.forward * horizontalSpeed) * Time.deltaTime);
            verticalSpeed -= g * Time.deltaTime;

            posType = ActionPosType.Air;
            // The ground snap triggers only after dropping past -0.8, so the player can sit
            // slightly below 0 for a few frames.
            if (playerTrans.position.y < -0.8f) {
                Vector3 pos = playerTrans.position;
                pos.y = 0;
                playerTrans.position = pos;
                posType = ActionPosType.GroundSquat;
            }
        }

        // The exact y == 0 test is met after the snap; the flag keeps the landing effect to one
        // spawn until it is cleared.
        if (playerTrans.position.y == 0 && !animator.GetBool(Jump.IsLanding)){
            ObjectPool.Instance.Create(15, playerTrans.position, Quaternion.identity, false);
            animator.SetBool(Jump.IsLanding, true);
        }


        if (CheckIsActionEqualCurState(1) && animator.GetBool(Jump.IsLanding)){
            OnJumpOver();
        }
    }

    public override void OnActionOver() {
        base.OnActionOver();
        posType = ActionPosType.Air;
        animator.SetBool(Jump.IsLanding, false);
    }

    void OnJumpOver(){
        base.OnActionOver();
        posType = ActionPosType.Air;
        animator.SetBool(Jump.IsLanding, false);
        actionManager.hash.Add("WithoutPlayIdle", true);
        actionManager.ChangeActionByType(StateType.Idle, ChangeActionType.Local);
    }
}
