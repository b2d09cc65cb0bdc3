/// <summary>
/// 相机摇动表列结构化
/// </summary>
public enum ShakeDataType
{
    // 编号
    ID = 0,

    // 摇动种类 固定值
    ShakeType = 1,

    // 摇动次数
    ShakeCount = 2,

    // 左右摇动程度 两个摇动方式可以填
    AmountX = 3,

    // 上下摇动程度 单独摇动方式为0
    AmountY = 4,

    // 前后摇动程度
    AmountZ = 5,

    // 摇动时间
    Time = 6,

    // 以某物体为轴 固定值
    DirectionType = 7,

    // 来回摇动相比起始动作左右幅度缩小比
    AmountMinimizeX = 8,

    // 来回摇动相比起始动作上下幅度缩小比
    AmountMinimizeY = 9,

    // 来回摇动相比起始动作前后幅度缩小比
    AmountMinimizeZ = 10,

    // 保障产生左右摇动的随机数
    XSideGuarantee = 11,

    // 保障产生上下摇动的随机数
    YSideGuarantee = 12,

    // 保障产生前后摇动的随机数
    ZSideGuarantee = 13,
}

/// <summary>
/// 方向类型
/// </summary>
public enum ShakeDirectionType
{
    // 世界
    World = 0,

    // 自身
    Self = 1,

    // 主相机
    MainCamera = 2,
}

/// <summary>
/// 方式类型
/// </summary>
public enum ShakeModeType
{
    // (类震动) 摇动比较自由,持续一段时间
    // AmountX,AmountY,AmountZ
    EveryFrame,

    // (左右摇动) 直接左右摇动归位. 用于冲击波等
    // AmountX
    OneSight,

    // (上下摇动) 直接上下摇动归位
    // AmountY
    GoAndBack,

    // (前后晃动) 活用方向和Tween的随意动作
    // AmountZ
    DoubleGoAndBack,

    // (富均等摇动) 多段摇动
    // AmountX,AmountY,AmountZ
    SmoothOneSight,
}
