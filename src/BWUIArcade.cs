/*
 * Runs arcade mode on top of the shared character-select view. A run is a shuffled list of map
 * keys in ScenesMansger.ArcMaps, played in order by ArcCheckpointID and saved through PlayerSave.
 * After player 1 confirms, Onp2confim picks the opponent and map for the current stage, swaps the
 * character grids for a map list and selects that map, which schedules NextVS. OnFight then loads
 * the chosen scene as an arcade fight, and Close records Main as the current interface so the menu
 * shell does not reopen this view.
 */
using UnityEngine;
using System.Collections.Generic;

public class BWUIArcade : BWUISelectView
{
    public BWUIArcade() { }
    protected override void Initialize()
    {
        viewType = BWViewType.BWUIArcade;
        base.Initialize();
    }

    protected override void FindUI()
    {
        base.FindUI();
        mapGrid = this.transform.Find("MapList/Grid");
        mapBack = transform.Find("BackCamera").gameObject;
        mapBackground = transform.Find("BackCamera/Panel/Background").GetComponent<UITexture>();
    }

    /// <summary>
    /// Each opening restores the character-select state: grids shown, map preview hidden and map
    /// list emptied. A new run is shuffled only when none exists, so a run in progress carries over
    /// between openings.
    /// </summary>
    public override void RefreshUI()
    {
        leftGrid.gameObject.SetActive(true);
        rightGrid.gameObject.SetActive(true);
        qmarkButton.gameObject.SetActive(true);
        mapBack.SetActive(false);
        UITools.DestroyChildren(mapGrid);
        mapItem.Clear();
        if (ScenesMansger.ArcMaps.Count == 0)
        {
            RandomMaps();
        }
        base.RefreshUI();
    }

    protected override void RegisterEvent()
    {
        base.RegisterEvent();
    }

