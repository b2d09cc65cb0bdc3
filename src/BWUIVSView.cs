/*
 * Character and map select for local two-player versus. OnNext swaps the role grids for a map list
 * built by makeMapItem. Selecting a map previews its background, and clicking it records the scene
 * and calls NextVS at once. OnFight, for LocalVS only, registers both players as local and loads
 * the recorded scene. RefreshUI clears any old map list, so the screen reopens at role selection.
 */
using UnityEngine;

public class BWUIVSView : BWUISelectView
{


    private PlayerNameType p1Type;
    private PlayerNameType p2Type;

    protected override void Initialize()
    {
        viewType = BWViewType.BWUIVSView;
        base.Initialize();
    }

    protected override void FindUI()
    {
        base.FindUI();
        mapGrid = base.transform.Find("MapList/Grid");
        mapBack = transform.Find("BackCamera").gameObject;
        mapBackground = transform.Find("BackCamera/Panel/Background").GetComponent<UITexture>();

    }

    public override void RefreshUI()
    {
        leftGrid.gameObject.SetActive(true);
        rightGrid.gameObject.SetActive(true);
        qmarkButton.gameObject.SetActive(true);
        mapBack.SetActive(false);
        // Removes a map list left from an earlier visit.
        UITools.DestroyChildren(mapGrid);
        mapItem.Clear();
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
    /// Same layout as the online view: one item per map and a "random" item after the fifth map,
    /// which gives it index 5.
    /// </summary>
    private void makeMapItem()
    {
        string stritem = "UI/UIItem/mapItem";
        UITools.DestroyChildren(mapGrid);
        mapItem.Clear();

        GameObject tempItem;
        int i = 0;
        foreach (MapInfo t in Singleton<ServerData>.Instance.MapData.Values)
        {
            tempItem = UITools.CreateObject(mapGrid, stritem);
            tempItem.GetComponent<UIJoySelect>().info = t.SceneID;
            UIJoySelect.Get(tempItem).onEnter = OnMapClick;
            UIJoySelect.Get(tempItem).onSelect = OnMapSelect;
            mapItem.Add(tempItem.GetComponent<UIJoySelect>());
            tempItem.GetComponent<UISprite>().spriteName = t.SceneID;
            // i == 4 is the fifth map in MapData's enumeration order.
            if (i == 4)
            {
                tempItem = UITools.CreateObject(mapGrid, stritem);
                tempItem.GetComponent<UIJoySelect>().info = "random";
                UIJoySelect.Get(tempItem).onEnter = OnMapClick;
                UIJoySelect.Get(tempItem).onSelect = OnMapSelect;
                mapItem.Add(tempItem.GetComponent<UIJoySelect>());
                tempItem.GetComponent<UISprite>().spriteName = "random";
            }
            i++;
        }

        // Resets the scroll and asks the grid to re-lay out the new items.
        mapGrid.parent.GetComponent<UIScrollView>().ResetPosition();
        mapGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    private void OnMapSelect(int type, string name)
    {
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
        mapBackground.MainTexture = ObjectCache.getTexture("BackGround/" + name + "2");
        mapBack.SetActive(true);
    }

    private void OnMapClick(int type, string name)
    {
        if (name == "random")
        {
            // Random.Range(0, 11) yields 0 to 10, which is used as the key into MapData.
            int id = UnityEngine.Random.Range(0, 11);
            name = Singleton<ServerData>.Instance.MapData[id].SceneID;
        }
        // Stored so OnFight can load this scene.
        ScenesMansger.LoadSceneName = name;
        mapBackground.MainTexture = ObjectCache.getTexture("BackGround/" + name + "2");
        // Unlike the online view, there is no lobby step; the versus screen starts straight away.
        base.NextVS(name);
    }



    public override void OnNext(int type)
    {
        leftGrid.gameObject.SetActive(false);
        rightGrid.gameObject.SetActive(false);
        qmarkButton.gameObject.SetActive(false);
        makeMapItem();
        // Needs at least five maps so that index 5, the random item, exists.
        PlayerSave.steamcontrl[type].setTarget(mapItem[5]);
    }

    public override void OnFight()
    {
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
        switch (ScenesMansger.FightType)
        {
            case FightType.LocalVS:
                ScenesMansger.IsGameOver = false;
                Singleton<ServerData>.Instance.nativeData[1] = new NativeData(Singleton<ServerData>.Instance.playerData.PlayerName, PlayerType.Local, PlayerSave.P1Save);
                // Both slots are local, and player 2 gets the fixed name "PLAYER2".
                Singleton<ServerData>.Instance.nativeData[2] = new NativeData("PLAYER2", PlayerType.Local, PlayerSave.P2Save);
                Singleton<ServerData>.Instance.setCurrentFightMode(0);
                BWUILoadingView.LoadingLevel(ScenesMansger.LoadSceneName);
                // Cleared only after LoadingLevel has read it.
                ScenesMansger.LoadSceneName = string.Empty;
                break;
        }
    }



    public override void Open()
    {
        this.gameObject.SetActive(true);
        base.Open();
    }

    public override void Close()
    {
        // Closing returns the interface state to Main.
        ScenesMansger.NowInterface = NowInterface.Main;
        this.gameObject.SetActive(false);
        base.Close();
    }
}
