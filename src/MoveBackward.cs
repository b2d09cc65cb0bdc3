/*
 * Walk-back action that retreats at moveSpeed. While the opponent is within 8 units on x and
 * attacking, it raises PreIdleDefend and stands still instead. Footstep events drop pool entry 12
 * under the left or right foot.
 */
using UnityEngine;

public class MoveBackward : ActionFightBase
{
    public float moveSpeed = 3f;

    public override void StartAction()
    {
        base.StartAction();
        CrossFadeAction(0, 0.03f, 0);
    }

    public override void UpdateAction()
    {
        base.UpdateAction();

        // Inside that range during an attack the player does not move; the animator is told to
        // prepare the standing guard.
        if ((Mathf.Abs(playerTrans.position.x - targetTrans.position.x) < 8f)
            && targetActionManager.currentAction.IsAttacking())
        {
            animator.SetBool("PreIdleDefend", true);
        }
        else
        {
            animator.SetBool("PreIdleDefend", false);
            // No movement until the walk state itself is playing.
            if (!CheckIsActionEqualCurState(0))
            {
                return;
            }

            playerTrans.Translate(Vector3.back * moveSpeed * Time.deltaTime);

            // Turning around means switching to MoveForward.
            if (CheckNeedChangeDirection())
            {
                actionManager.ChangeActionByType(StateType.MoveForward, ChangeActionType.Local);
            }

            actionManager.ChangeToLastMovement();
        }
    }

    public override void OnCreateEffect(int effectID)
    {
        base.OnCreateEffect(effectID);

        if (effectID == 1)
        {
            Transform footTransform = hitboxManager.GetBodyTransformByPartType(BodyPartType.LeftFoot);
            Vector3 pos = footTransform.position;
            pos.y = 0;
            // The foot position is flattened to y = 0 so the mark lies on the ground; effect 1
            // uses the left foot, effect 2 the right, and other ids spawn nothing.
            ObjectPool.Instance.Create(12, pos, playerTrans.rotation, false);
        }
        else if (effectID == 2)
        {
            Transform footTransform = hitboxManager.GetBodyTransformByPartType(BodyPartType.RightFoot);
            Vector3 pos = footTransform.position;
            pos.y = 0;
            ObjectPool.Instance.Create(12, pos, playerTrans.rotation, false);
        }
    }
}
