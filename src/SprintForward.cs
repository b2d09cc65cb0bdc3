/*
 * Forward dash that plays state 0 and returns to Idle when it finishes. Every effect event,
 * whatever its id, places pool entry 11 under both feet at ground level, pointing along the
 * player's facing.
 */
using UnityEngine;

public class SprintForward : ActionFightBase
{
    public override void StartAction()
    {
        base.StartAction();
        PlayAction(0, 0);
    }

    public override void UpdateAction()
    {
        base.UpdateAction();

        if (CheckIsActionOver(0, 1))
        {
            actionManager.ChangeActionByType(StateType.Idle, ChangeActionType.Local);
        }
    }

    public override void OnCreateEffect(int effectID)
    {
        base.OnCreateEffect(effectID);

        Transform leftTransform = hitboxManager.GetBodyTransformByPartType(BodyPartType.LeftFoot);
        Transform rightTransform = hitboxManager.GetBodyTransformByPartType(BodyPartType.RightFoot);
        Vector3 pos = leftTransform.position;
        pos.y = 0;
        Vector3 pos1 = rightTransform.position;
        pos1.y = 0;
        
        // Created with identity rotation, then turned to point forward.
        GameObject effect = ObjectPool.Instance.Create(11, pos, Quaternion.identity);
        effect.transform.forward = playerTrans.forward;

        effect = ObjectPool.Instance.Create(11, pos1, Quaternion.identity);
        effect.transform.forward = playerTrans.forward;
    }
}
