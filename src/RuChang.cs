/*
 * When the entry skill ends, tells the fight scene which player finished, by tag Player1 or
 * Player2; any other tag notifies nothing.
 */
using UnityEngine;

public class RuChang : NormalSkill
{
    protected override void OnNormalSkillOver()
    {
        base.OnNormalSkillOver();
        if (actionManager.tag == "Player1")
        {
            FightSceneController.Instance.OnPlayer1RuChangOver();
        }
        else if(actionManager.tag == "Player2")
        {
            FightSceneController.Instance.OnPlayer2RuChangOver();
        }
    }
}
