/*
 * When this effect hits a player, tells the attacker's LuoLei to fire.
 */
using UnityEngine;

public class LuoLeiEffect : HitInfoEffect
{
    protected override void OnHitPlayer()
    {
        base.OnHitPlayer();
        LuoLei.InstanceDic[selfActionManager.tag].FireLeiQiu();
    }
}
