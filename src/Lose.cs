/*
 * Hides the opponent's model, but only when this action's stateType is Lose.
 */
using UnityEngine;

public class Lose : NormalSkill
{
    public override void StartAction()
    {
        base.StartAction();
        if (stateType == StateType.Lose)
        {
            targetEntity.HideModel();
        }
    }
}
