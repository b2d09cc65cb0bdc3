/*
 * Keeps the game's configuration tables in memory, with some player state: player info, id, mail
 * and coin. Each table comes from FileReader by name through a getter that caches it on first
 * read; ComboData is the exception and fetches again on every read. DataInit runs the loaders,
 * which turn rows into typed objects stored in public dictionaries keyed by table ids.
 * SetRoleAttrBasic must run before SetRoleBasicAttr, and the static style must be set first.
 * Practice and combo dictionaries are filled by separate calls. ShieldWord reads the loaded
 * SensitiveWords to mask or detect words.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ServerData : Singleton<ServerData>
{
	/// <summary>
	/// When this equals BodyType.cartoon, SetRoleUIData, SetColorItemData, SetFaceData and
	/// SetRolePinchData load the "2d" variants of their tables. It is static and read during
	/// DataInit, so it has to hold the right value before DataInit is called.
	/// </summary>
	public static BodyType style;  //角色类型
    /// <summary>
    /// Cached tables behind the getters below; each stays null until its property is first read,
    /// except comboData, which ComboData reassigns on every read.
    /// </summary>
    FileAllData readFightModeData;
    FileAllData readCharacterData;
    FileAllData readPracticeData;
    FileAllData storyModeData;
    FileAllData cardData;
    FileAllData comboData;
    FileAllData allChartData;
    FileAllData allRoleAttrBasic;
    FileAllData allRoleAttrCompute;

    private bool isCanUpdate;


    /// <summary>
    /// When non-null, SetRoleBasicAttr computes attributes only for the roles it holds, and
    /// ComboData picks the table of its current role. When null, SetRoleBasicAttr computes nothing
    /// and ComboData falls back to role 1.
    /// </summary>
    public PlayerInfo playerData;
    /// <summary>
    /// 角色Id,由后台返回
    /// </summary>
    private string playerId;

    /// <summary>
    /// Set by setCurrentFightMode from fightModeData, so it refers to the same FightModeData object
    /// stored there.
    /// </summary>
    public FightModeData curFightMode;

    public int coin;
    public Dictionary<int, FightModeData> fightModeData = new Dictionary<int, FightModeData>();
    public Dictionary<int, RoleInfo> characterData = new Dictionary<int, RoleInfo>();
    public Dictionary<int, StoryModeInfo> storyData = new Dictionary<int, StoryModeInfo>();
    /// <summary>
    /// Outer key is PracticeNum and inner key is PracticeNumId. Both SetAllPracticeData and
    /// SetComboData clear and refill this dictionary, so it only holds the result of whichever of
    /// the two ran last.
    /// </summary>
    public Dictionary<int, Dictionary<int,PracticeInfo>> practiceData = new Dictionary<int,  Dictionary<int,PracticeInfo>>();   //1VS1
    /// <summary>
    /// Outer key is FightModeId and inner key is PracticeNumId. SetAllComboData fills it and
    /// nothing here clears it, so entries from earlier calls stay unless a later row has the same
    /// keys.
    /// </summary>
    public Dictionary<int, Dictionary<int, PracticeInfo>> allpracticeData = new Dictionary<int, Dictionary<int, PracticeInfo>>();   //连招map

    public Dictionary<int, NativeData> nativeData = new Dictionary<int, NativeData>();
    public Dictionary<int, MapInfo> MapData =new Dictionary<int, MapInfo>();
    public Dictionary<int, SensitiveWordsData> SensitiveWords = new Dictionary<int, SensitiveWordsData>();

    public int addRoleExp = 1;
    public int addMoney = 5;

    public Dictionary<int, ChartInfo> chartData = new Dictionary<int, ChartInfo>();
	public Dictionary<int, RoleAttrBasic> roleAttrBasicData = new Dictionary<int, RoleAttrBasic>();
    public Dictionary<int, RoleAttributeInfo> roleAttributData = new Dictionary<int, RoleAttributeInfo>();
    private Dictionary<int, Mail> playerMail = new Dictionary<int, Mail>();

    /// <summary>
    /// RoleUIData groups rows by subID as SetRoleUIData builds them, while RoleUIDatall holds the
    /// same RolePinchUI objects keyed by their own row ID.
    /// </summary>
    public Dictionary<int, List<RolePinchUI>> RoleUIData = new Dictionary<int, List<RolePinchUI>>();
    public Dictionary<int, RolePinchUI> RoleUIDatall = new Dictionary<int, RolePinchUI>();
    public Dictionary<int, ClothItem> ClothItemData = new Dictionary<int, ClothItem>();
    public Dictionary<int, ColorItem> ColorItemData = new Dictionary<int, ColorItem>();
    public Dictionary<int, RolePinch> RolePinchData = new Dictionary<int, RolePinch>();
    /// <summary>
    /// RolePinchData comes from the fixed "RolePinch" table, while FacePinchData comes from the
    /// table picked by style; both use the same RolePinch shape.
    /// </summary>
    public Dictionary<int, RolePinch> FacePinchData = new Dictionary<int, RolePinch>();
    public Dictionary<int, RoleFace> FaceData = new Dictionary<int, RoleFace>();

    //获得当前模式的数据表
    public FileAllData GetFightModeData
    {
        get 
        {
            // Loaded on the first read only; later reads return the cached object, and the same
            // pattern is used by the getters that follow, except ComboData.
            if (readFightModeData == null)
            {
                readFightModeData = FileReader.Instance.GetFileAllDataByName("FightMode");
            }
            return readFightModeData; 
        }
    }

    //获得当前角色数据表
    public FileAllData GetCharacterData
    {
        get
        {
            if (readCharacterData == null)
            {
                readCharacterData = FileReader.Instance.GetFileAllDataByName("CharacterInfo");
            }
            return readCharacterData;
        }
    }

    public FileAllData GetPracticeData
    {
        get 
        {
            if (readPracticeData == null)
            {
                readPracticeData = FileReader.Instance.GetFileAllDataByName("PracticeData");
            }
            return readPracticeData; 
        }
    }

    public FileAllData GetStoryModeData
    {
        get 
        {
            if (storyModeData == null)
            {
                storyModeData = FileReader.Instance.GetFileAllDataByName("StoryMode");
            }
            return storyModeData; 
        }
    }

    public FileAllData GetCardData
    {
        get
        {
            if (cardData == null)
            {
                cardData = FileReader.Instance.GetFileAllDataByName("CardData");
            }
            return cardData;
        }
    }

    ///返回连招表。
    public FileAllData ComboData
    {
        get
        {
            // Not cached: every read fetches the table again, named "ComboTraining_" plus the
            // current role id. For example, role 3 gives "ComboTraining_3", and no playerData
            // gives "ComboTraining_1". A role change is therefore picked up on the next read.
            if (playerData != null)
            {
                comboData = FileReader.Instance.GetFileAllDataByName("ComboTraining_" + playerData.PlayerRoles.GetNowRole().Roleid);
            }
            else
            {
                comboData = FileReader.Instance.GetFileAllDataByName("ComboTraining_" + 1);
            }
            return comboData;
        }
    }

    public FileAllData AllChartData
    {
        get
        {
            if (allChartData == null)
            {
                allChartData = FileReader.Instance.GetFileAllDataByName("ChartData");
            }
            return allChartData;
        }
    }

    public FileAllData AllRoleAttrBasic
    {
        get
        {
            if (allRoleAttrBasic == null)
            {
                allRoleAttrBasic = FileReader.Instance.GetFileAllDataByName("RoleAttrBasic");
            }
            return allRoleAttrBasic;
        }
    }

    public FileAllData AllRoleAttrCompute
    {
        get
        {
            if (allRoleAttrCompute == null)
            {
                allRoleAttrCompute = FileReader.Instance.GetFileAllDataByName("RoleAttributData");
            }
            return allRoleAttrCompute;
        }
    }
    public bool IsCanUpdate
    {
        get
        {
            return isCanUpdate;
        }
        set
        {
            isCanUpdate = value;
        }

    }

    /// <summary>
    /// 角色Id,由后台返回
    /// </summary>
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
       
    public Dictionary<int, Mail> PlayerMail
    {
        get
        {
            return playerMail;
        }
        set
        {
            playerMail = value;
        }
    }

    public event System.Action ActionOnEmailInfoChange;

    /// <summary>
    /// The null check lets this be called with no subscribers without throwing; every subscribed
    /// handler runs in order of subscription.
    /// </summary>
    public void OnEmailInfo()
    {
        if (ActionOnEmailInfoChange != null)
        {
            ActionOnEmailInfoChange();
        }
    }

    Dictionary<int, PlayerEXPInfo> playerEXPData = null;

    public Dictionary<int, PlayerEXPInfo> PlayerEXPData
    {
        get
        {
            // The dictionary is assigned before SetPlayerLevelEXPData runs. That method adds rows
            // through this same property, so its inner read finds a non-null field and returns it
            // instead of starting the fill again.
            if (null == playerEXPData)
            {
                playerEXPData = new Dictionary<int, PlayerEXPInfo>();
                SetPlayerLevelEXPData();
            }
            return playerEXPData;
        }
    }
    private void SetPlayerLevelEXPData()
    {
        // Uses the XML reader, unlike the other loaders. Each row becomes level id to next-level
        // experience, and Add throws ArgumentException if two rows share an id.
        foreach (FileDataXML mData in FileReaderXML.Instance.GetFileAllDataByName("PlayerLevel").GetFileDataDic().Values)
        {
            PlayerEXPInfo tempDate = new PlayerEXPInfo();
            tempDate.PlayerLevel = mData.GetData<int>("id");
            tempDate.PlayerEXP = mData.GetData<int>("nextLevelExp");
            PlayerEXPData.Add( tempDate.PlayerLevel, tempDate);
        }
    }
    /// <summary>
    /// SetRoleAttrBasic has to come before SetRoleBasicAttr, because the latter indexes
    /// roleAttrBasicData by level. Practice, combo and player-level data are not loaded here; they
    /// are filled by their own calls or on first access.
    /// </summary>
    public void DataInit()
    {
        SetAllCharacterData();
        SetAllFightModeData();
        SetAllStoryModeData();      
        SetAllChartData();

        SetRoleAttrBasic();
        SetRoleBasicAttr();

        SetMapData();
        SetSensitiveWords();
        SetRolePinchData();
        SetClothItemData();
        SetColorItemData();
        SetFaceData();
        SetRoleUIData();
    }

    public void setCurrentFightMode(int modeID)
    {
        // The dictionary indexer throws KeyNotFoundException when modeID was not loaded, so
        // SetAllFightModeData (via DataInit) must have run first.
        curFightMode = fightModeData[modeID];
    }

    private void SetAllChartData()
    {
        // Rows are keyed by chartId, and a later row with the same id replaces an earlier one. The
        // dictionary is not cleared, so running this again overwrites matching ids and keeps the
        // rest.
        foreach (FileData mData in AllChartData.GetFileDataDic().Values)
        {
            ChartInfo chartInfo = new ChartInfo();
            chartInfo.chartId = mData.GetInt(FileChartInfo.ChartId);
            chartInfo.playerName = mData.GetString(FileChartInfo.PlayerName);
            chartInfo.animation = mData.GetInt(FileChartInfo.Animation);
            chartInfo.face = mData.GetInt(FileChartInfo.Face);
            chartInfo.degree = mData.GetInt(FileChartInfo.Degree);
            chartInfo.left = mData.GetBool(FileChartInfo.Left);
            chartInfo.chartContent = mData.GetString(FileChartInfo.ChartContent);
            chartInfo.backGround = mData.GetString(FileChartInfo.BackGround);
            chartInfo.time = mData.GetInt(FileChartInfo.Time);
            chartInfo.autoNext = mData.GetBool(FileChartInfo.AutoNext);

            chartInfo.transition = mData.GetInt(FileChartInfo.Transition);
            chartInfo.nextId = mData.GetInt(FileChartInfo.NextId);
            chartInfo.autoDelet = mData.GetBool(FileChartInfo.AutoDelet);

            chartData[chartInfo.chartId] = chartInfo;
        }
    }

    private void SetAllFightModeData()
    {
        foreach (FileData mData in GetFightModeData.GetFileDataDic().Values)
        {
            // Each column enum is cast to int to give the column index. Arguments are positional,
            // so their order has to match FightModeData's constructor.
            FightModeData tempMode = new FightModeData(
                mData.GetInt((int)FightModeColumn.ID),
                mData.GetInt((int)FightModeColumn.Mode),
                mData.GetInt((int)FightModeColumn.MaxAI),
                mData.GetInt((int)FightModeColumn.MinAI),
                mData.GetInt((int)FightModeColumn.HPMax),
                mData.GetInt((int)FightModeColumn.EXMax),
                mData.GetBool((int)FightModeColumn.CanSelect),
                mData.GetString((int)FightModeColumn.Contain),
                mData.GetInt((int)FightModeColumn.RewardCoin),
                mData.GetString((int)FightModeColumn.Background),
                mData.GetString((int)FightModeColumn.Level),
                mData.GetBool((int)FightModeColumn.IsAIBattle)
                );
            fightModeData[mData.GetInt((int)FightModeColumn.ID)] = tempMode;
        }
    }

    /// <summary>
    /// 设置角色数据
    /// </summary>
	public void SetAllCharacterData()
    {
        foreach (FileData mData in GetCharacterData.GetFileDataDic().Values)
        {
            RoleInfo tempCharacter = new RoleInfo(
                mData.GetInt((int)CharacterInfoVolumn.SubsidiaryId),
                mData.GetString((int)CharacterInfoVolumn.CharacterName),
                mData.GetString((int)CharacterInfoVolumn.CharacterArcheName),
                mData.GetString((int)CharacterInfoVolumn.CharacterModelId),
                mData.GetString((int)CharacterInfoVolumn.WinImage),
                mData.GetString((int)CharacterInfoVolumn.DieImage),
                mData.GetString((int)CharacterInfoVolumn.InfoImage),
                mData.GetString((int)CharacterInfoVolumn.InfoLayerImage),
                mData.GetString((int)CharacterInfoVolumn.HeadImage),
                mData.GetString((int)CharacterInfoVolumn.Description),
                mData.GetString((int)CharacterInfoVolumn.MaleFemale),
                mData.GetString((int)CharacterInfoVolumn.StoryName),
                mData.GetString((int)CharacterInfoVolumn.BlurImage)
                );
            characterData[mData.GetInt((int)CharacterInfoVolumn.SubsidiaryId)] = tempCharacter;
        }
    }


    /// <summary>
    /// Scans characterData in order and returns the CharacterId of the first role whose
    /// CharacterModelid equals modeId, using case-sensitive string Equals. Returns 0 both when
    /// characterData is empty and when no role matches.
    /// </summary>
    public int GetCharacterId(string modeId)
    {
        if (characterData.Count != 0)
        {
            foreach (RoleInfo tempRole in characterData.Values)
            {
                if (tempRole.CharacterModelid.Equals(modeId)) {
                    return tempRole.CharacterId;
                }
            }

            return 0;
        }
        else
            return 0;
    }
    /// <summary>
    /// Linear search over MapData, filled by SetMapData, for the first map whose SceneID equals
    /// sceneID; returns string.Empty when none matches.
    /// </summary>
    public string getMapName(string sceneID)
    {
        foreach (MapInfo tempMap in MapData.Values)
        {
            if (tempMap.SceneID == sceneID)
            {
                return tempMap.MapName;
            }
        }
        return string.Empty;
    }



    /// <summary>
    /// 设置故事模式数据
    /// </summary>
    public void SetAllStoryModeData()
    {
        // Cleared first, so rows no longer in the table do not survive a reload, unlike the chart,
        // fight mode and character loaders, which only overwrite matching keys.
        if (storyData.Count != 0) {
            storyData.Clear();
        }
        foreach (FileData mData in GetStoryModeData.GetFileDataDic().Values)
        {
            StoryModeInfo tepmStoryInfo = new StoryModeInfo(mData.GetInt((int)StoryModeVolumn.StoryModeId),
                                                                                        mData.GetInt((int)StoryModeVolumn.ChapterId),
                                                                                        mData.GetString((int)StoryModeVolumn.StoryInfo),
                                                                                        mData.GetString((int)StoryModeVolumn.Complexity),
                                                                                        mData.GetString((int)StoryModeVolumn.Rival),
                                                                                        mData.GetString((int)StoryModeVolumn.RivalId),
                                                                                        mData.GetString((int)StoryModeVolumn.ScenceName),
                                                                                        mData.GetString((int)StoryModeVolumn.ScenceId),
                                                                                        mData.GetString((int)StoryModeVolumn.RegulationId),
                                                                                        mData.GetInt((int)StoryModeVolumn.FightModeId),
                                                                                        mData.GetInt((int)StoryModeVolumn.AwardExp),
                                                                                        mData.GetInt((int)StoryModeVolumn.AwardMoney),
                                                                                        mData.GetInt((int)StoryModeVolumn.ChartId));
            storyData[mData.GetInt((int)StoryModeVolumn.StoryModeId)] = tepmStoryInfo;
        }

    }

    /// <summary>
    /// Clears practiceData, then keeps only rows whose FightModeId equals modeId and groups them by
    /// PracticeNum, then PracticeNumId. Example with modeId 2: rows (2,1,1), (2,1,2) and (3,1,1),
    /// given as FightModeId, PracticeNum, PracticeNumId, give practiceData[1] = {1, 2}. The third
    /// row is skipped.
    /// </summary>
    public void SetAllPracticeData(int modeId)
    {
        if (practiceData.Count != 0)
        {
            practiceData.Clear();
        }
        foreach (FileData mData in GetPracticeData.GetFileDataDic().Values)
        {
            if (mData.GetInt((int)PracticeDataVolumn.FightModeId) == modeId)
            {
                PracticeInfo tempPracticeInfo = new PracticeInfo(mData.GetInt((int)PracticeDataVolumn.PracticeId),
                                                                                                 mData.GetInt((int)PracticeDataVolumn.FightModeId),
                                                                                                 mData.GetInt((int)PracticeDataVolumn.PracticeNum),
                                                                                                 mData.GetInt((int)PracticeDataVolumn.PracticeNumId),
                                                                                                 mData.GetString((int)PracticeDataVolumn.PracticeName),
                                                                                                 mData.GetString((int)PracticeDataVolumn.InputValue),
                                                                                                 mData.GetString((int)PracticeDataVolumn.BackGround),
                                                                                                 mData.GetInt((int)PracticeDataVolumn.PracticeTime),
                                                                                                 mData.GetString((int)PracticeDataVolumn.InfoPanelDescribe),
                                                                                                 mData.GetString((int)PracticeDataVolumn.ActName),
                                                                                                 mData.GetString((int)PracticeDataVolumn.PracticetStyle));
                AddPractice(mData.GetInt((int)PracticeDataVolumn.PracticeNum), tempPracticeInfo);


            }
        }
    }
    /// <summary>
    /// Creates the inner dictionary the first time an id is seen. Inside one id, a later row with
    /// the same PracticeNumId replaces the earlier one.
    /// </summary>
    void AddPractice(int id, PracticeInfo info)
    {
        if (practiceData.ContainsKey(id))
        {
            practiceData[id][info.PracticeNumId] = info;
        }
        else
        {
            Dictionary<int, PracticeInfo> practice = new Dictionary<int, PracticeInfo>();
            practice[info.PracticeNumId] = info;
            practiceData[id] = practice;
        }
    }

    void SetMapData()
    {
        // A new dictionary replaces the old one, so a reference taken before this call keeps the
        // old contents. Add throws ArgumentException on a duplicate MapID, whereas the
        // indexer-based loaders let the last row win.
        MapData = new Dictionary<int, MapInfo>();
        foreach (FileData mData in FileReader.Instance.GetFileAllDataByName("MapData").GetFileDataDic().Values)
        {
            MapInfo tempMapData = new MapInfo();
            tempMapData.MapID = mData.GetInt((int)MapDataVolumn.ID);
            tempMapData.CsID = mData.GetString((int)MapDataVolumn.CsID);
            tempMapData.SceneID = mData.GetString((int)MapDataVolumn.SceneID);
            tempMapData.MapName = mData.GetString((int)MapDataVolumn.MapName);
            tempMapData.MapPoint = mData.GetIntList((int)MapDataVolumn.MapPointName);
            MapData.Add(tempMapData.MapID, tempMapData);
        }
    }
    void SetSensitiveWords()
    {
        // As with SetMapData, a fresh dictionary is created and Add throws ArgumentException on a
        // duplicate Id.
        SensitiveWords = new Dictionary<int, SensitiveWordsData>();
        foreach (FileData mData in FileReader.Instance.GetFileAllDataByName("SensitiveWords").GetFileDataDic().Values)
        {
            SensitiveWordsData tempMapData = new SensitiveWordsData();
            tempMapData.Id = mData.GetInt((int)SensitiveWordsDataVolumn.Id);
            tempMapData.Word = mData.GetString((int)SensitiveWordsDataVolumn.Word);
            SensitiveWords.Add(tempMapData.Id, tempMapData);
        }
    }

    //获得连招数据
    public void SetComboData(int levelId)
    {
        // Does the same filtering and grouping as SetAllPracticeData, but over the current role's
        // combo table, with levelId compared to the FightModeId column. It clears and reuses
        // practiceData, so any practice rows loaded before are replaced.
        if (practiceData.Count != 0)
        {
            practiceData.Clear();
        }
        foreach (FileData mData in ComboData.GetFileDataDic().Values)
        {
            if (mData.GetInt((int)PracticeDataVolumn.FightModeId) == levelId)
            {
                PracticeInfo tempPracticeInfo = new PracticeInfo(mData.GetInt((int)PracticeDataVolumn.PracticeId),
                                                                                                 mData.GetInt((int)PracticeDataVolumn.FightModeId),
                                                                                                 mData.GetInt((int)PracticeDataVolumn.PracticeNum),
                                                                                                 mData.GetInt((int)PracticeDataVolumn.PracticeNumId),
                                                                                                 mData.GetString((int)PracticeDataVolumn.PracticeName),
                                                                                                 mData.GetString((int)PracticeDataVolumn.InputValue),
                                                                                                 mData.GetString((int)PracticeDataVolumn.BackGround),
                                                                                                 mData.GetInt((int)PracticeDataVolumn.PracticeTime),
                                                                                                 mData.GetString((int)PracticeDataVolumn.InfoPanelDescribe),
                                                                                                 mData.GetString((int)PracticeDataVolumn.ActName),
                                                                                                 mData.GetString((int)PracticeDataVolumn.PracticetStyle));

                AddPractice(mData.GetInt((int)PracticeDataVolumn.PracticeNum), tempPracticeInfo);
            }
        }
    }

    //获得所有连招数据
    public void SetAllComboData()
    {
        // Takes every row without filtering and groups them into allpracticeData by FightModeId,
        // then PracticeNumId. Since ComboData follows the current role, calling this after a role
        // change writes the new role's rows over entries with the same keys and leaves the others.
        foreach (FileData mData in ComboData.GetFileDataDic().Values)
        {
            PracticeInfo tempPracticeInfo = new PracticeInfo(mData.GetInt((int)PracticeDataVolumn.PracticeId),
                                                                                             mData.GetInt((int)PracticeDataVolumn.FightModeId),
                                                                                             mData.GetInt((int)PracticeDataVolumn.PracticeNum),
                                                                                             mData.GetInt((int)PracticeDataVolumn.PracticeNumId),
                                                                                             mData.GetString((int)PracticeDataVolumn.PracticeName),
                                                                                             mData.GetString((int)PracticeDataVolumn.InputValue),
                                                                                             mData.GetString((int)PracticeDataVolumn.BackGround),
                                                                                             mData.GetInt((int)PracticeDataVolumn.PracticeTime),
                                                                                             mData.GetString((int)PracticeDataVolumn.InfoPanelDescribe),
                                                                                             mData.GetString((int)PracticeDataVolumn.ActName),
                                                                                             mData.GetString((int)PracticeDataVolumn.PracticetStyle));

            AddComboData(mData.GetInt((int)PracticeDataVolumn.FightModeId), tempPracticeInfo);
        }
    }

    /// <summary>
    /// Same shape as AddPractice but writes into allpracticeData; a repeated PracticeNumId within
    /// one id replaces the earlier entry.
    /// </summary>
    void AddComboData(int id, PracticeInfo info)
    {
        if (allpracticeData.ContainsKey(id))
        {
            allpracticeData[id][info.PracticeNumId] = info;
        }
        else
        {
            Dictionary<int, PracticeInfo> practice = new Dictionary<int, PracticeInfo>();
            practice[info.PracticeNumId] = info;
            allpracticeData[id] = practice;
        }
    }

    #region 设置角色等级属性相关数据
    //计算设置角色基础数据
    void SetRoleBasicAttr()
    {
        // Only rows whose roleId is one of playerData's roles are computed, and the role level is
        // capped at 35 before the lookup. Example: a level-12 role whose basic row has ATK 200 and
        // HP 1000, with factors 1.25 and 0.9, gets ATK 250 and HP 900. A level-50 role uses the
        // level-35 row. The indexer throws if roleAttrBasicData has no row for that level.
        foreach (FileData mData in AllRoleAttrCompute.GetFileDataDic().Values)
        {
            int roleId = mData.GetInt((int)RoleAttrCompute.roleId);
            if (null != playerData && playerData.PlayerRoles.GetPlayerRoles().ContainsKey(roleId))
            {
                int roleLevel = playerData.PlayerRoles.GetPlayerRoles()[roleId].Level;
                if (roleLevel > 35)
                {
                    roleLevel = 35;
                }
                RoleAttrBasic mBasicData = roleAttrBasicData[roleLevel];

                //计算出角色当前属性数据
                int roleATK = (int)(mBasicData.roleATK * mData.GetFloat((int)RoleAttrCompute.roleATK));
                // The int cast truncates toward zero, for example 333 × 1.5 = 499.5 becomes 499.
                // ATK above is handled the same way.
                int roleHP = (int)(mBasicData.roleHP * mData.GetFloat((int)RoleAttrCompute.roleHP));
                // The remaining values are copied from the compute row as they are and do not
                // depend on level.
                int roleExGague = mData.GetInt((int)RoleAttrCompute.roleExGague);
                float roleExCGR = mData.GetFloat((int)RoleAttrCompute.roleExCgr);
                float roleExAmount = mData.GetFloat((int)RoleAttrCompute.roleExAmount);
                float roleFlowScale = mData.GetFloat((int)RoleAttrCompute.roleFlowScale);
                int roleEsmacelerTime = mData.GetInt((int)RoleAttrCompute.roleEsmacelerTime);
                int roleEsmaMaxScaleTime = mData.GetInt((int)RoleAttrCompute.roleEsmaMaxScaleTime);
                float roleFastSkillScale = mData.GetFloat((int)RoleAttrCompute.roleFastSkillScale);
                //将数据添加到角色属性中
                RoleAttributeInfo saveData = new RoleAttributeInfo(roleId, roleATK,roleHP, roleExGague,
                    roleExCGR, roleExAmount, roleFlowScale, roleEsmacelerTime,
                    roleEsmaMaxScaleTime, roleFastSkillScale);
                // Replaces any earlier entry for this role. Roles that are skipped keep whatever
                // entry they already had, because nothing is removed.
                roleAttributData[roleId] = saveData;
            }
        }
    }
            /// <summary>
            /// Applies the same formula as SetRoleBasicAttr for any role and level, without needing
            /// playerData. The result is returned but not stored. Unlike SetRoleBasicAttr there is
            /// no cap at 35, so level must be a levelNum loaded by SetRoleAttrBasic or the indexer
            /// throws. Only the first row with roleId is used, and null is returned when no row has
            /// it.
            /// </summary>
            public RoleAttributeInfo getRoleAttr(int roleId, int level)
            {
                foreach (FileData mData in AllRoleAttrCompute.GetFileDataDic().Values)
                {

                    if (roleId == mData.GetInt((int)RoleAttrCompute.roleId))
                    {
                        RoleAttrBasic mBasicData = roleAttrBasicData[level];

                        //计算出角色当前属性数据
                        int roleATK = (int)(mBasicData.roleATK * mData.GetFloat((int)RoleAttrCompute.roleATK));
                        int roleHP = (int)(mBasicData.roleHP * mData.GetFloat((int)RoleAttrCompute.roleHP));
                        int roleExGague = mData.GetInt((int)RoleAttrCompute.roleExGague);
                        float roleExCGR = mData.GetFloat((int)RoleAttrCompute.roleExCgr);
                        float roleExAmount = mData.GetFloat((int)RoleAttrCompute.roleExAmount);
                        float roleFlowScale = mData.GetFloat((int)RoleAttrCompute.roleFlowScale);
                        int roleEsmacelerTime = mData.GetInt((int)RoleAttrCompute.roleEsmacelerTime);
                        int roleEsmaMaxScaleTime = mData.GetInt((int)RoleAttrCompute.roleEsmaMaxScaleTime);
                        float roleFastSkillScale = mData.GetFloat((int)RoleAttrCompute.roleFastSkillScale);

                        return new RoleAttributeInfo(roleId, roleATK, roleHP, roleExGague,
                            roleExCGR, roleExAmount, roleFlowScale, roleEsmacelerTime,
                            roleEsmaMaxScaleTime, roleFastSkillScale);
                    }
                }
                return null;
            }
	//配置基础数据
    void SetRoleAttrBasic()
    {
        // Keyed by levelNum rather than stageId, so a later row with the same levelNum replaces an
        // earlier one. This must run before SetRoleBasicAttr or getRoleAttr, which look rows up by
        // level.
        foreach (FileData mData in AllRoleAttrBasic.GetFileDataDic().Values)
        {
               RoleAttrBasic tempMode = new RoleAttrBasic();
               tempMode.stageId = mData.GetInt((int)RoleAttrBasicRow.stageId);
               tempMode.levelNum = mData.GetInt((int)RoleAttrBasicRow.levelNum);
               tempMode.roleATK = mData.GetInt((int)RoleAttrBasicRow.roleATK);
               tempMode.roleHP = mData.GetInt((int)RoleAttrBasicRow.roleHP);
               tempMode.roleLevelUpExp = mData.GetInt((int)RoleAttrBasicRow.levelUp);
               roleAttrBasicData[tempMode.levelNum] = tempMode;
        }
    }
	#endregion


    void SetRoleUIData()
    {
        string uiFile;
        if (style == BodyType.cartoon)
        {
            uiFile = "RolePinchUI2d";
        }
        else
        {
            uiFile = "RolePinchUI";
        }
        Dictionary<int, FileData> dic = FileReader.Instance.GetFileAllDataByName(uiFile).GetFileDataDic();
        // subid starts at 0 and uilist starts empty, and a new list is started each time a row's
        // subID differs from the previous row's. Grouping therefore depends on rows with equal
        // subID arriving next to each other. Example: subIDs 1,1,2 give {1:[a,b], 2:[c]}, while
        // 1,2,1 give {1:[c], 2:[b]}.
        int subid = 0;
        List<RolePinchUI> uilist=new List<RolePinchUI>();

        foreach (FileData mData in dic.Values)
        {
            RolePinchUI tempInfo = new RolePinchUI();  //捏脸数据
            tempInfo.ID = mData.GetInt((int)RolePinchUIColumn.ID);
            tempInfo.subID = mData.GetInt((int)RolePinchUIColumn.SubID);
            tempInfo.type = mData.GetInt((int)RolePinchUIColumn.Type);
            tempInfo.subName = mData.GetString((int)RolePinchUIColumn.subName);
            tempInfo.name = mData.GetString((int)RolePinchUIColumn.Name);
            // The ItemID cell holds several ids separated by ';' and is split into a string array.
            tempInfo.itemID = mData.GetString((int)RolePinchUIColumn.ItemID).Split(";".ToCharArray());

            RoleUIDatall[tempInfo.ID] = tempInfo;

            if (tempInfo.subID != subid)
            {
                subid = tempInfo.subID;
                uilist = new List<RolePinchUI>();
            }

            uilist.Add(tempInfo);
            // The same list object is stored again on every row of a run, so the dictionary entry
            // already holds the items added after it.
            RoleUIData[tempInfo.subID] = uilist;
        }
    }

    void SetClothItemData()
    {
        string uiFile;
        {
            // The cloth table name does not depend on style.
            uiFile = "ClothItem";
        }

        Dictionary<int, FileData> dic = FileReader.Instance.GetFileAllDataByName(uiFile).GetFileDataDic();
        foreach (FileData mData in dic.Values)
        {
            ClothItem tempInfo = new ClothItem();
            tempInfo.ID = mData.GetInt((int)ClothItemColumn.ID);
            tempInfo.name = mData.GetString((int)ClothItemColumn.name);
            tempInfo.itemType = mData.GetString((int)ClothItemColumn.itemType);
            tempInfo.modelID = mData.GetString((int)ClothItemColumn.modelID).Split(";".ToCharArray());
            tempInfo.nameID = mData.GetString((int)ClothItemColumn.nameID);
            tempInfo.DBInfo = mData.GetInt((int)ClothItemColumn.DBInfo);
            tempInfo.sell = mData.GetInt((int)ClothItemColumn.sell);
            tempInfo.locked = mData.GetInt((int)ClothItemColumn.locked);
            tempInfo.updown = mData.GetInt((int)ClothItemColumn.updown);
            tempInfo.layer = mData.GetInt((int)ClothItemColumn.layer);
            tempInfo.diffColor = mData.GetString((int)ClothItemColumn.diffColor);
            
			ClothItemData[tempInfo.ID] = tempInfo;
        }
		// Runs after the table load, so it overrides the table's locked column. The saved
		// "GotCloth" setting, defaulting to "1", is split on commas. Each listed id found in
		// ClothItemData gets locked = 0, and ids not loaded are ignored. Example: "1,4,9" with
		// items 1 and 4 loaded unlocks those two. int.Parse throws FormatException on a
		// non-numeric entry.
		string[] getCloths = PlayerSave.loadSetting ("GotCloth","1").Split(",".ToCharArray());
		for(int i=0; i<getCloths.Length;i++)
		{
			int t = int.Parse(getCloths[i]);
			if (ClothItemData.ContainsKey (t))
				ClothItemData[t].locked = 0;
		}

    }

    void SetColorItemData()
    {
        string uiFile;
        if (style == BodyType.cartoon)
        {
            uiFile = "ColorItem2d";
        }
        else
        {
            uiFile = "ColorItem";
        }

        Dictionary<int, FileData> dic = FileReader.Instance.GetFileAllDataByName(uiFile).GetFileDataDic();
        foreach (FileData mData in dic.Values)
        {
            ColorItem tempInfo = new ColorItem();
            tempInfo.ID = mData.GetInt((int)ColorItemColumn.ID);
            tempInfo.name = mData.GetString((int)ColorItemColumn.name);
            tempInfo.type = mData.GetString((int)ColorItemColumn.type);
            tempInfo.target = mData.GetString((int)ColorItemColumn.target);
            tempInfo.mapType = mData.GetInt((int)ColorItemColumn.mapType);
            tempInfo.mapName = mData.GetString((int)ColorItemColumn.mapName);
            tempInfo.defaultVaule = mData.GetFloat((int)ColorItemColumn.defaultVaule);
            tempInfo.strColor  = mData.GetString((int)ColorItemColumn.strColor);

            ColorItemData[tempInfo.ID] = tempInfo;
        }

    }

    void SetFaceData()
    {
        string uiFile;
        if (style == BodyType.cartoon)
        {
            uiFile = "RoleFace2d";
        }
        else
        {
            uiFile = "RoleFace";
        }
        Dictionary<int, FileData> dic = FileReader.Instance.GetFileAllDataByName(uiFile).GetFileDataDic();
        foreach (FileData mData in dic.Values)
        {
            RoleFace tempInfo = new RoleFace();  //脸贴
            tempInfo.ID = mData.GetInt((int)RoleFaceColumn.ID);
            tempInfo.name = mData.GetString((int)RoleFaceColumn.name);
            tempInfo.type = mData.GetString((int)RoleFaceColumn.type);
            tempInfo.channel = mData.GetString((int)RoleFaceColumn.channel).Split(";".ToCharArray()); ;
            // channel2 is read only for the cartoon style; in the standard style it is left null.
            if (style == BodyType.cartoon)
            {
                tempInfo.channel2 = mData.GetString((int)RoleFaceColumn.channel2).Split(";".ToCharArray()); ;
            }
            else
            {
                tempInfo.channel2 = null;
            }

            FaceData[tempInfo.ID] = tempInfo;
        }

    }

    /// <summary>
    /// Reads two tables with the same column layout: the fixed "RolePinch" table goes into
    /// RolePinchData, and the style-picked table goes into FacePinchData. Every numeric column is
    /// read as an int, with a value and a Max for each position, rotation and scale axis.
    /// </summary>
    void SetRolePinchData()
    {

        //初始化骨骼数据
        {
            Dictionary<int, FileData> dic = FileReader.Instance.GetFileAllDataByName("RolePinch").GetFileDataDic();
            foreach (FileData mData in dic.Values)
            {

                RolePinch tempInfo = new RolePinch();  //捏脸数据
                tempInfo.ID = mData.GetInt((int)RolePinchColumn.ID);
                tempInfo.subID = mData.GetInt((int)RolePinchColumn.SubID);
                tempInfo.name = mData.GetString((int)RolePinchColumn.name);
                tempInfo.defaultVaule = mData.GetInt((int)RolePinchColumn.defaultVaule);
                tempInfo.boneName = mData.GetString((int)RolePinchColumn.boneName);
                tempInfo.px = mData.GetInt((int)RolePinchColumn.px);
                tempInfo.pxMax = mData.GetInt((int)RolePinchColumn.pxMax);
                tempInfo.py = mData.GetInt((int)RolePinchColumn.py);
                tempInfo.pyMax = mData.GetInt((int)RolePinchColumn.pyMax);
                tempInfo.pz = mData.GetInt((int)RolePinchColumn.pz);
                tempInfo.pzMax = mData.GetInt((int)RolePinchColumn.pzMax);

                tempInfo.rx = mData.GetInt((int)RolePinchColumn.rx);
                tempInfo.rxMax = mData.GetInt((int)RolePinchColumn.rxMax);
                tempInfo.ry = mData.GetInt((int)RolePinchColumn.ry);
                tempInfo.ryMax = mData.GetInt((int)RolePinchColumn.ryMax);
                tempInfo.rz = mData.GetInt((int)RolePinchColumn.rz);
                tempInfo.rzMax = mData.GetInt((int)RolePinchColumn.rzMax);

                tempInfo.sx = mData.GetInt((int)RolePinchColumn.sx);
                tempInfo.sxMax = mData.GetInt((int)RolePinchColumn.sxMax);
                tempInfo.sy = mData.GetInt((int)RolePinchColumn.sy);
                tempInfo.syMax = mData.GetInt((int)RolePinchColumn.syMax);
                tempInfo.sz = mData.GetInt((int)RolePinchColumn.sz);
                tempInfo.szMax = mData.GetInt((int)RolePinchColumn.szMax);

                RolePinchData[tempInfo.ID] = tempInfo;
            }


            string uiFile;

            if (style == BodyType.cartoon)
            {
                uiFile = "RolePanch2d";
            }
            else
            {
                uiFile = "RolePanch";
            }

            foreach (FileData mData in FileReader.Instance.GetFileAllDataByName(uiFile).GetFileDataDic().Values)
            {
                RolePinch tempInfo = new RolePinch();
                tempInfo.ID = mData.GetInt((int)RolePinchColumn.ID);
                tempInfo.subID = mData.GetInt((int)RolePinchColumn.SubID);
                tempInfo.name = mData.GetString((int)RolePinchColumn.name);
                tempInfo.defaultVaule = mData.GetInt((int)RolePinchColumn.defaultVaule);
                tempInfo.boneName = mData.GetString((int)RolePinchColumn.boneName);
                tempInfo.px = mData.GetInt((int)RolePinchColumn.px);
                tempInfo.pxMax = mData.GetInt((int)RolePinchColumn.pxMax);
                tempInfo.py = mData.GetInt((int)RolePinchColumn.py);
                tempInfo.pyMax = mData.GetInt((int)RolePinchColumn.pyMax);
                tempInfo.pz = mData.GetInt((int)RolePinchColumn.pz);
                tempInfo.pzMax = mData.GetInt((int)RolePinchColumn.pzMax);

                tempInfo.rx = mData.GetInt((int)RolePinchColumn.rx);
                tempInfo.rxMax = mData.GetInt((int)RolePinchColumn.rxMax);
                tempInfo.ry = mData.GetInt((int)RolePinchColumn.ry);
                tempInfo.ryMax = mData.GetInt((int)RolePinchColumn.ryMax);
                tempInfo.rz = mData.GetInt((int)RolePinchColumn.rz);
                tempInfo.rzMax = mData.GetInt((int)RolePinchColumn.rzMax);

                tempInfo.sx = mData.GetInt((int)RolePinchColumn.sx);
                tempInfo.sxMax = mData.GetInt((int)RolePinchColumn.sxMax);
                tempInfo.sy = mData.GetInt((int)RolePinchColumn.sy);
                tempInfo.syMax = mData.GetInt((int)RolePinchColumn.syMax);
                tempInfo.sz = mData.GetInt((int)RolePinchColumn.sz);
                tempInfo.szMax = mData.GetInt((int)RolePinchColumn.szMax);

                // Keyed by ID. An ID present in both tables ends up in both dictionaries
                // independently, each with its own RolePinch object.
                FacePinchData[tempInfo.ID] = tempInfo;
            }
        }
    }
}

/// <summary>
/// Static helpers that read ServerData's SensitiveWords. Before SetSensitiveWords has run the
/// dictionary is empty, so message returns its input unchanged and isFreeOfWords returns true.
/// </summary>
public class ShieldWord
{
    /// <summary>
    /// 敏感字汇过滤
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string message(string str)
    {
        // Empty input returns string.Empty. Otherwise each listed word found is replaced
        // everywhere by the same number of asterisks. Words are handled in dictionary order, and
        // each replacement works on the result of the one before. Example: "bad news" with the
        // word "bad" becomes "*** news". A null str throws at str.Length.
        string resultStr = string.Empty;
        if (str.Length > 0)
        {
            string temp = string.Empty;
            foreach (var item in Singleton<ServerData>.Instance.SensitiveWords)
            {
                if (str.Contains(Singleton<ServerData>.Instance.SensitiveWords[item.Key].Word))
                {
                    string tempStr = string.Empty;
                    // Builds the mask one '*' per character, so a three-letter word gives "***".
                    for (int i = 0; i < Singleton<ServerData>.Instance.SensitiveWords[item.Key].Word.Length; i++)
                    {
                        tempStr += "*";
                    }
                    temp = str.Replace(Singleton<ServerData>.Instance.SensitiveWords[item.Key].Word, tempStr);
                    str = temp;
                }
            }
            resultStr = str;
        }
        return resultStr;
    }


    /// <summary>
    /// Returns false on the first listed word found in str. Empty input skips the check and returns
    /// true.
    /// </summary>
    public static bool isFreeOfWords(string str)
    {
        bool isFree = false;        
        if (str.Length > 0)
        {
            foreach (var item in Singleton<ServerData>.Instance.SensitiveWords)
            {
                if (str.Contains(Singleton<ServerData>.Instance.SensitiveWords[item.Key].Word))
                {
                    return isFree = false;
                }
            }
        }
        isFree = true;
        return isFree;    
    }
}
