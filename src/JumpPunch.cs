/*
 * Airborne punch that carries on the prior action's arc, read through GetJumpInfo, and goes to
 * Idle once the player falls below y = -1, snapping back to ground level.
 */
using UnityEngine;

public class JumpPunch : ActionAttackBase
{
    public float jumpOverTag;

    private float verticalSpeed;
    private float horizontalSpeed;
    private float g;

    public override void StartAction()
    {
        base.StartAction();
        actionManager.beforeAction.GetJumpInfo(out g, out verticalSpeed, out horizontalSpeed);
        PlayAction(0, 0);
    }

    public override void UpdateAction()
    {
        base.UpdateAction();

        playerTrans.Translate((Vector3.up * verticalSpeed + Vector3.forward * horizontalSpeed) * Time.deltaTime);
        verticalSpeed -= g * Time.deltaTime;

        if (playerTrans.position.y < -1)
        {
            Vector3 pos = playerTrans.position;
            pos.y = 0;
            playerTrans.position = pos;
            actionManager.ChangeActionByType(StateType.Idle, ChangeActionType.Local);
        }
    }

    /// <summary>
    /// Overridden with no body, so the base turning logic does not run during the punch.
    /// </summary>
    protected override void ChangeDirection()
    {
    }
}
