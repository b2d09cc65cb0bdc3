/*
 * Holds the abstract per-state component that works with a fighter's ActionManager. Each action
 * owns the animator state names it plays, the commands it accepts, and the state types it may
 * change to and from. InitAction hashes the state names once. StartAction sets root motion, facing
 * and mirroring, then activates the GameObject. UpdateAction advances a played-time counter and
 * re-reads layer 0 animator info every frame, and OnActionOver deactivates the GameObject again.
 * Subclasses play states by list index, test completion with CheckIsStateOver and implement the
 * abstract hit methods. Init, start and effect events are broadcast with SendMessage to other
 * components on the same GameObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public abstract class ActionBase : MonoBehaviour {

    public List<string> actionNameList; // 为了体验播放不同状态                (在连续动作是可能用到)
    public FaceType faceType; // 角色的面朝向
    public StateType stateType; // 状态Type（只能有一个）
    public ActionMoveType moveType; // 状态Type中的可依具体情况调用子类型 
    public ActionPosType posType; // 当前动作状态所处位置
    /// <summary>
    /// Copy of posType taken in InitAction, so ResetActionPosTypeToBegin can undo any posType
    /// changes made while the action runs.
    /// </summary>
    private ActionPosType beginActionPosType;
    public List<CommandType> reciveCommandTypeList; // 该动作能接收的命令
    public List<StateType> canChangeToStateList; // 能转换去的动作类型列表
    public List<StateType> canChangeFromStateList; // 能被什么类型的动作转换而来

    [HideInInspector]
    public ActionManager actionManager; // 动作管理

    [HideInInspector]
    public Animator animator; // 动画管理
    [HideInInspector]
    public Transform playerTrans; // actionManager 所在的 Player 的Trans
    [HideInInspector]
    public Player myPlayer;
    [HideInInspector]
    public HitBoxManager hitboxManager; // actionManager 所在的 Player.HitBoxManager
    [HideInInspector]
    public PlayerEntity entity;

    [HideInInspector]
    public Transform targetTrans; // actionManager 所在的 Target Player 的Trans
    [HideInInspector]
    public Player targetPlayer;
    [HideInInspector]
    public ActionManager targetActionManager;
    [HideInInspector]
    public PlayerEntity targetEntity;
    [HideInInspector]
    public NetController netController;

    /// <summary>
    /// Full-path hashes in the same order as actionNameList, so the index passed to PlayAction,
    /// CrossFadeAction or CheckIsActionOver selects entry i of actionNameList. The list stays empty
    /// until InitAction runs.
    /// </summary>
    private List<int> actionNameHashList = new List<int>();

    protected AnimatorTransitionInfo curTransInfo;

    protected AnimatorStateInfo curStateInfo;
    protected FileData data;

    public bool isApplyRootMotion = true;
    /// <summary>
    /// Seconds since StartAction, increased in UpdateAction. CheckIsStateOver uses it to refuse
    /// completion until at least a fifth of the clip length has passed.
    /// </summary>
    private float animationPlayedTime;

    public virtual void Awake() {
    }



    /// <summary>
    /// The completion checks read the cached curStateInfo and curTransInfo. Overrides therefore
    /// need this base call before testing them, or they see last frame's snapshot.
    /// </summary>
    public virtual void UpdateAction() {
        animationPlayedTime += Time.deltaTime;
        GetAnimatorInfo();

    }

    protected void GetAnimatorInfo() {
        // Only layer 0 is read. Both infos are value snapshots and go stale until the next call.
        curTransInfo = animator.GetAnimatorTransitionInfo(0);
        curStateInfo = animator.GetCurrentAnimatorStateInfo(0);
    }

    public virtual void LateUpdateAction() {

    }

    public virtual void InitAction() {
        // Clearing first lets a repeated InitAction rebuild the hashes instead of appending
        // duplicates.
        actionNameHashList.Clear();
        for (int i = 0; i < actionNameList.Count; i++) {
            // The layer prefix makes the hashes comparable with AnimatorStateInfo.fullPathHash; an
            // entry "Walk" becomes the hash of "Base Layer.Walk".
            actionNameHashList.Add(Animator.StringToHash("Base Layer." + actionNameList[i]));
        }
        beginActionPosType = posType;

        gameObject.SendMessage("OnInitActionMessage", SendMessageOptions.DontRequireReceiver);

        if (moveType == ActionMoveType.BeAttack && faceType == FaceType.None) { // 随机被击面朝向
            // Random.Range with int arguments excludes the upper bound, so this gives one of 12,
            // 13, 14 or 15 cast to FaceType. Once set, faceType is no longer None, so later
            // InitAction calls keep the same choice.
            faceType = (FaceType) UnityEngine.Random.Range(12, 16);
        }
    }

    public virtual void StartAction() {
        // Root motion and facing are applied first. The played time and animator snapshot are then
        // reset before ChangeDirection reads positions and the mirror flag.
        animator.applyRootMotion = isApplyRootMotion;
        actionManager.SetFace(faceType);
        animator.speed = 1;
        animationPlayedTime = 0;
        GetAnimatorInfo();
        gameObject.SetActive(true); // 状态开启时激活自己

        ChangeDirection();

        if (moveType == ActionMoveType.BeAttack) {
            // Entering a hit reaction clears any queued advance state on the manager.
            actionManager.ClearAdvanceStateType();
        }

        entity.StopAllEntityEffect();

        gameObject.SendMessage("OnStartActionMessage", SendMessageOptions.DontRequireReceiver);
    } 

    protected void CrossFade(int stateHash, float transitionDuration, float normalizedTime) {
        animator.CrossFade(stateHash, transitionDuration, 0, normalizedTime);
    }
    protected void Play(int stateHash, float normalizedTime = 0) {
        // HasState makes Play do nothing for an unknown hash; CrossFade has no such guard.
        if (animator.HasState(0, stateHash)) {
            animator.Play(stateHash, 0, normalizedTime);
        }
       
    }
    protected void CrossFadeAction(int index, float transitionDuration = 0.05f, float normalizedTime = 0) {
        CrossFade(actionNameHashList[index], transitionDuration, normalizedTime);
    }

    protected void PlayAction(int index, float normalizedTime = 0) {
        Play(actionNameHashList[index], normalizedTime);
    }

    protected int GetActionNameHash(int index) {
        return actionNameHashList[index];
    }

    protected bool CheckIsActionEqualCurState(int index) {
        // Compares against the snapshot from the last GetAnimatorInfo, not the live animator.
        return (actionNameHashList[index] == curStateInfo.fullPathHash);
    }
    
    public virtual bool CheckIsCanDoAction(CommandType type) {
        if (reciveCommandTypeList.Contains(type)) {
            return true;
        }
        return false;
    }
   
    //检测能否转换成该动作（效果与下面一致）
    public bool CheckIsCanChangeToForList(ActionBase changeToAction) {
        if (canChangeToStateList.Contains(changeToAction.stateType)) {
            return true;
        }
        return false;
    }

    //检测能否从该状态被转换过来
    public bool CheckIsCanChangeFromForList(ActionBase changeFromAction) {
        if (canChangeFromStateList.Contains(changeFromAction.stateType)) {
            return true;
        }
        return false;
    }

    //能否转换去，一般用于指定动作
    public virtual bool CheckIsCanChangeTo(ActionBase changeToAction,ChangeActionType changeActionType) {
        return true;
    }

    public bool AdvanceCheckIsCanChangeFrom() { // 此处的默认实现只是供AdvanceAction使用
        // Ignores which action is current and only asks whether Idle is among the states this
        // action may be entered from.
        if (canChangeFromStateList.Contains(StateType.Idle)) {
            return true;
        }
        return false;
    }

    public virtual bool CheckIsCanCutToForList(ActionBase cutToAction) {
        return false;
    }

    /// <summary>
    /// 用于当前动作检查是否可以跳转 EX，没有EX的动作，永远返回true即可
    /// </summary>
    /// <param name="isCut">是否希望使用cut,如果没有CanCutList设为false or 条件不满足设为false</param>
    /// <returns></returns>
    public virtual bool CheckEnergyAndAnger(bool isCut, AttackSkillType cutFromSkillType) {
        return true;
    }

    /// <summary>
    /// 用于跳转成功后扣除合适的能量
    /// 如果EX动作需要扣除怒气时可以在其子类中重写这个方法
    /// </summary>
    /// <param name="isCut">是否为Cut</param>
    /// <param name="cutFromSkillType">从哪个技能cut来</param>
    public virtual bool UseEnergyAndAnger(bool isCut, AttackSkillType cutFromSkillType, out float leftAnger) {
        // The base version spends nothing: it reports false and zero anger left.
        leftAnger = 0;
        return false;
    }

   



    public virtual void ReciveCommand(CommandType type) { } // type 为全局变量可直接使用

    public virtual void OnActionOver() {
        EventManager.TriggerEvent(EventType.SendComboInfo);
        gameObject.SetActive(false); // 关闭自己
      
    }

    public virtual void OnCreateSkillEffect(int effectID) {
        gameObject.SendMessage("OnCreateSkillEffectMessage",effectID, SendMessageOptions.DontRequireReceiver);
    }
    public virtual void OnCreateEffect(int effectID) {
        gameObject.SendMessage("OnCreateEffectMessage", effectID, SendMessageOptions.DontRequireReceiver);
    }
    public virtual void OnDestroyEffect(int effectID) {
        gameObject.SendMessage("OnDestroyEffectMessage", effectID, SendMessageOptions.DontRequireReceiver);
    }
    public virtual void OnPlayAudio(int value) {
        gameObject.SendMessage("OnPlayAudioMessage", value, SendMessageOptions.DontRequireReceiver);
     
    }
    public virtual void OnBlockSuccess() {
        
    }

    /// <summary>
    /// 中了Parry后Attacker会调起的，来触发EX的Action
    /// </summary>
    public abstract void ChangeToBeHit(string attackerName , int hitInfoDataID, HitResult hitResult);


    public abstract bool NetChangeToBeHit(HitResult hitResult, HitResultNet hitResultNet);

    public abstract void OnBeHit(FileData hitInfoData, FileData singleHitData, HitResult hitResult);

    public abstract void OnBeHitAfterShake(FileData hitInfoData, FileData singleHitData, HitResult hitResult);

    public abstract void SetCanBeHitAgain(bool canBeHitAgain);

    public virtual bool IsAttacking() {
        return false;
    }

    public virtual bool IsHited() {
        return false;
    }
    public virtual void GetJumpInfo(out float g, out float verticalSpeed, out float horizontalSpeed)
    {
        // Defaults are no gravity, a fixed downward speed of 5 and no horizontal speed.
        g = 0;
        verticalSpeed = 0 - 5;
        horizontalSpeed = 0;
    }
    

    protected bool CheckNeedChangeDirection() { // 需要改变面朝向
        // isLeftForwardBefore is written by ChangeDirection for non-hit actions, so this is true
        // when the fighters have swapped sides since then.
        if (actionManager.isLeftForwardBefore != IsLeftForward()) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 承接上一次动作的朝向
    /// </summary>
    protected virtual void ChangeDirection() {
        // There are three cases. A normal action with no pending network angle faces the opponent
        // by x position. A normal action with a pending network angle uses that angle once and
        // clears it. A hit reaction takes the attacker's angles negated.
        if (moveType != ActionMoveType.BeAttack) {
            if (actionManager.NetEularAngle == Vector3.zero) {
                if (IsRightForward()) {
                    // Facing right is yaw 90 with IsMirror off, and facing left is yaw -90 with
                    // IsMirror on. The bool is only written when it differs.
                    playerTrans.localEulerAngles = new Vector3(0, 90, 0);
                    if (animator.GetBool("IsMirror")) {
                        animator.SetBool("IsMirror", false);
                    }
                } else {
                    playerTrans.localEulerAngles = new Vector3(0, -90, 0);
                    if (!animator.GetBool("IsMirror")) {
                        animator.SetBool("IsMirror", true);
                    }
                }
                actionManager.isLeftForwardBefore = IsLeftForward();
            } else {
                playerTrans.localEulerAngles = actionManager.NetEularAngle;
                // A network yaw of exactly 0 leaves IsMirror unchanged.
                if (actionManager.NetEularAngle.y > 0) {
                    if (animator.GetBool("IsMirror")) {
                        animator.SetBool("IsMirror", false);
                    }
                } else if (actionManager.NetEularAngle.y < 0) {
                    if (!animator.GetBool("IsMirror")) {
                        animator.SetBool("IsMirror", true);
                    }
                }
                // Vector3.zero marks "no network angle", so the next start falls back to
                // position-based facing.
                actionManager.NetEularAngle = Vector3.zero;
            }
            
        } else {
            // An attacker at (0, 90, 0) gives (0, -90, 0). Any yaw read back other than 90,
            // including -90 read back as 270, turns IsMirror on.
            playerTrans.localEulerAngles = targetTrans.localEulerAngles * -1; // 被击的对象的朝向应与被攻击方的朝向反一下
            if (FFTools.floatEqual(playerTrans.localEulerAngles.y, 90)) {
                if (animator.GetBool("IsMirror")) {
                    animator.SetBool("IsMirror", false);
                }
            } else {
                if (!animator.GetBool("IsMirror")) {
                    animator.SetBool("IsMirror", true);
                }
            }
        }
        
    
    }

  

    protected bool CheckIsActionOver(int index, float overTag = 1f) { // 默认1
        return CheckIsStateOver(actionNameHashList[index], overTag);
    }

    protected bool CheckIsStateOver(int nameHash, float overTag = 1f) {
        // All four conditions must hold. The cached state must be the requested one, and its
        // normalizedTime must have reached overTag (1 is one full play). No AnyState transition
        // may be active, and the action must have run at least 20% of the clip length. For a 0.5 s
        // clip, that last rule needs animationPlayedTime of at least 0.1 s, so a normalizedTime
        // left over from before StartAction cannot end the action at once.
        if (curStateInfo.fullPathHash == nameHash &&
            curStateInfo.normalizedTime >= overTag &&
            !curTransInfo.anyState && 
            animationPlayedTime >= curStateInfo.length * 0.2f) {
            return true;
        }
        return false;
    }

    protected bool CheckIsStateOver(string stateName, float overTag = 1f) {
        // Same test keyed by state name through IsName, which accepts a plain or layer-qualified
        // name.
        if (curStateInfo.IsName(stateName) &&
            curStateInfo.normalizedTime >= overTag &&
            !curTransInfo.anyState &&
            animationPlayedTime >= curStateInfo.length * 0.2f) {
            return true;
        }
        return false;
    }



    public bool IsLeftForward() {
        // True when this player is right of the target on x, so it must face left toward the
        // target. Equal x counts as right-forward.
        if (playerTrans.position.x > targetTrans.position.x) {
            return true;
        } else {
            return false;
        }
    }

    public bool IsRightForward() {
        return !IsLeftForward();
    }

    public bool IsLeftBackward() {
        return !IsLeftForward();
    }

    public bool IsRightBackward() {
        return IsLeftForward();
    }

    public ActionPosType GetActionPosType() {
        return posType;
    }

    public void ResetActionPosTypeToBegin() {
        posType = beginActionPosType;
    }

    public virtual ActionStageType GetActionStageType() {
        return ActionStageType.None;
    }

    public virtual AttackSkillType GetAttackSkillType() {
        return AttackSkillType.None;
    }


    public virtual int ChargeLevel {
        get {
            return 0;
        }
    } // 蓄力动作时充到了第几阶段

    public virtual void SetIsCounter(bool isCounter) {

    }

    public virtual CommandType GetHoldOverCommandType() {
        return CommandType.None;
    }

}
