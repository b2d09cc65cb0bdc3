/*
 * Holds a fighter's combat numbers (HP, combo, energy, anger) and the hit effects on its model,
 * and pushes each change to the on-screen bars chosen by the object's tag. RegisterCompoent must
 * run first: it reads starting values from ServerData and RoundData, caches each child renderer
 * with its material and base _Gray value, and only then enables BWUpdate through the base class.
 * Damage enters through SubHp, which also feeds anger. Hit reactions either play a short gray
 * flash driven from BWUpdate, or swap materials and attach pooled bone effects that share one
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗角色属性，HP等
/// </summary>
[RequireComponent(typeof(Player))]
public class PlayerEntity : PlayerComponent<Player>
{
    public string playerName;
    public int maxHp = 1000;
    public int hp;
    public int combo = 0;
    public int energyModeLimit = 500;
    public int maxEnergy = 500;
    public int energy = 0;
    public bool isFullEnergy = false;//无限能量模式
    public float maxAnger = 100;
    public float anger;
    public bool isFullAnger = false;

    ActionManager actionManager;
    HitBoxManager hitBoxManager;
    /// <summary>
    /// meshRenderer and beginGray are parallel arrays: beginGray[i] is the _Gray value renderer i
    /// had at registration, or 0 if its material lacks that property.
    /// </summary>
    private Renderer[] meshRenderer;
    private float[] beginGray;
    /// <summary>
    /// Original material of each renderer, keyed by renderer name; the Stop methods use it to undo
    /// a glow material swap.
    /// </summary>
    private Dictionary<string, Material> materialDic = new Dictionary<string, Material>();

    /// <summary>
    /// One list shared by the fire, lightning and ghost-fire effects; a Start method spawns its
    /// four bone effects only while the list is empty.
    /// </summary>
    private List<GameObject> fireGoList = new List<GameObject>();

    #region 角色状态
    private bool isInvincible = false;//无敌状态
    #endregion


    public override void RegisterCompoent(Player mBelongToPlayer)
    {
        this.belongToPlayer = mBelongToPlayer;
        // The Player's managers must already exist, since they are read here.
        actionManager = this.belongToPlayer.ActionManager;
        hitBoxManager = this.belongToPlayer.HitBoxManager;
        // SetMaxHp runs before hp is filled, so the fighter starts at full health for the
        // configured maximum.
        SetMaxHp();
        hp = maxHp;
        meshRenderer = GetComponentsInChildren<Renderer>();
        beginGray = new float[meshRenderer.Length];
        for (int i = 0; i < meshRenderer.Length; i++)
        {
            // Reading .material gives the renderer its own material instance, so later _Gray
            // changes and restores affect only this fighter.
            if (meshRenderer[i].material.HasProperty("_Gray"))
            {
                beginGray[i] = meshRenderer[i].material.GetFloat("_Gray");
            }
            // Dictionary.Add throws on a repeated key, so two child renderers with the same name
            // stop registration at this point.
            materialDic.Add(meshRenderer[i].name, meshRenderer[i].material);
        }
        EventManager.AddEventListener(MyEventType.EVENT_ROUND_OVER, HideModel);
        // Base registration comes after the caches are built, because it enables BWUpdate, which
        // touches meshRenderer every frame.
        base.RegisterCompoent(mBelongToPlayer);
        RefreshEnergyUI();
        RefreshAngerUI();
    }

    private void SetMaxHp()
    {
        // Tag "Player1" reads slot 1 and the P1 round values; any other tag, not only "Player2",
        // reads slot 2 and the P2 values.
        if (this.tag == "Player1")
        {
            maxHp = Singleton<ServerData>.Instance.nativeData[1].Attribute.RoleHP;
            energy = Singleton<RoundData>.Instance.p1Ex;
            anger = Singleton<RoundData>.Instance.p1Anger;
        }
        else
        {
            maxHp = Singleton<ServerData>.Instance.nativeData[2].Attribute.RoleHP;
            energy = Singleton<RoundData>.Instance.p2Ex;
            anger = Singleton<RoundData>.Instance.p2Anger;
        }
        Debug.Log("maxHp = " + maxHp);
    }


    private void OnDestroy()
    {
        // Undoes the subscription made in RegisterCompoent.
        EventManager.RemoveEventListener(MyEventType.EVENT_ROUND_OVER, HideModel);
    }

    public bool GetIsInvincible()
    {
        return isInvincible;
    }

    public void SetIsInvincible(bool isinvincible)
    {
        isInvincible = isinvincible;
    }

    float lastAttackTime;
    public override void BWUpdate()
    {
        // The gray flash runs before the pause check and uses unscaled time, so it still plays and
        // finishes while timeScale is 0.
        UpdateCutEffect();
        if(Time.timeScale==0)
        {
            return;
        }
        base.BWUpdate();
        // In Recover mode only the Player1 fighter regenerates.
        if (Singleton<ServerData>.Instance.curFightMode.Recover)
        {
            if (this.tag == "Player1")
            {
                UpdateFightModel();
            }
        }
    }
    void UpdateFightModel()
    {
        // Runs at most once per second of scaled time: it adds 20 energy unless energy is at
        // maxEnergy, and adds anger as if 100 HP had been lost. With hp 800 of 1000 and maxAnger
        // 100, that is 100 × 0.1 = 10 anger.
        if (Time.time - lastAttackTime > 1)
        {
            if (this.energy != maxEnergy)
            {
                AddEnergy(20);
            }
            if(this.anger!=maxAnger)
            {
                AddAngerBySubHp(100);
            }
            lastAttackTime = Time.time;
        }
    }

    public void SetHp(int hp)
    {
        // Ignored once the round has timed out, so the HP shown at time over stays fixed.
        if (BackgroundContainer.Instance.isTimeOver) { return; }
        this.hp = hp;
        RefreshHpUI();
    }

    public int GetHp()
    {
        return hp;
    }

    public float GetHpPercent()
    {
        return (float)hp / (float)maxHp;
    }

    public void SubHp(int subHp, bool canBeatToDie)
    {
        hp -= subHp;
        if (hp <= 0)
        {
            // In Recover mode a lethal hit refills HP and returns at once, skipping the anger gain
            // and the bar refresh.
            if (Singleton<ServerData>.Instance.curFightMode.Recover)
            {
                hp = maxHp;
                return;
            }
            else
            {
                // Only a lethal hit with canBeatToDie on a living fighter kills. The same hit
                // without the flag leaves the fighter at 1 HP. Hits on a fighter already dead
                // leave hp at zero or below.
                if (canBeatToDie && !actionManager.GetIsDead())
                {
                    //判定来自本地
                    actionManager.SetIsDead();
                    hp = 0;
                    FFTools.ExDebug("调用死亡接口");
                    // Random.Range with ints excludes the upper bound, so clip 15 or 16 plays.
                    int ran = UnityEngine.Random.Range(15, 17);
                    AudioControl.Instance.PlayUIAudio(ran);
                    FightSceneController.Instance.OnPlayerDead(tag);
                }
                else if (!actionManager.GetIsDead())
                {
                    hp = 1;
                }
            }
        }
        // Anger uses the rate for HP after this hit, so a hit that drops HP to half or below earns
        // the doubled rate.
        AddAngerBySubHp(subHp);
        RefreshHpUI();
    }

    void RefreshHpUI()
    {
        if (tag == "Player1")
        {
            // Any tag other than "Player1" drives the second bar.
            BackgroundContainer.Instance.SetPlayer1Hp((float)hp / (float)maxHp);
        }
        else
        {
            BackgroundContainer.Instance.SetPlayer2Hp((float)hp / (float)maxHp);
        }
    }

    public void AddCombo()
    {
        combo++;
        // Only the Player1 and Player2 tags update the combo display; for other tags the count
        // changes without any display.
        if (this.tag == "Player1")
        {
            BackgroundContainer.Instance.P1ComboShow(combo);
        }
        else if (this.tag == "Player2")
        {
            BackgroundContainer.Instance.P2ComboShow(combo);
        }
    }

    public void ClearCombo(bool isFromNet = false)
    {
        combo = 0;
        if (this.tag == "Player1")
        {
            BackgroundContainer.Instance.P1ComboShow(combo);
        }
        else if (this.tag == "Player2")
        {
            BackgroundContainer.Instance.P2ComboShow(combo);
        }
    }

    public void NetSetCombo(int combo)
    {
        this.combo = combo;
        if (this.tag == "Player1")
        {
            BackgroundContainer.Instance.P1ComboShow(combo);
        }
        else if (this.tag == "Player2")
        {
            BackgroundContainer.Instance.P2ComboShow(combo);
        }
    }

    public void AddEnergy(int energy, bool isFromNet = false)
    {
        // With isFullEnergy set, energy never changes here, and UseEnergy always succeeds.
        if (isFullEnergy) { return; }
        this.energy += energy;
        // Energy is clamped to the smaller of energyModeLimit and maxEnergy; with both at 500, 480
        // + 50 ends at 500. Negative amounts are not clamped at zero.
        if (this.energy >= energyModeLimit)
        {
            this.energy = energyModeLimit;
        }
        if (this.energy >= maxEnergy)
        {
            this.energy = maxEnergy;
        }
        RefreshEnergyUI();
    }

    public void RefreshEnergyUI()
    {
        if (this.tag == "Player1")
        {
            BackgroundContainer.Instance.SetPlayer1Mp((float)energy / (float)maxEnergy);
        }
        else if (this.tag == "Player2")
        {
            BackgroundContainer.Instance.SetPlayer2Mp((float)energy / (float)maxEnergy);
        }
    }

    public bool CheckEnergy(int beanNumber)
    {
        // One bean is 100 energy, so 3 beans need 300.
        if (energy >= beanNumber * 100)
        {
            return true;
        }
        else return false;
    }

    public bool UseEnergy(int beanNumber, bool isCut)
    {
        // Infinite energy succeeds without spending anything or touching AIManager.MinusPower.
        if (isFullEnergy) { return true; }
        if (energy >= beanNumber * 100)
        {
            energy -= beanNumber * 100;
            // In combo teaching and guide modes, each successful spend records in
            // AIManager.MinusPower whether it came from a cut.
            if (ScenesMansger.FightType == FightType.ComboTeaching || ScenesMansger.FightType == FightType.Guide)
            {
                if (isCut)
                {
                    AIManager.MinusPower = true;
                }
                else
                {
                    AIManager.MinusPower = false;
                }

            }
            RefreshEnergyUI();
            return true;
        }
        else
        {
            return false;
        }
    }

    public void NetSetEnergy(int energy)
    {
        this.energy = energy;
        RefreshEnergyUI();
    }

    public void AddAngerBySubHp(int subHp)
    {
        // With maxAnger 100 and maxHp 1000, the rate above half HP is 0.1, so 200 damage gives 20
        // anger; at half HP or below the rate doubles to 0.2, giving 40. Anger is capped at
        // maxAnger.
        anger += CalculateAngerRate() * subHp;
        if (anger >= maxAnger)
        {
            anger = maxAnger;
        }
        RefreshAngerUI();
    }

    public void RefreshAngerUI()
    {
        if (this.tag == "Player1")
        {
            BackgroundContainer.Instance.SetP1Anger(anger / maxAnger);
        }
        else if (this.tag == "Player2")
        {
            BackgroundContainer.Instance.SetP2Anger(anger / maxAnger);
        }
    }

    public bool CheckAnger()
    {
        // 50 anger is the threshold; isFullAnger passes regardless.
        if (anger >= 50 || isFullAnger)
        {
            return true;
        }
        else return false;
    }

    public float UseAnger()
    {
        if (anger >= 50 || isFullAnger)
        {
            // temp takes anger minus 50 before anger is zeroed, so 80 anger returns 30 and leaves
            // 0. Exactly 50 returns 0, which differs from the -1 failure result.
            float temp = anger -= 50;
            anger = 0;
            if (this.tag == "Player1")
            {
                BackgroundContainer.Instance.SetP1Anger(0);
            }
            else if (this.tag == "Player2")
            {
                BackgroundContainer.Instance.SetP2Anger(0);
            }
            // With isFullAnger the result is always 10, whatever anger held.
            if (isFullAnger) { return 10; }
            return temp;
        }
        else
        {
            return -1;
        }
    }

    public void NetSetAnger(float anger)
    {
        // Network values are taken as given, with no clamp against maxAnger.
        this.anger = anger;
        if (this.tag == "Player1")
        {
            BackgroundContainer.Instance.SetP1Anger(this.anger / maxAnger);
        }
        else if (this.tag == "Player2")
        {
            BackgroundContainer.Instance.SetP2Anger(this.anger / maxAnger);
        }
    }

    float CalculateAngerRate()
    {
        float hpTemp = (float)hp / (float)maxHp;
        // The test is strictly above half, so exactly 50% HP already uses the doubled rate.
        if (hpTemp > 0.5)
        {
            return maxAnger / maxHp;
        }
        else
        {
            return maxAnger / (maxHp * 0.5f);
        }
    }

    bool isCutEffectBegin = false;
    float grayTimer = 0;
    float grayMemary = 0;

    bool isBurning = false;
    bool isLighting = false;
    bool isGhostFire = false;

    public void OnCutSuccess()
    {
        // A successful cut shows the same gray flash as a White hit.
        BeginGrayEffect();
    }

    public void OnBeHited(HitResultType hitResultType, playerEntityBeHitedType beHitedType)
    {
        // Fire, Lighting and GhostFire start their element effect only on a Hited result; any
        // other result falls back to the gray flash, which White always plays. Other types do
        // nothing.
        switch (beHitedType)
        {
            case playerEntityBeHitedType.White:
                {
                    BeginGrayEffect();
                }
                break;
            case playerEntityBeHitedType.Fire:
                {
                    if (hitResultType == HitResultType.Hited)
                    {
                        StartFire();
                    }
                    else
                    {
                        BeginGrayEffect();
                    }
                }
                break;
            case playerEntityBeHitedType.Lighting:
                {
                    if (hitResultType == HitResultType.Hited)
                    {
                        StartLighting();
                    }
                    else
                    {
                        BeginGrayEffect();
                    }
                }
                break;
            case playerEntityBeHitedType.GhostFire:
                {
                    if (hitResultType == HitResultType.Hited)
                    {
                        StartGhostFire();
                    }
                    else
                    {
                        BeginGrayEffect();
                    }
                }
                break;
            default:
                break;
        }
    }



    void BeginGrayEffect()
    {
        // Restarting mid-flash resets the offset to 0 and starts the rise again.
        isCutEffectBegin = true;
        SetMeshRendererGray(0);
        grayTimer = 0;
        grayMemary = 0;
    }

    void UpdateCutEffect()
    {
        if (!isCutEffectBegin) { return; }
        // The offset rises by 0.1 per frame for the first 0.03 s, then falls by 0.1 per frame
        // until it reaches 0 and stops. At 60 fps (about 0.0167 s a frame) it goes 0.1, 0.2, 0.1,
        // 0, so it peaks on the second frame and ends on the fourth. Higher frame rates climb
        // higher before falling.
        if (grayTimer < 0.03f)//进入正常阶段
        {
            grayMemary = grayMemary + 0.1f;
            SetMeshRendererGray(grayMemary);
        }
        else
        {
            grayMemary = grayMemary - 0.1f;
            SetMeshRendererGray(grayMemary);
            if (grayMemary <= 0)
            {
                SetMeshRendererGray(0);
                isCutEffectBegin = false;
                grayTimer = 0;
                grayMemary = 0;
                return;
            }
        }
        // Unscaled time keeps the flash length independent of slow motion or pause.
        grayTimer = grayTimer + Time.unscaledDeltaTime;
    }

    void SetMeshRendererGray(float gray)
    {
        for (int i = 0; i < meshRenderer.Length; i++)
        {
            // The offset is added to each renderer's own starting value, so materials keep their
            // differences in base gray; materials without _Gray are skipped.
            if (meshRenderer[i].material.HasProperty("_Gray"))
            {
                meshRenderer[i].material.SetFloat("_Gray", beginGray[i] + gray);
            }
        }
    }

    public void StopAllEntityEffect()
    {
        // Each Stop method does nothing unless its own flag is set, so this call ends only the
        // effects that are active.
        StopFire();
        StopLighting();
        StopGhostFire();
    }

    #region

    //change material 
    void StartFire()
    {
        // Repeated hits while burning do nothing until StopFire runs.
        if (isBurning) { return; }
        isBurning = true;
        for (int i = 0; i < meshRenderer.Length; i++)
        {
            // Every renderer gets the same glow material from FightSceneController; StopFire
            // restores the originals from materialDic.
            meshRenderer[i].material = FightSceneController.Instance.fireGlowMaterial;
        }
        //索引 新建骨骼特效
        if (fireGoList.Count == 0)
        {
            // Four pooled effects are attached at the origin of the middle arm and leg bones; if
            // another effect's objects are still in the shared list, none are created.
            Transform tempTrans;
            GameObject tempFire;
            tempTrans = hitBoxManager.GetBodyTransformByPartType(BodyPartType.LeftMiddleArm);
            tempFire = ObjectPool.Instance.Create(ObjectPoolEnum.FireCut, Vector3.zero, Quaternion.identity, true);
            tempFire.transform.SetParent(tempTrans);
            tempFire.transform.localPosition = Vector3.zero;
            fireGoList.Add(tempFire);
            tempTrans = hitBoxManager.GetBodyTransformByPartType(BodyPartType.RightMiddleArm);
            tempFire = ObjectPool.Instance.Create(ObjectPoolEnum.FireCut, Vector3.zero, Quaternion.identity, true);
            tempFire.transform.SetParent(tempTrans);
            tempFire.transform.localPosition = Vector3.zero;
            fireGoList.Add(tempFire);
            tempTrans = hitBoxManager.GetBodyTransformByPartType(BodyPartType.LeftMiddleLeg);
            tempFire = ObjectPool.Instance.Create(ObjectPoolEnum.FireCut, Vector3.zero, Quaternion.identity, true);
            tempFire.transform.SetParent(tempTrans);
            tempFire.transform.localPosition = Vector3.zero;
            fireGoList.Add(tempFire);
            tempTrans = hitBoxManager.GetBodyTransformByPartType(BodyPartType.RightMiddleLeg);
            tempFire = ObjectPool.Instance.Create(ObjectPoolEnum.FireCut, Vector3.zero, Quaternion.identity, true);
            tempFire.transform.SetParent(tempTrans);
            tempFire.transform.localPosition = Vector3.zero;
            fireGoList.Add(tempFire);
        }
    }
    void StopFire()
    {
        if (!isBurning) { return; }
        isBurning = false;
        for (int i = 0; i < meshRenderer.Length; i++)
        {
            meshRenderer[i].material = materialDic[meshRenderer[i].name];
        }
        // Walks backwards so RemoveAt never shifts an item not yet visited; each object goes back
        // to the pool under the FireCut key, and the list ends empty.
        for (int i = fireGoList.Count - 1; i >= 0; i--)
        {
            ObjectPool.Instance.Destroy(ObjectPoolEnum.FireCut, fireGoList[i]);
            fireGoList.RemoveAt(i);
        }
    }
    void StartLighting()
    {
        if (isLighting) { return; }
        isLighting = true;
        for (int i = 0; i < meshRenderer.Length; i++)
        {
            // Same pattern as fire, using lightingGlowMaterial and the LightngCut pool key.
            meshRenderer[i].material = FightSceneController.Instance.lightingGlowMaterial;
        }
        //索引 新建骨骼特效
        if (fireGoList.Count == 0)
        {
            Transform tempTrans;
            GameObject tempFire;
            tempTrans = hitBoxManager.GetBodyTransformByPartType(BodyPartType.LeftMiddleArm);
            tempFire = ObjectPool.Instance.Create(ObjectPoolEnum.LightngCut, Vector3.zero, Quaternion.identity, true);
            tempFire.transform.SetParent(tempTrans);
            tempFire.transform.localPosition = Vector3.zero;
            fireGoList.Add(tempFire);
            tempTrans = hitBoxManager.GetBodyTransformByPartType(BodyPartType.RightMiddleArm);
            tempFire = ObjectPool.Instance.Create(ObjectPoolEnum.LightngCut, Vector3.zero, Quaternion.identity, true);
            tempFire.transform.SetParent(tempTrans);
            tempFire.transform.localPosition = Vector3.zero;
            fireGoList.Add(tempFire);
            tempTrans = hitBoxManager.GetBodyTransformByPartType(BodyPartType.LeftMiddleLeg);
            tempFire = ObjectPool.Instance.Create(ObjectPoolEnum.LightngCut, Vector3.zero, Quaternion.identity, true);
            tempFire.transform.SetParent(tempTrans);
            tempFire.transform.localPosition = Vector3.zero;
            fireGoList.Add(tempFire);
            tempTrans = hitBoxManager.GetBodyTransformByPartType(BodyPartType.RightMiddleLeg);
            tempFire = ObjectPool.Instance.Create(ObjectPoolEnum.LightngCut, Vector3.zero, Quaternion.identity, true);
            tempFire.transform.SetParent(tempTrans);
            tempFire.transform.localPosition = Vector3.zero;
            fireGoList.Add(tempFire);
        }
    }
    void StopLighting()
    {
        if (!isLighting) { return; }
        isLighting = false;
        for (int i = 0; i < meshRenderer.Length; i++)
        {
            meshRenderer[i].material = materialDic[meshRenderer[i].name];
        }

        for (int i = fireGoList.Count - 1; i >= 0; i--)
        {
            ObjectPool.Instance.Destroy(ObjectPoolEnum.LightngCut, fireGoList[i]);
            fireGoList.RemoveAt(i);
        }
    }

    /// <summary>
    /// Public way to end the lightning effect alone.
    /// </summary>
    public void ClearLighting()
    {
        StopLighting();
    }
    void StartGhostFire()
    {
        if (isGhostFire) { return; }
        isGhostFire = true;
        for (int i = 0; i < meshRenderer.Length; i++)
        {
            // Same pattern as fire, using ghostFireMaterial and the BlueFireCut pool key.
            meshRenderer[i].material = FightSceneController.Instance.ghostFireMaterial;
        }
        //索引 新建骨骼特效
        if (fireGoList.Count == 0)
        {
            Transform tempTrans;
            GameObject tempFire;
            tempTrans = hitBoxManager.GetBodyTransformByPartType(BodyPartType.LeftMiddleArm);
            tempFire = ObjectPool.Instance.Create(ObjectPoolEnum.BlueFireCut, Vector3.zero, Quaternion.identity, true);
            tempFire.transform.SetParent(tempTrans);
            tempFire.transform.localPosition = Vector3.zero;
            fireGoList.Add(tempFire);
            tempTrans = hitBoxManager.GetBodyTransformByPartType(BodyPartType.RightMiddleArm);
            tempFire = ObjectPool.Instance.Create(ObjectPoolEnum.BlueFireCut, Vector3.zero, Quaternion.identity, true);
            tempFire.transform.SetParent(tempTrans);
            tempFire.transform.localPosition = Vector3.zero;
            fireGoList.Add(tempFire);
            tempTrans = hitBoxManager.GetBodyTransformByPartType(BodyPartType.LeftMiddleLeg);
            tempFire = ObjectPool.Instance.Create(ObjectPoolEnum.BlueFireCut, Vector3.zero, Quaternion.identity, true);
            tempFire.transform.SetParent(tempTrans);
            tempFire.transform.localPosition = Vector3.zero;
            fireGoList.Add(tempFire);
            tempTrans = hitBoxManager.GetBodyTransformByPartType(BodyPartType.RightMiddleLeg);
            tempFire = ObjectPool.Instance.Create(ObjectPoolEnum.BlueFireCut, Vector3.zero, Quaternion.identity, true);
            tempFire.transform.SetParent(tempTrans);
            tempFire.transform.localPosition = Vector3.zero;
            fireGoList.Add(tempFire);
        }
    }
    void StopGhostFire()
    {
        if (!isGhostFire) { return; }
        isGhostFire = false;
        for (int i = 0; i < meshRenderer.Length; i++)
        {
            meshRenderer[i].material = materialDic[meshRenderer[i].name];
        }
        for (int i = fireGoList.Count - 1; i >= 0; i--)
        {
            ObjectPool.Instance.Destroy(ObjectPoolEnum.BlueFireCut, fireGoList[i]);
            fireGoList.RemoveAt(i);
        }
    }
    public void ShowModel()
    {
        for (int i = 0; i < meshRenderer.Length; i++)
        {
            meshRenderer[i].enabled = true;
        }
    }

    /// <summary>
    /// Runs on EVENT_ROUND_OVER through the listener added in RegisterCompoent; ShowModel turns the
    /// renderers back on.
    /// </summary>
    public void HideModel()
    {
        for (int i = 0; i < meshRenderer.Length; i++)
        {
            meshRenderer[i].enabled = false;
        }
    }
    #endregion
}
