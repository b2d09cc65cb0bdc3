/// <summary>
/// 击飞单段击飞表 列结构化
/// </summary>
public enum SingleHitDataType
{
    // 编号
    ID = 0,

    // 名称 技能表 特效表的BeHitSignleName列运用
    Name = 1,

    // 击飞动作变化类型
    TransType = 2,

    // 被击动作移动距离
    Distance = 3,

    // 被击动作移动(变化用的)跳高
    Height = 4,

    // 击飞动作时间
    Time = 5,

    // 浮空铺垫动作
    FloatType = 6,

    // 能否再次触发的类型
    CanBeHitAgain = 7,

    // 被投击飞动作的名称
    BeThrowingName = 8,

    // 被打晕状态
    DieType =9,
}
