/// <summary>
/// Fight-scene event ids heard by GameContainer; the values are EventCode numbers.
/// </summary>
public static class InGameEvent
{
    /// <summary> (string deadPlayerTag), raised as GameEvent.OnPlayerDie </summary>
    public const int GameOverKOString = (int)EventCode.OnPlayerDead;
    /// <summary> no arguments: a round starts </summary>
    public const int RoundBegin = (int)EventCode.OnBattleBegin;
}
