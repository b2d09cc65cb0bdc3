/// <summary>
/// Holds one fight mode's settings as plain get/set properties, filled by position in the
/// constructor. There, modeID goes to ID, fullPower to IsFullPower and time to RoundTime. The
/// setters do no checks, so zero or negative values are kept. getWinAim picks a win target by
/// player tag: "Player1" returns P1WinAim, "Player2" returns P2WinAim, and any other tag returns 0.
/// That includes null or a different casing, because string == compares exactly.
/// </summary>
public class FightModeData
{
    private int id;

    private int p1WinAim;

    private int p2WinAim;

    private int selfHP;

    private int maxPowerPoint;

    private int opponentHp;

    private bool isFullPower;

    private string title;

    private int roundTime;

    private string reserveName;

    private string condition;

    private bool recover;

    public int ID
    {
        get
        {
            return id;
        }
        set
        {
            id = value;
        }
    }

    public int P1WinAim
    {
        get
        {
            return p1WinAim;
        }
        set
        {
            p1WinAim = value;
        }
    }

    public int P2WinAim
    {
        get
        {
            return p2WinAim;
        }
        set
        {
            p2WinAim = value;
        }
    }

    public int SelfHP
    {
        get
        {
            return selfHP;
        }
        set
        {
            selfHP = value;
        }
    }

    public int MaxPowerPoint
    {
        get
        {
            return maxPowerPoint;
        }
        set
        {
            maxPowerPoint = value;
        }
    }

    public int OpponentHp
    {
        get
        {
            return opponentHp;
        }
        set
        {
            opponentHp = value;
        }
    }

    public bool IsFullPower
    {
        get
        {
            return isFullPower;
        }
        set
        {
            isFullPower = value;
        }
    }

    public string Title
    {
        get
        {
            return title;
        }
        set
        {
            title = value;
        }
    }

    public int RoundTime
    {
        get
        {
            return roundTime;
        }
        set
        {
            roundTime = value;
        }
    }

    public string ReserveName
    {
        get
        {
            return reserveName;
        }
        set
        {
            reserveName = value;
        }
    }

    public string Condition
    {
        get
        {
            return condition;
        }
        set
        {
            condition = value;
        }
    }

    public bool Recover
    {
        get
        {
            return recover;
        }
        set
        {
            recover = value;
        }
    }

    public FightModeData(int modeID, int p1WinAim, int p2WinAim, int selfHp, int maxPowerPoint, int opponentHp, bool fullPower, string title, int time, string reserveName, string condition, bool recover)
    {
        ID = modeID;
        P1WinAim = p1WinAim;
        P2WinAim = p2WinAim;
        SelfHP = selfHp;
        MaxPowerPoint = maxPowerPoint;
        OpponentHp = opponentHp;
        IsFullPower = fullPower;
        Title = title;
        RoundTime = time;
        ReserveName = reserveName;
        Condition = condition;
        Recover = recover;
    }

    public int getWinAim(string playerTag)
    {
        if (playerTag == "Player1")
        {
            return p1WinAim;
        }
        if (playerTag == "Player2")
        {
            return p2WinAim;
        }
        return 0;
    }
}
