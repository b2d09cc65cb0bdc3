/*
 * Airborne hit reaction. Each hit reads a distance, height and time from the hit data and launches
 * the player on a parabola. The player drifts back while the first animator state plays, and drops
 * into Idle once below ground level.
 */
using UnityEngine;

public class JumpBeHit : ActionFightBase
{
    private float floatDistance;
    private float floatHeight;
    private float floatTime;

    private float verticalSpeed;
    private float horizontalSpeed;
    private float g;
    private float floatWholeTime;

    public override void StartAction()
    {
       
        base.StartAction();
        // Speeds and gravity are cleared so that entering without a launch moves nothing.
        verticalSpeed = 0;
        horizontalSpeed = 0;
        g = 0;
        floatWholeTime = 0;
        PlayAction(0, 0);
    }

    public override void OnBeHit(FileData hitInfoData, FileData singleHitData, HitResult hitResult)
    {
        
        base.OnBeHit(hitInfoData, singleHitData, hitResult);
        floatDistance = singleHitData.GetFloat(3);
        floatHeight = singleHitData.GetFloat(4);
        floatTime = singleHitData.GetFloat(5);

        // A zero height or time would divide by zero below; UpdateAction checks the same fields
        // and skips movement.
        if (floatHeight == 0 || floatTime == 0)
        {
            return;
        }

        g = 2 * floatHeight / ((floatTime / 2) * (floatTime / 2));
        verticalSpeed = Mathf.Sqrt(2 * floatHeight * g);
        horizontalSpeed = floatDistance / floatTime;

        // Flight time is the rise (half of floatTime) plus a free fall from the peak, counted from
        // the current altitude. E.g. height 2, time 1, y 0.5: g 16, fall sqrt(5/16) ≈ 0.56 s,
        // whole ≈ 1.06 s.
        float totalHeight = floatHeight + playerTrans.position.y;
        float fallToGroundTime = Mathf.Sqrt(2 * totalHeight / g);
        floatWholeTime = floatTime / 2 + fallToGroundTime;
    }

    public override void UpdateAction()
    {
        base.UpdateAction();

        if (floatHeight == 0 || floatTime == 0)
        {
            return;
        }

        playerTrans.Translate(Vector3.up * verticalSpeed * Time.deltaTime);
        if (CheckIsActionEqualCurState(0))
        {
            // Backward drift happens only in state 0; later states keep only the vertical motion.
            playerTrans.Translate(Vector3.back * horizontalSpeed * Time.deltaTime);
        }
        verticalSpeed -= g * Time.deltaTime;

        if (CheckIsActionEqualCurState(0))
        {
            float length = curStateInfo.length;
            // Stretches the clip over the whole flight; other states play at normal speed.
            float speedRate = length / floatWholeTime;
            animator.speed = speedRate;
        }
        else
        {
            animator.speed = 1;
        }

        if (playerTrans.position.y < 0)
        {
            OnFallToGround();
        }
    }

    private void OnFallToGround()
    {
        Vector3 pos = playerTrans.position;
        pos.y = 0;
        playerTrans.position = pos;

        // Leaves an IsLanding flag in the manager's hash before switching to Idle.
        actionManager.hash.Add("IsLanding", true);
        actionManager.ChangeActionByType(StateType.Idle, ChangeActionType.Local);
    }
}
