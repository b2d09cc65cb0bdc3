/// <summary>
/// Stores one challenge's id, ModleId string, ModeIdNum, Difficulty and ArcadeCurrency values. All
/// of them are set by position through the constructor and can be read or replaced through
/// properties. The setters do no validation, so any integer, including negatives or zero, is stored
/// exactly as given.
/// </summary>
public class ChallengeInfo
{
    private int challengeID;

    private string description;

    private string modleId;

    private int modeIdNum;

    private int difficulty;

    private int arcadeCurrency;

    public int ChallengeID
    {
        get
        {
            return challengeID;
        }
        set
        {
            challengeID = value;
        }
    }

    public string ModleId
    {
        get
        {
            return modleId;
        }
        set
        {
            modleId = value;
        }
    }

    public int ModeIdNum
    {
        get
        {
            return modeIdNum;
        }
        set
        {
            modeIdNum = value;
        }
    }

    public int Difficulty
    {
        get
        {
            return difficulty;
        }
        set
        {
            difficulty = value;
        }
    }

    public int ArcadeCurrency
    {
        get
        {
            return arcadeCurrency;
        }
        set
        {
            arcadeCurrency = value;
        }
    }

    public ChallengeInfo(int challengeID, string modleId, int modeIdNum, int difficulty, int arcadeCurrency)
    {
        ChallengeID = challengeID;
        ModleId = modleId;
        ModeIdNum = modeIdNum;
        Difficulty = difficulty;
        ArcadeCurrency = arcadeCurrency;
    }
}
