/// <summary>
/// Pool ids of the burning, lightning and ghost-fire effects that PlayerEntity puts on the limbs;
/// they are the ObjectType entries of those effects.
/// </summary>
public static class ObjectPoolEnum
{
    public const int FireCut = (int)ObjectType.ZhaoHuo;
    public const int LightngCut = (int)ObjectType.Lighting;
    public const int BlueFireCut = (int)ObjectType.GhostFire;
}

/// <summary>
/// Pool id of the torn-clothes effect that AvatarSystem shows.
/// </summary>
public static class PoolObjType
{
    public const int hurt = (int)ObjectType.YiFuPoSui;
}
