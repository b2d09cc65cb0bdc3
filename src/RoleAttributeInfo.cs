/// <summary>
/// Holds one character's combat attributes. Attack, HP, critical and the two obtain counts are
/// integers. Wreck, low-be-wreck, parry reduction and revenge obtain are floats. The empty
/// constructor leaves every value at 0 for callers that fill properties one by one. The full
/// constructor assigns arguments by position, so swapping two int or two float arguments compiles
/// but stores them in the wrong properties. NativeData gets these objects from ServerData, either
/// directly from roleAttributData or through getRoleAttr with a level.
/// </summary>
public class RoleAttributeInfo
{
    private int roleId;

    private int roleATK;

    private int roleHP;

    private int roleCritical;

    private float roleWreck;

    private float roleLowBeWreck;

    private float roleParryReduction;

    private int roleAttackObtain;

    private int roleBeAttackObtain;

    private float roleRevengeObtain;

    public int RoleId
    {
        get
        {
            return roleId;
        }
        set
        {
            roleId = value;
        }
    }

    public int RoleATK
    {
        get
        {
            return roleATK;
        }
        set
        {
            roleATK = value;
        }
    }

    public int RoleHP
    {
        get
        {
            return roleHP;
        }
        set
        {
            roleHP = value;
        }
    }

    public int RoleCritical
    {
        get
        {
            return roleCritical;
        }
        set
        {
            roleCritical = value;
        }
    }

    public float RoleWreck
    {
        get
        {
            return roleWreck;
        }
        set
        {
            roleWreck = value;
        }
    }

    public float RoleLowBeWreck
    {
        get
        {
            return roleLowBeWreck;
        }
        set
        {
            roleLowBeWreck = value;
        }
    }

    public float RoleParryReduction
    {
        get
        {
            return roleParryReduction;
        }
        set
        {
            roleParryReduction = value;
        }
    }

    public int RoleAttackObtain
    {
        get
        {
            return roleAttackObtain;
        }
        set
        {
            roleAttackObtain = value;
        }
    }

    public int RoleBeAttackObtain
    {
        get
        {
            return roleBeAttackObtain;
        }
        set
        {
            roleBeAttackObtain = value;
        }
    }

    public float RoleRevengeObtain
    {
        get
        {
            return roleRevengeObtain;
        }
        set
        {
            roleRevengeObtain = value;
        }
    }

    public RoleAttributeInfo()
    {
    }

    public RoleAttributeInfo(int roleId, int roleATK, int roleHP, int roleCritical, float roleWreck, float roleLowBeWreck, float roleParryReduction, int roleAttackObtain, int roleBeAttackObtain, float roleRevengeObtain)
    {
        RoleId = roleId;
        RoleATK = roleATK;
        RoleHP = roleHP;
        RoleCritical = roleCritical;
        RoleWreck = roleWreck;
        RoleLowBeWreck = roleLowBeWreck;
        RoleParryReduction = roleParryReduction;
        RoleAttackObtain = roleAttackObtain;
        RoleBeAttackObtain = roleBeAttackObtain;
        RoleRevengeObtain = roleRevengeObtain;
    }
}
