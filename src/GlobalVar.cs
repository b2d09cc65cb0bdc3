/// <summary>
/// Values skip numbers: None 0, FightAI 1, TestMode 2, and 3 has no name. AIIdleDefens restarts at
/// 4 and the run goes on to PDownDefens at 13. AIJumpPState restarts at 20, which gives
/// AIDefensState 21 and StatePractice 22. An inserted member shifts only the members after it, up
/// to the next explicit value.
/// </summary>
public   enum AIType
{
    /// <summary>
    ///  空
    /// </summary>
    None,

    /// <summary>
    ///  战斗AI 
    /// </summary>
    FightAI,

    #region  训练场
    /// <summary>
    /// 机器随机走位
    /// </summary>
    TestMode,
    /// <summary>
    /// 机器原地防御
    /// </summary>
    AIIdleDefens = 4,
    /// <summary>
    /// 机器蹲下防御
    /// </summary>
    AIsquatDefense,
    /// <summary>
    /// 攻击后防御
    /// </summary>
    AIBeattackDefens,
    /// <summary>
    /// 攻击后反击
    /// </summary>
    AIBeattackAttack,
    /// <summary>
    ///  机器随机跳跃
    /// </summary>
    AIJump,
    /// <summary>
    /// 跳跃后冲刺
    /// </summary>
    AIForwJump,
    /// <summary>
    /// 机器随机攻击
    /// </summary>
    AIAttack,
    /// <summary>
    /// 练习模式
    /// </summary>
    MovePractice,
    /// <summary>
    /// 用于指令上传
    /// </summary>
    PIdleDefens,
    /// <summary>
    /// 用于指令上传
    /// </summary>
    PDownDefens,
    /// <summary>
    /// 机器跳跃
    /// </summary>
    AIJumpPState = 20,
    /// <summary>
    /// 机器防御
    /// </summary>
    AIDefensState,
    /// <summary>
    /// 状态练习场
    /// </summary>
    StatePractice,
    #endregion
}

public enum Achievement
{
    /// <summary>
    /// 初出茅庐
    /// </summary>
    ExcellentBeginner,
    /// <summary>
    /// 江湖老手
    /// </summary>
    FightingEntertainment,
    /// <summary>
    /// 故事英雄
    /// </summary>
    StoryCleared,
    /// <summary>
    /// 街机无敌
    /// </summary>
    ArcadeCleared,
    /// <summary>
    /// 当世侠龙
    /// </summary>
    CreateNewRole,
    /// <summary>
    /// 新人挑战者
    /// </summary>
    NewContestants,
    /// <summary>
    /// 完美武者
    /// </summary>
    APerfectFighting,
    /// <summary>
    /// 绝世祖君
    /// </summary>
    RealVersus
}
public enum ActionMoveType
{
    None,
    Normal,
    Attack,
    BeAttack,
    Defend,
    Other,
}

public enum ActionPosType
{
    None,
    Air,
    GroundIdle,
    GroundSquat,
    GroundDown,
}

/// <summary>
/// Members number from 0 in declaration order, from ID 0 to BlockSideList 7. Reordering or
/// inserting gives every later member a new number.
/// </summary>
public enum ActionStageDataType
{
    /// <summary> 动作id </summary>
    ID,
    /// <summary> 动作名 </summary>
    ActionName,
    /// <summary> 阶段行为表 </summary>
    StateList,
    /// <summary> 阶段时间表 </summary>
    StageTimeList,
    /// <summary> 阶段类型表 </summary>
    StageTypeList,
    /// <summary> 阶段盒子配置 </summary>
    Block2DList,
    ///<summary> 阶段碰撞对应位置表 </summary>
    BlockPositionList,
    ///<summary> 是否跳转表 </summary>
    BlockSideList,
}

/// <summary>
/// 动作阶段类型
/// </summary>
public enum ActionStageType
{
    None,
    Move,
    Attack,
    Receive,
}
/// <summary>
/// Members are ID 0, Radius 1, PosX 2 and PoxY 3. A new member placed before the end moves the ones
/// after it.
/// </summary>
public enum AssistHitBoxDataType
{
    /// <summary> 辅助盒编号 </summary>
    ID,
    /// <summary> 半径 </summary>
    Radius,
    /// <summary> X轴相对于玩家的位置 </summary>
    PosX,
    /// <summary> Y轴相对于玩家的位置 </summary>
    PoxY,
}

public enum AttackSkillType
{
    None,
    Normal,
    Skill,
    S,
    SuperS,
    Idle = None
}

