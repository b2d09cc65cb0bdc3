/// <summary>
/// Column numbers of the ChartData table (story dialogue lines). Plain int constants, since
/// ServerData passes them to FileData's getters without a cast.
/// </summary>
public static class FileChartInfo
{
    public const int ChartId = 0;
    public const int PlayerName = 1;
    public const int Animation = 2;
    public const int Face = 3;
    public const int Degree = 4;
    public const int Left = 5;
    public const int ChartContent = 6;
    public const int BackGround = 7;
    public const int Time = 8;
    public const int AutoNext = 9;
    public const int Transition = 10;
    public const int NextId = 11;
    public const int AutoDelet = 12;
}

/// <summary>
/// Columns of the FightMode table, in FightModeData's constructor order: Mode fills P1WinAim,
/// MaxAI P2WinAim, MinAI SelfHP, HPMax MaxPowerPoint, EXMax OpponentHp, CanSelect IsFullPower,
/// Contain Title, RewardCoin RoundTime, Background ReserveName, Level Condition, IsAIBattle Recover.
/// </summary>
public enum FightModeColumn
{
    ID,
    Mode,
    MaxAI,
    MinAI,
    HPMax,
    EXMax,
    CanSelect,
    Contain,
    RewardCoin,
    Background,
    Level,
    IsAIBattle,
}

/// <summary>
/// Columns of the CharacterInfo table, in RoleInfo's constructor order: CharacterName fills the
/// model id (a PlayerNameType name), CharacterArcheName the title, CharacterModelId the display
/// name, then age, blood, zodiac, BWH, weight, height, story, fight map and manifesto.
/// </summary>
public enum CharacterInfoVolumn
{
    SubsidiaryId,
    CharacterName,
    CharacterArcheName,
    CharacterModelId,
    WinImage,
    DieImage,
    InfoImage,
    InfoLayerImage,
    HeadImage,
    Description,
    MaleFemale,
    StoryName,
    BlurImage,
}

/// <summary>
/// Columns of the StoryMode table, in StoryModeInfo's constructor order.
/// </summary>
public enum StoryModeVolumn
{
    StoryModeId,
    ChapterId,
    StoryInfo,
    Complexity,
    Rival,
    RivalId,
    ScenceName,
    ScenceId,
    RegulationId,
    FightModeId,
    AwardExp,
    AwardMoney,
    ChartId,
}

/// <summary>
/// Columns of the PracticeData and ComboTraining_&lt;roleId&gt; tables, in PracticeInfo's
/// constructor order: PracticeName fills PracticeArray, InputValue HitInfoId, BackGround
/// StateTypeId, PracticeTime NeedAIType, InfoPanelDescribe PracticeDic, ActName SkillDic,
/// PracticetStyle SkillComboNeed.
/// </summary>
public enum PracticeDataVolumn
{
    PracticeId,
    FightModeId,
    PracticeNum,
    PracticeNumId,
    PracticeName,
    InputValue,
    BackGround,
    PracticeTime,
    InfoPanelDescribe,
    ActName,
    PracticetStyle,
}

/// <summary>
/// Columns of the MapData table.
/// </summary>
public enum MapDataVolumn
{
    ID,
    CsID,
    SceneID,
    MapName,
    MapPointName,
}

/// <summary>
/// Columns of the SensitiveWords table.
/// </summary>
public enum SensitiveWordsDataVolumn
{
    Id,
    Word,
}

/// <summary>
/// Columns of the RoleAttributData table, in RoleAttributeInfo's constructor order: roleATK and
/// roleHP are multipliers of the level's base values; roleExGague fills RoleCritical, roleExCgr
/// RoleWreck, roleExAmount RoleLowBeWreck, roleFlowScale RoleParryReduction, roleEsmacelerTime
/// RoleAttackObtain, roleEsmaMaxScaleTime RoleBeAttackObtain, roleFastSkillScale RoleRevengeObtain.
/// </summary>
public enum RoleAttrCompute
{
    roleId,
    roleATK,
    roleHP,
    roleExGague,
    roleExCgr,
    roleExAmount,
    roleFlowScale,
    roleEsmacelerTime,
    roleEsmaMaxScaleTime,
    roleFastSkillScale,
}

/// <summary>
/// Columns of the RoleAttrBasic table (base attack, health and exp to level up per level).
/// </summary>
public enum RoleAttrBasicRow
{
    stageId,
    levelNum,
    roleATK,
    roleHP,
    levelUp,
}

/// <summary>
/// Columns of the RolePinchUI table (the creator's left-hand list entries).
/// </summary>
public enum RolePinchUIColumn
{
    ID,
    SubID,
    Type,
    subName,
    Name,
    ItemID,
}

/// <summary>
/// Columns of the ClothItem table.
/// </summary>
public enum ClothItemColumn
{
    ID,
    name,
    itemType,
    modelID,
    nameID,
    DBInfo,
    sell,
    locked,
    updown,
    layer,
    diffColor,
}

/// <summary>
/// Columns of the ColorItem table.
/// </summary>
public enum ColorItemColumn
{
    ID,
    name,
    type,
    target,
    mapType,
    mapName,
    defaultVaule,
    strColor,
}

/// <summary>
/// Columns of the RoleFace table.
/// </summary>
public enum RoleFaceColumn
{
    ID,
    name,
    type,
    channel,
    channel2,
}

/// <summary>
/// Columns of the RolePinch and RolePanch tables (one bone slider: default and limits per axis).
/// </summary>
public enum RolePinchColumn
{
    ID,
    SubID,
    name,
    defaultVaule,
    boneName,
    px,
    pxMax,
    py,
    pyMax,
    pz,
    pzMax,
    rx,
    rxMax,
    ry,
    ryMax,
    rz,
    rzMax,
    sx,
    sxMax,
    sy,
    syMax,
    sz,
    szMax,
}

/// <summary>
/// Columns of the SkillGesture_&lt;characterId&gt; tables: skill index, skill type (0 normal,
/// 1 special, 2 combo) and the ';'-separated command shown as icons.
/// </summary>
public enum SkillGestureprame
{
    Id,
    type,
    locationblock,
}
