/// <summary>
/// 边线数据表列结构化
/// </summary>
public enum PosStageDataType
{
    // 编号
    ID = 0,

    // 对应技能动作类型
    MovesName = 1,

    // 伤害判定边界点坐标点数组 1P
    PosRange2DList = 2,

    // 伤害判定边界点类型 1P
    PosTypeList = 3,

    //攻击时无法受到伤害
    CantHit=4,

    //攻击时无法被投
    CantThrow=5,

    //攻击时无法被击中
    IsOpenBodyHit = 6,


}
