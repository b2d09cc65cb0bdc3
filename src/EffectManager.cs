/*
 * Per-player component that spawns pooled effects from infoList when action messages arrive,
 * records every spawned instance by objectID in goDic, and removes them again by the rules in
 * destroyList. OnInitActionMessage must run before any creation message, because it caches the
 * ActionBase that placement and ownership read and hands each prefab to the pool. Effects carrying
 * EffectBase get owner, tag and lifetime through CreateSkillEffect and report back through
 * RemoveEffect. The OnActionOver event and each created entry's destroyValueWhenCreate both feed
 * OnDestroyEffectMessage, and PauseAllEffect and BeginAllEffect act only on the tracked instances.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectManager : PlayerComponent<Player>
{
    public List<EffectCreateInfo> infoList;
    public List<EffectDestroyInfo> destroyList;
    ActionBase actionBase;
    /// <summary>
    /// Overwritten with each entry as CreateEffectByTiming loops; UseInfoOnCreateEffect works from
    /// its own parameter.
    /// </summary>
    EffectCreateInfo info;
    /// <summary>
    /// 存储当前生成的特效对应的对象池物体
    /// </summary>
    GameObject goObject;

    /// <summary>
    /// Maps objectID to the instances this manager created. Lists may still hold objects already
    /// returned to the pool, which is why GetEffectNumber counts only active ones.
    /// </summary>
    Dictionary<int, List<GameObject>> goDic = new Dictionary<int, List<GameObject>>();

    public override void RegisterCompoent(Player mBelongToPlayer)
    {
        base.RegisterCompoent(mBelongToPlayer);
    }

    void Awake()
    {
        // OnActionOver runs OnActionOverMessage, which calls OnDestroyEffectMessage with value 0.
        EventManager.AddEventListener((int)EventCode.OnActionOver, OnActionOverMessage);
    }

    void OnDestroy()
    {
        EventManager.RemoveEventListener((int)EventCode.OnActionOver, OnActionOverMessage);
    }

    public void OnInitActionMessage()
    {
        // Cached here and dereferenced by CreateSkillEffect and UseInfoOnCreateEffect, so creation
        // before this call fails.
        actionBase = GetComponent<ActionBase>();
        for (int i = 0; i < infoList.Count; i++)
        {
            EffectCreateInfo info = infoList[i];
            // An entry with no prefab is skipped, so later entries are still pooled in advance.
            if (info.prefab == null)
            {
                continue;
            }
            // Each entry's destroy time and catch number are passed to the pool under its
            // objectID.
            ObjectPool.Instance.AdvanceCreate(info.objectID, info.prefab, info.destoryTime, info.catchNumber);
        }        
    }

    /// <summary>
    /// 所有特效暂停，但只有用统一的对象池制作的特效，才会被暂停
    /// </summary>
    public void PauseAllEffect()
    {
        // Only instances recorded in goDic are paused.
        foreach (List<GameObject> goList in goDic.Values)
        {
            for (int i = 0; i < goList.Count; i++)
            {
                PauseEffect(goList[i]);
            }
        }
    }

    /// <summary>
    /// 所有特效重新开始，但只有用统一的对象池制作的特效，才会被重新开始
    /// </summary>
    public void BeginAllEffect()
    {
        foreach (List<GameObject> goList in goDic.Values)
        {
            for (int i = 0; i < goList.Count; i++)
            {
                BeginEffect(goList[i]);
            }
        }
    }

    void PauseEffect(GameObject go)
    {
        // Inactive instances are pooled and skipped.
        if (!go.activeSelf)
        {
            return;
        }
        if (go.GetComponent<EffectBase>() != null)
        {
            go.GetComponent<EffectBase>().SetIsCanMove(false);
        }
        Animator[] animators = go.GetComponentsInChildren<Animator>(true);
        foreach (Animator an in animators)
        {
            // Animators, including those on inactive children, are slowed to 0.01 rather than set
            // to 0; BeginEffect restores 1.
            an.speed = 0.01f;
        }
    }

    void BeginEffect(GameObject go)
    {
        if (!go.activeSelf)
        {
            return;
        }
        if (go.GetComponent<EffectBase>() != null)
        {
            go.GetComponent<EffectBase>().SetIsCanMove(true);
        }
        Animator[] animators = go.GetComponentsInChildren<Animator>(true);
        foreach (Animator an in animators)
        {
            an.speed = 1;
        }
    }

    /// <summary>
    /// With three recorded instances of which one has been pooled, this returns 2; an unknown id
    /// returns 0.
    /// </summary>
    public int GetEffectNumber(int objectID)
    {
        if (!goDic.ContainsKey(objectID))
        {
            return 0;
        }
        else
        {
            int result = 0;
            foreach (GameObject go in goDic[objectID])
            {
                if (go.activeSelf)
                {
                    result += 1;
                }
            }
            return result;            
        }
    }


    public void OnStartActionMessage()
    {
        CreateEffectByTiming(EffectCreateTiming.StartAction,0);
    }

    public void OnCreateEffectMessage(int value)
    {
        CreateEffectByTiming(EffectCreateTiming.CreateEffect,value);
    }

    public void OnCreateSkillEffectMessage(int value)
    {
        CreateEffectByTiming(EffectCreateTiming.CreateSkillEffect, value);
    }

    public void OnChargeLevelUpMessage()
    {
        CreateEffectByTiming(EffectCreateTiming.ChargeLevelUp,0);
    }

    public void OnCatchedMessage()
    {
        CreateEffectByTiming(EffectCreateTiming.OnCatched, 0);
    }

    public void OnActionOverMessage()
    {
        OnDestroyEffectMessage(0);
    }

    int GetChargeLevel()
    {
        return gameObject.GetComponent<ActionBase>().ChargeLevel;
    }

    public void OnDestroyEffectMessage(int value)
    {
        // A nonzero value with no destroy rules logs an error; value 0 with no rules simply does
        // nothing.
        if (value != 0 && destroyList.Count == 0)
        {
            Debug.LogError("试图删除特效，但是没有destroyList信息");
            return;
        }
        for (int i = 0; i < destroyList.Count; i++)
        {
            EffectDestroyInfo info = destroyList[i];
            // A rule applies when its valueEqual is 0, equals value, or value is 0. So value 0,
            // sent on action over, applies every rule; a rule with valueEqual 2 is skipped for
            // value 3.
            if (info.valueEqual != 0 && info.valueEqual != value && value != 0)
            {
                continue;
            }
            List<GameObject> objList;
            if (!goDic.TryGetValue(info.objectID, out objList))
            {
                continue;
            }
            // Walks backwards so that removing an element does not shift entries still to be
            // visited.
            for (int eff = objList.Count - 1; eff >= 0; eff--)
            {
                if (objList[eff].activeSelf)
                {
                    if (info.destroyType == EffectDestroyType.ObjectPool)
                    {
                        // Only ObjectPool rules return the object to the pool; ParticalStop leaves
                        // it active and tracked.
                        ObjectPool.Instance.Destroy(info.objectID, objList[eff]);
                    }
                    else if (info.destroyType == EffectDestroyType.ParticalStop)
                    {
                        //停止粒子播放
                        ParticleSystem[] prtSys = objList[eff].GetComponentsInChildren<ParticleSystem>(true);
                        for (int k = 0; k < prtSys.Length; k++)
                        {
                            prtSys[k].Stop();
                        }
                    }
                    // OneAtTime handles only the highest-index active instance, drops it from the
                    // list and stops.
                    if (info.destroyNumberType == EffectDestroyNumberType.OneAtTime)
                    {
                        objList.Remove(objList[eff]);
                        break;
                    }
                }
            }

            // AllAtOnce forgets the whole id, including instances that are not active.
            if (info.destroyNumberType == EffectDestroyNumberType.AllAtOnce)
            {
                goDic.Remove(info.objectID);
            }
            else if (info.destroyNumberType == EffectDestroyNumberType.OneAtTime)
            {
                if (objList.Count == 0)
                {
                    goDic.Remove(info.objectID);
                }
            }
        }
    }

    private void CreateEffectByTiming(EffectCreateTiming timing,int value)
    {
        for (int i = 0; i < infoList.Count; i++)
        {
            info = infoList[i];
            if (info.timing == timing)
            {
                UseInfoOnCreateEffect(timing, info,value);
            }
        }
    }

    /// <summary>
    /// 为有持续时间的特效创建特效物体
    /// </summary>
    /// <param name="objectID"></param>
    /// <param name="destroyTime"></param>
    public GameObject CreateSkillEffect(int objectID, float destroyTime, bool isDelayCreate)
    {
        // Returns null when the pool gives nothing; otherwise the prefab must carry an EffectBase.
        // Owner fields are all set before InitEffect is called.
        GameObject go = ObjectPool.Instance.Create(objectID, Vector3.zero, Quaternion.identity, isDelayCreate);
        if (go != null)
        {
            EffectBase effectBase = go.GetComponent<EffectBase>();            
            effectBase.effectID = objectID;
            //判断是由谁创立的技能特效        
            if (actionBase.actionManager.tag == "Player1")
            {
                effectBase.tag = "Player1Effect";
            }
            else if (actionBase.actionManager.tag == "Player2")
            {
                effectBase.tag = "Player2Effect";
            }
            effectBase.selfActionManager = actionBase.actionManager;
            effectBase.targetActionManager = actionBase.targetActionManager;
            effectBase.playerName = actionBase.entity.playerName;
            effectBase.manager = this;
            effectBase.destroyTime = destroyTime;
            effectBase.InitEffect();
        }
        return go;
    }

    /// <summary>
    /// 使用info创建特效
    /// </summary>
    /// <param name="timing"></param>
    /// <param name="info"></param>
    /// <param name="value"></param>
    private void UseInfoOnCreateEffect(EffectCreateTiming timing, EffectCreateInfo info, int value)
    {
        //判断值相等的情况
        if (info.valueEqual != 0 && timing != EffectCreateTiming.ChargeLevelUp && timing != EffectCreateTiming.StartAction)
        {
            if (info.valueEqual != value)
            {
                return;
            }
        }
        //如果是蓄力等级提升的特效
        if (info.chargeLevelEqual != 0 && timing == EffectCreateTiming.ChargeLevelUp)
        {
            if (info.chargeLevelEqual != GetChargeLevel())
            {
                return;
            }
        }

        if (info.prefab == null)
        {
            return;
        }

        //如果是带有特效组件的
        EffectBase effectBase = info.prefab.GetComponent<EffectBase>();
        bool isMoveEffect = false;
        if (effectBase)
        {
            isMoveEffect = true;
        }
        goObject = null;
        
        if (!isMoveEffect)
        {
            goObject = ObjectPool.Instance.Create(info.objectID, Vector3.zero, Quaternion.identity, info.isDelayCreate);
        }
        else
        {
            goObject = CreateSkillEffect(info.objectID, info.destoryTime, info.isDelayCreate);
        }

        if (goObject == null)
        {
            Debug.LogError("Effect is Null");
            // On a null result the error is logged and unused assets are unloaded before giving
            // up.
            Resources.UnloadUnusedAssets();
            return;
        }

        HitBoxManager hbm = goObject.GetComponent<HitBoxManager>();
        if(hbm != null)
        {
            // Hit boxes on the effect are registered as belonging to this manager's player.
            hbm.RegisterCompoent(belongToPlayer);
        }

        Transform goTrans = goObject.transform;
        
        Transform posTrans = null;
        Vector3 pos = Vector3.zero;
        //设置特效的位置
        switch (info.posType)
        {
            case EffectPosType.Player:
                posTrans = actionBase.playerTrans;
                pos = posTrans.position;
                break;
            case EffectPosType.LeftFoot:
                // When IsLeftForward is true the sides are swapped, so LeftFoot uses the right
                // foot bone; the other hand and foot cases follow the same rule.
                if (actionBase.IsLeftForward())
                {
                    posTrans = actionBase.hitboxManager.GetBodyTransformByPartType(BodyPartType.RightFoot);
                }
                else
                {
                    posTrans = actionBase.hitboxManager.GetBodyTransformByPartType(BodyPartType.LeftFoot);
                }
                 pos = posTrans.position;
                break;
            case EffectPosType.RightFoot:
                if (actionBase.IsLeftForward())
                {
                    posTrans = actionBase.hitboxManager.GetBodyTransformByPartType(BodyPartType.LeftFoot);
                }
                else
                {
                    posTrans = actionBase.hitboxManager.GetBodyTransformByPartType(BodyPartType.RightFoot);
                }
                pos = posTrans.position;
                break;
            case EffectPosType.LeftHand:
                if (actionBase.IsLeftForward())
                {
                    posTrans = actionBase.hitboxManager.GetBodyTransformByPartType(BodyPartType.RightHand);
                }
                else
                {
                    posTrans = actionBase.hitboxManager.GetBodyTransformByPartType(BodyPartType.LeftHand);
                }
                pos = posTrans.position;
                break;
            case EffectPosType.RightHand:
                if (actionBase.IsLeftForward())
                {
                    posTrans = actionBase.hitboxManager.GetBodyTransformByPartType(BodyPartType.LeftHand);
                }
                else
                {
                    posTrans = actionBase.hitboxManager.GetBodyTransformByPartType(BodyPartType.RightHand);
                }
                pos = posTrans.position;
                break;
            case EffectPosType.TargetPlayer:
                posTrans = actionBase.targetTrans;
                pos = posTrans.position;
                break;
            case EffectPosType.Weapon0:
                posTrans = actionBase.hitboxManager.GetWeaponTransformByWeaponID(0);
                pos = posTrans.position;
                // Weapon positions are flattened onto z = 0.
                pos.z = 0;
                break;
            case EffectPosType.Weapon1:
                posTrans = actionBase.hitboxManager.GetWeaponTransformByWeaponID(1);
                pos = posTrans.position;
                pos.z = 0;
                break;
            case EffectPosType.Weapon2:
                posTrans = actionBase.hitboxManager.GetWeaponTransformByWeaponID(2);
                pos = posTrans.position;
                pos.z = 0;
                break;
        }

        // A posType without a case leaves posTrans null, so the method returns before placing or
        // tracking the object.
        if (posTrans == null)
        {
            return;
        }
    
        // zeroY puts the effect at y = 0, for example on the ground under a raised foot.
        if (info.zeroY)
        {
            pos.y = 0;
        }
        goTrans.position = pos;
        
        //设置特效的旋转
        switch (info.rotType)
        {
            case EffectRotType.Identity:
                goTrans.rotation = Quaternion.identity;
                break;
            case EffectRotType.PlayerForward:
                goTrans.rotation = actionBase.playerTrans.rotation;
                break;
            case EffectRotType.PlayerBackward:
                // Backward is taken as the inverse of the player's rotation.
                goTrans.rotation = Quaternion.Inverse(actionBase.playerTrans.rotation);
                break;
        }

        //设置特效是否绑定父级
        if (info.isParentToPos)
        {
            // Parenting happens after the world position is set; SetParent keeps that world
            // position by default.
            goTrans.SetParent(posTrans);
        }

        // Done after parenting, so with isParentToPos it snaps onto posTrans itself.
        if (info.resetLocalPos)
        {
            goTrans.localPosition = Vector3.zero;
        }

        if (info.resetLocalRot)
        {
            goTrans.localRotation = Quaternion.identity;
        }

        //进行偏移
        if (info.posOffset != Vector2.zero)
        {
            // The offset is applied after placement and parenting, along the player's forward and
            // world up: posOffset (1, 0.5) adds forward * 1 + up * 0.5.
            goTrans.position += actionBase.playerTrans.forward * info.posOffset.x + Vector3.up * info.posOffset.y;
        }

        //存储特效物体
        if(!goDic.ContainsKey(info.objectID))
        {
            goDic.Add(info.objectID, new List<GameObject>());
        }
        // A reused pooled object is recorded once, not once per creation.
        if (!goDic[info.objectID].Contains(goObject))
        {
            goDic[info.objectID].Add(goObject);
        }

        //开始前删除特效
        for (int i = 0; i < info.destroyValueWhenCreate.Count; i++)
        {
            OnDestroyEffectMessage(info.destroyValueWhenCreate[i]);
        }
    }

    /// <summary>
    /// EffectBase.DestorySelf calls this with its effectID; an id already removed by AllAtOnce is
    /// ignored.
    /// </summary>
    public void RemoveEffect(int index,GameObject go)
    {
        if (!goDic.ContainsKey(index))
        {
            return;
        }
        goDic[index].Remove(go);
    }
}
