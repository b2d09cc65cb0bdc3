/// <summary>
/// Event ids heard by PlayerEntity; the values are EventCode numbers.
/// </summary>
public static class MyEventType
{
    /// <summary> no arguments: the round is over </summary>
    public const int EVENT_ROUND_OVER = (int)EventCode.FightFinish;
}
