/*
 * Delayed follow-up shot. Each instance registers under its player's tag. FireLeiQiu schedules
 * Fire after delayTime, and Fire spends a light ball from ZengFu and creates effect 2 only if one
 * was available.
 */
using UnityEngine;
using System.Collections.Generic;

public class LuoLei : NormalSkill
{
    public static Dictionary<string, LuoLei> InstanceDic = new Dictionary<string, LuoLei>();

    public float delayTime;

    public override void InitAction()
    {
        base.InitAction();
        // A later registration under the same tag replaces the earlier one.
        InstanceDic[playerTrans.tag] = this;
    }
    

    public void FireLeiQiu()
    {
        actionManager.TimerMgr.CreateTimer("LuoLei", Fire, delayTime, 0f, 0, false);
    }

    private void Fire()
    {
        Transform lightBallTransform;
        if(ZengFu.InstanceDic[playerTrans.tag].UseLightBall(out lightBallTransform))
        {
            gameObject.GetComponent<EffectManager>().OnCreateSkillEffectMessage(2);
        }
    }
}
