/// <summary>
/// Members up to Lose take implicit values 0–35 in declaration order, so inserting a state before
/// Lose shifts every later number.
/// </summary>
public enum StateType
{
    /// <summary>
    /// 无
    /// </summary>
    None,
    /// <summary>
    /// 待机
    /// </summary>
    Idle,
    /// <summary>
    /// 向前走动
    /// </summary>
    MoveForward,
    /// <summary>
    /// 向后走动
    /// </summary>
    MoveBackward,

    /// <summary>
    /// 跳跃
    /// </summary>
    Jump,
    /// <summary>
    /// 向前跳
    /// </summary>
    JumpForward,
    /// <summary>
    /// 后跳
    /// </summary>
    JumpBackward,
    /// <summary>
    /// 蹲下
    /// </summary>
    Squat,
    /// <summary>
    /// 待机出拳
    /// </summary>
    IdlePunch,
    /// <summary>
    /// 待机被攻击
    /// </summary>
    IdleBeHit,
    /// <summary>
    /// 待机出腿
    /// </summary>
    IdleKick,
    /// <summary>
    /// 待机连续出腿(1L)
    /// </summary>
    SquatKickL,
    /// <summary>
    /// 待机防御
    /// </summary>
    IdleDefend,
    /// <summary>
    /// 行动状态技能A
    /// </summary>
    ComboAttackA,

    /// <summary>
    /// 蹲防被攻击
    /// </summary>
    SquatBeHit,
    /// <summary>
    /// 蹲防防御
    /// </summary>
    SquatDefend,
    /// <summary>
    /// 蹲防出腿
    /// </summary>
    SquatKick,

    /// <summary>
    /// 空中攻击
    /// </summary>
    JumpPunch,

    /// <summary>
    /// 空中出腿
    /// </summary>
    JumpKick,

    /// <summary>
    /// 击飞
    /// </summary>
    TripDown,

    /// <summary>
    /// 空中被攻击
    /// </summary>
    JumpBeHit,

    /// <summary>
    /// 浮空
    /// </summary>
    Float,
    /// <summary>
    /// 向前快速移动
    /// </summary>
    SprintForward,
    /// <summary>
    /// 向后快速移动
    /// </summary>
    SprintBackward,
    /// <summary>
    /// 移动状态技能B
    /// </summary>
    ComboAttackB,

    /// <summary>
    /// 倒下状态
    /// </summary>
    HitDown,

    /// <summary>
    /// 倒地状态被击
    /// </summary>
    DownBeHit,
    /// <summary>
    /// 倒地持续状态
    /// </summary>
    Downing,

    /// <summary>
    /// 角色跌落状态
    /// </summary>
    FallDown,

    /// <summary>
    /// 角色墙壁起跳状态
    /// </summary>
    JumpWall,
    /// <summary>
    /// 角色蹲下出拳
    /// </summary>
    SquatPunch,

    /// <summary>
    /// 角色被投中
    /// </summary>
    BeThroing,

    // 赢家动作
    WinBig,
    WinSmall,
    RuChang,
    /// <summary>
    /// Lose is 35 and Skill1 is fixed at 100, so 36–99 are free for new basic states without
    /// touching skill numbers.
    /// </summary>
    Lose,
    /// <summary>
    /// 技能攻击
    /// </summary>
    #region 技能列表
    Skill1 = 100,
    /// <summary>
    /// Skill numbers are explicit, so they stay fixed even if basic states are added above.
    /// </summary>
    Skill2 = 101,
    Skill3 = 102,
    Skill4 = 103,
    Skill5 = 104,
    Skill6 = 105,
    Skill7 = 106,
    Skill8 = 107,
    Skill9 = 108,
    Skill10 = 109,
    Skill11 = 110,
    Skill12 = 111,
    Skill13 = 112,
    Skill14 = 113,
    Skill15 = 114,
    Skill16 = 115,
    Skill17 = 116,
    Skill18 = 117,
    Skill19 = 118,
    /// <summary>
    /// SkillN equals 99 + N, e.g. Skill5 = 104 and Skill20 = 119.
    /// </summary>
    Skill20 = 119,
    #endregion
    Null = None
}
