/// <summary>
/// Menu event ids heard by BWUI; the values are EventCode numbers.
/// </summary>
public static class EventID
{
    /// <summary> no arguments: gold or player data changed, raised as EventManager.EventType.goldchange </summary>
    public const int PlayerInfoChange = (int)EventCode.UpdatePlayerInfo;
    /// <summary> no arguments </summary>
    public const int QuietRoom = (int)EventCode.OnQuiteRoom;
}
