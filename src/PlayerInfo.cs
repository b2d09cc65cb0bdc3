/*
 * Builds a player profile either from a binary record or from saved settings. It holds id, name,
 * experience, gold, tickets, play time and roles. The byte constructor reads fields in a fixed
 * order and passes the same reader to SetRoles(BinaryReader), so the role block must sit between
 * gold and ActorID. The parameterless constructor loads saved values with defaults, records a
 * first start time if none is stored and builds ten roles from saved keys. When SteamManager is
 * initialised, it then replaces name, experience, play time, gold and tickets with values from
 * AchievementManager.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class PlayerInfo
{
    private string playerId;

    private string actorID;

    private string playerName = string.Empty;

    private int playerExp;

    private int playerGold;

    private int ticket;

    private Dictionary<int, int> playerCards;

    public string PlayerTime = string.Empty;

    private DateTime playerDay;

    private Roles playerRoles;

    public string PlayerId
    {
        get
        {
            return playerId;
        }
        set
        {
            playerId = value;
        }
    }

    public string ActorID
    {
        get
        {
            return actorID;
        }
        set
        {
            actorID = value;
        }
    }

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

    public int PlayerExp
    {
        get
        {
            return playerExp;
        }
        set
        {
            playerExp = value;
        }
    }

    public int PlayerGold
    {
        get
        {
            return playerGold;
        }
        set
        {
            playerGold = value;
        }
    }

    public int Ticket
    {
        get
        {
            return ticket;
        }
        set
        {
            ticket = value;
        }
    }

    public Dictionary<int, int> PlayerCards
    {
        get
        {
            return playerCards;
        }
        set
        {
            playerCards = value;
        }
    }

    public Roles PlayerRoles
    {
        get
        {
            return playerRoles;
        }
        set
        {
            playerRoles = value;
        }
    }

    public PlayerInfo(byte[] playerbytes)
    {
        // Layout: PlayerId and PlayerName strings, then Exp and Gold as Int32, then the role
        // block, then the ActorID string, and last Ticket as Int32.
        using (Stream input = new MemoryStream(playerbytes))
        {
            BinaryReader reader = new CzBinaryReader(input);
            PlayerId = reader.ReadString();
            PlayerName = reader.ReadString();
            PlayerExp = reader.ReadInt32();
            PlayerGold = reader.ReadInt32();
            SetRoles(reader);
            ActorID = reader.ReadString();
            Ticket = reader.ReadInt32();
        }
    }

    public PlayerInfo()
    {
        ActorID = "1";
        PlayerId = PlayerSave.loadSetting("PlayerId", "11");
        PlayerName = PlayerSave.loadSetting("PlayerName", "PLAYER1");
        PlayerExp = PlayerSave.loadInt("PlayerExp", 0);
        PlayerGold = PlayerSave.loadInt("PlayerGold", 1);
        Ticket = PlayerSave.loadInt("Ticket", 1);
        string text = PlayerSave.loadSetting("Startime", string.Empty);
        // An empty stored value means no start time exists yet. In that case the current time is
        // converted, saved under Startime and used as the start.
        if (text != string.Empty)
        {
            playerDay = UITools.ConvertLongToDateTime(long.Parse(text));
        }
        else
        {
            playerDay = DateTime.Now;
            text = UITools.ConvertDateTimeToLong(playerDay).ToString();
            PlayerSave.saveSetting("Startime", text);
        }
        // Play time is the current converted time minus the stored start value, cast to int and
        // formatted by UITools.
        PlayerTime = UITools.GetTimeStringByTimeNum((int)UITools.ConvertDateTimeToLong(DateTime.Now) - int.Parse(text));
        SetRoles();
        // The saved values are replaced only when SteamManager reports it is initialised.
        // getAvatar is called before the AchievementManager values are read.
        if (SteamManager.Initialized)
        {
            PlayerName = SteamManager.playerName;
            AchievementManager.Ins.getAvatar();
            PlayerExp = AchievementManager.Ins.playExp;
            PlayerTime = UITools.GetTimeStringByTimeNum(AchievementManager.Ins.playTime);
            PlayerGold = AchievementManager.Ins.playGold;
            Ticket = AchievementManager.Ins.playTicket;
        }
    }

    public void SetRoles(BinaryReader reader)
    {
        playerRoles = new Roles();
        // The cast throws InvalidCastException unless the reader is a CzBinaryReader, which the
        // byte constructor supplies.
        CzBinaryReader czBinaryReader = (CzBinaryReader)(object)reader;
        // Each role record is Roleid, Level, Exp, an Isuse boolean, TrainNum, a card count and
        // then that many Int32 card ids. starNum and gameNum are not read and stay 0.
        int num = czBinaryReader.ReadInt32();
        for (int i = 0; i < num; i++)
        {
            PlayerRole role = new PlayerRole();
            role.Roleid = czBinaryReader.ReadInt32();
            role.Level = czBinaryReader.ReadInt32();
            role.Exp = czBinaryReader.ReadInt32();
            role.Isuse = czBinaryReader.ReadBoolean();
            role.TrainNum = czBinaryReader.ReadInt32();
            int num2 = czBinaryReader.ReadInt32();
            for (int j = 0; j < num2; j++)
            {
                int value = czBinaryReader.ReadInt32();
                role.Cards.Add(value);
            }
            // AddRole keys by Roleid, so a repeated id replaces the earlier role.
            playerRoles.AddRole(role);
        }
    }

    public void SetRoles()
    {
        playerRoles = new Roles();
        // Builds roles with ids 1 to 10 from keys such as role3Level, using defaults of 1, or 3
        // for starNum. All roles start not in use, so GetNowRole returns a blank role until
        // SetNowRole runs.
        for (int i = 0; i < 10; i++)
        {
            PlayerRole playerRole = new PlayerRole();
            playerRole.Roleid = i + 1;
            playerRole.Level = PlayerSave.loadInt("role" + playerRole.Roleid + "Level", 1);
            playerRole.Exp = PlayerSave.loadInt("role" + playerRole.Roleid + "Exp", 1);
            playerRole.Isuse = false;
            playerRole.TrainNum = PlayerSave.loadInt("role" + playerRole.Roleid + "TrainNum", 1);
            playerRole.starNum = PlayerSave.loadInt("role" + playerRole.Roleid + "starNum", 3);
            playerRole.gameNum = PlayerSave.loadInt("role" + playerRole.Roleid + "gameNum", 1);
            playerRoles.AddRole(playerRole);
        }
    }
}