public enum AudioIDType
{
    /// <summary>
    /// None is -1, so default(AudioIDType) is DaJi (0), not None. Members after NvBossUPA = 13 take
    /// their values by position; NvBossSUp is 14 only because it follows 13. Inserting or removing
    /// a member there gives every later cue below 1000 a new number.
    /// </summary>
    None = -1,
    /// <summary>
    /// 音乐(公共)-大鸡
    /// </summary>
    DaJi = 0,
    /// <summary>
    /// 动作音效(公共) - 攻击命中
    /// </summary>
    CommonA = 1,
    /// <summary>
    /// 动作音效(公共) - 区域伤害
    /// </summary>
    CommonB = 2,
    /// <summary>
    /// 动作音效(闪电) - 次立Q爆炸（带伤害）
    /// </summary>
    LightingCiLiQiu = 3,
    /// <summary>
    /// 动作音效(闪电) - S突进拳
    /// </summary>
    LightingTuJin = 4,
    /// <summary>
    /// 动作音效(闪电) - S增幅炸弹
    /// </summary>
    LightingZengFu = 5,
    /// <summary>
    /// 动作音效(闪电) - SU上断腿
    /// </summary>
    LightingShangDuanTui = 6,
    /// <summary>
    /// 动作音效(闪电) - 闪电S落雷
    /// </summary>
    LightingLuoLei = 7,
    /// <summary>
    ///动作音效(闪电) -  闪电S反弹
    /// </summary>
    LightingDangShen = 8,
    /// <summary>
    /// 动作音效(Nvboss) - 喷火吐口水
    /// </summary>
    NvBossBFA = 9,
    /// <summary>
    /// 动作音效(Nvboss) - 连续三角弹
    /// </summary>
    NvBossZhongFaBai = 10,
    /// <summary>
    /// 动作音效(Nvboss) - 巨剪防御
    /// </summary>
    NvBossBlock = 11,
    /// <summary>
    /// 动作音效(Nvboss) - 巨剪斩杀
    /// </summary>
    NvBossBlockAttack = 12,
    /// <summary>
    /// 动作音效(Nvboss) - 旋风击
    /// </summary>
    NvBossUPA = 13,
    NvBossSUp,
    /// <summary>
    /// 动作音效(Nvboss) - 超长延伸伸腿
    /// </summary>
    NvBossSForward,
    NvBossS,
    /// <summary>
    /// 动作音效(克劳迪娅) - 单龙立回旋踢
    /// </summary>
    ClaudiaAUp,
    /// <summary>
    /// 动作音效(克劳迪娅) - 下段踢
    /// </summary>
    ClaudiaXiaDuanTi,
    /// <summary>
    /// 动作音效(克劳迪娅) - 拿督公
    /// </summary>
    ClaudiaChuiDi,
    /// <summary>
    /// 动作音效(克劳迪娅) - 铁山靠
    /// </summary>
    ClaudiaTieShenKao,
    /// <summary>
    /// 动作音效(克劳迪娅) - 多段腿
    /// </summary>
    ClaudiaSDuoDuanTi,
    /// <summary>
    /// 动作音效(克劳迪娅) - 双龙立回旋踢
    /// </summary>
    ClaudiaSShuangLong,
    /// <summary>
    /// 动作音效(克劳迪娅) - 双龙立回旋踢空中
    /// </summary>
    ClaudiaKongZhouJi,
    ClaudiaMax,
    /// <summary>
    /// 动作音效(苏格尔) - 墨汁发弹
    /// </summary>
    SugerTuJin,
    /// <summary>
    /// 动作音效(苏格尔) - 墨汁反弹
    /// </summary>
    SugerHuaChan,
    /// <summary>
    /// 动作音效(苏格尔) - 墨水球下砸
    /// </summary>
    SugerSDuiKong,
    /// <summary>
    /// 动作音效(苏格尔) - 墨汁小弹
    /// </summary>
    SugerKongJiao,
    SugerDuiKong,
    SugerSFeiNiao,
    /// <summary>
    /// 动作音效(武娘) - 武
    /// </summary>
    WuNiangDuiKong,
    WuNiangBanDao,
    WuNiangDaoDiZhuiJia,
    WuNiangSShunSha,
    /// <summary>
    /// 动作音效(武娘) - 不知火武器点地
    /// </summary>
    WuNiangSDuiKong,
    WuNiangKongJiao,
    /// <summary>
    /// 动作音效(武娘) - 武娘冲刺
    /// </summary>
    WuNiangSprintJump,
    WuNiangXieXiaJiao,
    WuNiangChaoXiaoTiao,
    WuNiangSKongShunSha,
    /// <summary>
    /// 动作音效(不化骨) - S全弹组合中间弹反
    /// </summary>
    BuHuaGuShangTiao,
    /// <summary>
    /// 动作音效(不化骨) - 卡壳
    /// </summary>
    BuHuaGuKongZhong,
    /// <summary>
    /// 动作音效(不化骨) - 飞镖甩出
    /// </summary>
    BuHuaGuFeiBiao,
    BuHuaGuDuoDuanLian,
    /// <summary>
    /// 动作音效(不化骨) - 骨头发（突进）
    /// </summary>
    BuHuaGuTuJin,
    /// <summary>
    /// 动作音效(不化骨) - 金钉发射
    /// </summary>
    BuHuaGuSDuoFeiBiao,
    BuHuaGuSDuiKong,
    bg,
    WuNiangSDuiKong2,
    NvBossSUp2,
    DaJi2,
    DaJi3,
    DaJi4,
    XuLi1,
    Jump,
    Sprint,
    Move,
    Block,
    Down,
    Die,
    SugerMove,
    SugerHuaChan2,
    SugerHuaChan3,
    SugerSXuLi,
    XuLi2,
    XuLi3,
    DaJi5,
    Move2,
    Fight1,
    Fight2,
    Fight3,
    Fight4,
    Fight5,
    Fight6,
    Over1,
    Over2,
    Over3,
    Over4,
    Over5,
    Over6,
    /// <summary>
    /// 动作音效(机械女) - K冲拳发弹
    /// </summary>
    JiXieNvChongQuan,
    /// <summary>
    /// 动作音效(机械女) - K红魔追身发弹
    /// </summary>
    JiXieNvChuiDi,
    /// <summary>
    /// 动作音效(机械女) - PF红魔追身发弹
    /// </summary>
    JiXieNvTanZhang,
    /// <summary>
    /// 动作音效(机械女) - E投擲
    /// </summary>
    JiXieNvCatch,
    /// <summary>
    /// 动作音效(机械女) - S冲拳发弹
    /// </summary>
    JiXieNvSChongQuan,
    JiXieNvSCatch,
    /// <summary>
    /// 动作音效(机械女) - S特殊技发弹
    /// </summary>
    JiXieNvTeShuJi,
    JiXieNvMax,
    ZuiQuanErDuanTi,
    ZuiQuanKongFanJiao,
    ZuiQuanDuiKong,
    ZuiQuanSLuanWu,
    ZuiQuanSDangShenSuccess,
    ZuiQuanMax,
    LightingShanXian,
    LightingZengFu2,
    LightingDangShen2,
    LightingLuoLei2,
    BeHit1,
    BeHit2,
    BeHit3,
    BeHit4,
    BeHit5,
    BeHit6,
    BeHit7,
    BeHit8,
    BeHit9,
    BeHit10,
    BeHit11,
    BeHit12,
    BeHit13,
    BeHit14,
    Gasp,
    /// <summary>
    /// Voice cues start at 1000 and then run on by one, three per fighter (RuChang, WinSmall,
    /// WinBig). Claudia takes 1000 to 1002, BuHuaGu 1003 to 1005, and so on to Yulia at 1027 to
    /// 1029, with YuliaGround last at 1030.
    /// </summary>
    ClaudiaRuChang = 1000,
    ClaudiaWinSmall,
    ClaudiaWinBig,
    BuHuaGuRuChang,
    BuHuaGuWinSmall,
    BuHuaGuWinBig,
    JiXieNvRuChang,
    JiXieNvWinSmall,
    JiXieNvWinBig,
    LightingRuChang,
    LightingWinSmall,
    LightingWinBig,
    NvBossRuChang,
    NvBossWinSmall,
    NvBossWinBig,
    SugerRuChang,
    SugerWinSmall,
    SugerWinBig,
    WuNiangRuchang,
    WuNiangWinSmall,
    WuNiangWinBig,
    ZuiQuanRuChang,
    ZuiQuanWinSmall,
    ZuiQuanWinBig,
    UnaRuChang,
    UnaWinSmall,
    UnaWinBig,
    YuliaRuChang,
    YuliaWinSmall,
    YuliaWinBig,
    YuliaGround
}



