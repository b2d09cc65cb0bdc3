/*
 * Trip reaction. It snaps the player to the ground, plays the fall clip, then turns off root
 * motion and moves to Downing. Effect events spawn the pool entry whose id equals effectID.
 */
using UnityEngine;

public class TripDown : ActionFightBase
{
    public override void StartAction()
    {
        
        base.StartAction();
        PlayAction(0, 0);
        // y and z are zeroed, keeping only x.
        playerTrans.position = new Vector3(playerTrans.position.x, 0, 0);
    }

    public override void UpdateAction()
    {
        base.UpdateAction();

        if (CheckIsActionOver(0, 1))
        {
            // Root motion is turned off before handing over to Downing.
            animator.applyRootMotion = false;
            actionManager.ChangeActionByType(StateType.Downing, ChangeActionType.Local);
        }
    }

    public override void OnCreateEffect(int effectID)
    {
        base.OnCreateEffect(effectID);
        ObjectPool.Instance.Create(effectID, playerTrans.position, playerTrans.rotation);
    }
}
