/// <summary>
/// Event ids raised by ActionManager; the values are EventCode numbers.
/// </summary>
public static class EventNames
{
    /// <summary> (string playerName, bool isLeft), heard as EventType.FightSceneEvent </summary>
    public const int ShowRolePic = (int)EventCode.OnShowRolePic;
}
