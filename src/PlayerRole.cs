/*
 * Holds one character's progress for a player: id, level, experience, in-use flag, training count,
 * a card list, and the star and game counters.
 */
using System.Collections;

public class PlayerRole
{
    private int roleid;

    private int level;

    private int exp;

    private bool isuse;

    private int trainNum;

    /// <summary>
    /// Created empty in the constructor; the setter can replace it, including with null.
    /// </summary>
    private ArrayList cards;

    /// <summary>
    /// Filled by PlayerInfo's settings-based SetRoles; the binary role reader leaves both at 0.
    /// </summary>
    public int starNum;

    public int gameNum;

    public int Roleid
    {
        get
        {
            return roleid;
        }
        set
        {
            roleid = value;
        }
    }

    public int Level
    {
        get
        {
            return level;
        }
        set
        {
            level = value;
        }
    }

    public int Exp
    {
        get
        {
            return exp;
        }
        set
        {
            exp = value;
        }
    }

    public bool Isuse
    {
        get
        {
            return isuse;
        }
        set
        {
            isuse = value;
        }
    }

    public int TrainNum
    {
        get
        {
            return trainNum;
        }
        set
        {
            trainNum = value;
        }
    }

    public ArrayList Cards
    {
        get
        {
            return cards;
        }
        set
        {
            cards = value;
        }
    }

    public PlayerRole()
    {
        cards = new ArrayList();
    }
}
