/// <summary>
/// Action event ids; the values are EventCode numbers. Declared in the global namespace, so it is
/// found before UnityEngine.EventType.
/// </summary>
public static class EventType
{
    /// <summary> no arguments: a demonstrated action is over (EffectManager listens on 50) </summary>
    public const int SendComboInfo = (int)EventCode.OnActionOver;
    /// <summary> (string attackerTag, int hitInfoId, bool isCombo), heard as GameEvents.OnPlayerAttack </summary>
    public const int SkillInfo = (int)EventCode.HitInfoId;
    /// <summary> (string playerName, bool isLeft), raised as EventNames.ShowRolePic </summary>
    public const int FightSceneEvent = (int)EventCode.OnShowRolePic;
}
