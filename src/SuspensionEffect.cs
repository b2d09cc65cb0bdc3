/*
 * EffectBase that removes itself on its first contact with another effect or a player, or when
 * sprung instead of reversing. Hit checks run before base.Update moves it. Its destroy effect is
 * made through the owning EffectManager, so it gets owners and a lifetime and is recorded there.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuspensionEffect : EffectBase
{
    protected override void Update()
    {
        CheckHitEffect();
        CheckHitPlayer();
        base.Update();
    }

    private void CheckHitEffect()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        List<HitBox[]> hitList;
        if (!WhenHitedEffect(out hitList))
        {
            return;
        }
        DestorySelf();
    }

    private void CheckHitPlayer()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        List<HitBox[]> hitList;
        bool isBlock;
        if (!WhenHitedPlayer(out hitList, out isBlock))
        {
            return;
        }
        DestorySelf();
    }

    public override void OnBeSpring()
    {
        // Being sprung removes the effect instead of reversing it.
        DestorySelf();
    }

    protected override void OnCreateDestroyEffect()
    {
        // Needs manager set, and desEffectID's prefab must carry EffectBase; the new effect is
        // placed here with identity rotation.
        GameObject go = manager.CreateSkillEffect(assistEffectInfo.desEffectID, assistEffectInfo.desEffectDestoryTime, false);
        go.transform.position = transform.position;
    }
}
