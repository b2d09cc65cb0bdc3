/// <summary>
/// Holds one practice step's settings as properties set by position through the constructor. The
/// needAIType integer is cast directly to AIType, so a number outside the enum's defined values is
/// kept without error. The practiceArray, hitInfoId, stateTypeId, practiceDic and skillDic strings
/// default to empty, but the constructor overwrites them with whatever is passed, including null.
/// Id is a public field, while the other values sit behind properties. skillComboNeed has no
/// default and holds whatever the constructor received.
/// </summary>
public class PracticeInfo
{
    public int Id;

    private int modeId;

    private int practiceId;

    private int practiceNumId;

    private string practiceArray = string.Empty;

    private string hitInfoId = string.Empty;

    private string stateTypeId = string.Empty;

    private AIType needAIType;

    private string practiceDic = string.Empty;

    private string skillDic = string.Empty;

    private string skillComboNeed;

    public int ModeId
    {
        get
        {
            return modeId;
        }
        set
        {
            modeId = value;
        }
    }

    public int PracticeId
    {
        get
        {
            return practiceId;
        }
        set
        {
            practiceId = value;
        }
    }

    public int PracticeNumId
    {
        get
        {
            return practiceNumId;
        }
        set
        {
            practiceNumId = value;
        }
    }

    public string PracticeArray
    {
        get
        {
            return practiceArray;
        }
        set
        {
            practiceArray = value;
        }
    }

    public string HitInfoId
    {
        get
        {
            return hitInfoId;
        }
        set
        {
            hitInfoId = value;
        }
    }

    public string StateTypeId
    {
        get
        {
            return stateTypeId;
        }
        set
        {
            stateTypeId = value;
        }
    }

    public AIType NeedAIType
    {
        get
        {
            return needAIType;
        }
        set
        {
            needAIType = value;
        }
    }

    public string PracticeDic
    {
        get
        {
            return practiceDic;
        }
        set
        {
            practiceDic = value;
        }
    }

    public string SkillDic
    {
        get
        {
            return skillDic;
        }
        set
        {
            skillDic = value;
        }
    }

    public string SkillComboNeed
    {
        get
        {
            return skillComboNeed;
        }
        set
        {
            skillComboNeed = value;
        }
    }

    public PracticeInfo(int id, int modeId, int practiceId, int practiceNumId, string practiceArray, string hitInfoId, string stateTypeId, int needAIType, string practiceDic, string skillDic, string skillComboNeed)
    {
        Id = id;
        ModeId = modeId;
        PracticeId = practiceId;
        PracticeNumId = practiceNumId;
        PracticeArray = practiceArray;
        HitInfoId = hitInfoId;
        StateTypeId = stateTypeId;
        NeedAIType = (AIType)needAIType;
        PracticeDic = practiceDic;
        SkillDic = skillDic;
        SkillComboNeed = skillComboNeed;
    }
}
