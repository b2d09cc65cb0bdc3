/// <summary>
/// 角色基础属性
/// </summary>
public struct RoleAttrBasic
{
    /// <summary>
    /// As a plain value type, copying this struct copies all five int fields.
    /// </summary>
    public int stageId;
    public int levelNum;
    public int roleATK;
    public int roleHP;
    public int roleLevelUpExp;
}
