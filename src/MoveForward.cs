/*
 * Walk-forward action. While its walk state plays, it moves along the player's forward axis at
 * moveSpeed each frame and switches to MoveBackward when a turn is needed. Footstep events 1 and 2
 * drop pool entry 12 under the left or right foot.
 */
using UnityEngine;

public class MoveForward : ActionFightBase
{
    public float moveSpeed = 5f;

    public override void StartAction()
    {
        base.StartAction();
        CrossFadeAction(0, 0.03f, 0);
    }

    public override void UpdateAction()
    {
        base.UpdateAction();
        // Skips movement during the crossfade into state 0.
        if (!CheckIsActionEqualCurState(0))
        {
            return;
        }

        playerTrans.Translate(Vector3.forward * moveSpeed * Time.deltaTime);

        if (CheckNeedChangeDirection())
        {
            actionManager.ChangeActionByType(StateType.MoveBackward, ChangeActionType.Local);
        }

        actionManager.ChangeToLastMovement();
    }

    public override void OnCreateEffect(int effectID)
    {
        base.OnCreateEffect(effectID);

        if (effectID == 1)
        {
            Transform footTransform = hitboxManager.GetBodyTransformByPartType(BodyPartType.LeftFoot);
            Vector3 pos = footTransform.position;
            pos.y = 0;
            // Flattened to y = 0 so the mark lies on the ground.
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
