/*
 * Continues a jump arc taken from the previous action's GetJumpInfo: each frame moves the player
 * and reduces vertical speed by g. After sinking below -0.8, the player snaps to ground level and
 * switches to Idle.
 */
using UnityEngine;

public class JumpSkill : ActionAttackBase {
    public float jumpOverTag;
    private float verticalSpeed;
    private float horizontalSpeed;
    private float g;

    public override void StartAction(){
        base.StartAction();

        actionManager.beforeAction.GetJumpInfo(out g, out verticalSpeed, out horizontalSpeed);
        PlayAction(0);
    }

    public override void UpdateAction(){
        base.UpdateAction();

        playerTrans.Translate((Vector3.up*verticalSpeed + Vector3.forward*horizontalSpeed)*Time.deltaTime);
            verticalSpeed -= g * Time.deltaTime;
            if (playerTrans.position.y < -0.8f) {
                Vector3 pos = playerTrans.position;
                pos.y = 0;
                playerTrans.position = pos;
                actionManager.ChangeActionByType(StateType.Idle, ChangeActionType.Local);
            }
    }

    /// <summary>
    /// The empty body keeps the base direction change from running during this action.
    /// </summary>
    protected override void ChangeDirection(){
    }
}
