/// <summary>
/// 被击类型
/// </summary>
public enum playerEntityBeHitedType
{
    /// <summary>
    /// 白光
    /// </summary>
    White,
    /// <summary>
    /// 火焰
    /// </summary>
    Fire,
    /// <summary>
    /// 电光
    /// </summary>
    Lighting,
    /// <summary>
    /// 鬼火
    /// </summary>
    GhostFire,
}