public enum AudioUIState
{
    None,
    ButtonAudio1,
    ButtonAudio2,
    ButtonAudio3,
    OverShowPicAudio,
    VsPlayOverAudio,
    PlayVsPlayer,
    InterfaceJump,
    ChooseRole,
    Checkpoint,
    SugerRuChang,
    NoBossRuChang,
    GameStart,
    GameOver,
    TimeOver,
    PlayerDie,
    PlayerDie2,
    InterfaceJump2,
    Round,
    Num,
    Perfect,
    KO,
    YouWin,
    YouLose,
    Combo
}
public enum AvatarType
{
    Model,
    Pinch,
    Select,
    Battle,
    ShowGirl,
    Dance,
    NoAvatar,
    Win = Model,
}

public enum BWMessageBoxState
{
    In,
    Out,
    Sports,
    Hide = In,
}
public enum BWViewType
{
    UnKnow,
    BWUIMain,
    BWUIPinchView,
    BWUIStoreView,
    BWUIStory,
    BWUIArcade,
    BWUIVSView,
    BWUIVSNet,
    BWUIPlayerInfo,
    BWUIShowRoleView,
    BWUIEmailView,
    BWUISystemView,
    BWUITrain,
    None = UnKnow,
}

public enum BeHitType
{
    None,
    /// <summary>
    /// 原地防御
    /// </summary>
    IdleDefended,
    /// <summary>
    /// 下蹲防御
    /// </summary>
    SquatDefended,
    /// <summary>
    /// 原地受击
    /// </summary>
    IdleBeHit,
    /// <summary>
    /// 下蹲受击
    /// </summary>
    SquatBeHit,
    /// <summary>
    /// 跳跃受击
    /// </summary>
    JumpBeHit,
    /// <summary>
    /// 浮空
    /// </summary>
    HitFloat,
    /// <summary>
    /// 击倒浮空
    /// </summary>
    HitDown,
    /// <summary>
    /// 绊倒
    /// </summary>
    TripDown,
    /// <summary>
    /// 击退
    /// </summary>
    BeThrowing,
    /// <summary>
    /// 倒地受击
    /// </summary>
    DownBeHit,
}

