/// <summary>
/// Event ids used by AIManager (cast to int); the values are EventCode numbers.
/// </summary>
public enum GameEvents
{
    /// <summary> (string loserTag) </summary>
    OnPlayerDie = (int)EventCode.OnPlayerDead,
    /// <summary> (string attackerTag, int hitInfoId, bool isCombo), raised as EventType.SkillInfo </summary>
    OnPlayerAttack = (int)EventCode.HitInfoId,
    /// <summary> (int step) </summary>
    OnPracticeEnd = (int)EventCode.PracticeRightAction,
    /// <summary> no arguments </summary>
    OnPracticeError = (int)EventCode.PracticeErrorAction,
}
