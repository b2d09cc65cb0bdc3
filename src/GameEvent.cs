/// <summary>
/// Fight event ids raised by FightSceneController; the values are EventCode numbers.
/// </summary>
public static class GameEvent
{
    /// <summary> (string loserTag), heard as InGameEvent.GameOverKOString and GameEvents.OnPlayerDie </summary>
    public const int OnPlayerDie = (int)EventCode.OnPlayerDead;
}

namespace NorlaRia
{
    /// <summary>
    /// Tutorial event ids heard by FightGuideContainer (cast to int); the values are EventCode numbers.
    /// </summary>
    public enum GameEvent
    {
        /// <summary> (int step), raised as GameEvents.OnPracticeEnd </summary>
        PracticeRightActionOver = (int)EventCode.PracticeRightAction,
        /// <summary> no arguments, raised as GameEvents.OnPracticeError </summary>
        PracticeErrorActionOver = (int)EventCode.PracticeErrorAction,
        /// <summary> (int coin, int exp, int money); EventCode has no such event, so it takes the next free number </summary>
        ArtsUpdateCoins = (int)EventCode.OnFinalSettlement + 1,
    }
}