public enum BodyBeHitType
{
    None,
    UpBody,
    DownBody,
    Effect,
    UnHit = None
}

public enum BodyPartType
{
    /// <summary>
    /// None is -1 and Head starts at 1, so 0 has no name, yet it is what default(BodyPartType)
    /// holds. Effect is 12, AssistHitBox 50 and Weapon 100. Max is 101, one past Weapon, and is not
    /// a count of parts.
    /// </summary>
    None=-1,
    Head=1,  //头
    UpBody,  //上身
    DownBody,
    LeftMiddleArm,
    RightMiddleArm,
    LeftHand,
    RightHand,
    LeftMiddleLeg,
    RightMiddleLeg,
    LeftFoot,
    RightFoot,  //右脚
    Effect,
    AssistHitBox = 50,
    Weapon = 100,
    Max,
}

public enum BodyType
{
    realistic,
    cartoon,
}

public enum CameraMoveType
{
    Normal,
    ReturnToNormal,
    SkillS,
}

public enum ChangeActionType
{
    Local,
    Command,
    BeHit,
    LastMovement,
    OnShakeOver
}

/// <summary>
/// A struct whose default has null strings, false flags and nextId 0, so an unfilled entry is not
/// the same as one with empty text.
/// </summary>
public struct ChartInfo
{
    public int chartId;
    public string playerName;
    public int animation;
    public int face;
    public int degree;
    public bool left;
    public string chartContent;
    public string backGround;
    public int time;
    public bool autoNext;
    public int transition;
    public int nextId;
    public bool autoDelet;
}

public enum CommandType
{
    /// <summary>
    /// None is -1, so default(CommandType) is Idle (0), not None.
    /// </summary>
    None = -1,
    /// <summary>
    /// 中立（空）
    /// </summary>
    Idle = 0,

    /// <summary>
    /// 摇杆位置上
    /// </summary>
    U = 1,

    /// <summary>
    /// 摇杆位置下
    /// </summary>
    D = 2,

    /// <summary>
    /// 摇杆位置前
    /// </summary>
    F = 3,

    /// <summary>
    /// 摇杆位置后
    /// </summary>
    B = 4,

    /// <summary>
    /// 摇杆位置右上
    /// </summary>
    UF = 5,

    /// <summary>
    /// 摇杆位置左上
    /// </summary>
    UB = 6,

