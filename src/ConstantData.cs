/// <summary>
/// Login event ids heard by LoginContainer; the values are EventCode numbers.
/// </summary>
public static class ConstantData
{
    public const int NEED_CREAT_NICKNAME_EVENT = (int)EventCode.NeedCreatNickName;
    public const int NET_READY_TO_START_FIGHT = (int)EventCode.LoginSuccess;
}
