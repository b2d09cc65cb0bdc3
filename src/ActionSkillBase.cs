/*
 * Runs a fighter's skill action, covering its combo branches, a follow-up command and its
 * cinematic special-move stages. StartAction resets every SkillSInfo and ComboSafeInfo entry and
 * clears the combo bools. UpdateCameraAnim then picks each frame the SkillSInfo whose state and
 * time window match the animator and marks its stage, and LateUpdateCameraAnim turns that stage
 * into begin, update and end calls for the Camera or DarkAndLight handling. ReciveCommand raises
 * the animator bool of the matching combo entry, and a timer made at start re-sends the follow-up
 * command found at InitAction. OnActionOver undoes time scale, pauses and camera changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 超必杀信息
/// </summary>
[Serializable]
public class SkillSInfo
{
    /// <summary>
    /// Prefixed with "Base Layer." in ResetInfo, so the stored hash is compared against the
    /// animator's full path hash.
    /// </summary>
    public string stateName; //动作状态名称
    /// <summary>
    /// Chooses which hooks act on the entry: the Camera handlers and the DarkAndLight handlers each
    /// return at once for the other type.
    /// </summary>
    public SkillSAnimType type; //动画类型区分是否是摄像机动画
    /// <summary>
    /// In DarkAndLight, x is taken along the player's forward and y along world up, both added to
    /// the DownBody position to form the look point.
    /// </summary>
    public Vector2 cameraTargetOffset; //摄像机偏移

    /// <summary>
    /// Normalized time of the matched state (0 to 1) from which the entry becomes current; earlier
    /// frames skip it.
    /// </summary>
    [HeaderAttribute("For Camera:")]
    [Range(0, 1)]
    public float beginTime; //开始时间
    [Range(0, 1)]
    public float endTime; //结束时间
    /// <summary>
    /// Instantiated at camera begin; the action camera is parented under its child (0,0) or (1,0)
    /// depending on the recorded facing.
    /// </summary>
    public GameObject cameraObject; //摄像机预制件
    /// <summary>
    /// When true, ending the camera stage keeps the action camera in place unless the whole action
    /// is over.
    /// </summary>
    public bool isDontComeBack; //返回前一个摄像机动作

    /// <summary>
    /// Set when endTime is reached; from then on UpdateCameraAnim marks the entry Over, so it plays
    /// once per action start.
    /// </summary>
    [HideInInspector]
    public bool isPlayed; //标记是否播放过
    /// <summary>
    /// Guards BeginAllCameraAnim so the begin hooks run only on the first Update-stage frame.
    /// </summary>
    [HideInInspector]
    public bool isBegined; //是否已经开始
    [HideInInspector]
    public int stateNameHash; //记录动作
    [HideInInspector]
    public SkillSStateType skillSStateType; //标记超必杀状态

    [HeaderAttribute("For DarkAndLight:")]
    public BodyPartType showLightPartType = BodyPartType.UpBody; //使用光影指定角色
    /// <summary>
    /// Used by the Camera type only: pauses the opponent's action manager for the stage and resumes
    /// it at the end.
    /// </summary>
    public bool isPauseOnCamera = true; //摄像机暗场时，人物不移动
    /// <summary>
    /// Camera type only: shows the NormalBigSkillMask object under the action camera, and hides it
    /// again at the end.
    /// </summary>
    public bool isDarkOnCamera = true; //摄像机暗场

    /// <summary>
    /// 重置超必杀信息
    /// </summary>
    public void ResetInfo()
    {
        isPlayed = false;
        isBegined = false;
        // Recomputed on each reset, so a stateName edited between actions takes effect at the next
        // StartAction.
        stateNameHash = Animator.StringToHash("Base Layer." + stateName);
        skillSStateType = SkillSStateType.None;
    }
}

/// <summary>
/// 连续攻击信息
/// </summary>
[Serializable]
public class ComboAttackInfo
{
    public string stateName; //动作状态名称
    /// <summary>
    /// Matched against incoming commands in SetComboBoolByRecivedCommand and against follow-up
    /// commands in CheckAndGetHoldOverCommandType.
    /// </summary>
    public CommandType reciveCommandType; //接受到的指令
    /// <summary>
    /// Animator bool set to true when this entry's command arrives in the matching state.
    /// </summary>
    public string boolName; //该动作在Animator中的bool值属性名

    int stateNameHash; //动作变量
    public int StateNameHash
    {
        get
        {
            // Zero acts as the "not yet computed" mark. The hash uses the bare state name because
            // it is compared with shortNameHash.
            if (stateNameHash == 0)
            {
                stateNameHash = Animator.StringToHash(stateName);
            }
            return stateNameHash;
        }
    }
}

/// <summary>
/// 连续攻击安全信息
/// </summary>
[Serializable]
public class ComboSafeInfo
{
    public string comboName; //动作状态名称
    int comboNameHash; //动作变量
    bool isSendedSafe; //是否已经发送过了

    public int ComboNameHash
    {
        get
        {
            if (comboNameHash == 0)
            {
                // Unlike ComboAttackInfo, this hash is built on the full "Base Layer." path.
                comboNameHash = Animator.StringToHash("Base Layer." + comboName);
            }
            return comboNameHash;
        }
    }

    public bool IsSendedSafe { get { return isSendedSafe; } set { isSendedSafe = value; } }

    public void ResetComboSafeInfo()
    {
        // Called for every entry from ActionSkillBase.StartAction.
        isSendedSafe = false;
    }
}

/// <summary>
/// 技能行为基类
/// </summary>
public class ActionSkillBase : ActionAttackBase
{
    /// <summary>
    /// Searched in list order, so when several entries could match, the earlier one wins.
    /// </summary>
    public List<ComboAttackInfo> comboAttackInfoList; //连续攻击信息
    public List<ComboSafeInfo> comboSafeInfoList; //连续攻击安全信息

    public List<SkillSInfo> skillSInfoList; //超必杀信息

    /// <summary>
    /// Point 20% of the way from the camera to the look point, set at DarkAndLight begin and
    /// approached every frame in the update.
    /// </summary>
    Vector3 targetPos;

    /// <summary>
    /// Lets the facing be recorded only once per action, so every camera stage in one action uses
    /// the same prefab child.
    /// </summary>
    bool isRecordForward;
    bool isLeftForwardBegin;

    /// <summary>
    /// Holds whichever instance ran Awake last.
    /// </summary>
    public static ActionSkillBase Instance;

    /// <summary>
    /// Set by SetAllCamera. OnActionOver restores the cameras only when this is still false,
    /// otherwise it clears the flag for the next action.
    /// </summary>
    bool isSetAllCamera; //作为标志，记录摄像机是否已经复原

    /// <summary>
    /// Null whenever no entry is inside its window on this frame; the Late hooks then do nothing.
    /// </summary>
    SkillSInfo currentSkillSInfo; //当前超必杀信息
    GameObject cameraGo; //摄像机动画对象

    /// <summary>
    /// Worked out once in InitAction and read by GetHoldOverCommandType and HoldSkillSafe.
    /// </summary>
    CommandType holdOverCommandType = CommandType.None;

    public override void Awake()
    {
        base.Awake();

        Instance = this;
    }

    public override void InitAction()
    {
        base.InitAction();

        holdOverCommandType = CheckAndGetHoldOverCommandType();
    }

    /// <summary>
    /// 获取连动指令
    /// </summary>
    /// <returns></returns>
    public override CommandType GetHoldOverCommandType()
    {
        return holdOverCommandType;
    }

    /// <summary>
    /// 开始进行该行为
    /// </summary>
    public override void StartAction()
    {
        base.StartAction();

        isRecordForward = false;
        isSetAllCamera = false;

        ResetSkillSInfo(); //重置必杀标志
        ResetComboSafeInfo(); //重置combo安全标志

        ClearComboBool(); //重置Combo攻击bool值
        // The timer's name lets OnActionOver remove it if the action ends before it fires.
        if (holdOverCommandType != CommandType.None)
        {
            actionManager.TimerMgr.CreateTimer("HoldSkillSafe", HoldSkillSafe, 5);
        }
    }

    void HoldSkillSafe()
    {
        // Sends the stored follow-up command back through the action manager as a local change.
        actionManager.ReciveCommand(holdOverCommandType, ChangeActionType.Local);
    }

    /// <summary>
    /// 每帧更新行为
    /// </summary>
    public override void UpdateAction()
    {
        base.UpdateAction();

        //角色没输之前超必杀动作一直更新
        if (stateType != StateType.Lose)
        {
            UpdateCameraAnim();
        }
    }

    void OnDisable()
    {
        if (cameraGo)
        {
            // Freezes the camera prefab's animator so it does not run on while this component is
            // disabled.
            cameraGo.GetComponent<Animator>().speed = 0;
        }
    }

    /// <summary>
    /// 再最后更新行为
    /// </summary>
    public override void LateUpdateAction()
    {
        base.LateUpdateAction();

        // Runs after UpdateAction has set the current entry's stage for this frame.
        LateUpdateCameraAnim();
    }

    /// <summary>
    /// 行为结束时调用
    /// </summary>
    public override void OnActionOver()
    {
        base.OnActionOver();

        //复原
        Time.timeScale = 1;
        // Time scale and both pause flags are restored here whatever stage the skill was in when
        // the action ended.
        actionManager.isPausing = false;
        targetActionManager.isPausing = false;

        ClearComboBool();//清除combo的bool值

        // Passing true makes OnCameraTypeEnd return the camera even for entries with
        // isDontComeBack set.
        EndTheCameraAnim(true);//结束摄像机动画

        if (actionManager.TimerMgr.CheckIsHaveTimer("HoldSkillSafe"))
        {
            actionManager.TimerMgr.RemoveTimer("HoldSkillSafe");
        }

        // Undoes the disable made in OnThrowedPlayer when a throw lands.
        actionManager.isOpenBodyHitCheck = true;

        if (!isSetAllCamera)
        {
            SetAllCamera();
        }
        else
        {
            isSetAllCamera = false;
        }
    }

    #region Override:HitAndBeHitByBodyPart

    /// <summary>
    /// 攻击到敌人时调用：针对命中对方角色
    /// </summary>
    /// <param name="hitResult">命中结果信息</param>
    protected override void OnHitTargetPlayer(HitResult hitResult)
    {
        base.OnHitTargetPlayer(hitResult);

        // Passes the result type on; only throwing results go further.
        OnThrowedPlayer(hitResult.hitResultType);
    }

    #endregion

    /// <summary>
    /// 格挡成功
    /// </summary>
    public override void OnBlockSuccess()
    {
        base.OnBlockSuccess();

        FFTools.ExDebug("当身成功！！！");
        // StateType.Null means no follow-up state after a block.
        if (blockSuccessChangeTo != StateType.Null)
        {
            actionManager.ChangeActionByType(blockSuccessChangeTo);
        }
    }


    #region Self

    /// <summary>
    /// 被摔了的通知
    /// </summary>
    /// <param name="hitResultType"></param>
    void OnThrowedPlayer(HitResultType hitResultType)
    {
        if (hitResultType != HitResultType.Throwing)
        {
            return;
        }
        actionManager.isOpenBodyHitCheck = false;
        // IsCatched is cleared again by ClearComboBool at the next start or at action end.
        animator.SetBool(isCatched, true);

        OnCatched();
    }


    /// <summary>
    /// 当被摔的时候
    /// </summary>
    public virtual void OnCatched()
    {
        //通知被抓取
        gameObject.SendMessage("OnCatchedMessage", 0, SendMessageOptions.DontRequireReceiver);
        //网络同步
        if (netController)
        {
            // Sends state type, full path hash, normalized time, position and rotation so the
            // other side can match this moment.
            netController.SendHitConditionSafe(stateType, curStateInfo.fullPathHash, curStateInfo.normalizedTime,
                playerTrans.position, playerTrans.eulerAngles);
        }
    }
    #endregion






    //-------------------------------------Private----------------------------------------------


    #region Override:CheckAndSetHoldOverCommandType

    /// <summary>
    /// 检测并设置连动指令
    /// </summary>
    CommandType CheckAndGetHoldOverCommandType()
    {
        //返回值
        CommandType holdOverCommand = CommandType.None;

        //缓存列表
        List<CommandType> holdOverCommandList = new List<CommandType>();
        // Asks the action manager for the follow-up command of each command this action accepts,
        // keeping only non-None ones.
        for (int i = 0; i < reciveCommandTypeList.Count; i++)
        {
            CommandType holdOverCommandvar = actionManager.CheckAndGetHoldOverCommand(reciveCommandTypeList[i]);
            if (holdOverCommandvar != CommandType.None)
            {
                //连动列表添加指令
                holdOverCommandList.Add(holdOverCommandvar);
            }
        }

        //没有需要连动的指令的话,里面没有值
        if (holdOverCommandList.Count == 0)
        {
            return holdOverCommand;
        }

        //遍历combo数组，看是否有匹配的：
        //匹配【接受到的动作】和【combo数组(需要连动的指令中)】
        for (int j = 0; j < comboAttackInfoList.Count; j++)
        {
            //找到连动指令
            for (int k = 0; k < holdOverCommandList.Count; k++)
            {
                // Combo entries form the outer loop, so list order decides. Example: follow-ups
                // {B, A} and combo entries [A, B] give A.
                if (holdOverCommandList[k] == comboAttackInfoList[j].reciveCommandType)
                {
                    holdOverCommand = holdOverCommandList[k];
                    return holdOverCommand;
                }
            }
        }
        return holdOverCommand;
    }
    #endregion



    #region Override:CameraControlMethod
    /// <summary>
    /// 当开始播放摄像机动画时调用
    /// </summary>
    public virtual void OnCameraAnimBegin() { }

    /// <summary>
    /// 当摄像机动画更新时调用
    /// </summary>
    public virtual void OnCameraAnimUpdate() { }

    /// <summary>
    /// 当摄像机动画结束时调用：
    /// </summary>
    public virtual void OnCameraAnimOver() { }
    #endregion


    #region CameraControlMethod

    //重置超必杀信息
    void ResetSkillSInfo()
    {
        for (int i = 0; i < skillSInfoList.Count; i++)
        {
            // Recomputes each entry's state hash and clears its played, begun and stage marks.
            skillSInfoList[i].ResetInfo();
        }
    }

    //必杀更新摄像机动画
    void UpdateCameraAnim()
    {
        // Cleared first, so an entry counts as current only on frames where it matches.
        currentSkillSInfo = null;
        // If several entries match in one frame, the last one in the list becomes current.
        for (int i = 0; i < skillSInfoList.Count; i++)
        {
            SkillSInfo variable = skillSInfoList[i];
            // Played entries go to Over, which LateUpdateCameraAnim ignores, so end hooks do not
            // run twice.
            if (variable.isPlayed)
            {
                //标记超级必杀结束：
                variable.skillSStateType = SkillSStateType.Over;
            }
            else if (variable.stateNameHash == curStateInfo.fullPathHash)
            {
                // Example with beginTime 0.2 and endTime 0.8: at 0.1 this is skipped, at 0.5 the
                // stage is Update, at 0.85 it is End, and the next frame it is Over.
                if (curStateInfo.normalizedTime < variable.beginTime)
                {
                    continue;
                }
                // Assigned before the endTime test so the End frame also reaches
                // LateUpdateCameraAnim, which calls EndTheCameraAnim once.
                currentSkillSInfo = variable;
                if (curStateInfo.normalizedTime < variable.endTime)
                {
                    //标记必杀过程：
                    variable.skillSStateType = SkillSStateType.Update;

                    if (cameraGo)
                    {
                        // Plays the camera animation at the character state's normalized time, so
                        // the camera stays in step with the move.
                        cameraGo.GetComponent<Animator>().Play(CameraAnim, 0, curStateInfo.normalizedTime);
                    }    
                }
                else
                {
                    //标记必杀结束：
                    variable.skillSStateType = SkillSStateType.End;

                    //标记是否播放过：
                    variable.isPlayed = true;

                    //必杀结束的时候，播放完毕
                    //需要显着停下摄像机动画
                    if (cameraGo)
                    {
                        // Stops the camera prefab on its last pose until it is hidden or replaced.
                        cameraGo.GetComponent<Animator>().speed = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 开始动画
    /// </summary>
    void BeginAllCameraAnim()
    {
        if (currentSkillSInfo == null) return;

        // Camera handling, then DarkAndLight handling, then the virtual hook for subclasses; each
        // handler ignores the other type.
        OnCameraTypeBegin(currentSkillSInfo);
        OnDarkAndLightTypeBegin(currentSkillSInfo);
        OnCameraAnimBegin();
    }

    /// <summary>
    /// 更新动画
    /// </summary>
    void UpdateAllCameraAnim()
    {
        if (currentSkillSInfo == null) return;

        OnCameraTypeUpdate(currentSkillSInfo);
        OnDarkAndLightTypeUpdate(currentSkillSInfo);
        OnCameraAnimUpdate();
    }
    /// <summary>
    /// 当摄像机动画时
    /// </summary>
    /// <param name="isActionOver"></param>
    void EndTheCameraAnim(bool isActionOver)
    {
        if (currentSkillSInfo == null) return;

        OnCameraTypeEnd(currentSkillSInfo, isActionOver);
        OnDrakAndLightTypeEnd(currentSkillSInfo, isActionOver);
        OnCameraAnimOver();
        // Clearing it makes later calls, such as the one in OnActionOver, do nothing.
        currentSkillSInfo = null;
    }
    /// <summary>
    /// 最后更新动画
    /// </summary>
    void LateUpdateCameraAnim()
    {
        if (currentSkillSInfo == null)
        {
            return;
        }
        if (currentSkillSInfo.skillSStateType == SkillSStateType.Update)
        {
            if (!currentSkillSInfo.isBegined)
            {
                // Begin runs on the first Update-stage frame, and the update also runs on that
                // same frame.
                BeginAllCameraAnim();
                currentSkillSInfo.isBegined = true;
            }
            UpdateAllCameraAnim();
        }
        else if (currentSkillSInfo.skillSStateType == SkillSStateType.End)
        {
            // Passes false, so isDontComeBack entries keep the action camera.
            EndTheCameraAnim(false);
        }
    }

    /// <summary>
    /// 摄像机类型动画开始
    /// </summary>
    void OnCameraTypeBegin(SkillSInfo info)
    {
        if (info.type != SkillSAnimType.Camera) return;

        //暂停对方
        if (info.isPauseOnCamera)
        {
            targetActionManager.Pause();
        }
        // Stops this fighter's timers during the cinematic. OnCameraTypeEnd starts them again.
        actionManager.TimerMgr.StopAllTimer();

        //创建摄像机动画对象
        Vector3 cameraPos = playerTrans.position;
        // The prefab is placed at the player's x with y and z set to zero.
        cameraPos.y = 0;
        cameraPos.z = 0;
        if (cameraGo != null)
        {
            // The action camera is detached first because it may still be a child of the old
            // prefab, and Destroy would take it along.
            CameraController.Instance.actionCameraObj.transform.SetParent(null);
            Destroy(cameraGo);
        }
        // Rotation faces world +x.
        cameraGo = Instantiate(info.cameraObject, cameraPos, Quaternion.LookRotation(Vector3.right));

        if (!info.isDontComeBack)
        {
            CameraController.Instance.actionCameraObj.SetActive(false);
            CameraController.Instance.actionCameraObj.transform.SetParent(null);
        }
        CameraController.Instance.CameraMoveType = CameraMoveType.SkillS;

        //记录开始时的朝向
        if (!isRecordForward)
        {
            // IsLeftForward is read once per action here and reused by later camera stages.
            isLeftForwardBegin = IsLeftForward();
            isRecordForward = true;
        }

        CameraController.Instance.actionCameraObj.SetActive(true);
        // The facing picks the prefab's rig: child (0,0) when not facing left, child (1,0) when
        // facing left. The main camera is hidden in both cases.
        if (!isLeftForwardBegin)
        {
            CameraController.Instance.actionCameraObj.transform.SetParent(cameraGo.transform.GetChild(0).GetChild(0));
            CameraController.Instance.cameraTrans.gameObject.SetActive(false);
        }
        else
        {
            CameraController.Instance.actionCameraObj.transform.SetParent(cameraGo.transform.GetChild(1).GetChild(0));
            CameraController.Instance.cameraTrans.gameObject.SetActive(false);
        }
        // localEulerAngles overrides the identity set above, so the camera ends at -90 degrees
        // about y, 0.55 below its anchor.
        CameraController.Instance.actionCameraObj.transform.localPosition = new Vector3(0, -0.55f, 0);
        CameraController.Instance.actionCameraObj.transform.localRotation = Quaternion.identity;
        CameraController.Instance.actionCameraObj.transform.localEulerAngles = new Vector3(0, -90, 0);

        //暗场
        if (info.isDarkOnCamera)
        {
            CameraController.Instance.actionCameraObj.transform.Find("CameraRootForShake/BackgroundCamera/NormalBigSkillMask").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 摄像机类型动画更新
    /// </summary>
    void OnCameraTypeUpdate(SkillSInfo info)
    {
        if (info.type != SkillSAnimType.Camera) return;
    }

    /// <summary>
    /// 摄像机类型动画结束
    /// </summary>
    void OnCameraTypeEnd(SkillSInfo info, bool isActionOver)
    {
        if (info.type != SkillSAnimType.Camera) return;

        //恢复对方
        if (info.isPauseOnCamera)
        {
            // Resumes the opponent paused at camera begin.
            targetActionManager.Begin(0);
        }

        //关闭暗场
        if (info.isDarkOnCamera && CameraController.Instance.actionCameraObj != null)
        {
            CameraController.Instance.actionCameraObj.transform.Find("CameraRootForShake/BackgroundCamera/NormalBigSkillMask").gameObject.SetActive(false);
        }
        actionManager.TimerMgr.StartAllTimer();

        // Example: with isDontComeBack on and the action still running, this block is skipped and
        // the skill camera stays.
        if (!info.isDontComeBack || isActionOver)
        {
            CameraController.Instance.CameraMoveType = CameraMoveType.ReturnToNormal;
            if (cameraGo != null)
            {
                cameraGo.SetActive(false);
            }
            SetAllCamera();
        }
    }

    /// <summary>
    /// 复原所有摄像机
    /// </summary>
    public void SetAllCamera()
    {
        // Tells OnActionOver that the cameras are already restored.
        isSetAllCamera = true;
        CameraController.Instance.cameraTrans.gameObject.SetActive(true);
        CameraController.Instance.actionCameraObj.SetActive(false);
        CameraController.Instance.actionCameraObj.transform.SetParent(null);
        CameraController.Instance.CameraMoveType = CameraMoveType.ReturnToNormal;
        if (null != cameraGo)
        {
            cameraGo.SetActive(false);
        }
    }

    /// <summary>
    /// 光影类型动画开始
    /// </summary>
    void OnDarkAndLightTypeBegin(SkillSInfo info)
    {
        if (info.type != SkillSAnimType.DarkAndLight) return;

        //暂停双方并放慢时间
        actionManager.isPausing = true;
        targetActionManager.isPausing = true;
        // Slows the whole game to a tenth; the update step uses unscaled time so the camera still
        // moves at normal pace.
        Time.timeScale = 0.1f;
        CameraRoot.Instance.ShowNormalSkillSMash();

        //光影特效
        Transform lightTrans = hitboxManager.GetBodyTransformByPartType(info.showLightPartType);
        if (lightTrans != null)
        {
            // Spawns pooled effect 16 at the chosen body part when that part exists.
            ObjectPool.Instance.Create(16, lightTrans.position, Quaternion.identity, true);
        }

        //摄像机看向角色
        CameraController.Instance.CameraMoveType = CameraMoveType.SkillS;
        // Example: offset (1, 0.5) looks at a point 0.5 above the DownBody part and 1 along the
        // player's forward.
        Vector3 lookPos = hitboxManager.GetBodyTransformByPartType(BodyPartType.DownBody).position +
            info.cameraTargetOffset.y * Vector3.up + info.cameraTargetOffset.x * playerTrans.forward;
        targetPos = Vector3.Lerp(CameraController.Instance.cameraTrans.position, lookPos, 0.2f);
        CameraController.Instance.cameraTrans.LookAt(lookPos);
        AudioManager.Instance.Play(AudioIDType.XuLi2);
    }

    /// <summary>
    /// 光影类型动画更新
    /// </summary>
    void OnDarkAndLightTypeUpdate(SkillSInfo info)
    {
        if (info.type != SkillSAnimType.DarkAndLight) return;

        Transform cameraTrans = CameraController.Instance.cameraTrans;
        // Moves 8 × unscaled delta of the remaining distance per frame, about 13% at 60 fps, so
        // the camera eases toward targetPos.
        cameraTrans.position = Vector3.Lerp(cameraTrans.position, targetPos, 8 * Time.unscaledDeltaTime);
    }

    /// <summary>
    /// 光影类型动画结束
    /// </summary>
    void OnDrakAndLightTypeEnd(SkillSInfo info, bool isActionOver)
    {
        if (info.type != SkillSAnimType.DarkAndLight) return;

        Time.timeScale = 1;
        actionManager.isPausing = false;
        targetActionManager.isPausing = false;
        CameraController.Instance.CameraMoveType = CameraMoveType.ReturnToNormal;
        // Mirrors the begin step: normal time, no pauses, camera back to normal and the mask shut.
        CameraRoot.Instance.ShutNormalSkillSMesh();
    }
    #endregion

    #region Override:ComboControl
    /// <summary>
    /// 清除动作状态Bool值
    /// </summary>
    void ClearComboBool()
    {
        // Clears all four combo bools and IsCatched so no stale branch stays armed.
        animator.SetBool(condition1, false);
        animator.SetBool(condition2, false);
        animator.SetBool(condition3, false);
        animator.SetBool(condition4, false);
        animator.SetBool(isCatched, false);
    }

    /// <summary>
    /// 重置Combo安全信息
    /// </summary>
    void ResetComboSafeInfo()
    {
        for (int i = 0; i < comboSafeInfoList.Count; i++)
        {
            comboSafeInfoList[i].ResetComboSafeInfo();
        }
    }

    /// <summary>
    /// 接受指令：
    /// </summary>
    /// <param name="type"></param>
    public override void ReciveCommand(CommandType type)
    {
        base.ReciveCommand(type);

        SetComboBoolByRecivedCommand(type);
    }

    /// <summary>
    /// 根据接受到的指令设置Combo的Bool值
    /// </summary>
    void SetComboBoolByRecivedCommand(CommandType type)
    {
        //判断是否是连招中的动作
        //是的话将Animator控制该动作的bool值设置成true

        ComboAttackInfo reciveComboAttack = null;
        for (int i = 0; i < comboAttackInfoList.Count; i++)
        {
            // An entry applies when the current short state hash matches it or its stateName is
            // the literal "DontCheck".
            if (curStateInfo.shortNameHash == comboAttackInfoList[i].StateNameHash ||
                comboAttackInfoList[i].stateName == "DontCheck")
            {
                if (type == comboAttackInfoList[i].reciveCommandType)
                {
                    reciveComboAttack = comboAttackInfoList[i];
                    // Takes the first entry in list order that accepts the command.
                    break;
                }
            }
        }
        if (reciveComboAttack != null)
        {
            // Other combo bools are cleared before this one is set, so only one branch is armed at
            // a time.
            ClearComboBool();
            animator.SetBool(reciveComboAttack.boolName, true);

            // Commands are recorded only for the manager tagged "Player1".
            if (actionManager.tag == "Player1")
            {
                AIrecord.Instance.recordCmd(type);
            }
        }
    }

    #endregion

    //摄像机动画  播放动画的标志符
    private static int CameraAnim = Animator.StringToHash("CameraAnim");


    /// <summary>
    /// Hashed once so the animator calls skip string lookups.
    /// </summary>
    private static int condition1 = Animator.StringToHash("Condition1");
    private static int condition2 = Animator.StringToHash("Condition2");
    private static int condition3 = Animator.StringToHash("Condition3");
    private static int condition4 = Animator.StringToHash("Condition4");
    private static int isCatched = Animator.StringToHash("IsCatched");
}