    /// <summary>
    /// 摇杆位置右下
    /// </summary>
    DF = 7,

    /// <summary>
    /// 摇杆位置左下
    /// </summary>
    DB = 8,

    /// <summary>
    /// 出拳（P：punch）
    /// </summary>
    P = 9,

    /// <summary>
    /// 长按出拳
    /// </summary>
    PHold = 10,

    /// <summary>
    /// 出腿（K：kick）
    /// </summary>
    K = 11,

    /// <summary>
    /// 长按出腿
    /// </summary>
    KHold = 12,

    /// <summary>
    /// 特殊技（E：EX）
    /// </summary>
    E = 13,

    /// <summary>
    /// 长按特殊技
    /// </summary>
    EHold = 14,

    /// <summary>
    /// 超必杀技（S：SuperSkill）
    /// </summary>
    S = 15,

    /// <summary>
    /// 长按超必杀技
    /// </summary>
    SHold = 16,

    /// <summary>
    /// 按两次前进键（真动作）
    /// </summary>
    F_F = 100,

    /// <summary>
    /// 按两下后退键（真动作）
    /// </summary>
    B_B = 101,

    /// <summary>
    /// 先按后退键XOR前进键（虚动作）
    /// </summary>
    B_F = 102,

    /// <summary>
    /// 按两次下键（真动作）
    /// </summary>
    D_D = 103,

    /// <summary>
    /// 上下交替
    /// </summary>
    D_U = 104,

    /// <summary>
    /// 按下键再按前进键（虚动作）
    /// </summary>
    D_F = 105,

    /// <summary>
    /// 按下键再按后退键（虚动作）
    /// </summary>
    D_B = 106,

    /// <summary>
    /// 按前进键再按下键（虚动作）
    /// </summary>
    F_D = 107,

    /// <summary>
    /// 全飞雪（真动作）
    /// </summary>
    F_D_F = 108,

    /// <summary>
    /// 按前进键，再松开（F_N）
    /// </summary>
    F_N = 109,

    /// <summary>
    /// 按下键，再松开（D_N）
    /// </summary>
    D_N = 110,

    /// <summary>
    /// 按后退键，再松开（B_N）
    /// </summary>
    B_N = 111,
    /// <summary>
    /// Combined commands come in blocks of four, always in the order P, K, E, S, so each value is
    /// the block start plus 0 to 3. For example, F_D_F__S is 244 + 3 = 247. Values 208 to 211 have
    /// no name.
    /// </summary>
    B__P = 200,
    B__K = 201,
    B__E = 202,
    B__S = 203,
    F__P = 204,
    F__K = 205,
    F__E = 206,
    F__S = 207,
    DF__P = 212,
    DF__K = 213,
    DF__E = 214,
    DF__S = 215,
    DB__P = 216,
    DB__K = 217,
    DB__E = 218,
    DB__S = 219,
    B_F__P = 220,
    B_F__K = 221,
    B_F__E = 222,
    B_F__S = 223,
    D_D__P = 224,
    D_D__K = 225,
    D_D__E = 226,
    D_D__S = 227,
    D_U__P = 228,
    D_U__K = 229,
    D_U__E = 230,
    D_U__S = 231,
    D_F__P = 232,
    D_F__K = 233,
    D_F__E = 234,
    D_F__S = 235,
    D_B__P = 236,
    D_B__K = 237,
    D_B__E = 238,
    D_B__S = 239,
    F_D__P = 240,
    F_D__K = 241,
    F_D__E = 242,
    F_D__S = 243,
    F_D_F__P = 244,
    F_D_F__K = 245,
    F_D_F__E = 246,
    F_D_F__S = 247,
    /// <summary>
    /// 248 is one past F_D_F__S at 247, so a bound of Max covers every value from 0, gaps included.
    /// </summary>
    Max = 248,
    AtkJ = P,
    AtkD = SHold,
    ComA = B__P,
    n = SHold
}

/// <summary>
/// Two groups overlap here. Yes, No and Nothing take 1 to 3, and StoneNotEnough, ItemNotEnough and
/// UpdateFall take the same 1 to 3. An int cast back to this type cannot show which meaning was
/// sent, so compare only within one group.
/// </summary>
public enum CommonDefine
{
    Yes = 1,
    No = 2,
    Nothing = 3,
    GoldNotEnough = 0,
    StoneNotEnough = 1,
    ItemNotEnough = 2,
    UpdateFall = 3,
    UpdateSeccess = 4,
    MountNotEnough = 5,
    MountLevelMax = 6,
    NoFormula = 7,
    BagFreeEnough = 8,
    CurrencyNotEnough = 9,
    DataError = 10,
    MaxLevel = 11,
    Repeat = 12,
    NoPower = 13
}

