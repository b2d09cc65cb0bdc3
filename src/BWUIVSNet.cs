/*
 * Character and map select for online versus matches. Open spawns a NetManager prefab, which Close
 * and OnApplicationQuit destroy; Close also asks LobbyUIManager to check leaving the lobby. Player
 * 1's confirm leads to OnNext, which swaps the role grids for a map list. Clicking a map records
 * it as the scene to load, shows the lobby and removes the list. showRole spawns both fighters'
 * avatars, fills their labels and tweens, and calls NextVS after 3 s; OnFight loads the chosen
 * scene only for NetAgainst fights.
 */
using UnityEngine;


public class BWUIVSNet : BWUISelectView
{
    /// <summary>
    /// Set in Initialize, so it refers to the most recently initialized view.
    /// </summary>
    public static BWUIVSNet instance;
    protected GameObject LobbyManager;
    protected GameObject tipsObject;
    protected GameObject refleshbtn;
    /// <summary>
    /// The network manager this view spawned in Open and removes on Close or quit.
    /// </summary>
    private GameObject netManager;

    protected override void Initialize()
    {
        viewType = BWViewType.BWUIVSNet;
        instance = this;
        base.Initialize();
    }

    protected override void FindUI()
    {
        base.FindUI();
        mapGrid = base.transform.Find("MapList/Grid");
        mapBack = transform.Find("BackCamera").gameObject;
        mapBackground = transform.Find("BackCamera/Panel/Background").GetComponent<UITexture>();
        LobbyManager = transform.Find("LobbyManager").gameObject;
        tipsObject = transform.Find("TipsContainer").gameObject;
        refleshbtn = transform.Find("LobbyManager/LobbyList/ButtonReflesh").gameObject;
    }

