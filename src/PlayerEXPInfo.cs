/// <summary>
/// Holds a player level and experience pair as two unchecked properties with no constructor, both
/// starting at 0.
/// </summary>
public class PlayerEXPInfo
{
    private int playerLevel;

    private int playerEXP;

    public int PlayerLevel
    {
        get
        {
            return playerLevel;
        }
        set
        {
            playerLevel = value;
        }
    }

    public int PlayerEXP
    {
        get
        {
            return playerEXP;
        }
        set
        {
            playerEXP = value;
        }
    }
}