public enum CrlSets
{
    menu,
    select,
    fight
}

public enum CtrlType
{
    None = 0,
    Keybord = 1,
    Joystick = 2,
    /// <summary>
    /// All takes 3 by position, which equals Keybord | Joystick as bits, although no Flags
    /// attribute is declared.
    /// </summary>
    All,
}

public enum DataType
{
    Int,
    String,
    Float,
    Bool,
    IntList,
    FloatList,
    StringList
}

public enum EffectCreateTiming
{
    DontCreate,
    StartAction,
    CreateEffect,
    CreateSkillEffect,
    ChargeLevelUp,
    OnCatched,
}

public enum EffectDestroyNumberType
{
    All,
    OneAtTime,
    AllAtOnce = All
}

public enum EffectDestroyType
{
    ActiveFalse,
    ParticalStop,
    ObjectPool = ActiveFalse,
}

public enum EffectPosType
{
    None,

    /// <summary>
    /// Body anchors run from Player at 1 to RightHand at 5; None is 0 and is the default.
    /// </summary>
    Player,
    LeftFoot,
    RightFoot,
    LeftHand,
    RightHand
,
    /// <summary>
    /// Target and weapon anchors sit in their own ranges: TargetPlayer is 50 and Weapon0 to Weapon2
    /// are 100 to 102, so weapon n is 100 + n.
    /// </summary>
    TargetPlayer = 50,
    Weapon0 = 100,
    Weapon1 = 101,
    Weapon2 = 102
}

public enum EffectRotType
{
    Identity,
    PlayerForward,
    PlayerBackward,
}

/// <summary>
/// Values are explicit, from 0 to 66. A new code needs a number of its own, because a reused number
/// merges two events, as happens at 39.
/// </summary>
public enum EventCode
{

    None = 0,
    NeedCreatNickName = 1,
    OnUnLockRole = 2,
    OnChoiceRole = 3,
    SetGamePause = 4,
    SetGameRestart = 5,
    NextMenu = 6,
    LastMenu = 7,
    SureMenu = 8,
    FightFinish = 9,
    UpdatePlayerInfo = 10,
    PlayerLevelUp = 11,
    PlayerRoleLevelUp = 12,
    OnPlayerDead = 13,
    PlayerRoleExpChange = 14,
    ForwardTweenOver = 15,
    NativeDead = 16,
    NetOutTime = 17,
    ReverseTweenOver = 18,
    HitInfoId = 19,
    PracticeErrorAction = 20,
    PracticeRightAction = 21,
    NowGuideOver = 22,
    RoleCardChange = 23,
    PlayerCardChange = 24,
    ShowEndPlayerPicture = 25,
    CloseShowModel = 26,
    AddCardToRole = 27,
    RemoveRoleCard = 28,
    ChoiceBoxOk = 29,
    PlayerIntegral = 30,
    TaskOver = 31,
    TaskChange = 32,
    RestMoneyTask = 33,
    RestTask = 34,
    UpRoleAttr = 35,
    RestorePowerTime = 36,
    PassLeadBack = 37,
    CreatePlayerNameSuccess = 38,
    Player1RuChangOver = 39,        //用于角色入场完毕事件
    /// <summary>
    /// Shares 39 with Player1RuChangOver, so both names are the same code. A listener keyed on
    /// either one receives both, and the value alone does not say which player finished entering.
    /// </summary>
    Player2RuChangOver = 39,        //用于角色入场完毕事件
    LoginSuccess = 40,         //登录成功事件
    OnUpdateMainChatInfo = 41,  //主界面聊天更新
    OnReadEmail = 42,  //阅读邮件
    OnDeleteEmail = 43,//删除邮件
    OnSendEmail = 44,//发送邮件
    OnMatchFalse=45,//取消匹配
    OnShowGameOverUI= 46,//显示战斗结束UI
    OnBattleBegin=47,//对战开始
    OnUpdatePlayerNowRoleTask = 48,//接受玩家当前角色任务
    OnClearRoleTask=49,//移除角色任务
    OnActionOver=50,//引导演示动作结束
    OnCreateEffect=51,//创建特效
    OnDestroyEffect=52,//移除特效
    OnPlayAudio=53,//播放音效
    OnShowRolePic=54,//显示角色图片
    OnUpdateStoryStage=55,//刷新关卡窗口
    OnUpdateBettingInfo=56,//刷新整体押注信息
    OnUpdatePublicBettingInfo=57,//刷新公开押注信息
    OnUpdateSelfBettingInfo=58,//刷新玩家自己的押注信息
    OnUpdateTeamInfo=59 ,//刷新队伍界面
    OnQuiteRoom=60,//退出房间
    OnBeginCountdown=61, //开始倒计时
    OnReciveBattleInfo=62,//收到对战结果
    OnCloseCountdown=63,//关闭倒计时
    OnOpenBlackGameOver=64,//开启游戏结束黑幕
    OnRoomBattleResult=65,//房间战斗结算
    OnFinalSettlement=66,//最后结算，准备晋级
}

