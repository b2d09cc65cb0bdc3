/*
 * On the skill-effect event, marks the effect as cast, spends a light ball from the ZengFu
 * registered under this player's tag, and sends effect 2 if that worked, otherwise effect 1.
 */
using UnityEngine;

public class CiLiQiu : NormalSkill
{
    public override void OnCreateSkillEffect(int effectID)
    {
        __isCastedEffect = true;
        Transform lightBallTransform;
        if (ZengFu.InstanceDic[playerTrans.tag].UseLightBall(out lightBallTransform))
        {
            gameObject.SendMessage("OnCreateSkillEffectMessage", 2);
        }
        else
        {
            gameObject.SendMessage("OnCreateSkillEffectMessage", 1);
        }
    }
}
