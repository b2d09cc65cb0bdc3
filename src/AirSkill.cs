/*
 * A skill allowed only at or above lessHigh: once state 0 passes normalizedTime moveTag, it drifts
 * forward at xSpeed and down at ySpeed per second, and it is clamped to ground level with posType
 * GroundIdle.
 */
using UnityEngine;

public class AirSkill : NormalSkill {
    public float xSpeed;
    public float ySpeed;
    public float moveTag;
    public float lessHigh;

    public override bool CheckIsCanDoAction(CommandType type){
        if (base.CheckIsCanDoAction(type)){
            return playerTrans.position.y >= lessHigh;
        }
        return false;
    }

    public override void UpdateAction(){
        if (CheckIsActionEqualCurState(0) && curStateInfo.normalizedTime >= moveTag) {
            playerTrans.Translate(Vector3.forward * xSpeed * Time.deltaTime);
            playerTrans.Translate(Vector3.down * ySpeed * Time.deltaTime);
        }

        // This runs every frame whatever the state, so any dip below 0 is clamped at once.
        if (playerTrans.position.y <= 0) {
            Vector3 newPos = playerTrans.position;
            newPos.y = 0;
            playerTrans.position = newPos;

            posType = ActionPosType.GroundIdle;
        }

        base.UpdateAction();
    }
}