/// <summary>
/// Members number from 0 to 5 in declaration order, with ChargeID2DList last at 5.
/// </summary>
public enum EventTriggerDataType
{
    ID,
    AnimationName,
    EventTagList,
    EventTypeList,
    EventIDList,
    ChargeID2DList
}

public enum FaceType
{
     /// <summary>
     /// NoCut (-1) differs from None (0), so "keep the current face" and "no face" are separate
     /// values. Closeeye jumps to 2, leaving 1 unnamed, and the run ends with Proud at 21.
     /// </summary>
     NoCut = -1  ,                  //不切换表情
     None   ,                       //没
     Closeeye = 2,                      //闭眼
     Smile,                             //微笑
     Laugh,                             //大笑
     Wink,                              //眨眼  
     Kiss,                              //亲吻
     Surprise,                          //惊讶
     Confound,                          //迷惑
     Angry,                             //生气
     Fury,                              //怒吼
     Call,                              //呜啊
     Scared,                            //恐惧
     Sad,                               //伤心
     Cry,                               //哭
     Reluctantly,                       //委屈
     Playful,                           //顽皮
     Weak,                              //虚弱
     Well,                            //得意
     Enjoy,                             //享受
     Fawn,                              //谄媚
     Proud,                             //傲慢
}

/// <summary>
/// Serializable, so Unity shows and saves this pair in the Inspector when it is a field of a
/// serialized object. It is a struct and is copied on assignment, so editing a copy leaves the
/// stored entry unchanged.
/// </summary>
[System.Serializable ]
public struct Facial
{
    public    FaceType faceType;           //表情类型
    public    float normalTime;              //播放时间
}

public enum  FightType
{
    None,
    HeroStory,
    ArcadeFight,
    LocalVS,
    NetAgainst,
    Guide,
    ComboTeaching,
    FreeTrain,
    Enter,
    Preorder,
    DanceMachine
}

public enum GuideMode
{
    None,
    MobileTeaching,
    BasedCombat,
    EnergyTeaching
}

public enum HitBoxManagerType
{
    None,
    Player,
    Effect,
}

/// <summary>
/// Members number from 0 in declaration order, from ID 0 to IsSpringEffect 34; for example, AudioID
/// is 27 and NailX 32. Inserting a member in the middle shifts every later one by one.
/// </summary>
public enum HitInfoDataType
{
    ID,
    HitName,
    HitType,
    HitPosition,
    HitPos,
    WhenHitJump,
    WhenHitIdle,
    WhenHitSquat,
    WhenHitIdleDefend,
    WhenHitSquatDefend,
    WhenHitDown,
    Hurt,
    HurtDefend,
    Weight,
    EffectType,
    /// <summary> 攻击者震动时间 </summary>
    ShakeTimeAttacker,
    /// <summary> 被击震动时间 </summary>
    ShakeTimeBeHit,
    /// <summary> 是否震动 </summary>
    IsShake,
    /// <summary> 震动ID </summary>
    ShakeID,
    /// <summary> 被击定格 </summary>
    HitFrozen,
    /// <summary> 防御定格 </summary>
    BlockFrozen,
    AssistHitBoxIDList,
    EffectDir,
    AddSelfEnergy,
    AddTargetEnergy,
    Side,
    CanBeatToDie,
    AudioID,
    /// <summary>
    /// 受击特效
    /// </summary>
    BeHitedEffectType,
    /// <summary>
    /// 击倒震动ID
    /// </summary>
    FallDownShakeID,
    /// <summary>
    /// 动作碰撞震动ID
    /// </summary>
    HitWallShakeID,
    /// <summary>
    /// 钉点动作
    /// </summary>
    IsNail,
    /// <summary>
    /// 钉点X轴位置
    /// </summary>
    NailX,
    /// <summary>
    /// 钉点Y轴位置
    /// </summary>
    NailY,
    /// <summary>
    /// 是否是弹性特效
    /// </summary>
    IsSpringEffect
}

