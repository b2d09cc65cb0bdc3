/*
 * EffectBase that runs through an ordered list of hit stages. In each stage it can hit a player
 * once and another effect once; a hit stops its movement, then the stage's interval must pass
 * before the next stage starts. Each frame HitInfoUpdate runs first, and while an interval is
 * running it ends the frame there, so hit checks, movement, border checks and the lifetime timer
 * in base.Update are all held. Otherwise it checks effect hits, then player hits, then updates
 * isCanMove before moving. After the last stage it destroys itself when isDestroyWhenHitOver is
 * set.
 */
using System.Collections.Generic;
using UnityEngine;

public class HitInfoEffect : EffectBase
{
    /// <summary>
    /// When false, the effect stays alive after its last stage.
    /// </summary>
    public bool isDestroyWhenHitOver = true;
    public List<EffectHitInfo> effectHitInfoList = new List<EffectHitInfo>();

    /// <summary>
    /// Index of the active stage; equal to the list count once every stage is used.
    /// </summary>
    int currentHitInfoIndex;
    bool isHitInfoUsedOver;
    

    public override void InitEffect()
    {
        base.InitEffect();
        foreach (EffectHitInfo info in effectHitInfoList)
        {
            info.ResetEffectHitInfo();
        }
        currentHitInfoIndex = 0;
        isHitInfoUsedOver = false;
    }

    /// <summary>
    /// Called when another effect's hit test finds this one; the active stage then counts as having
    /// hit an effect.
    /// </summary>
    public override void WhenEffectHitEffect()
    {
        if (effectHitInfoList.Count == 0 || currentHitInfoIndex >= effectHitInfoList.Count)
        {
            return;
        }
        effectHitInfoList[currentHitInfoIndex].isCanNotHitEffects = true;
    }

    protected override void Update()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        //更新info
        if(HitInfoUpdate())
        {
            // While a stage's interval runs, the rest of Update, base.Update included, is skipped.
            return;
        }

        CheckHitEffect();
        CheckHitPlayer();
        CheckAndSetIsCanMove();
        base.Update();
    }

    private void CheckAndSetIsCanMove()
    {
        // Past the last stage isCanMove is left as it was; the last stage had set it to false, so
        // a surviving effect stays still.
        if (currentHitInfoIndex >= effectHitInfoList.Count)
        {
            return;
        }
        if (effectHitInfoList[currentHitInfoIndex].isCanNotHitPlayer || effectHitInfoList[currentHitInfoIndex].isCanNotHitEffects)
        {
            isCanMove = false;
        }        
        else
        {
            isCanMove = true;
        }
    }

    protected virtual void OnHitPlayer()
    {

    }

    void CheckHitEffect()
    {
        if (effectHitInfoList.Count == 0 || currentHitInfoIndex >= effectHitInfoList.Count)
        {
            return;
        }
        if (effectHitInfoList[currentHitInfoIndex].isCanNotHitEffects)
        {
            return;
        }
        List<HitBox[]> hitList;
        if (!WhenHitedEffect(out hitList))
        {
            return;
        }
        // The hit effect appears at this effect's own position and rotation.
        if (assistEffectInfo.hitEffectID != -1)
        {
            ObjectPool.Instance.Create(assistEffectInfo.hitEffectID, transform.position, transform.rotation, false);
        }

        Vector3 tempPos;
        Quaternion tempRot;
        HitBoxManager.CalculateHitPositionAndRotation(hitList[0], out tempPos, out tempRot);
        // Pooled object 21 is also spawned at the hit point computed from the first hit pair.
        ObjectPool.Instance.Create(21, tempPos, Quaternion.identity, false);

        effectHitInfoList[currentHitInfoIndex].isCanNotHitEffects = true;
    }

    void CheckHitPlayer()
    {
        if (effectHitInfoList.Count == 0 || currentHitInfoIndex >= effectHitInfoList.Count)
        {
            return;
        }
        if (effectHitInfoList[currentHitInfoIndex].isCanNotHitPlayer)
        {
            return;
        }

        //获取被击中的盒子
        List<HitBox[]> hitList;
        bool isBlock;
        if (!WhenHitedPlayer(out hitList, out isBlock))
        {
            return;
        }

        //通过被击中的盒子判断伤害结果
        FileData hitInfo = FileReader.Instance.GetFileDataByNameAndID("HitInfos_" + playerName, effectHitInfoList[currentHitInfoIndex].hitInfoID);
        // The owner's facing is passed in because hit results depend on direction.
        HitResult result = ActionAttackBase.CalculateHitResultByHitedBoxList(hitInfo, hitList, selfActionManager.IsLeftForward());
        result.isBlock = isBlock;
        //根据伤害结果改变对方玩家的状态
        targetActionManager.ChangeToBeHit(playerName, effectHitInfoList[currentHitInfoIndex].hitInfoID, result);
        if (result.hitResultType != HitResultType.None)
        {
            //创建特效
            if (assistEffectInfo.hitEffectID != -1)
            {
                ObjectPool.Instance.Create(assistEffectInfo.hitEffectID, transform.position, transform.rotation, false);
            }
            effectHitInfoList[currentHitInfoIndex].isCanNotHitPlayer = true;
            OnHitPlayer();
        }
    }

    //只有当两方hitInfo的攻击都完成后，特效进度才会向前一步
    bool HitInfoUpdate()
    {
        if (effectHitInfoList.Count == 0 || isHitInfoUsedOver)
        {
            return false;
        }

        // A stage waits only after it has hit something; until then it stays current.
        if (effectHitInfoList[currentHitInfoIndex].isCanNotHitPlayer || effectHitInfoList[currentHitInfoIndex].isCanNotHitEffects)
        {
            bool isFinish = effectHitInfoList[currentHitInfoIndex].UpdateIntervalTime();
            if (isFinish)
            {
                currentHitInfoIndex++;
                if (currentHitInfoIndex >= effectHitInfoList.Count)
                {
                    isHitInfoUsedOver = true;
                    if (isDestroyWhenHitOver)
                    {
                        DestorySelf();
                    }                    
                }
            }
            // Returns true on the frame that advances too, so the new stage is first checked on
            // the next frame.
            return true;
        }

        return false;
    }

}