    public override void RefreshUI()
    {
        leftGrid.gameObject.SetActive(true);
        rightGrid.gameObject.SetActive(true);
        qmarkButton.gameObject.SetActive(true);
        mapBack.SetActive(false);
        LobbyManager.SetActive(false);
        tipsObject.SetActive(true);
        base.RefreshUI();
        // Points steamcontrl[1] at the question-mark button after the base refresh.
        PlayerSave.steamcontrl[1].setTarget(qmarkButton);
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
    /// Rebuilds the map list from MapData: one item per map, plus a "random" item right after the
    /// fifth map. The first five maps take indexes 0 to 4, so the random item lands at index 5,
    /// which OnNext targets.
    /// </summary>
    private void makeMapItem()
    {
        string stritem = "UI/UIItem/mapItem";
        UITools.DestroyChildren(mapGrid);
        mapItem.Clear();
		GameObject tempItem;
		// Counts maps so the random item is inserted after the map with i == 4.
		int i=0;
        foreach (MapInfo t in Singleton<ServerData>.Instance.MapData.Values)
        {
			tempItem = UITools.CreateObject(mapGrid, stritem);
            tempItem.GetComponent<UIJoySelect>().info = t.SceneID;
            // onEnter confirms a map, while onSelect only previews its background.
            UIJoySelect.Get(tempItem).onEnter = OnMapClick;
            UIJoySelect.Get(tempItem).onSelect = OnMapSelect;
            mapItem.Add(tempItem.GetComponent<UIJoySelect>());
            tempItem.GetComponent<UISprite>().spriteName = t.SceneID;
			if(i==4){
				tempItem = UITools.CreateObject(mapGrid, stritem);
				tempItem.GetComponent<UIJoySelect>().info = "random";
				UIJoySelect.Get(tempItem).onEnter = OnMapClick;
				UIJoySelect.Get(tempItem).onSelect = OnMapSelect;
				mapItem.Add (tempItem.GetComponent<UIJoySelect> ());
				tempItem.GetComponent<UISprite>().spriteName = "random";
			}
			i++;
        }
        mapGrid.parent.GetComponent<UIScrollView>().ResetPosition();
        // Resets the scroll and re-lays out the grid after the items change.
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

        if (name == "random") {
            // Integer Random.Range excludes its upper bound, so id is 0 to 10.
            int id = UnityEngine.Random.Range(0, 11);
            name = Singleton<ServerData>.Instance.MapData[id].SceneID;
        }
        showMaps(name);
        LobbyManager.SetActive(true);
        // The map list is removed so the lobby takes its place, and mapItem is cleared to match.
        UITools.DestroyChildren(mapGrid);
        mapItem.Clear();
        // Moves UI focus to the lobby's refresh button.
        UICamera.selectedObject = refleshbtn;
    }

    public void showMaps(string mapname) {
        ScenesMansger.LoadSceneName = mapname;
        mapBackground.MainTexture = ObjectCache.getTexture("BackGround/" + mapname + "2");
    }

    protected override void Onp1confirmClick(int type, string name)
    {
        if (!ok1p)
        {
            ok1p = true;
            OnNext(type);
        }
    }

    public override void OnNext(int type)
    {
        leftGrid.gameObject.SetActive(false);
        rightGrid.gameObject.SetActive(false);
        qmarkButton.gameObject.SetActive(false);
        makeMapItem();
        // mapItem[5] is the random item, so this needs at least five maps in MapData.
        PlayerSave.steamcontrl[type].setTarget(mapItem[5]);
    }

    public void showRole()
    {
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ChooseRole);
        // Old avatars are removed first, so calling showRole again replaces them rather than
        // adding more.
        if (player1!=null&&player1.target != null)
        {
            AvatarSystem.Instance.DeletEntity(player1);
        }
        // The now-role is this player's own fighter: the host's is player 1, the guest's player 2.
        Singleton<ServerData>.Instance.playerData.PlayerRoles.SetNowRole(
            (SteamMultiplayer.Lobby.NetworkLobbyManager.instance.isHost ? PlayerSave.P1Save : PlayerSave.P2Save).fightType);
        player1 = AvatarSystem.Instance.ShowPlayer(PlayerSave.P1Save, AvatarType.Select);

        // Copies the anchor's position and rotation, then parents the avatar to it.
        player1.target.position = Trans1.position;
        player1.target.rotation = Trans1.rotation;
        player1.target.parent = Trans1;
        setRoleAnimation(player1, false);


        if (player2 != null && player2.target != null)
        {
            AvatarSystem.Instance.DeletEntity(player2);
        }


        player2 = AvatarSystem.Instance.ShowPlayer(PlayerSave.P2Save, AvatarType.Select);
        player2.target.position = Trans2.position;
        player2.target.rotation = Trans2.rotation;
        player2.target.parent = Trans2;
        setRoleAnimation(player2, true);

        AudioControl.Instance.PlayUIAudio((int)AudioUIState.Checkpoint);
        // Cloth IDs are shown one-based: a P1tempClothID of 0 displays as 1.
        p1label1.text = Localization.Get("msg412") + ( PlayerSave.P1tempClothID + 1);
        p1label2.text = PlayerSave.OldNameToNew(PlayerSave.P1Save.fightType);
        p1label3.text = PlayerSave.P1Save.name.ToUpper();
        p1label4.text = "PLAYER1";
        p1tween.enabled = true;
        p1tween.ResetToBeginning();
        p1tween2.ResetToBeginning();
        p1tween3.ResetToBeginning();
        p1tween.PlayForward();
        p1tween2.PlayForward();
        p1tween3.PlayForward();
        p2label1.text = Localization.Get("msg412") + (PlayerSave.P2tempClothID + 1);
        p2label2.text = PlayerSave.OldNameToNew(PlayerSave.P2Save.fightType);
        p2label3.text = PlayerSave.P2Save.name.ToUpper();
        p2label4.text = "PLAYER2";
        p2tween.enabled = true;
        p2tween.ResetToBeginning();
        p2tween2.ResetToBeginning();
        p2tween3.ResetToBeginning();
        p2tween.PlayForward();
        p2tween2.PlayForward();
        p2tween3.PlayForward();
		p2arrow.SetActive(true);
        // Passes the scene chosen in OnMapClick after 3 s.
        DelayVoid.Get().SetDelay(NextVS, 3, ScenesMansger.LoadSceneName);
    }

    public override void OnFight()
    {
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
        // Fight types other than NetAgainst do nothing here.
        switch (ScenesMansger.FightType)
        {
            case FightType.NetAgainst:
                ScenesMansger.IsGameOver = false;
                Singleton<ServerData>.Instance.setCurrentFightMode(0);
                BWUILoadingView.LoadingLevel(ScenesMansger.LoadSceneName);
                // Cleared after loading starts, so a later visit begins with no scene chosen.
                ScenesMansger.LoadSceneName = string.Empty;
                break;
        }
    }

    public override void Open()
    {
        netManager = (GameObject)GameObject.Instantiate(ObjectCache.getPrefab("Prefabs/Network/NetManager"));
        this.gameObject.SetActive(true);
        base.Open();
    }

    public override void Close()
    {
        // A destroyed Unity object also tests false here.
        if (LobbyUIManager.instance)
        {
            LobbyUIManager.instance.CheckLeave();

        }
        if (netManager)
        {
            GameObject.Destroy(netManager);
        }
        ScenesMansger.NowInterface = NowInterface.Main;
        this.gameObject.SetActive(false);
        base.Close();
    }

    void OnApplicationQuit()
    {
        
        // Also destroys the manager on quit, in case Close never runs.
        if (netManager)
        {
            GameObject.Destroy(netManager);
        }
    }

    /// <summary>
    /// true shows the matching label and hides the tips; false does the reverse.
    /// </summary>
    public void changeTips(bool match) {
        matchingLabel.gameObject.SetActive(match);
        tipsObject.SetActive(!match);
    }

}