/// <summary>
/// A struct, so it is copied on assignment and when passed; filling a copy leaves the original
/// unchanged. A default value has a zero vector and every id, combo and energy at 0.
/// </summary>
public struct HitResultNet
{
    /// <summary>
    /// 击中位置
    /// </summary>
    public UnityEngine.Vector3 beHitPos;
    /// <summary>
    /// 被击型动作id
    /// </summary>
    public int hitInfoID;
    /// <summary>
    /// 单段击中后的id
    /// </summary>
    public int singleHitID;
    /// <summary>
    /// 连击数
    /// </summary>
    public int combo;
    /// <summary>
    /// 目标能量
    /// </summary>
    public int targetEnergy;
    /// <summary>
    /// 自身能量
    /// </summary>
    public int selfEnergy;
}
public enum HitResultType
{
    None,
    Hited,
    Defended,
    Throwing,
}

public enum HitType
{
    None,
    /// <summary>
    /// 使用攻击盒
    /// </summary>
    UseHitBox,
    /// <summary>
    /// 使用受击类型
    /// </summary>
    UseHitType
}

/// <summary>
/// Returning an IEnumerator lets Unity run the initialisation as a coroutine across several frames.
/// It is only finished once the enumerator has run out.
/// </summary>
public interface IFighterManagerInit
{
    System.Collections.IEnumerator InitManager();
}

public enum KeyType
{
    /// <summary>
    /// None is -1, so default(KeyType) is Idle. Values 0 to 16 reuse the numbers of CommandType 0
    /// to 16, so a numeric cast maps Up to U, Down to D, Left to F, Right to B, and each button to
    /// the same button.
    /// </summary>
    None = -1,

    /// <summary>
    /// 中立（空）
    /// </summary>
    Idle = 0,

    /// <summary>
    /// 摇杆位置上
    /// </summary>
    Up = 1,

    /// <summary>
    /// 摇杆位置下
    /// </summary>
    Down = 2,

    /// <summary>
    /// 摇杆位置前
    /// </summary>
    Left = 3,

    /// <summary>
    /// 摇杆位置后
    /// </summary>
    Right = 4,

    /// <summary>
    /// 摇杆位置右上
    /// </summary>
    UpLeft = 5,

    /// <summary>
    /// 摇杆位置左上
    /// </summary>
    UpRight = 6,

    /// <summary>
    /// 摇杆位置右下
    /// </summary>
    DownLeft = 7,

    /// <summary>
    /// 摇杆位置左下
    /// </summary>
    DownRight = 8,

    /// <summary>
    /// 出拳（P：punch）
    /// </summary>
    P = 9,

    /// <summary>
    /// 长按出拳
    /// </summary>
    PHold = 10,

    /// <summary>
    /// 出腿（K：kick）
    /// </summary>
    K = 11,

    /// <summary>
    /// 长按出腿
    /// </summary>
    KHold = 12,

    /// <summary>
    /// 特殊技（E：EX）
    /// </summary>
    E = 13,

    /// <summary>
    /// 长按特殊技
    /// </summary>
    EHold = 14,

    /// <summary>
    /// 超必杀技（S：SuperSkill）
    /// </summary>
    S = 15,

    /// <summary>
    /// 长按超必杀技
    /// </summary>
    SHold = 16
}

public enum MidiChannel
{
    /// <summary>
    /// Ch1 is 0, so a channel's value is its number minus one; for example, Ch10 is 9. All is 16,
    /// right after Ch16.
    /// </summary>
    Ch1,
    Ch2,
    Ch3,
    Ch4,
    Ch5,
    Ch6,
    Ch7,
    Ch8,
    Ch9,
    Ch10,
    Ch11,
    Ch12,
    Ch13,
    Ch14,
    Ch15,
    Ch16,

    /// <summary>
    /// 所有通道
    /// </summary> 
    All,
}

internal enum NowClickButton
{
    None,
    AI,
    Moves,
}

public   enum NowInterface
{
    None=0,
    Main,
    Pinch,
    HeroInfo,
    Dance,
    Story,
    ArcadeFight,
    LocalVS,
    NetAgainst,
    Train,
    Card,
    Fight,
    StoreView
}