    protected override void CancelEvent()
    {
        base.CancelEvent();
    }
    /// <summary>
    /// Rebuilds the map list from every entry in MapData, in dictionary order.
    /// </summary>
    void makeMapItem()
    {
        string s = "UI/UIItem/mapItem";
        UITools.DestroyChildren(mapGrid);
        mapItem.Clear();
        GameObject mapob;
        int i = 0;
        foreach (var item in Singleton<ServerData>.Instance.MapData.Values)
        {
            mapob = UITools.CreateObject(mapGrid, s);
            mapob.GetComponent<UIJoySelect>().info = item.SceneID;
            UIJoySelect.Get(mapob).onEnter = OnMapClick;
            UIJoySelect.Get(mapob).onSelect = OnMapSelect;
            mapItem.Add(mapob.GetComponent<UIJoySelect>());
            mapob.GetComponent<UISprite>().spriteName = item.SceneID;
            // A "random" tile is inserted after the fifth map. With eleven maps the list holds
            // twelve tiles, and the random tile is the sixth.
            if (i == 4)
            {
                mapob = UITools.CreateObject(mapGrid, s);
                mapob.GetComponent<UIJoySelect>().info = "random";
                UIJoySelect.Get(mapob).onEnter = OnMapClick;
                UIJoySelect.Get(mapob).onSelect = OnMapSelect;
                mapItem.Add(mapob.GetComponent<UIJoySelect>());
                mapob.GetComponent<UISprite>().spriteName = "random";
            }
            i++;
        }
        // Resets the scroll view and asks the grid to lay out its new children.
        mapGrid.parent.GetComponent<UIScrollView>().ResetPosition();
        mapGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    void OnMapSelect(int type, string name)
    {
        mapBackground.MainTexture = ObjectCache.getTexture("BackGround/" + name + "2");
        mapBack.SetActive(true);
    }

    void OnMapClick(int type, string name)
    {
        // The random tile is replaced by a real map drawn from keys 0 to 10, because the int
        // overload of Random.Range excludes its upper bound. This happens before anything uses the
        // name.
        if (name == "random")
        {
            int numr = Random.Range(0, 11);
            name = Singleton<ServerData>.Instance.MapData[numr].SceneID;
        }
        ScenesMansger.LoadSceneName = name;
        mapBackground.MainTexture = ObjectCache.getTexture("BackGround/" + name + "2");
        // LoadSceneName holds the chosen map until OnFight loads it and clears it.
        DelayVoid.Get().SetDelay(NextVS, 2, name);
    }

    protected override void Onp1confirmClick(int type, string name)
    {
        // ok1p keeps repeated confirm presses from scheduling the second stage more than once.
        if (!ok1p)
        {
            ok1p = true;
            DelayVoid.Get().SetDelay(Onp2confim, 2, 1);
        }
    }

    //第二阶段选角
    void Onp2confim(int type)
    {
        MapInfo map;
        // ArcCheckpointID indexes the current stage. Once it runs past the end of ArcMaps, the run
        // is reshuffled and restarts at stage 0.
        if (ScenesMansger.ArcCheckpointID < ScenesMansger.ArcMaps.Count)
        {
            map = Singleton<ServerData>.Instance.MapData[ScenesMansger.ArcMaps[ScenesMansger.ArcCheckpointID]];
        }
        else
        {
            RandomMaps();
            ScenesMansger.ArcCheckpointID = 0;
            PlayerSave.saveSetting("ArcadeStage", ScenesMansger.ArcCheckpointID);
            map = Singleton<ServerData>.Instance.MapData[ScenesMansger.ArcMaps[ScenesMansger.ArcCheckpointID]];
        }

        // The stage map's CsID is passed to selectChange and confirm with index 1, before
        // nativeData is rebuilt from the saves.
        selectChange(1, map.CsID);
        confirm(1, map.CsID);

        // Both fighters are rebuilt from the P1Save and P2Save data, and slot 2 is the AI.
        Singleton<ServerData>.Instance.nativeData[2] = new NativeData("AI", PlayerType.AI, PlayerSave.P2Save);
        Singleton<ServerData>.Instance.nativeData[1] = new NativeData(Singleton<ServerData>.Instance.playerData.PlayerName, PlayerType.Local, PlayerSave.P1Save);
        // When both saves share a name and a cloth ID, the player-2 button handler runs again with
        // that role name.
        if (PlayerSave.P1Save.name == PlayerSave.P2Save.name && PlayerSave.P1tempClothID == PlayerSave.P2tempClothID)
        {
            Onp2ButtonClick(1, Singleton<ServerData>.Instance.nativeData[2].RoleName);
        }
        leftGrid.gameObject.SetActive(false);
        rightGrid.gameObject.SetActive(false);
        qmarkButton.gameObject.SetActive(false);
        makeMapItem();
        // Points controller 1's target at the tile that matches this stage's map.
        for (int i = 0; i < mapItem.Count; i++)
        {
            if (mapItem[i].info == map.SceneID)
            {
                PlayerSave.steamcontrl[1].setTarget(mapItem[i]);
                break;
            }
        }
        // Selecting the map here starts the delayed NextVS step without any input from the player.
        OnMapClick(1, map.SceneID);
    }
    /// <summary>
    /// 开始战斗
    /// </summary>
    public override void OnFight()
    {
        ScenesMansger.FightType = FightType.ArcadeFight;
        ScenesMansger.IsGameOver = false;
        AIManager.AiType = AIType.FightAI;
        // Arcade uses fight mode 0, while the guide match in BWUI uses 12.
        Singleton<ServerData>.Instance.setCurrentFightMode(0);       
        BWUILoadingView.LoadingLevel(ScenesMansger.LoadSceneName);
        ScenesMansger.LoadSceneName = string.Empty;
    }
    /// <summary>
    /// 随机出几个地图
    /// </summary>
    void RandomMaps()
    {
        // Keys 1 to 9 of MapData are shuffled into ArcMaps, and key 10 is always added as the last
        // stage. No other key ever enters a run.
        ScenesMansger.ArcMaps.Clear();
        List<int> num = new List<int>();
        foreach (var item in Singleton<ServerData>.Instance.MapData.Keys)
        {
            if (item > 0 && item < 10)
            {
                num.Add(item);
            }
        }
        int max = num.Count;
        while (ScenesMansger.ArcMaps.Count < max)
        {
            // Each drawn key is removed from num, so every pass adds one new key and the loop ends
            // after max draws.
            int n = Random.Range(0, num.Count);
            if (!ScenesMansger.ArcMaps.Contains(num[n]))
            {
                ScenesMansger.ArcMaps.Add(num[n]);
                num.Remove(num[n]);
            }
        }
        ScenesMansger.ArcMaps.Add(10);
        ScenesMansger.ArcCheckpointID = 0;
        PlayerSave.saveSetting("ArcadeStage", ScenesMansger.ArcCheckpointID);
        // Saves the order as a comma-terminated list, for example "3,7,1,9,2,5,8,4,6,10,".
        string s = string.Empty;
        for (int i = 0; i < ScenesMansger.ArcMaps.Count; i++)
        {
            s += ScenesMansger.ArcMaps[i].ToString() + ",";
        }
        PlayerSave.saveSetting("ArcadeMaps", s);
    }

    public override void Open()
    {
        gameObject.SetActive(true);   
        base.Open();
    }

    public override void Close()
    {
        ScenesMansger.NowInterface = NowInterface.Main;
        gameObject.SetActive(false);
        base.Close();
    }
}
