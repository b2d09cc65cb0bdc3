/// <summary>
/// Describes one fighter, including an attribute block taken from ServerData. Each constructor sets
/// PlayerRoleName and PlayerType before calling roleAttrData, which reads both. Local and unlisted
/// types index roleAttributData by character id, and network types ask getRoleAttr for level 10. AI
/// uses the level of the player's in-use role, which is 0 if no role is in use. The two-argument
/// constructor leaves RoleName null for enum values it does not list. The PlayerSave constructor
/// throws if fightType names no enum member. getCmdType(2) gives PLAYER2 for local or net-main
/// players.
/// </summary>
public class NativeData
{
    private string playerName;

    private PlayerNameType playerRoleName;

    private string roleName;

    private PlayerType playerType;

    private RoleAttributeInfo attribute;

    public string PlayerName
    {
        get
        {
            return playerName;
        }
        set
        {
            playerName = value;
        }
    }

    public PlayerNameType PlayerRoleName
    {
        get
        {
            return playerRoleName;
        }
        set
        {
            playerRoleName = value;
        }
    }

    public string RoleName
    {
        get
        {
            return roleName;
        }
        set
        {
            roleName = value;
        }
    }

    public PlayerType PlayerType
    {
        get
        {
            return playerType;
        }
        set
        {
            playerType = value;
        }
    }

    public RoleAttributeInfo Attribute
    {
        get
        {
            return attribute;
        }
        set
        {
            attribute = value;
        }
    }

    public NativeData(string playerName, PlayerNameType playerRoleName, PlayerType playerType, string roleName)
    {
        PlayerName = playerName;
        PlayerRoleName = playerRoleName;
        PlayerType = playerType;
        RoleName = roleName;
        Attribute = roleAttrData(playerRoleName, playerType);
    }

    public NativeData(string playerName, PlayerNameType playerRoleName, PlayerType playerType)
    {
        PlayerName = playerName;
        PlayerRoleName = playerRoleName;
        PlayerType = playerType;
        Attribute = roleAttrData(playerRoleName, playerType);
        switch (playerRoleName)
        {
            case PlayerNameType.Claudia:
                RoleName = "Claudia";
                break;
            case PlayerNameType.BuHuaGu:
                RoleName = "Yukina";
                break;
            case PlayerNameType.JiXieNv:
                RoleName = "Rosita";
                break;
            case PlayerNameType.Lighting:
                RoleName = "Freya";
                break;
            case PlayerNameType.NvBoss:
                RoleName = "Lisa Chan";
                break;
            case PlayerNameType.Suger:
                RoleName = "Sugar";
                break;
            case PlayerNameType.WuNiang:
                RoleName = "ilham";
                break;
            case PlayerNameType.Yulya:
                RoleName = "Yulia";
                break;
            case PlayerNameType.ZuiQuan:
                RoleName = "Wu May";
                break;
            case PlayerNameType.GuiNv:
                RoleName = "Una";
                break;
        }
    }

    public NativeData(string playerName, PlayerType playerType, PlayerSave roleSave)
    {
        PlayerName = playerName;
        PlayerRoleName = (PlayerNameType)System.Enum.Parse(typeof(PlayerNameType), roleSave.fightType);
        PlayerType = playerType;
        RoleName = roleSave.name;
        Attribute = roleAttrData(playerRoleName, playerType);
    }

    public string getCmdType(int i)
    {
        switch (playerType)
        {
            case global::PlayerType.AI:
                return "CPU";
            case global::PlayerType.Local:
            case global::PlayerType.NetMain:
                return "PLAYER" + i;
            case global::PlayerType.NetMirror:
                return "ONLINE PLAYER";
            default:
                return string.Empty;
        }
    }

    private RoleAttributeInfo roleAttrData(PlayerNameType nameType, PlayerType type)
    {
        int characterId = Singleton<ServerData>.Instance.GetCharacterId(nameType.ToString());
        if (type == global::PlayerType.Local)
        {
            return Singleton<ServerData>.Instance.roleAttributData[characterId];
        }
        if (type == global::PlayerType.NetMain || type == global::PlayerType.NetMirror)
        {
            return Singleton<ServerData>.Instance.getRoleAttr(characterId, 10);
        }
        if (type == global::PlayerType.AI)
        {
            return Singleton<ServerData>.Instance.getRoleAttr(characterId, Singleton<ServerData>.Instance.playerData.PlayerRoles.GetNowRole().Level);
        }
        return Singleton<ServerData>.Instance.roleAttributData[characterId];
    }
}
