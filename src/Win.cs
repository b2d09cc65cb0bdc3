/*
 * Hides the opponent's model, but only when this action's stateType is WinBig.
 */
using UnityEngine;

public class Win : NormalSkill
{
    public override void StartAction()
    {
        base.StartAction();
        if (stateType == StateType.WinBig)
        {
            targetEntity.HideModel();
        }
    }
}
