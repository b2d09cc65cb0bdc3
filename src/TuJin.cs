/*
 * Effect 403 consumes a ZengFu light ball registered under this player's tag to set charge level
 * 2; otherwise it falls back to the base effect.
 */
using UnityEngine;

public class TuJin : NormalSkill {
    public override void OnCreateEffect(int effectID){
        if (effectID == 403) {
            Transform leiQiu;
            if (ZengFu.InstanceDic[playerTrans.tag].UseLightBall(out leiQiu)) {
                SetChargeLevel(2);
            } else {
                base.OnCreateEffect(effectID);
            }
        } else {
            base.OnCreateEffect(effectID);
        }
    }
}
