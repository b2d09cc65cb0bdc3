/*
 * Adds the hit-handling pipeline shared by fighter actions. ChangeToBeHit runs on the action of
 * the fighter being struck. It loads the attacker's HitInfos and SingleHit rows, classifies the
 * result as hit, defended, block or throw, and computes damage. It then either applies the hit
 * locally or, with a remote NetController, sends it over the network; NetChangeToBeHit replays a
 * received hit. Applying a hit means combo, energy, audio, repositioning, shake, state change and
 * effects. Each frame, UpdateAction reads the current animator state's time windows from the
 * manager's PosStageDataDic. These set posType and the can't-hit, can't-throw and body-check flags
 * that the hit checks consult.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ActionFightBase : ActionBase
{
    /// <summary>
    /// Recomputed each frame from the current state's time windows and cleared in StartAction.
    /// While true, a hit classified as Hited is ignored.
    /// </summary>
    [HideInInspector]
    public bool __isCantHit;

    [HideInInspector]
    public bool __isCantThrow;

    /// <summary>
    /// Set through SetIsCounter after this fighter is hit during a Move or Attack stage. It is
    /// consumed in CheckAndUseCounter and cleared in OnActionOver.
    /// </summary>
    [HideInInspector]
    public bool __isCounter;
    [HideInInspector]
    public StateType blockSuccessChangeTo;

    /// <summary>
    /// Copied into the HitResult when a block succeeds.
    /// </summary>
    [HideInInspector]
    public float blockShakeTimeForAttacker;

    /// <summary>
    /// When false, further hits are refused unless a counter is pending. It is set per hit from
    /// SingleHit column 7 and reset to true when the action ends.
    /// </summary>
    [HideInInspector]
    public bool __canBeHitAgain = true;

    GameObject playerCamera;
    FileData currentPosStageData;
    public override void StartAction()
    {
        base.StartAction();
        __isCantHit = false;
        __isCantThrow = false;
        actionManager.isOpenBodyHitCheck = true;
        // At or below the jump threshold, the fighter is snapped to y 0, which also zeroes z.
        if (myPlayer.Position.y <= StaticValues.lessHighForJump) { myPlayer.Position = new Vector3(myPlayer.Position.x, 0, 0); }
        ResetActionPosTypeToBegin();
    }

    public override void UpdateAction()
    {
        base.UpdateAction();
        // Runs after the base update so it reads this frame's animator snapshot.
        UpdatePosStageDictionary();
    }

    public override void OnActionOver()
    {
        base.OnActionOver();
        __isCounter = false;
        __canBeHitAgain = true;
    }

    public override void SetCanBeHitAgain(bool canBeHitAgain)
    {
        __canBeHitAgain = canBeHitAgain;
    }

    #region 切换到被击

    private bool CheckIsCanChangeToBeHit(string attackerName, int hitInfoDataID, HitResult hitResult)
    {
        // Fills hitResult in place. Hits are refused while the current or previous action is
        // WinBig.
        if (actionManager.currentAction.stateType == StateType.WinBig) { return false; }
        if (actionManager.beforeAction != null &&
            actionManager.beforeAction.stateType == StateType.WinBig) { return false; }

        // Reset so that an early refusal leaves the result marked None.
        hitResult.hitResultType = HitResultType.None;

        // Table names are built from the attacker's name; attacker "X" reads "HitInfos_X" and
        // "SingleHit_X". A missing row makes the whole check return false without logging.
        hitResult.hitInfoData = FileReader.Instance.GetFileDataByNameAndID("HitInfos_" + attackerName, hitInfoDataID);

        if (hitResult.hitInfoData == null) {
            return false;
        }

        int singleHitDataID = 0;
        GetSingleHitIDWithActionPosType(hitResult.hitInfoData, out singleHitDataID);

        hitResult.singleHitData = FileReader.Instance.GetFileDataByNameAndID("SingleHit_" + attackerName, singleHitDataID);
        if (hitResult.singleHitData == null) {
            return false;
        }

        // Classification first. A successful block below overrides the result type and forces
        // success.
        bool isSuccess = GetTransTypeAndHitResultWithSingleHitData(hitResult);

        bool isBlockSuccess = false;
        if (hitResult.isBlock) {
            // Column 25 of the hit row is matched against blockSideList in CheckBlockIsSuccess.
            isBlockSuccess = CheckBlockIsSuccess(hitResult.hitInfoData.GetInt(25));
        }

        hitResult.blockType = 0;
        // Throws cannot be blocked. Block type 1 is a normal block and type 2 a block of an S or
        // SuperS skill; type 2 later zeroes defended damage.
        if (isBlockSuccess && hitResult.changeToStateType != StateType.BeThroing) {
            hitResult.blockType = 1;
            if (hitResult.attackSkillType == AttackSkillType.S ||
                hitResult.attackSkillType == AttackSkillType.SuperS) {
                hitResult.blockType = 2;
            }
            hitResult.blockShakeTimeForAttacker = this.blockShakeTimeForAttacker;
            hitResult.hitResultType = HitResultType.Defended;
            isSuccess = true;
        }

        // Checked after the block override, so a blocked hit is Defended and is not stopped by
        // __isCantHit.
        if (hitResult.hitResultType == HitResultType.Hited) {
            if (__isCantHit) {
                hitResult.hitResultType = HitResultType.None;
                return false;
            }
        } else if (hitResult.hitResultType == HitResultType.Throwing) {
            if (__isCantThrow) {
                hitResult.hitResultType = HitResultType.None;
                return false;
            }
        }

        if (!isSuccess) {
            Debug.LogError("ChangeBeHitError");
            return false;
        }

        

        // Runs last so a counter is only consumed once every other check has passed.
        if (!CheckAndUseCounter()) { return false; } // 只允许使用一次Counter

        return true;
    }

    private void GetSingleHitIDWithActionPosType(FileData hitInfoData, out int singleHitDataID)
    {
        // Picks the SingleHit id column by posType: Air 5, standing 6 (8 when defending),
        // squatting 7 (9 when defending) and down 10. Any other posType logs an error and gives id
        // 0.
        switch (posType) {
            case ActionPosType.Air:
                singleHitDataID = hitInfoData.GetInt(5);
                break;
            case ActionPosType.GroundIdle:
                singleHitDataID = hitInfoData.GetInt(6);
                if (moveType == ActionMoveType.Defend) {
                    singleHitDataID = hitInfoData.GetInt(8);
                }
                break;
            case ActionPosType.GroundSquat:
                singleHitDataID = hitInfoData.GetInt(7);
                if (moveType == ActionMoveType.Defend) {
                    singleHitDataID = hitInfoData.GetInt(9);
                }
                break;
            case ActionPosType.GroundDown:
                singleHitDataID = hitInfoData.GetInt(10);
                break;
            default:
                Debug.LogError("PosType is Null, StateType is " + stateType);
                singleHitDataID = 0;
                break;
        }
    }

    private bool GetTransTypeAndHitResultWithSingleHitData(HitResult hitResult)
    {
        // Both fields start as None. An unknown column 2 value fails, as does a throw against an
        // action whose moveType is BeAttack.
        hitResult.hitResultType = HitResultType.None;
        hitResult.changeToStateType = StateType.None;
        switch ((BeHitType)(hitResult.singleHitData.GetInt(2))) { // 被击类型
            case BeHitType.IdleDefended:
                hitResult.hitResultType = HitResultType.Defended;
                hitResult.changeToStateType = StateType.IdleDefend;
                break;
            case BeHitType.SquatDefended:
                hitResult.hitResultType = HitResultType.Defended;
                hitResult.changeToStateType = StateType.SquatDefend;
                break;
            case BeHitType.IdleBeHit:
                hitResult.hitResultType = HitResultType.Hited;
                hitResult.changeToStateType = StateType.IdleBeHit;
                break;
            case BeHitType.SquatBeHit:
                hitResult.hitResultType = HitResultType.Hited;
                hitResult.changeToStateType = StateType.SquatBeHit;
                break;
            case BeHitType.JumpBeHit:
                hitResult.hitResultType = HitResultType.Hited;
                hitResult.changeToStateType = StateType.JumpBeHit;
                break;
            case BeHitType.HitFloat:
                hitResult.hitResultType = HitResultType.Hited;
                hitResult.changeToStateType = StateType.Float;
                break;
            case BeHitType.HitDown:
                hitResult.hitResultType = HitResultType.Hited;
                hitResult.changeToStateType = StateType.HitDown;
                break;
            case BeHitType.TripDown:
                hitResult.hitResultType = HitResultType.Hited;
                hitResult.changeToStateType = StateType.TripDown;
                break;
            case BeHitType.BeThrowing:
                if (moveType != ActionMoveType.BeAttack) {
                    hitResult.hitResultType = HitResultType.Throwing;
                    hitResult.changeToStateType = StateType.BeThroing;
                } else {
                    return false;
                }
                break;
            case BeHitType.DownBeHit:
                hitResult.hitResultType = HitResultType.Hited;
                hitResult.changeToStateType = StateType.DownBeHit;
                break;
            default:
                return false;
        }
        return true;
    }

    private int HurtNum( int hurt, HitInfoDataType type)
    {
        // Damage from the table is scaled by the attacker's RoleATK over 50. Defended damage is
        // further multiplied by 1 minus the struck fighter's RoleParryReduction. With ATK 100 and
        // hurt 30 the result is 60, or 45 defended with a reduction of 0.25. Other types return
        // hurt unchanged.
        int num = hurt;
        int main = 0;
        // RoleATK comes from the attacker's row and RoleParryReduction from the row of the fighter
        // being hit: tag Player1 gives index 1, anything else gives index 2.
        if (targetActionManager.tag == ("Player1")) {
            main = 1;
        } else main = 2;
        int self = main == 1 ? 2 : 1;
        if (type == HitInfoDataType.Hurt) {
            num = (int)(ServerData.Instance.nativeData[main].Attribute.RoleATK * hurt / 50);
        }
        else if (type == HitInfoDataType.HurtDefend) {
            num = (int)(ServerData.Instance.nativeData[main].Attribute.RoleATK * hurt / 50 * (1 -
                    ServerData.Instance.nativeData[self].Attribute.RoleParryReduction));
        }
        return num;
    }

    private float CounterPercent()
    {
        float percent = 1.25f;
        if (targetActionManager.tag == ("Player1")) {
            percent = ServerData.Instance.nativeData[1].Attribute.RoleWreck;
            return percent;
        }
        else {
            percent = ServerData.Instance.nativeData[2].Attribute.RoleWreck;
            return percent;
        }
         
      
    }
    // 伤害等的处理方式，由两处来调用处理函数来计算，被击后也可以通过这个函数来处理
    private void Calculated(ref HitResult hitResult)
    {
        // Damage order is: table value, then 1% extra per point of the attacker's LeftAnger, then
        // the counter bonus, then combo and low-HP scaling for hits only, then invincibility. With
        // 60 damage and anger 50 the value is 90, and a counter with RoleWreck 0.5 adds 45 for
        // 135.
        if (moveType == ActionMoveType.BeAttack) {
            hitResult.isCombo = true;
        }
        // Counter status depends on this action's stage, not on the attacker.
        hitResult.isCounter = CheckCounter(); // 检查Counter，如果符合条件，则可以判断出

        int subHp = 0;

        if (hitResult.hitResultType == HitResultType.Hited) {
            subHp = HurtNum(hitResult.hitInfoData.GetInt(11), HitInfoDataType.Hurt);
            subHp = (int)(subHp * (1 + (float)targetActionManager.LeftAnger * 0.01f));
            if (hitResult.isCounter) {
                int hpCounter = (int) (subHp * CounterPercent());
                if (hpCounter < 0) { hpCounter = 0; }
                subHp += hpCounter;
            }
            subHp = ModifySubHp(subHp, hitResult.isCombo);
            if (entity.GetIsInvincible()) {
                subHp = 0;
            }
        } else if (hitResult.hitResultType == HitResultType.Defended) {
            subHp = HurtNum(hitResult.hitInfoData.GetInt(12), HitInfoDataType.HurtDefend);
            subHp = (int)(subHp * (1 + (float)targetActionManager.LeftAnger * 0.01f));
            if (hitResult.isCounter) {
                int hpCounter = (int) (subHp * CounterPercent());
                if (hpCounter < 0) { hpCounter = 0; }
                subHp += hpCounter;
            }
            if (subHp < 0) { subHp = 0; }
            // Invincibility and block type 2 both reduce defended damage to zero.
            if (entity.GetIsInvincible() || hitResult.blockType == 2) {
                subHp = 0;
            }
        }

        // A column 26 value of 1 or more asks SubHp to leave the last HP.
        bool isLeaveLastHp = hitResult.hitInfoData.GetInt(26) >= 1 ? true : false;

        // Without a NetController, damage is applied locally. With one, it is only sent when
        // isRemote is set; otherwise nothing is applied here.
        if (!netController) {
            entity.SubHp(subHp, isLeaveLastHp);
        } else {
            if (netController && netController.isRemote) {
                netController.SendHp(subHp, isLeaveLastHp); 
            }
        }
    }

    private void BeforeChangeToState(HitResult hitResult)
    {
        // Combo and energy are kept on the attacker's entity. A non-combo hit clears the
        // attacker's combo before adding to it.
        if (hitResult.isCombo) {
            targetEntity.AddCombo();
        } else {
            targetEntity.ClearCombo(false);
            targetEntity.AddCombo();
        }
        // Called on the action that is current before the state change below.
        actionManager.currentAction.SetIsCounter(hitResult.isCounter); // 设置被击对象counter状态

        int targetEnergy = hitResult.hitInfoData.GetInt(23);
        // Column 23 is energy given to the attacker and column 24 energy given to this fighter.
        targetEntity.AddEnergy(targetEnergy, false);

        int entityEnergy = hitResult.hitInfoData.GetInt(24);
        entity.AddEnergy(entityEnergy, false);

        // 播Audio
        if (hitResult.hitResultType == HitResultType.Hited) {
            int attackSignType = hitResult.hitInfoData.GetInt(27);
            AudioManager.Instance.Play((AudioIDType) attackSignType);
        } else if (hitResult.hitResultType == HitResultType.Defended) {
            AudioManager.Instance.Play(AudioIDType.Block);
        }

        // When column 31 is 1, this fighter is placed relative to the attacker. It is offset by
        // column 32 on x, keeping its side: to the right when it already stands right of the
        // attacker. It is raised by column 33 on y, and z is set to 0.
        if (hitResult.hitInfoData.GetInt(31) == 1) {
            float posX;
            if (IsLeftForward()) {
                posX = targetTrans.position.x + hitResult.hitInfoData.GetFloat(32);
            } else {
                posX = targetTrans.position.x - hitResult.hitInfoData.GetFloat(32);
            }
            float posY = targetTrans.position.y + hitResult.hitInfoData.GetFloat(33);
            myPlayer.Position = new Vector3(posX, posY, 0);
        }
        // Camera shake is driven by column 18 of the hit row.
        ShakeMaster.CreateShake(CameraRoot.Instance.forShakeGo, (int)hitResult.hitInfoData.GetInt(18));
    }

    private int ModifySubHp(int subHp, bool isCombo)
    {
        // Applies a combo factor, then a low-HP factor, then truncates. A 4th combo hit of 100
        // against a fighter at 8% HP gives 100 * 0.7 = 70, then 70 * 0.75 = 52.5, which returns
        // 52.
        float subHpFloat = subHp;

        // The count this hit makes: the attacker's combo is only raised after the damage.
        int comboNum = isCombo ? targetEntity.combo + 1 : 1;
        if (comboNum <= 1) {
            subHpFloat *= 1.0f;
        } else if (comboNum == 2) {
            subHpFloat *= 1.0f;
        } else if (comboNum == 3) {
            subHpFloat *= 0.8f;
        } else if (comboNum == 4) {
            subHpFloat *= 0.7f;
        } else if (comboNum == 5) {
            subHpFloat *= 0.6f;
        } else if (comboNum == 6) {
            subHpFloat *= 0.6f;
        } else if (comboNum == 7) {
            subHpFloat *= 0.4f;
        } else if (comboNum == 8) {
            subHpFloat *= 0.3f;
        } else if (comboNum >= 9) {
            subHpFloat *= 0.2f;
        }

        float hpPercent = entity.GetHpPercent();
        if (hpPercent <= 0.05f) {
            subHpFloat *= 0.85f;
        } else if (hpPercent <= 0.1f) {
            subHpFloat *= 0.75f;
        } else if (hpPercent <= 0.25f) {
            subHpFloat *= 0.5f;
        }

        return (int)subHpFloat;


    }

    private void ChangeToStateTypeByHitResult(HitResult hitResult)
    {
        // The normal path covers a live fighter, or a dead one hit by a Float. A live fighter hit
        // without a block changes state, while a block only calls OnBlockSuccess. A dead fighter
        // always changes state.
        if (!(animator.GetBool(ActionManager.isDeadID) && hitResult.changeToStateType != StateType.Float)) {
            if (hitResult.blockType == 0 || animator.GetBool(ActionManager.isDeadID)) {
                actionManager.localChangeActionByType(hitResult.changeToStateType, false);
            } else {
                OnBlockSuccess();
            }
        } else {
            // For a dead fighter hit by anything but Float, SingleHit column 9 picks the reaction.
            // 6 is Float, loading the attacker's row 10000 when not airborne; 7 is HitDown and 10
            // is Downing. Other values only log an error.
            int dieType = hitResult.singleHitData.GetInt(9);
            if (dieType == 6) {
                if (posType != ActionPosType.Air) {
                    hitResult.singleHitData = FileReader.Instance.GetFileDataByNameAndID("SingleHit_" + targetEntity.playerName, 10000);
                }
                hitResult.changeToStateType = StateType.Float;
                actionManager.localChangeActionByType(hitResult.changeToStateType, false);
            } else if (dieType == 7) {
                hitResult.changeToStateType = StateType.HitDown;
                actionManager.localChangeActionByType(hitResult.changeToStateType, false);
            } else if (dieType == 10) {
                hitResult.changeToStateType = StateType.Downing;
                actionManager.localChangeActionByType(hitResult.changeToStateType, false);
            } else {
                Debug.LogError("DieType is Wrong :   " + dieType);
            }
        }
    }

    private void ChangeToBeHitSuccess(HitResult hitResult)
    {
        Vector3 position = hitResult.hitPosition;
        Quaternion rotation = hitResult.hitRotation;


        // Columns 13 and 14 give effect weight and type. Column 28 is passed to the entity as its
        // be-hit type.
        int weight = hitResult.hitInfoData.GetInt(13);
        int effectType = hitResult.hitInfoData.GetInt(14);
        if (hitResult.hitResultType == HitResultType.Hited) {        // 被击效果特效生成
            CreateAttackEffect(weight, effectType, position, rotation);
            entity.OnBeHited(hitResult.hitResultType, (playerEntityBeHitedType) hitResult.hitInfoData.GetInt(28));


        } else if (hitResult.hitResultType == HitResultType.Defended) {
            CreateDefendEffect(weight, position);
            entity.OnBeHited(hitResult.hitResultType, (playerEntityBeHitedType) hitResult.hitInfoData.GetInt(28));
        }


        // Runs after the state change, so it targets whichever action is current then. A column 7
        // value of 0 forbids another hit.
        actionManager.currentAction.SetCanBeHitAgain(hitResult.singleHitData.GetInt(7) == 0 ? false : true);
        actionManager.ChangeToBeHitShake(hitResult.hitInfoData, hitResult.singleHitData, hitResult);
    }

    public override void ChangeToBeHit(string attackerName, int hitInfoDataID, HitResult hitResult)
    {
        // A refused hit returns before any damage, event or network message.
        if (!CheckIsCanChangeToBeHit(attackerName, hitInfoDataID, hitResult)) { return; }// 是否满足使角色被击的条件  

        Calculated(ref hitResult); // 计算伤害，能量

        if (!netController) {
            acceptHit(hitResult);
        } else {
            if (netController && netController.isRemote) {
                NetSendBeAttack(hitResult);
            } 

        }


        // Fires after a local apply or a remote send, but not when the checks refused the hit.
        EventManager.TriggerEvent<string, int, bool>(EventType.SkillInfo, playerTrans.tag, hitResult.hitInfoData.GetID(), hitResult.isCombo);
    }

    private void acceptHit(HitResult hitResult)
    {
        // Combo, energy, audio and position come before the state change; effects, CanBeHitAgain
        // and the shake come after it.
        BeforeChangeToState(hitResult);

        ChangeToStateTypeByHitResult(hitResult);

        ChangeToBeHitSuccess(hitResult);
    }

    private void NetSendBeAttack(HitResult hitResult)
    {
        // Sends ids rather than rows, plus the combo and both energies as they stand. The receiver
        // writes them back with the NetSet methods before applying the hit.
        HitResultNet newHitNet = new HitResultNet();
        newHitNet.beHitPos = myPlayer.Position;
        newHitNet.hitInfoID = hitResult.hitInfoData.GetID();
        newHitNet.singleHitID = hitResult.singleHitData.GetID();
        newHitNet.combo = targetEntity.combo;
        newHitNet.targetEnergy = targetEntity.energy;
        newHitNet.selfEnergy = entity.energy;
        netController.SendBeAttack(hitResult, newHitNet);
    }

    public override bool NetChangeToBeHit(HitResult hitResult, HitResultNet hitResultNet)
    {
        // Rows are looked up by the attacker's playerName. A missing row rejects the message, and
        // no damage is calculated here.
        FileData hitInfoData = FileReader.Instance.GetFileDataByNameAndID("HitInfos_" + targetEntity.playerName, hitResultNet.hitInfoID);
        FileData singleHitData = FileReader.Instance.GetFileDataByNameAndID("SingleHit_" + targetEntity.playerName, hitResultNet.singleHitID);
        if (hitInfoData == null || singleHitData == null) {
            return false;
        }
        hitResult.hitInfoData = hitInfoData;
        hitResult.singleHitData = singleHitData;

        targetEntity.NetSetEnergy(hitResultNet.targetEnergy);
        entity.NetSetEnergy(hitResultNet.selfEnergy);
        targetEntity.NetSetCombo(hitResultNet.combo);

        acceptHit(hitResult);

        return true;
    }

    private bool CheckAndUseCounter()
    {
        // With no pending counter, a hit is refused when __canBeHitAgain is false. With a counter
        // pending, that refusal is skipped once, since SetIsCounter(false) clears the counter and
        // the next such hit is refused.
        if (!__isCounter) {
            if (!__canBeHitAgain) { // 用Counter则可以再次被击
            FFTools.ExDebug("StateType : " + stateType + "  Can not be hit again");
            return false;
        }
        } else {
            if (!__canBeHitAgain) {
                SetIsCounter(false);
                FFTools.ExDebug("use a Counter!");
            }
        }
        return true;
    }

    private void CreateAttackEffect(int weight, int effectType, Vector3 position, Quaternion rotation)
    {
        // Type 1 uses pool index weight minus 1, clamped at 0, so weight 3 gives 2. Types 2 and 3
        // use fixed entries, and type 3 adds a second one rotated like the attacker. Other types
        // spawn nothing.
        int weightIndex = weight - 1;
        if (weightIndex < 0) {
            weightIndex = 0;
        }
        switch (effectType) {
            case 1:
                ObjectPool.Instance.Create(weightIndex, position, rotation, false);                       // 击打打击感（拳头）
                break;
            case 2:
                ObjectPool.Instance.Create(6, position, rotation, false);
                break; // 做饼子底
            case 3:
                ObjectPool.Instance.Create(6, position, rotation, false);                                // 做饼子底
                ObjectPool.Instance.Create(18, position, targetTrans.rotation, false);                   // 出现喷溅
                break;

        }
    }

    private void CreateDefendEffect(int weight, Vector3 position)
    {
        // Pool index is 2 plus weight. It only spawns when the current action's GameObject is
        // named IdleDefend or SquatDefend, and this transform is passed along.
        int defendIndex = 2 + weight;
        if (actionManager.currentAction.name == "IdleDefend" || actionManager.currentAction.name == "SquatDefend") {
            Vector3 targetEuler = new Vector3(90, 180, 0); // 模型的旋转方向，应是这样，否则模型被挡住，这样可以保证模型在法线的斜面方向上显示
            ObjectPool.Instance.CreateDefend(defendIndex, position, targetEuler, transform, false);
        }
    }

    public override void OnBeHit(FileData hitInfoData, FileData singleHitData, HitResult hitResult)
    {

    }

    public override void OnBeHitAfterShake(FileData hitInfoData, FileData singleHitData, HitResult hitResult)
    {

    }
    #endregion

    private void UpdatePosStageDictionary()
    {
        // Keyed by the current state's full-path hash. A state with no entry restores the starting
        // posType and leaves the three flags unchanged.
        if (!actionManager.PosStageDataDic.ContainsKey(curStateInfo.fullPathHash)) {
            currentPosStageData = null;
            ResetActionPosTypeToBegin();
            return;
        }

        currentPosStageData = actionManager.PosStageDataDic[curStateInfo.fullPathHash];


        float normalizedTime = curStateInfo.normalizedTime;

        // posType 设置
        List<List<float>> posRange = currentPosStageData.GetFloat2DList(2);
        List<int> posType = currentPosStageData.GetIntList(3);
        if (posRange.Count == posType.Count) {
            for (int i = 0; i < posRange.Count; i++) {
                if (posRange[i].Count <= 1) {
                    continue;
                }
                if (normalizedTime >= posRange[i][0] && normalizedTime < posRange[i][1]) {
                    switch (posType[i]) { // 添加状态PosType的切换
                        case 1:
                            this.posType = ActionPosType.Air;
                            break;
                        case 2:
                            this.posType = ActionPosType.GroundIdle;
                            break;
                        case 3:
                            this.posType = ActionPosType.GroundSquat;
                            break;
                        case 4:
                            this.posType = ActionPosType.GroundDown;
                            break;
                        default:
                            Debug.LogError("PosType错误，填成了 " + posType[i] + " 应该在1-4之间");
                            break;
                    }
                }
            }
        } else {
            Debug.LogError("PosRange元素个数与posType不相等");

        }

        // 不可被攻击
        List<List<float>> cantBeHited = currentPosStageData.GetFloat2DList(4);

        if (List2DContain(cantBeHited, normalizedTime)) {
            __isCantHit = true;
        } else {
            __isCantHit = false;
        }

        // 不可被投掷
        List<List<float>> noThrowRange = currentPosStageData.GetFloat2DList(5);
        if (List2DContain(noThrowRange, normalizedTime)) {
            __isCantThrow = true;
        } else {
            __isCantThrow = false;
        }

        // 可瞬移范围
        List<List<float>> transRange = currentPosStageData.GetFloat2DList(6);
        if (List2DContain(transRange, normalizedTime)) {
            actionManager.isOpenBodyHitCheck = false;
        } else {
            actionManager.isOpenBodyHitCheck = true;
        }
    }

    private bool List2DContain(List<List<float>> list2D, float value)
    {
        for (int i = 0; i < list2D.Count; i++) {
            if (list2D[i].Count <= 1) {
                return false;
            }
            if (value >= list2D[i][0] && value < list2D[i][1]) {
                return true;
            }
        }
        return false;
    }

    private bool CheckCounter()
    {
        // A counter applies when this fighter is hit during a Move or Attack stage.
        if (GetActionStageType() == ActionStageType.Move ||
            GetActionStageType() == ActionStageType.Attack) {
            return true;
        } else {
            return false;
        }
    }

    public override void SetIsCounter(bool isCounter)
    {
        __isCounter = isCounter;
        FFTools.ExDebug(entity.tag + "成功被Counter");
        // The banner is only shown when setting, and it shows for the opponent of the tagged
        // player: Player1 shows P2's banner.
        if (isCounter) {
            if (actionManager.tag == ("Player1")) {
                BackgroundContainer.Instance.P2CounterShow();
            } else if (actionManager.tag == ("Player2")) {
                BackgroundContainer.Instance.P1CounterShow();
            }
        }
    }

    private bool CheckBlockIsSuccess(int attackblockSide)
    {
        // Only ActionAttackBase subclasses can block, and only when the attack's side value is
        // listed in blockSideList.
        ActionAttackBase newAction = (this as ActionAttackBase);
        if (newAction != null && newAction.blockSideList != null && newAction.blockSideList.Contains(attackblockSide)) {
            return true;
        }
        return false;
    }

}
