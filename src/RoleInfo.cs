/// <summary>
/// Holds one character's profile: an integer CharacterId plus string model id, title, name, age,
/// blood type, zodiac, BWH, weight, height, story, fight map and manifesto. Age, weight and height
/// are kept as strings, so any units or formatting arrive with the data and nothing here parses
/// them. The constructor assigns all thirteen values by position. Since twelve of them are strings,
/// swapping two arguments compiles but puts text in the wrong property. Setters do no checks, so
/// null or empty strings are stored as given.
/// </summary>
public class RoleInfo
{
    private int characterId;

    private string characterModelid;

    private string characterTitle;

    private string characterName;

    private string characterAge;

    private string characterBlood;

    private string characterZodiac;

    private string characterBWH;

    private string characterWeight;

    private string characterHeight;

    private string characterStory;

    private string characterFightMap;

    private string roleManifesto;

    public int CharacterId
    {
        get
        {
            return characterId;
        }
        set
        {
            characterId = value;
        }
    }

    public string CharacterModelid
    {
        get
        {
            return characterModelid;
        }
        set
        {
            characterModelid = value;
        }
    }

    public string CharacterTitle
    {
        get
        {
            return characterTitle;
        }
        set
        {
            characterTitle = value;
        }
    }

    public string CharacterName
    {
        get
        {
            return characterName;
        }
        set
        {
            characterName = value;
        }
    }

    public string CharacterAge
    {
        get
        {
            return characterAge;
        }
        set
        {
            characterAge = value;
        }
    }

    public string CharacterBlood
    {
        get
        {
            return characterBlood;
        }
        set
        {
            characterBlood = value;
        }
    }

    public string CharacterZodiac
    {
        get
        {
            return characterZodiac;
        }
        set
        {
            characterZodiac = value;
        }
    }

    public string CharacterBWH
    {
        get
        {
            return characterBWH;
        }
        set
        {
            characterBWH = value;
        }
    }

    public string CharacterWeight
    {
        get
        {
            return characterWeight;
        }
        set
        {
            characterWeight = value;
        }
    }

    public string CharacterHeight
    {
        get
        {
            return characterHeight;
        }
        set
        {
            characterHeight = value;
        }
    }

    public string CharacterStory
    {
        get
        {
            return characterStory;
        }
        set
        {
            characterStory = value;
        }
    }

    public string CharacterFightMap
    {
        get
        {
            return characterFightMap;
        }
        set
        {
            characterFightMap = value;
        }
    }

    public string RoleManifesto
    {
        get
        {
            return roleManifesto;
        }
        set
        {
            roleManifesto = value;
        }
    }

    public RoleInfo(int characterId, string characterModelid, string characterTitle, string characterName, string characterAge, string characterBlood, string characterZodiac, string characterBWH, string characterWeight, string characterHeight, string characterStory, string characterFightMap, string roleManifesto)
    {
        CharacterId = characterId;
        CharacterModelid = characterModelid;
        CharacterTitle = characterTitle;
        CharacterName = characterName;
        CharacterAge = characterAge;
        CharacterBlood = characterBlood;
        CharacterZodiac = characterZodiac;
        CharacterBWH = characterBWH;
        CharacterWeight = characterWeight;
        CharacterHeight = characterHeight;
        CharacterStory = characterStory;
        CharacterFightMap = characterFightMap;
        RoleManifesto = roleManifesto;
    }
}
