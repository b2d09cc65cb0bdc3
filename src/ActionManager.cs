/*
 * Drives one fighter's action state machine. It gathers the ActionBase components under the
 * "Actions" child, indexes them by every command they accept and by their state type, and hands
 * each one references to this player, the opponent and shared components. ReciveCommand tells the
 * current action about a command, records movement and buffered commands, and forwards the command
 * to the network. While paused it queues the command; otherwise it takes the first listed action
 * that passes its checks, first as a normal change and then as a cut. Changes are applied through
 * ChangeAction or sent to the NetController. Each frame this class also refreshes Animator
 * parameters, separates the two bodies, and runs hit-stop coroutines that pause both fighters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionManager : PlayerComponent<Player> {

    [HideInInspector]
    public Hashtable hash = new Hashtable();

    /// <summary>
    /// Null until the first change made in Start. ReciveCommand and ReciveCommandNet call into it
    /// without a null check, so they depend on that change having happened.
    /// </summary>
    public ActionBase currentAction;
    [HideInInspector]
    public ActionBase beforeAction;
    [HideInInspector]
    public bool isLeftForwardBefore = false;
    [HideInInspector]
    public Animator animator;
    [HideInInspector]
    public FileData currentEventTriggerData = null;
    [HideInInspector]
    public bool isRestart = false;
    /// <summary>
    /// This class only reads this flag, both for itself and through the opponent's manager, in
    /// UpdateBorderPush and UpdateBodyHit.
    /// </summary>
    public bool isBorder = false;
    /// <summary>
    /// Pause sets this and Begin clears it; while it is true, ReciveCommand stores commands instead
    /// of changing action.
    /// </summary>
    public bool isPausing = false;
    [HideInInspector]
    public bool isOpenBodyHitCheck = true;
    /// <summary>
    /// Vertical offset added to the transform's y to get the chest point used for body collision.
    /// </summary>
    public float bodyY = 0;
    /// <summary>
    /// Static, so both fighters use the same radius: bodies overlap once their centres are within 2
    /// × 0.7 = 1.4 units.
    /// </summary>
    private static float bodyRadius = 0.7f;

    /// <summary>
    /// Indexed by (int)CommandType, so a command value of 248 or more would fall outside the array.
    /// One action can sit in several lists, and list order sets priority because every lookup takes
    /// the first match.
    /// </summary>
    private List<ActionBase>[] actions = new List<ActionBase>[248];//每个枚举commandType对应的字典列表
    /// <summary>
    /// One action per state type; RegistAllActions uses Dictionary.Add, which throws if two actions
    /// share a stateType.
    /// </summary>
    private Dictionary<StateType, ActionBase> actionDic = new Dictionary<StateType, ActionBase>();//通过actionType替换actions字典的数组

    //动画条件ID
    public static int isGroundID = Animator.StringToHash("IsGround");
    public static int isFallingID = Animator.StringToHash("IsFalling");
    public static int isDeadID = Animator.StringToHash("IsDead");
    public static int distanceFromTwoPlayerID = Animator.StringToHash("DistanceFromTwoPlayer");

    /// <summary>
    /// When true, ReciveCommand rejects every command, but the current action keeps updating.
    /// </summary>
    private bool isCantReciveCommand = false;//是否可以接收动作指令的标志位
    /// <summary>
    /// Only directional commands and Idle are stored here, by SetLastMovementCommand.
    /// </summary>
    private CommandType lastMovementCommand = CommandType.Idle;
    /// <summary>
    /// Filled through the out parameter of UseEnergyAndAnger on each local change, and sent along
    /// with networked state changes.
    /// </summary>
    private float leftAnger = 0f;//动作退出后剩余的气量

    private TimerManager timerMgr;

    private Transform playerTrans;//本玩家的Transform
    private HitBoxManager hitBoxManager;//本玩家的hitBoxManager
    private PlayerEntity entity;//本玩家的实体
    private NetController netController;//网络数据同步控制组
    private EffectCenter effectCenter;//本玩家的特效中心
    private PlayerAvatar playerAvatar;
    private GameObject targetGo;
    private Transform targetTrans;
    private Player targetPlayer;
    private ActionManager targetActionManager;
    private PlayerEntity targetEntity;
    /// <summary>
    /// Only NetSetEularAngle writes this, and only ever with a y of 90 or -90.
    /// </summary>
    private Vector3 netEularAngle = Vector3.zero;//现在存储同步的y角度

    /// <summary>
    /// IsLeftForward at the moment lastMovementCommand was recorded. ChangeToLastMovement compares
    /// it with the current side to mirror forward and back.
    /// </summary>
    private bool isLeftForwarWhenReviveCommand = false;//记录收到指令时，和对手玩家左右关系

    /// <summary>
    /// This fighter's x at the end of its last body check. UpdateBodyHit compares it with the
    /// opponent's to decide which side each fighter is on.
    /// </summary>
    private float xBefore;
    /// <summary>
    /// Only updated while airborne, so the first airborne frame compares against the height left
    /// over from the previous jump.
    /// </summary>
    private float yBefore;

#region 按键预存功能

    /// <summary>
    /// The highest-valued command received during a pause. OnAttakerShakeOver replays it once the
    /// pause ends.
    /// </summary>
    private CommandType lastCommandWhenShaking = CommandType.None;//原本被播抖动期间存储的指令解决方案
    /// <summary>
    /// Holds the plain release of a hold command stored in lastCommandWhenShaking, for example P
    /// after PHold. It is replayed only if that command succeeds.
    /// </summary>
    private CommandType lastCommandWhenShakingHoldSafe = CommandType.None;
    /// <summary>
    /// The command buffered during a skill's receive stage; AdvanceReciveCommand resets it on every
    /// incoming command.
    /// </summary>
    private CommandType advanceChangeCommand = CommandType.None;//拥有预存状态下已创建的指令
    /// <summary>
    /// Release of a buffered hold command; ChangeToAdvanceState replays it after applying the
    /// buffered state.
    /// </summary>
    private CommandType advanceChangeHoldSafe = CommandType.None;
    /// <summary>
    /// Target state of the buffer. Only ChangeAction, ChangeToAdvanceState and
    /// ClearAdvanceStateType reset it, so a later command that fails to buffer leaves an earlier
    /// target in place.
    /// </summary>
    private StateType advanceChangeToStateType = StateType.None;//指令预存指向的状态

#endregion

    public bool IsCantReciveCommand {
        get {
            return isCantReciveCommand;
        }
        set {
            isCantReciveCommand = value;
        }
    }

    public float LeftAnger {
        get {
            return leftAnger;
        }
        set {
            leftAnger = value;
        }
    }

    public Vector3 NetEularAngle {
        get {
            return netEularAngle;
        }
        set {
            netEularAngle = value;
        }
    }

    public CommandType LastMovementCommand {
        get {
            return lastMovementCommand;
        }
    }

    public TimerManager TimerMgr {
        get {
            return timerMgr;
        }
    }

    public bool IsGround {
        get {
            // Counts as grounded at roughly y == 0 (per FFTools.floatEqual) or anywhere below it.
            return FFTools.floatEqual(belongToPlayer.Position.y, 0) || belongToPlayer.Position.y < 0;
        }
    }

    //构造方法
    public override void RegisterCompoent(Player mBelongToPlayer) {
        // Must run before Start, because it allocates the 248 lists that RegistAllActions fills.
        belongToPlayer = mBelongToPlayer;
        playerTrans = transform;
        animator = GetComponent<Animator>();
        timerMgr = GetComponent<TimerManager>();
        hitBoxManager = belongToPlayer.HitBoxManager;
        entity = belongToPlayer.PlayerEntity;
        effectCenter = GetComponent<EffectCenter>();
        //实例化actions字典列表
        for (int i = 0; i < 248; i++) {
            actions[i] = new List<ActionBase>();
        }
        base.RegisterCompoent(mBelongToPlayer);
    }

    void Start() {
        //p1
        if (tag == "Player1") 
        {
            // Player1 faces +90° with the Animator mirror off; Player2, below, faces -90° with the
            // mirror on, so each starts facing the other.
            playerAvatar = FightSceneController.Instance.Player1a;
            
            targetGo = FightSceneController.Instance.player2Go;
            transform.localEulerAngles = new Vector3(0, 90f, 0);
            //归正之前翻转过得视觉显示模型和动画数据
            bool mirror = animator.GetBool("IsMirror");
            if (mirror) 
            {
                animator.SetBool("IsMirror", false);
            }
            isLeftForwardBefore = false;
        }//p2
        else if (tag == "Player2") 
        {
            playerAvatar = FightSceneController.Instance.Player2a;
            
            targetGo = FightSceneController.Instance.player1Go;
            transform.localEulerAngles = new Vector3(0, -90, 0);
            //翻转视觉显示模型和动画数据
            bool mirror = animator.GetBool("IsMirror");
            if (!mirror) 
            {
                animator.SetBool("IsMirror", true);
            }
            isLeftForwardBefore = true;
        }
        // The opponent references are resolved before RegistAllActions, because that method copies
        // them into every action.
        targetTrans = targetGo.transform;
        targetPlayer = targetGo.GetComponent<Player>();
        targetActionManager = targetGo.GetComponent<ActionManager>();
        targetEntity = targetGo.GetComponent<PlayerEntity>();

        RegistAllActions();
        // The first change, to Idle. Because its type is LastMovement, it is applied locally only
        // when no NetController is set yet; otherwise a non-remote controller sends it.
        ChangeActionByType(StateType.Idle, ChangeActionType.LastMovement, false);
        // The three data tables are loaded after the actions are registered, and each is keyed by
        // animator state hash.
        FillPosStageDictionary();
        FillActionStageDictionary();
        FillEventTriggerDictionary();
    }

    //把PosStageFile里的信息放在字典里
    private void FillPosStageDictionary() {
        // Each row is keyed by Animator.StringToHash of "Base Layer." plus column 1, the
        // layer-qualified state path, so rows can be found by a state's full-path hash.
        // Dictionary.Add throws if two rows name the same state.
        FileAllData fileAll = FileReader.Instance.GetFileAllDataByName("PosStage_" + entity.playerName);
        Dictionary<int, FileData> dataDic = fileAll.GetFileDataDic();
        foreach (KeyValuePair<int, FileData> item in dataDic) {
            string stateName = item.Value.GetString(1);
            stateName = "Base Layer." + stateName;
            posStageDataDic.Add(Animator.StringToHash(stateName), item.Value);
        }
    }

    //把ActionStageFile里的信息放在字典里
    private void FillActionStageDictionary() {
        // Same keying as FillPosStageDictionary, applied to the ActionStage table.
        FileAllData fileAll = FileReader.Instance.GetFileAllDataByName("ActionStage_" + entity.playerName);
        Dictionary<int, FileData> dataDic = fileAll.GetFileDataDic();
        foreach (KeyValuePair<int, FileData> item in dataDic) {
            string stateName = item.Value.GetString(1);
            stateName = "Base Layer." + stateName;
            actionStageDataDic.Add(Animator.StringToHash(stateName), item.Value);
        }
    }

    //把EventTriggerFile里的信息放在字典里
    private void FillEventTriggerDictionary() {
        // Same keying as FillPosStageDictionary, applied to the EventTrigger table.
        FileAllData fileAll = FileReader.Instance.GetFileAllDataByName("EventTrigger_" + entity.playerName);
        Dictionary<int, FileData> dataDic = fileAll.GetFileDataDic();
        foreach (KeyValuePair<int, FileData> item in dataDic) {
            string stateName = item.Value.GetString(1);
            stateName = "Base Layer." + stateName;
            eventTriggerDataDic.Add(Animator.StringToHash(stateName), item.Value);
        }
    }

    private Dictionary<int, FileData> posStageDataDic = new Dictionary<int, FileData>();//站立状态字典

    private Dictionary<int, FileData> actionStageDataDic = new Dictionary<int, FileData>();//动作阶段字典

    private Dictionary<int, FileData> eventTriggerDataDic = new Dictionary<int, FileData>();//动作事件字典
    public Dictionary<int, FileData> PosStageDataDic {
        get {
            return posStageDataDic;
        }
    }
    public Dictionary<int, FileData> ActionStageDataDic {
        get {
            return actionStageDataDic;
        }
    }
    public Dictionary<int, FileData> EventTriggerDataDic {
        get {
            return eventTriggerDataDic;
        }
    }

    //将所有动作逐一注册
    private void RegistAllActions() {
        EffectManager effectManager = null;
        //获得Actions下所有动作
        ActionBase[] actionArr = transform.Find("Actions").GetComponentsInChildren<ActionBase>(true);
        // Passing true to GetComponentsInChildren includes inactive children. Each action is
        // appended to the list of every command it accepts, in hierarchy order, which later
        // decides which candidate is tried first.
        foreach (ActionBase actionBase in actionArr) {
            foreach (CommandType item in actionBase.reciveCommandTypeList) {
                actions[(int)item].Add(actionBase);
            }
            actionBase.actionManager = this;
            actionBase.animator = animator;
            actionBase.playerTrans = playerTrans;
            actionBase.hitboxManager = hitBoxManager;
            actionBase.entity = entity;
            actionBase.targetTrans = targetTrans;
            actionBase.myPlayer = belongToPlayer;
            actionBase.targetPlayer = targetPlayer;
            actionBase.targetActionManager = targetActionManager;
            actionBase.targetEntity = targetEntity;
            // An action carrying its own EffectManager gets that manager registered with this
            // player and with the player's EffectCenter.
            effectManager = actionBase.GetComponent<EffectManager>();
            if (effectManager != null) {
                effectManager.RegisterCompoent(belongToPlayer);
                effectCenter.RegistEffectManager(effectManager);
            }
            actionBase.gameObject.SetActive(true);//动作初始化时需要保证激进行，因为初始化时需要获取动画剪辑
            actionBase.InitAction();
            // The action is switched off again after init; Begin is one place that reactivates the
            // current action, and BWUpdate skips it while it is inactive.
            actionBase.gameObject.SetActive(false);
            // Added only after InitAction, so a duplicate stateType throws after the duplicate
            // action has already been initialised.
            actionDic.Add(actionBase.stateType, actionBase);
        }
    }

    //当网络信息加载完后要去注册actionmanager里的NetConnect
    public void RegistActionsNet(NetController netCont) {
        // Searches the hierarchy again instead of using actionDic, and reaches inactive actions
        // too.
        netController = netCont;
        //获得Actions下所有动作
        ActionBase[] actionArr = transform.Find("Actions").GetComponentsInChildren<ActionBase>(true);
        foreach (ActionBase actionBase in actionArr) {
            actionBase.netController = netController;
        }
    }


    //获取胸口位置的坐标
    public Vector3 GetBodyCenter() {
        Vector3 center = transform.position;
        // Example: at transform y 0 with bodyY 1.2, the centre is at y 1.2.
        center.y += bodyY;//这里是指胸口在y轴上偏移的量
        return center;
    }

    //每帧调用本玩家的BWUpdate()
    public override void BWUpdate() {

        // When time is frozen, neither the Animator parameters nor the current action advance.
        if (Time.timeScale == 0)
        {
            return;
        }
        base.BWUpdate();

        // Parameters are refreshed before the action updates, so the action reads this frame's
        // ground, fall and distance values.
        UpdateAnimatorParam();

        // An action deactivated by Pause is skipped here until Begin reactivates it.
        if (currentAction && currentAction.gameObject.activeSelf) {
            currentAction.UpdateAction();
        }

    }


    void LateUpdate() {
        // Border push runs before body separation, and the action's own late update runs after
        // both position corrections.
        UpdateBorderPush();
        if (isOpenBodyHitCheck && targetActionManager.isOpenBodyHitCheck) {
            UpdateBodyHit();
        }
        if (currentAction && currentAction.gameObject.activeSelf) {
            currentAction.LateUpdateAction();
        }
    }

    //画出碰撞区域的调试代码，两个玩家均要输入，所以暂时放这
    public void OnDrawGizmos() {
        // Draws the same sphere that UpdateBodyHit uses, centred on GetBodyCenter with bodyRadius.
        Gizmos.DrawWireSphere(GetBodyCenter(), bodyRadius);
    }

    //这里处理与状态机相关的逻辑，都是状态机局部参数
    private void UpdateAnimatorParam() {
        //是否着地的逻辑
        if (IsGround) {
            animator.SetBool(isGroundID, true);
            animator.SetBool(isFallingID, false);
        }
        else {
            animator.SetBool(isGroundID, false);
            // Falling means airborne and lower than at the last airborne frame. Example: yBefore
            // 2.0 and y 1.8 sets IsFalling; y 2.1 clears it.
            if (yBefore > belongToPlayer.Position.y) {
                animator.SetBool(isFallingID, true);
            }
            else {
                animator.SetBool(isFallingID, false);
            }
            yBefore = belongToPlayer.Position.y;
        }
        //是否死亡的逻辑
        if (entity.GetHp() <= 0) {
            animator.SetBool(isDeadID, true);
        }
        else {
            animator.SetBool(isDeadID, false);
        }
        // Horizontal distance only. Example: x 2 and x -1.5 give 3.5.
        animator.SetFloat(distanceFromTwoPlayerID, Mathf.Abs(belongToPlayer.Position.x - targetPlayer.Position.x));
    }

    //边界推动检测
    private void UpdateBorderPush() {
        // Pushes this fighter 0.4 units per frame toward x = 0. It runs while the opponent is at
        // the border, within 1.5 units in x and 3 in y, this fighter is grounded and the opponent
        // is falling, so a falling opponent can land back inside the border.
        float pushValue = 0.4f;
        float distance = Mathf.Abs(belongToPlayer.Position.x - targetPlayer.Position.x);
        float distanceY = Mathf.Abs(belongToPlayer.Position.y - targetPlayer.Position.y);
        if (targetActionManager.isBorder && distance < 1.5f && distanceY < 3f
            && animator.GetBool(isGroundID) && targetActionManager.animator.GetBool(isFallingID)) 
        {
            //盖在边缘的检测上放行，对手时可以盖过身体碰撞体稍微进入边线以内，不会
            if (belongToPlayer.Position.x > 0) {
                belongToPlayer.Position -= new Vector3(pushValue, 0f, 0f);
            }
            else {
                belongToPlayer.Position += new Vector3(pushValue, 0f, 0f);
            }
        }
    }

    //身体碰撞检测
    private void UpdateBodyHit() {
        // Both centres include bodyY, so the test is between two spheres of radius bodyRadius.
        float distance = Vector3.Distance(GetBodyCenter(), targetActionManager.GetBodyCenter());
        float distanceChange = bodyRadius * 2;
        if (distance <= distanceChange) {
            // Finds the horizontal gap the two circles need at their current vertical offset,
            // minus the gap they already have. Example: dy 0.84 gives sqrt(1.96 - 0.7056) = 1.12;
            // with dx 0.5 they must move apart by 0.62.
            float distanceYPow2 = Mathf.Pow(distanceChange, 2) - Mathf.Pow(Mathf.Abs(GetBodyCenter().y - targetActionManager.GetBodyCenter().y), 2);
            float distanceX = Mathf.Sqrt(distanceYPow2) - Mathf.Abs(GetBodyCenter().x - targetActionManager.GetBodyCenter().x);
            //进入碰撞判断，这里取x方向
            //本玩家在左
            if (xBefore < targetActionManager.xBefore) {
                //移动的过程中骑在对象身上收到边界限制的话，则对方往左推
                if (isBorder && xBefore < 0) {
                    targetPlayer.Position += Vector3.right * distanceX;//那么让对方再往右边滑一点距离就好
                }
                //禁止骑就让对方自己伸出x方向碰撞体自己死
                else if (targetActionManager.isBorder) {
                    belongToPlayer.Position += Vector3.left * distanceX;
                }
                else {
                    belongToPlayer.Position += Vector3.left * distanceX / 2;
                    targetPlayer.Position += Vector3.right * distanceX / 2;
                }
            }
            //本玩家在右
            else if (xBefore > targetActionManager.xBefore) {
                //移动的过程中骑在对象身上收到边界限制的话，则对方往左推
                if (isBorder && xBefore > 0) {
                    targetPlayer.Position += Vector3.left * distanceX;
                }
                //禁止骑就让对方自己伸出x方向碰撞体自己死
                else if (targetActionManager.isBorder) {
                    belongToPlayer.Position += Vector3.right * distanceX;
                }
                else {
                    belongToPlayer.Position += Vector3.right * distanceX / 2;
                    targetPlayer.Position += Vector3.left * distanceX / 2;
                }
            }
        }
        // Updated every LateUpdate, even without contact or when the check is disabled, so the
        // side test always uses the latest x.
        xBefore = belongToPlayer.Position.x;
    }

    //接收指令的函数
    public bool ReciveCommand(CommandType type, ChangeActionType changeActionType = ChangeActionType.Command) {
        // Rejects empty commands, and all input once the opponent's Animator marks it dead or the
        // round timer is over.
        if (type == CommandType.None || targetActionManager.GetIsDead() || BackgroundContainer.Instance.isTimeOver) {
            return false;
        }

        if (isCantReciveCommand) {
            return false;
        }
        
        // The current action sees the command even when no change follows, including while paused.
        currentAction.ReciveCommand(type);//给当前动作执行收到指令的方法

        //只有特殊情况下才会记录最后指令
        if (changeActionType != ChangeActionType.OnShakeOver) { 
            SetLastMovementCommand(type);//设置最后的移动指令（用于potting和hit完毕时执行的指令，用于归正）
        }

        // Buffering is tried before the pause check, so a command can be buffered for a skill even
        // while it is also being queued.
        AdvanceReciveCommand(type);//预存指令

        // Commands replayed from the last movement are not sent again, since they come from input
        // that was already sent.
        if (changeActionType != ChangeActionType.LastMovement && netController) {
            netController.SendCommand(type, changeActionType);
        }//如果有网络连接且指令不是通过lastMovement切换的，则需要广播指令

        if (isPausing) {
            //等下次播完抖动就处理
            if (CheckIsCommandHoldOverActive(lastCommandWhenShaking, type)) {
                lastCommandWhenShakingHoldSafe = type;
            }
            else if ((int)lastCommandWhenShaking < (int)type) {
                lastCommandWhenShaking = type;
            }
            return false;
        }

        // A normal change is tried first; a cut is tried only when no normal change is found.
        ActionBase changeToAction = GetCanChangeToAction(type, changeActionType);
        //Local不代表本地转移，这里是重新转移一次，串联顺序的技能指向就是通过这里的
        if (changeToAction) {
            // Only Player1's direct input commands are recorded for the AI.
            if (tag == "Player1" && changeActionType == ChangeActionType.Command)
            {
                AIrecord.Instance.recordCmd(type);
            }
            ChangeActionByType(changeToAction.stateType, changeActionType, false);
            return true;
        }

        ActionBase canCutAction = GetCanCutAction(type);//通过按指令获取符合条件的强切出的动作
        if (canCutAction) {
            if (tag == "Player1" && changeActionType == ChangeActionType.Command)
            {
                AIrecord.Instance.recordCmd(type);
            }
            // isCut true makes localChangeActionByType spend the cut cost and call OnCutSuccess.
            ChangeActionByType(canCutAction.stateType, changeActionType, true);
            return true;
        }

        return false;
    }

    //预存指令
    private bool AdvanceReciveCommand(CommandType type) {
        // The hold check uses the previous buffered command before it is reset. Example: PHold
        // buffered earlier and P now gives advanceChangeHoldSafe = P.
        advanceChangeHoldSafe = CommandType.None;
        if (CheckIsCommandHoldOverActive(advanceChangeCommand, type)) {
            advanceChangeHoldSafe = type;
        }
        advanceChangeCommand = CommandType.None;
        if (type == CommandType.None) {
            return false;
        }
        if(currentAction == null) {
            return false;
        }
        // Buffering is possible only while the current action is a Skill in its Receive stage.
        if (currentAction.GetAttackSkillType() != AttackSkillType.Skill) {
            //非奥义技能不接收预存指令
            return false;
        }
        if (currentAction.GetActionStageType() != ActionStageType.Receive) {
            //奥义技能的硬直期不接收
            return false;
        }
        //预存指令的转移到需要无视EVENT_MOVETYPE系列
        ActionBase changeToAction = AdvanceGetCanChangeToAction(type);//获取指令完全转换的状态
        if (changeToAction) {
            advanceChangeToStateType = changeToAction.stateType;
            advanceChangeCommand = type;
            return true;
        }
        return false;
    }

    //应用预存状态
    public void ChangeToAdvanceState() {
        // Nothing to apply unless AdvanceReciveCommand stored a target.
        if (advanceChangeToStateType == StateType.None) {
            return;
        }
        ChangeActionByType(advanceChangeToStateType, ChangeActionType.Command, false);
        // ChangeAction already clears the target on a local change. This explicit clear also
        // covers the network path, where the change is only sent.
        ClearAdvanceStateType();//避免此时更新指令时重复创建
        //需要在预存状态改变后创建指令，解决进度的判定
        ReciveCommand(advanceChangeHoldSafe);
        advanceChangeHoldSafe = CommandType.None;
        FFTools.ExDebug("成功应用了按键预存功能");
    }

    //清除预存状态
    public void ClearAdvanceStateType() {
        advanceChangeToStateType = StateType.None;
    }

    //收到指令
    //这个是放弃原转移限制和进行连段储存等只执行一次但本身游戏性的东西，改了状态即用迎接状态的东西
    public void ReciveCommandNet(CommandType type, ChangeActionType changeActionType) {
        // The remote side's counterpart of ReciveCommand: it only notifies the action and records
        // movement, with no checks, buffering or change of action.
        currentAction.ReciveCommand(type);//给当前动作执行收到指令的方法
        if (changeActionType != ChangeActionType.OnShakeOver) {
            SetLastMovementCommand(type);//设置最后的移动指令（用于potting和hit完毕时执行的指令，用于归正）
        }
    }

    //通过指令获得可以转移到的动作
    //收到指令的函数用的是这个，光库条件执行的情况下还需要判断可否经过EVENT_MOVETYPE系列转移
    private ActionBase GetCanChangeToAction(CommandType type, ChangeActionType changeActionType) {
        ActionBase resultAction = null;
        // Candidates are tried in list order; ResetActionPosTypeToBegin runs on every candidate
        // examined, including ones that fail.
        foreach (ActionBase action in actions[(int)type]) {
            action.ResetActionPosTypeToBegin();//这个是与switchPos相关，相当于指令改变状态了，要处理STAY_DETAL
            //受条件限制可以完成动作
            if (action.CheckIsCanDoAction(type)) {
                //这俩必须满足一个才行
                if (currentAction.CheckIsCanChangeToForList(action) || action.CheckIsCanChangeFromForList(currentAction)) {
                    //额外条件满足可以转移额外条件包括本次转移形式为指令转移则指令循环，是硬直期不接收指令的判断等
                    if (currentAction.CheckIsCanChangeTo(action, changeActionType) && action.CheckEnergyAndAnger(false, currentAction.GetAttackSkillType())) {
                        resultAction = action;
                        break;
                    }
                }
            }
        }
        return resultAction;
    }

    //预存指令的转移获取到可以转移到的动作
    private ActionBase AdvanceGetCanChangeToAction(CommandType type) {
        ActionBase resultAction = null;
        foreach (ActionBase action in actions[(int)type]) {
            action.ResetActionPosTypeToBegin();//这个是与switchPos相关，相当于指令改变状态了，要处理STAY_DETAL
            //受条件限制可以完成动作

            //预存idle的特殊情况决定加个特例，需要被强切覆盖什么状态
            if ((action.GetAttackSkillType() > AttackSkillType.Idle) && action.CheckIsCanDoAction(type) && action.AdvanceCheckIsCanChangeFrom() && action.CheckEnergyAndAnger(false, currentAction.GetAttackSkillType())) {
                resultAction = action;
                break;
            }
        }
        return resultAction;
    }

    //获得可以强切到的动作
    private ActionBase GetCanCutAction(CommandType type) {
        ActionBase resultAction = null;
        foreach (ActionBase action in actions[(int)type])
        {
            action.ResetActionPosTypeToBegin();
            // Cuts use the current action's cut list and the cut cost check.
            if (action.CheckIsCanDoAction(type) && currentAction.CheckIsCanCutToForList(action) && action.CheckEnergyAndAnger(true, currentAction.GetAttackSkillType()))
            {
                //准备强切的条件姿态与目标动作一致。地面站立臂是idle姿态，地面下坠臂是地面下坠姿态
                if (currentAction.GetActionPosType() != action.GetActionPosType())
                {
                    Debug.LogWarning("由于PosType不同，动作：" + currentAction.stateType + "  Pos：" + currentAction.GetActionPosType() + " 无法强切到动作：" + action.stateType + "  Pos：" + action.GetActionPosType());
                    continue;
                }
                resultAction = action;
                break;
            }
        }
        return resultAction;
    }

    //转移动作的函数
    public void ChangeActionByType(StateType type, ChangeActionType changeType = ChangeActionType.Local, bool isCut = false) {
        //挑战赛游戏结束后收到的小义和败北指令才可以生效
        if (ScenesMansger.IsGameOver && !(type == StateType.WinBig || type == StateType.Lose))
        {
            return;
        }

        // A change is applied here when there is no NetController or when it is marked Local. With
        // a non-remote controller, other changes are only sent. With a remote controller, a
        // non-Local change does nothing.
        if (netController==null || changeType == ChangeActionType.Local) {//切换自己
            localChangeActionByType(type, isCut);
        }
        else if (netController!=null && !netController.isRemote) {//感觉是让自己的指令在联网状态下广播出去（还包括escape，hit相关的转移和相关攻击判定即时情况）的函数
            // Sends the current transform and the leftAnger from the last local change along with
            // the new state.
            netController.SendStartAction(type, playerTrans, isCut, leftAnger);
        }
    }

    public void localChangeActionByType(StateType type, bool isCut = false)
    {
        // State types with no registered action are ignored.
        if (!actionDic.ContainsKey(type))
        {
            return;
        }
        ActionBase actionToChange = actionDic[type];
        // Spends energy and anger and writes the remainder into leftAnger. The result only decides
        // whether OnCutSuccess fires; the change happens either way.
        bool isCanChangeToAction = actionToChange.UseEnergyAndAnger(isCut, currentAction != null ? currentAction.GetAttackSkillType() : AttackSkillType.None, out leftAnger);
        if (isCut && isCanChangeToAction)
        {
            entity.OnCutSuccess();
        }
        ChangeAction(actionToChange);
    }

    public bool CheckIsHaveAction(StateType stateType) {
        return actionDic.ContainsKey(stateType);
    }

    public event System.Action<ActionBase, ActionBase> ActionOnChangeAction;
    //动作转换的完成方法
    private void ChangeAction(ActionBase changeToAction) {
        beforeAction = currentAction;
        currentAction = changeToAction;
        if (ActionOnChangeAction != null) {
            ActionOnChangeAction(currentAction, beforeAction);
        }
        if (beforeAction != null) {
            beforeAction.OnActionOver();
            if (beforeAction.stateType == currentAction.stateType) {
                isRestart = true;
            }
            else {
                isRestart = false;
            }
        }
        else {
            isRestart = false;
        }
        currentAction.StartAction();
        //把黑板上的数据清除
        hash.Clear();
        ClearAdvanceStateType();//应用状态会记录新状态，保险起见加
    }

    #region 动画事件功能段

    //接收创建技能图标事件
    private void OnCreateSkillEffect(int effectID) {
        // The animation event handlers in this region forward to whatever action is current when
        // the event fires.
        currentAction.OnCreateSkillEffect(effectID);
    }

    //接收创建创建特效事件
    private void OnCreateEffect(int effectID) {
        currentAction.OnCreateEffect(effectID);
    }

    //接收销毁特效事件
    private void OnDestroyEffect(int effectID) {
        currentAction.OnDestroyEffect(effectID);
    }

    //接收到播放音效的事件
    private void OnPlayAudio(int value) {
        currentAction.OnPlayAudio(value);
    }

    //显示角色图，用头像做出表情的逻辑移动到pot/update 的里面
    public void OnShowRolePic() {
        // Sends the player name and current side with the ShowRolePic event.
        EventManager.TriggerEvent(EventNames.ShowRolePic, entity.playerName, IsLeftForward());
    }

    //让现在的两个主机的MainCamera里的forShakeGo一起震抖
    public void OnShakeCamera(int value) {
        ShakeMaster.CreateShake(CameraRoot.Instance.forShakeGo, value);
    }

    //切换被打状态的方法
    public void ChangeToBeHit(string attackerName, int hitInfoDataID, HitResult hitResult) {
        // The current action decides which hit state to enter.
        currentAction.ChangeToBeHit(attackerName, hitInfoDataID, hitResult);
    }

    //切换到被打后播抖动的表现
    public void ChangeToBeHitShake(FileData hitInfoData, FileData singleHitData, HitResult hitResult) {
        // The victim's current action reacts first. Then both the victim's and the attacker's
        // hit-stop coroutines start.
        currentAction.OnBeHit(hitInfoData, singleHitData, hitResult);
        StartBeHitCoroutine(hitInfoData, singleHitData, hitResult);
        targetActionManager.StartAttackerCoroutine(hitInfoData, singleHitData, hitResult);
    }

    private void StopBeHitAndAttakerCoroutine() {
        // Stopping both coroutines lets a new hit restart the pause; the stopped coroutine's Begin
        // never runs, and the new one resumes play when it ends.
        if (beHitCoroutine != null) {
            StopCoroutine(beHitCoroutine);
        }
        if (attkerCoroutine != null) {
            StopCoroutine(attkerCoroutine);
        }
    }

    //开始被打的协程
    IEnumerator beHitCoroutine;
    public void StartBeHitCoroutine(FileData hitInfoData, FileData singleHitData, HitResult hitResult) {
        StopBeHitAndAttakerCoroutine();
        beHitCoroutine = PauseShakeAndMoveBeHit(hitInfoData, singleHitData, hitResult);
        StartCoroutine(beHitCoroutine);
    }

    //开始攻击者的协程
    IEnumerator attkerCoroutine;
    public void StartAttackerCoroutine(FileData hitInfoData, FileData singleHitData, HitResult hitResult) {
        // No attacker pause when hitResult.isEffect is set.
        if (hitResult.isEffect) {
            return;
        }
        StopBeHitAndAttakerCoroutine();
        attkerCoroutine = PauseShakeAndMoveAttacker(hitInfoData, singleHitData, hitResult);
        StartCoroutine(attkerCoroutine);
    }

    public bool NetChangeToBeHit(HitResult hitResult, HitResultNet hitResultNet) {
        return currentAction.NetChangeToBeHit(hitResult, hitResultNet);
    }

    //切换到被打状态后的抖动方法
    IEnumerator PauseShakeAndMoveBeHit(FileData hitInfoData, FileData singleHitData, HitResult hitResult) {
        currentAction.OnBeHitAfterShake(hitInfoData, singleHitData, hitResult);
        // Waits for the end of this frame, so the victim's reaction is processed before the
        // freeze.
        yield return new WaitForEndOfFrame(); //让OnBeHitAfterShake停顿后下一帧再开始冲顿
        Pause();//在结束后播效果计算
        //开始计时
        int shakeMilTime = hitInfoData.GetInt(16);
        float shakeTime = shakeMilTime / 1000f;
        int isShake = hitInfoData.GetInt(17);
        //抖动反馈
        if (isShake == 1) {
            ShakeMasterInfo sgInfo = new ShakeMasterInfo(ShakeModeType.EveryFrame, new Vector3(0.02f, 0, 0), shakeTime, 1);//进行抖动*
            sgInfo.amountMinimize = new Vector3(0.01f, 0, 0);//抖动的最小值和振幅？
            sgInfo.xSideGuarantee = true;//抖动保证左右值，不变
            ShakeMaster.CreateShake(transform.GetChild(0).gameObject, sgInfo);
        }
        // Commands already stored are dropped at the start of the victim's pause, and this
        // coroutine replays nothing when it ends.
        lastCommandWhenShaking = CommandType.None;//这个决定了不触发“puse shake结束接上一个指令”的效果
        lastCommandWhenShakingHoldSafe = CommandType.None;
        yield return new WaitForSeconds(shakeTime);
        Begin(0);
    }

    //切换到攻击者后的抖动方法
    IEnumerator PauseShakeAndMoveAttacker(FileData hitInfoData, FileData singleHitData, HitResult hitResult) {
        yield return new WaitForEndOfFrame(); //让OnBeHitAfterShake停顿后下一帧再开始冲顿
        Pause();//在结束后播效果计算
        if (currentAction && currentAction.GetComponent<EffectManager>()) {
            currentAction.GetComponent<EffectManager>().PauseAllEffect();
        }
               //开始计时
        float shakeTime = 0;
        //被动防御的视觉顿帧
        if (hitResult.blockShakeTimeForAttacker == 0) {
            int shakeMilTime = hitInfoData.GetInt(15);
            shakeTime = shakeMilTime / 1000f;
        }
        else {
            shakeTime = hitResult.blockShakeTimeForAttacker / 1000f;
        }
        yield return new WaitForSeconds(shakeTime);
        // Begin clears isPausing before the replay, so the replayed commands are handled instead
        // of being queued again.
        Begin(shakeTime);
        if (currentAction && currentAction.GetComponent<EffectManager>()) {
            currentAction.GetComponent<EffectManager>().BeginAllEffect();
        }
        OnAttakerShakeOver();
    }

    //攻击者抖动结束后的响应；这里用来解决playershakeover，被打抖动时等待指令，结束后还有按着的按键要按的情况的
    public void OnAttakerShakeOver() {
        // The hold release is replayed only if the stored command succeeds; both slots are cleared
        // either way.
        if (ReciveCommand(lastCommandWhenShaking, ChangeActionType.OnShakeOver)) {
            ReciveCommand(lastCommandWhenShakingHoldSafe, ChangeActionType.OnShakeOver);
        }
        lastCommandWhenShaking = CommandType.None;
        lastCommandWhenShakingHoldSafe = CommandType.None;
    }
    //暂停方法
    public void Pause() {
        if (currentAction) {
            currentAction.gameObject.SetActive(false);
        }
        // The Animator is slowed to 0.01 rather than stopped, timers are halted, and the action
        // object is disabled so BWUpdate skips it.
        animator.speed = 0.01f;
        timerMgr.StopAllTimer();
        isPausing = true;
    }

    //开始方法
    public void Begin(float shakeTime) {
        if (currentAction) {
            currentAction.gameObject.SetActive(true);
        }
        animator.speed = 1f;
        timerMgr.StartAllTimer();
        isPausing = false;
    }
    #endregion

    #region 指令记录功能

    //记录移动指令的方法
    private void SetLastMovementCommand(CommandType type) {
        // Only Idle and the eight directions are remembered, together with which side the fighter
        // was on at that moment.
        switch (type) {
            //只记录以下指令（这里的指令功能相关联，CommandConfigData中设置相同ID）
            case CommandType.Idle:
            case CommandType.U:
            case CommandType.D:
            case CommandType.F:
            case CommandType.B:
            case CommandType.UF:
            case CommandType.UB:
            case CommandType.DF:
            case CommandType.DB:
                //记录改指令
                lastMovementCommand = type;
                isLeftForwarWhenReviveCommand = IsLeftForward();
                break;
            default:
                break;
        }
    }

    public bool ChangeToLastMovement() {
        // If the fighters have swapped sides since recording, forward and back are mirrored.
        // Example: F recorded on one side becomes B after crossing; U, D and Idle stay the same.
        if (isLeftForwarWhenReviveCommand != IsLeftForward()) {
            switch (lastMovementCommand) {
                case CommandType.F:
                    lastMovementCommand = CommandType.B;
                    break;
                case CommandType.B:
                    lastMovementCommand = CommandType.F;
                    break;
                case CommandType.UF:
                    lastMovementCommand = CommandType.UB;
                    break;
                case CommandType.UB:
                    lastMovementCommand = CommandType.UF;
                    break;
                case CommandType.DF:
                    lastMovementCommand = CommandType.DB;
                    break;
                case CommandType.DB:
                    lastMovementCommand = CommandType.DF;
                    break;
            }
        }
        // An Idle command is not resent while already Idle, and false is returned.
        if (currentAction && currentAction.stateType == StateType.Idle && lastMovementCommand == CommandType.Idle) {
            return false;
        }
        return ReciveCommand(lastMovementCommand, ChangeActionType.LastMovement);
    }

    public bool IsLeftForward() {
        // True when this fighter's x is greater than the opponent's.
        if (playerTrans.position.x > targetTrans.position.x) {
            return true;
        }
        else {
            return false;
        }
    }
    #endregion

    #region 常用逻辑段
    public Vector3 Position {
        set {
            // Write-only: it forwards to the owning player's SetPosition.
            belongToPlayer.SetPosition(value);
        }
    }

    //仅在岛线赛的死亡吐血方法中调用，用于在死亡时立刻设置isDead为true
    public void SetIsDead()
    {
        animator.SetBool(isDeadID, true);
        Debug.Log("------------------------PlayDead");
    }

    //获取animator的isDead参数
    public bool GetIsDead(){
        // Reads the Animator flag that UpdateAnimatorParam sets from HP; ReciveCommand checks it
        // on the opponent.
        return animator.GetBool(isDeadID);
    }

    //获取animator的isGround参数，被网络系统调用，判断是执行转状态还是转动作
    public bool GetIsGround()
    {
        // Returns the Animator flag as last set by UpdateAnimatorParam, not a fresh position test.
        return animator.GetBool(isGroundID);
    }

    //返回玩家本次的姿势
    public ActionPosType GetCurrentActionPosType() {
        // None is returned before any action has started.
        if (currentAction) {
            return currentAction.GetActionPosType();
        }
        return ActionPosType.None;
    }


    #endregion
    #region 网络玩法接口

    /// <summary>
    /// 接收远程转移指令，在网络模式下使用。
    /// </summary>
    /// <param name="stateType">来自远程玩家指定的动作状态</param>
    /// <param name="safeStateNameHash">本玩家当前动作表的状态hash值ID</param>
    /// <param name="normalizedTime">本玩家当前动作的动作状态归一化时间值</param>
    public void NetReciveComboSafe(StateType stateType, int safeStateNameHash, float normalizedTime) {
        // Ignored before the first action exists. The hash entries are read during the new
        // action's StartAction and cleared right after by ChangeAction.
        if (currentAction == null) { return; }
        // Entries are overwritten if already present. ChangeAction clears the table, so each
        // pair of entries is consumed by one state change.
        hash["SafeStateNameHash"] = safeStateNameHash;
        hash["NormalizedTime"] = normalizedTime;
        ChangeActionByType(stateType);
    }

    /// <summary>
    /// 接收远程转移指令，在网络模式下使用。
    /// </summary>
    /// <param name="stateType">来自远程玩家指定的动作状态</param>
    /// <param name="safeStateNameHash">本玩家当前动作表的状态hash值ID</param>
    /// <param name="normalizedTime">本玩家当前动作的动作状态归一化时间值</param>
    public void NetReciveConditionSafe(StateType stateType, int safeStateNameHash, float normalizedTime, Vector3 position, Vector3 rotation) {
        // Position and rotation are applied before the change, so the new action starts from the
        // remote pose.
        if (currentAction == null) { return; }
        hash["SafeStateNameHash"] = safeStateNameHash;
        hash["NormalizedTime"] = normalizedTime;
        belongToPlayer.SetPosition(position);
        belongToPlayer.SetEulerAngles(rotation);
        ChangeActionByType(stateType);
    }
    #endregion
    /// <summary>
    /// 接收指令时，检测当前动作可以接受的按键指令
    /// </summary>
    public bool CheckIsCommandHoldOverActive(CommandType baseOn, CommandType recive) {
        // Example: a stored PHold with P received returns true; a stored P, or any command that is
        // not a hold, never matches because its release value is None.
        CommandType checkCommand = CommandType.None;
        checkCommand = CheckAndGetHoldOverCommand(baseOn);
        if (checkCommand == recive) {
            return true;
        }
        return false;
    }

    //检查当前指令是否是HOLD指令，然后返回不HOLD的指令
    public CommandType CheckAndGetHoldOverCommand(CommandType commandType) {
        // Maps each hold command to its plain release; every other command maps to None.
        switch (commandType) {
            case CommandType.PHold:
                return CommandType.P;
            case CommandType.KHold:
                return CommandType.K;
            case CommandType.EHold:
                return CommandType.E;
            case CommandType.SHold:
                return CommandType.S;
            default:
                return CommandType.None;
        }
    }

    //检查收到了什么指令，查看改指令会执行什么动作，返回动作的StateType，用于转移排序
    public CommandType GetHoldOverCommandType(CommandType commandType) {
        // None and Max are guarded before indexing the actions array.
        if (commandType == CommandType.None || commandType == CommandType.Max) {
            return CommandType.None;
        }
        // Only the first registered action for the command is asked; an empty list gives None.
        foreach (ActionBase action in actions[(int)commandType]) {
            return action.GetHoldOverCommandType();
        }
        return CommandType.None;
    }

    //获取当前动作状态类型
    public StateType GetCurrentActionStateType() {
        if (currentAction == null) {
            return StateType.None;
        }
        return currentAction.stateType;
    }

    //获取现在的动作的动作类型
    public ActionMoveType GetCurrentActionMoveType() {
        if (currentAction == null) {
            return ActionMoveType.None;
        }
        return currentAction.moveType;
    }

    //查看当前谁在站在地面上
    public bool CheckPosIsGround() {
        if (currentAction == null) {
            return false;
        }
        // Only the GroundIdle, GroundSquat and GroundDown poses count as grounded.
        if (currentAction.posType == ActionPosType.GroundIdle || currentAction.posType == ActionPosType.GroundSquat || currentAction.posType == ActionPosType.GroundDown) {
            return true;
        }
        return false;
    }

    //设置表情的方法
    private FaceType preface;//避免像休息动作等不断循环表情
    public void SetFace(FaceType face) {
        // NoCut keeps the current face.
        if (face == FaceType.NoCut) {
            return;
        }
        // makeFace is called only when the face changes, so looping actions do not restart the
        // same expression.
        if (face != preface) {
            playerAvatar.facesystem.makeFace(face, 0.3f);
            preface = face;
        }
    }

    //技能连段用//标记mainCamera开始，否则角色装备的是技能摄像机
    public void OpenMainCamera(){
        ActionSkillBase.Instance.SetAllCamera();
    }

    //同步用
    public void NetSetEularAngle(float rotateY) {
        // Only 270 (stored as -90) and 90 are recognised; any other angle leaves netEularAngle
        // unchanged.
        if (FFTools.floatEqual(rotateY, 270f)) {
            netEularAngle = new Vector3(0, -90f, 0);
        }
        else if (FFTools.floatEqual(rotateY, 90)) {
            netEularAngle = new Vector3(0, 90f, 0);
        }
    }
}
