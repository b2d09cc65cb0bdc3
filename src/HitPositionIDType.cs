/// <summary>
/// Hit and block positions of the data tables. They are body part numbers (HitBoxManager compares
/// them with (int)bodyPartType); the four pairs are BodyPartType's left/right limb pairs in
/// declaration order, so HitManager's mirror swaps each limb with its other-side twin.
/// </summary>
public enum HitPositionIDType
{
    Left = (int)BodyPartType.LeftMiddleArm,
    Right = (int)BodyPartType.RightMiddleArm,
    LeftFront = (int)BodyPartType.LeftHand,
    RightFront = (int)BodyPartType.RightHand,
    LeftAfter = (int)BodyPartType.LeftMiddleLeg,
    RightAfter = (int)BodyPartType.RightMiddleLeg,
    LeftUp = (int)BodyPartType.LeftFoot,
    RightUp = (int)BodyPartType.RightFoot,
}
