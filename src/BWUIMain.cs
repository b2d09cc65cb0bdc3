/*
 * Main menu hub that routes the player into each game mode or sub-screen. Hovering or selecting a
 * top button changes the info text and the background texture. Clicks either open another view
 * through BWUIManager or leave the scene through BWUILoadingView.LoadingLevel. The VS, Train and
 * difficulty ("Hard") sub-panels are tweened objects, and each menu action shows at most one of
 * them while rewinding the others. Story and Arcade set ScenesMansger.FightType first; the
 * difficulty buttons then save the difficulty, and next() opens the story or arcade view according
 * to that FightType, so the mode click must come first. In cartoon style, Open spawns a showcase
 * avatar through a coroutine and keeps it in a static field across opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// UI主界面
/// </summary>
public class BWUIMain : BWUIBase
{
    protected UILabel cmdInfo;
    protected UIButton danceButton;            //模块按钮
    protected UIButton mallButton;
    protected UIButton pinchButton;
    protected UIButton storyButton;
    protected UIButton arcButton;
    protected UIButton vsButton;
    protected UIButton trainingButton;
    protected UIButton playerInfoButton;
    protected UIButton roleChooseButon;
    protected UIButton systemButton;
    protected UIButton exitButton;
    protected UIButton localVSButton;
    protected UIButton netVSButton;
    protected UIButton fightClubButton;
    protected UIButton btntraining;
    protected UIButton btnfreetrain;
    protected UIButton btnH1;
    protected UIButton btnH2;
    protected UIButton btnH3;
    protected UIButton btnH4;
    protected UIButton backButton;
    protected UITexture background;
    protected GameObject showRoleEffect;
    /// <summary>
    /// Static, so the spawned avatar reference outlives this instance; Open checks it to avoid
    /// respawning.
    /// </summary>
    static PlayerAvatar player1;
    /// <summary>
    /// The VS, Train and Hard sub-panels; each is deactivated and rewound whenever another menu
    /// action takes over.
    /// </summary>
    private TweenPosition tpvsbtn, tptrain, tphard;
    private int roleID;
    /// <summary>
    /// Name of the avatar last spawned; Open compares it with the saved "Showgirl" setting to
    /// decide whether to respawn.
    /// </summary>
    private string showgirlname;
    static Dictionary<string, int> nh;
    protected override void Initialize()
    {
        viewType = BWViewType.BWUIMain;
        base.Initialize();
    }

    protected override void FindUI()
    {
        base.FindUI();
        // FightType is reset to None here as well as in every Open, so no mode carries over into
        // the menu.
        ScenesMansger.FightType = FightType.None;

        danceButton = transform.Find("Down/DanceButton").GetComponent<UIButton>();
        mallButton = transform.Find("Down/MallButton").GetComponent<UIButton>();
        pinchButton = transform.Find("Down/pinchButton").GetComponent<UIButton>();
        storyButton = transform.Find("Down/storyButton").GetComponent<UIButton>();
        arcButton = transform.Find("Down/ArcButton").GetComponent<UIButton>();
        vsButton = transform.Find("Down/vsButton").GetComponent<UIButton>();
        trainingButton = transform.Find("Down/trainingButton").GetComponent<UIButton>();
        playerInfoButton = transform.Find("Down/playerInfoButton").GetComponent<UIButton>();
        roleChooseButon = transform.Find("Down/ChooseButton").GetComponent<UIButton>();
        systemButton = transform.Find("Down/SystemButton").GetComponent<UIButton>();
        exitButton = transform.Find("Down/ExitButton").GetComponent<UIButton>();
        tpvsbtn = transform.Find("Down/VS").GetComponent<TweenPosition>();
        localVSButton = transform.Find("Down/VS/LocalvsButton").GetComponent<UIButton>();
        netVSButton = transform.Find("Down/VS/NetvsButton").GetComponent<UIButton>();
        fightClubButton = transform.Find("Down/VS/FightClubButton").GetComponent<UIButton>();
        tptrain = transform.Find("Down/Train").GetComponent<TweenPosition>();
        btntraining = transform.Find("Down/Train/TeachingButton").GetComponent<UIButton>();
        btnfreetrain = transform.Find("Down/Train/FreeTrainButton").GetComponent<UIButton>();
        cmdInfo = transform.Find("Info/cmdInfo").GetComponent<UILabel>();
        tphard = transform.Find("Down/Hard").GetComponent<TweenPosition>();
        btnH1 = transform.Find("Down/Hard/H1Button").GetComponent<UIButton>();
        btnH2 = transform.Find("Down/Hard/H2Button").GetComponent<UIButton>();
        btnH3 = transform.Find("Down/Hard/H3Button").GetComponent<UIButton>();
        btnH4 = transform.Find("Down/Hard/H4Button").GetComponent<UIButton>();
        // Searched scene-wide rather than under this view, and GameObject.Find only finds active
        // objects, so this effect must be active when FindUI runs.
        showRoleEffect = GameObject.Find("showRoleTrans/mainFX").gameObject;
        background = transform.Find("back/Panel/Texture").GetComponent<UITexture>();
    }

    public override void RefreshUI()
    {
        // Puts the controller into menu mode before the base refresh and the panel resets.
        SteamControllerTest.Ins.setJoymode(CrlSets.menu);
        base.RefreshUI();
        // Rewinding the tweens means the next time a panel is shown, its slide starts from the
        // beginning. All three panels are then hidden.
        tpvsbtn.ResetToBeginning();
        tptrain.ResetToBeginning();
        tphard.ResetToBeginning();
        tpvsbtn.gameObject.SetActive(false);
        tptrain.gameObject.SetActive(false);
        tphard.gameObject.SetActive(false);
    }
    void OnEnable()
    {
        // Every time the view is enabled, controller focus starts on the arcade button.
        UICamera.selectedObject = arcButton.gameObject;
    }
    protected override void RegisterEvent()
    {
        base.RegisterEvent();

        danceButton.onClick.Add(new EventDelegate(OnClubButtonClick));
        mallButton.onClick.Add(new EventDelegate(OnMallButtonClick));
        pinchButton.onClick.Add(new EventDelegate(OnPinchNuttonClick));
        storyButton.onClick.Add(new EventDelegate(OnStoryButtonClick));
        arcButton.onClick.Add(new EventDelegate(OnARCButtonClick));
        vsButton.onClick.Add(new EventDelegate(OnVSButtonClick));
        trainingButton.onClick.Add(new EventDelegate(OnTrainButtonClick));
        playerInfoButton.onClick.Add(new EventDelegate(OnPinfoButtonClick));
        roleChooseButon.onClick.Add(new EventDelegate(OnChooseButtonClick));
        systemButton.onClick.Add(new EventDelegate(OnSystemButtonClick));
        exitButton.onClick.Add(new EventDelegate(OnExitButtonClick));
        // Both onSelect and onHover go to OnButtonHover, so gamepad selection and mouse hover
        // update the info text the same way. These are assigned with =, so they replace earlier
        // handlers instead of adding to them.
        UIEventListener.Get(danceButton.gameObject).onSelect = OnButtonHover;
        UIEventListener.Get(danceButton.gameObject).onHover = OnButtonHover;
        UIEventListener.Get(mallButton.gameObject).onSelect = OnButtonHover;
        UIEventListener.Get(mallButton.gameObject).onHover = OnButtonHover;
        UIEventListener.Get(pinchButton.gameObject).onSelect = OnButtonHover;
        UIEventListener.Get(pinchButton.gameObject).onHover = OnButtonHover;
        UIEventListener.Get(storyButton.gameObject).onSelect = OnButtonHover;
        UIEventListener.Get(storyButton.gameObject).onHover = OnButtonHover;
        UIEventListener.Get(arcButton.gameObject).onSelect = OnButtonHover;
        UIEventListener.Get(arcButton.gameObject).onHover = OnButtonHover;
        UIEventListener.Get(vsButton.gameObject).onSelect = OnButtonHover;
        UIEventListener.Get(vsButton.gameObject).onHover = OnButtonHover;
        UIEventListener.Get(trainingButton.gameObject).onSelect = OnButtonHover;
        UIEventListener.Get(trainingButton.gameObject).onHover = OnButtonHover;
        UIEventListener.Get(playerInfoButton.gameObject).onSelect = OnButtonHover;
        UIEventListener.Get(playerInfoButton.gameObject).onHover = OnButtonHover;
        UIEventListener.Get(roleChooseButon.gameObject).onSelect = OnButtonHover;
        UIEventListener.Get(roleChooseButon.gameObject).onHover = OnButtonHover;
        UIEventListener.Get(systemButton.gameObject).onSelect = OnButtonHover;
        UIEventListener.Get(systemButton.gameObject).onHover = OnButtonHover;
        UIEventListener.Get(exitButton.gameObject).onSelect = OnButtonHover;
        UIEventListener.Get(exitButton.gameObject).onHover = OnButtonHover;
        // Sub-panel buttons get click handlers only, so hovering them leaves the info text
        // unchanged.
        localVSButton.onClick.Add(new EventDelegate(OnlocalButtonClick));
        netVSButton.onClick.Add(new EventDelegate(OnNETButtonClick));
        fightClubButton.onClick.Add(new EventDelegate(OnFightClubButtonClick));
        btntraining.onClick.Add(new EventDelegate(OnTeachingButtonClick));
        btnfreetrain.onClick.Add(new EventDelegate(OnFreeTrainButtonClick));
        btnH1.onClick.Add(new EventDelegate(OnH1Click));
        btnH2.onClick.Add(new EventDelegate(OnH2Click));
        btnH3.onClick.Add(new EventDelegate(OnH3Click));
        btnH4.onClick.Add(new EventDelegate(OnH4Click));
    }

    protected override void CancelEvent()
    {
        base.CancelEvent();
        // Only the click lists are cleared; the hover and select delegates set in RegisterEvent
        // stay on the objects.
        danceButton.onClick.Clear();
        mallButton.onClick.Clear();
        pinchButton.onClick.Clear();
        storyButton.onClick.Clear();
        arcButton.onClick.Clear();
        vsButton.onClick.Clear();
        trainingButton.onClick.Clear();
        playerInfoButton.onClick.Clear();
        systemButton.onClick.Clear();
        exitButton.onClick.Clear();
        localVSButton.onClick.Clear();
        netVSButton.onClick.Clear();
        fightClubButton.onClick.Clear();
        btntraining.onClick.Clear();
        btnfreetrain.onClick.Clear();
        btnH1.onClick.Clear();
        btnH2.onClick.Clear();
        btnH3.onClick.Clear();
        btnH4.onClick.Clear();
    }

    private void OnClubButtonClick()
    {
        // Gated by the saved "ShowClub" flag. A value of 0, which is also the default when nothing
        // is saved, only shows the tip text.
        if (PlayerSave.loadInt("ShowClub", 0) == 0)
        {
            LoadingOrError.DynamicTopTipUI(Localization.Get("msg503"));
        }
        else
        {
            AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
            // The listeners are dropped just before this scene is left for "DanceStage", which
            // goes through the Loading scene.
            EventManager.ClearAllListener();
            ScenesMansger.FightType = FightType.DanceMachine;
            BWUILoadingView.LoadingLevel("DanceStage");
        }

    }
    private void OnFightClubButtonClick()
    {

        // Only shows a message; no mode is started.
        LoadingOrError.DynamicTopTipUI(Localization.Get("msg219"));
    }
    private void OnH1Click()
    {
        // The H1 to H4 buttons set difficulty 1 to 4 in turn, and then next() routes according to
        // the mode chosen earlier.
        PlayerSave.difficult = 1;
        next();
    }
    private void OnH2Click()
    {
        PlayerSave.difficult = 2;
        next();
    }

    private void OnH3Click()
    {
        PlayerSave.difficult = 3;
        next();
    }
    private void OnH4Click()
    {
        PlayerSave.difficult = 4;
        next();
    }
    /// <summary>
    /// Saves the difficulty under the current mode's own key, which ContinueStory or ContinueArcade
    /// later reads back. For any FightType other than HeroStory or ArcadeFight, such as None, no
    /// view opens and only the click sound plays.
    /// </summary>
    private void next()
    {
        if (ScenesMansger.FightType == FightType.HeroStory)
        {
            PlayerSave.saveSetting("StoryDifficult", PlayerSave.difficult);
            SingletonBase<BWUIManager>.Instants.GetViewInstants<BWUIStory>(BWViewType.BWUIStory).Open();
        }
        else if (ScenesMansger.FightType == FightType.ArcadeFight)
        {
            PlayerSave.saveSetting("ArcadeDifficult", PlayerSave.difficult);
            SingletonBase<BWUIManager>.Instants.GetViewInstants<BWUIArcade>(BWViewType.BWUIArcade).Open();
        }
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
    }

    private void OnStoryButtonClick()
    {
        // Sets up a fresh story run at checkpoint 0. If a StoryStage was saved, a choice box
        // offers to continue, and accepting runs ContinueStory, which overwrites the checkpoint
        // and difficulty.
        ScenesMansger.FightType = FightType.HeroStory;
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
        ScenesMansger.CheckpointID = 0;
        if (PlayerSave.loadInt("StoryStage", 0) != 0)
            LoadingOrError.ShowChoiceBoxTip(Localization.Get("msg504"),
                               () => { ContinueStory(); },
                               Localization.Get("msg505"), Localization.Get("msg506"));
        tpvsbtn.gameObject.SetActive(false);
        tptrain.gameObject.SetActive(false);
        // The difficulty panel is shown whether or not the choice box is open, so a new run can
        // still be started by picking a difficulty.
        tphard.gameObject.SetActive(true);
        tpvsbtn.ResetToBeginning();
        tptrain.ResetToBeginning();

    }
    private void ContinueStory()
    {
        // Falls back to difficulty 1 if no StoryDifficult value was saved.
        PlayerSave.difficult = PlayerSave.loadInt("StoryDifficult", 1);
        ScenesMansger.CheckpointID = PlayerSave.loadInt("StoryStage", 0);
        SingletonBase<BWUIManager>.Instants.GetViewInstants<BWUIStory>(BWViewType.BWUIStory).Open();
    }

    private void OnARCButtonClick()
    {
        // Same flow as the story button, using the arcade checkpoint and the ArcadeStage key.
        ScenesMansger.FightType = FightType.ArcadeFight;
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
        ScenesMansger.ArcCheckpointID = 0;
        if (PlayerSave.loadInt("ArcadeStage", 0) != 0)
            LoadingOrError.ShowChoiceBoxTip(Localization.Get("msg504"),
                               () => { ContinueArcade(); },
                               Localization.Get("msg505"), Localization.Get("msg506"));
       
        tpvsbtn.gameObject.SetActive(false);
        tptrain.gameObject.SetActive(false);
        tphard.gameObject.SetActive(true);
        tpvsbtn.ResetToBeginning();
        tptrain.ResetToBeginning();
    }

    private void ContinueArcade()
    {
        PlayerSave.difficult = PlayerSave.loadInt("ArcadeDifficult", 1);
        ScenesMansger.ArcCheckpointID = PlayerSave.loadInt("ArcadeStage", 0);
        // The map list is rebuilt from the comma-separated "ArcadeMaps" setting, and empty entries
        // are skipped. For example, "3,,5," gives [3, 5] and an empty setting gives an empty list.
        // int.Parse throws on any entry that is not a number.
        ScenesMansger.ArcMaps.Clear();
        string str= PlayerSave.loadSetting("ArcadeMaps",string.Empty);
        string[] strs = str.Split(",".ToCharArray());
        for (int i = 0; i < strs.Length; i++)
        {
            if (strs[i] != string.Empty)
            {
                ScenesMansger.ArcMaps.Add(int.Parse(strs[i]));
            }
        }
        SingletonBase<BWUIManager>.Instants.GetViewInstants<BWUIArcade>(BWViewType.BWUIArcade).Open();
    }

    private void OnVSButtonClick()
    {
        // Shows only the VS panel. The two hidden panels are rewound, so their slide replays the
        // next time they open.
        tpvsbtn.gameObject.SetActive(true);
        tptrain.gameObject.SetActive(false);
        tphard.gameObject.SetActive(false);
        tptrain.ResetToBeginning();
        tphard.ResetToBeginning();

    }
    private void OnTrainButtonClick()
    {
        tpvsbtn.gameObject.SetActive(false);
        tptrain.gameObject.SetActive(true);
        tphard.gameObject.SetActive(false);
        tpvsbtn.ResetToBeginning();
        tphard.ResetToBeginning();

    }
    private void OnlocalButtonClick()
    {
        // The mode is set before the VS view opens, so that view sees LocalVS.
        ScenesMansger.FightType = FightType.LocalVS;

        SingletonBase<BWUIManager>.Instants.GetViewInstants<BWUIVSView>(BWViewType.BWUIVSView).Open();
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
    }
    private void OnNETButtonClick()
    {
        ScenesMansger.FightType = FightType.NetAgainst;
        SingletonBase<BWUIManager>.Instants.GetViewInstants<BWUIVSNet>(BWViewType.BWUIVSNet).Open();
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
    }

    private void OnPinchNuttonClick()
    {
        SingletonBase<BWUIManager>.Instants.GetViewInstants<BWUIPinchView>(BWViewType.BWUIPinchView).Open();
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);

        tpvsbtn.ResetToBeginning();
        tptrain.ResetToBeginning();
        tphard.ResetToBeginning();
        tpvsbtn.gameObject.SetActive(false);
        tptrain.gameObject.SetActive(false);
        tphard.gameObject.SetActive(false);
    }



    protected virtual void OnTeachingButtonClick()
    {
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
        ScenesMansger.FightType = FightType.Guide;
        ScenesMansger.IsFightGuide = true;
        // The tutorial fixes both fighters. P1 uses the "Yulia" save and is stored as the local
        // player in nativeData slot 1; P2 uses the "Claudia" save and is stored as an AI in slot
        // 2.
        PlayerSave.P1Save = PlayerSave.AllFileSaved["Yulia"];
        Singleton<ServerData>.Instance.playerData.PlayerRoles.SetNowRole("Yulya");
        PlayerSave.P2Save = PlayerSave.AllFileSaved["Claudia"];

        NativeData dn = new NativeData(Singleton<ServerData>.Instance.playerData.PlayerName, PlayerNameType.Yulya, PlayerType.Local);

        Singleton<ServerData>.Instance.nativeData[1] = dn;

        NativeData dn2 = new NativeData("PLAYER2", PlayerNameType.Claudia, PlayerType.AI);
        Singleton<ServerData>.Instance.nativeData[2] = dn2;

        // The same mode id is written to both ServerData and ScenesMansger, so the two stay in
        // step.
        Singleton<ServerData>.Instance.setCurrentFightMode(12);
        ScenesMansger.FightModeID = 12;
        AIManager.AiType = AIType.None;
        // Leaves the menu scene directly through the Loading scene into "train".
        BWUILoadingView.LoadingLevel("train");
    }

    private void OnFreeTrainButtonClick()
    {

        // Free training only opens a view; the mode and fighters are chosen there.
        SingletonBase<BWUIManager>.Instants.GetViewInstants<BWUITrain>(BWViewType.BWUITrain).Open();
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
    }

    protected virtual void OnMallButtonClick()
    {
        SingletonBase<BWUIManager>.Instants.GetViewInstants<BWUIStoreView>(BWViewType.BWUIStoreView).Open();
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
        tpvsbtn.ResetToBeginning();
        tptrain.ResetToBeginning();
        tphard.ResetToBeginning();
        tpvsbtn.gameObject.SetActive(false);
        tptrain.gameObject.SetActive(false);
        tphard.gameObject.SetActive(false);
    }
    protected virtual void OnChooseButtonClick()
    {
        SingletonBase<BWUIManager>.Instants.GetViewInstants<BWUIShowRoleView>(BWViewType.BWUIShowRoleView).Open();
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
        tpvsbtn.ResetToBeginning();
        tptrain.ResetToBeginning();
        tphard.ResetToBeginning();
        tpvsbtn.gameObject.SetActive(false);
        tptrain.gameObject.SetActive(false);
        tphard.gameObject.SetActive(false);
    }
    private void OnPinfoButtonClick()
    {
        SingletonBase<BWUIManager>.Instants.GetViewInstants<BWUIPlayerInfo>(BWViewType.BWUIPlayerInfo).Open();
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
        tpvsbtn.ResetToBeginning();
        tptrain.ResetToBeginning();
        tphard.ResetToBeginning();
        tpvsbtn.gameObject.SetActive(false);
        tptrain.gameObject.SetActive(false);
        tphard.gameObject.SetActive(false);
    }
    protected virtual void OnSystemButtonClick()
    {
        SingletonBase<BWUIManager>.Instants.GetViewInstants<BWUISystemView>(BWViewType.BWUISystemView).Open();
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
        tpvsbtn.ResetToBeginning();
        tptrain.ResetToBeginning();
        tphard.ResetToBeginning();
        tpvsbtn.gameObject.SetActive(false);
        tptrain.gameObject.SetActive(false);
        tphard.gameObject.SetActive(false);
    }
    protected virtual void OnExitButtonClick()
    {
        // Quits only after the player confirms. Application.Quit has no effect when running in the
        // editor.
        LoadingOrError.ShowChoiceBoxTip(Localization.Get("msg480"), () => { Exit(); });
        tpvsbtn.ResetToBeginning();
        tptrain.ResetToBeginning();
        tphard.ResetToBeginning();
        tpvsbtn.gameObject.SetActive(false);
        tptrain.gameObject.SetActive(false);
        tphard.gameObject.SetActive(false);

    }
    private void Exit()
    {
        Application.Quit();
    }
    public override void Open()
    {
        // The GameObject is activated before the coroutine starts, because Unity cannot start a
        // coroutine on an inactive object.
        ScenesMansger.FightType = FightType.None;
        gameObject.SetActive(true);
        showRoleEffect.SetActive(true);
        if (ServerData.style == BodyType.cartoon)
        {
            // The avatar is respawned only if none exists, if its target has been destroyed, or if
            // the saved "Showgirl" name (default "Yulia") differs from the last one spawned.
            // Otherwise the existing avatar is reused on each open.
            if (player1 == null || player1.target == null || showgirlname != PlayerSave.loadSetting("Showgirl", "Yulia"))
            {
                showgirlname = PlayerSave.loadSetting("Showgirl", "Yulia");
                // Started by method name, so renaming showRole would break this call without a
                // compile error.
                StartCoroutine("showRole", showgirlname);
            }
        }
        base.Open();
    }

    public override void Close()
    {
        // The avatar is parented under this effect, so hiding the effect hides the avatar too.
        showRoleEffect.SetActive(false);
        gameObject.SetActive(false);

        base.Close();
    }
    private void OnButtonHover(GameObject btn, bool isOver)
    {
        // Only entering or gaining focus is handled. On leave, the text and background stay as set
        // by the last button.
        if (isOver)
        {
            // Matches the GameObject names from the paths in FindUI, for example
            // "Down/ChooseButton" gives "ChooseButton", so renaming a child in the hierarchy
            // silently drops its case.
            switch (btn.name)
            {
                case "DanceButton":
                    cmdInfo.text = Localization.Get("msg502");
                    background.MainTexture = ObjectCache.getTexture("BackGround/club");
                    break;
                case "MallButton":
                    cmdInfo.text = Localization.Get("msg481");
                    background.MainTexture = ObjectCache.getTexture("BackGround/china");
                    break;
                case "pinchButton":
                    cmdInfo.text = Localization.Get("msg482");
                    background.MainTexture = ObjectCache.getTexture("BackGround/warehouse");
                    break;
                case "storyButton":
                    cmdInfo.text = Localization.Get("msg483");
                    background.MainTexture = ObjectCache.getTexture("BackGround/bridge");
                    break;
                case "ArcButton":
                    cmdInfo.text = Localization.Get("msg484");
                    background.MainTexture = ObjectCache.getTexture("BackGround/future");
                    break;
                case "vsButton":
                    cmdInfo.text = Localization.Get("msg485");
                    background.MainTexture = ObjectCache.getTexture("BackGround/Janpan");
                    break;
                case "trainingButton":
                    cmdInfo.text = Localization.Get("msg486");
                    background.MainTexture = ObjectCache.getTexture("BackGround/temple");
                    break;
                case "playerInfoButton":
                    cmdInfo.text = Localization.Get("msg487");
                    background.MainTexture = ObjectCache.getTexture("BackGround/street");
                    break;
                case "ChooseButton":
                    cmdInfo.text = Localization.Get("msg488");
                    background.MainTexture = ObjectCache.getTexture("BackGround/gongdian");
                    break;
                case "SystemButton":
                    cmdInfo.text = Localization.Get("msg489");
                    background.MainTexture = ObjectCache.getTexture("BackGround/factory");
                    break;
                case "ExitButton":
                    cmdInfo.text = Localization.Get("msg490");
                    background.MainTexture = ObjectCache.getTexture("BackGround/bath");
                    break;
                default: break;
            }
        }
    }

    private IEnumerator showRole(string roleName)
    {
        // yield return 1 waits one frame, so this polls every frame until the avatar system
        // exists.
        while (AvatarSystem.Instance == null)
        {
            yield return 1;
        }
        // The previous avatar is deleted first, so at most one showcase avatar exists at a time.
        if (player1 != null && player1.target != null)
        {
            AvatarSystem.Instance.DeletEntity(player1);
        }
        // This replaces the global P1Save with the showcase role's save, and other flows such as
        // the tutorial set it again before a fight.
        PlayerSave.P1Save = new PlayerSave(roleName);
        player1 = AvatarSystem.Instance.ShowPlayer(PlayerSave.P1Save, AvatarType.ShowGirl);
        // The position and rotation are copied first and the avatar is then parented, so it sits
        // at the effect's pose and follows it from then on.
        player1.target.position = showRoleEffect.transform.position;
        player1.target.rotation = showRoleEffect.transform.rotation;
        player1.target.parent = showRoleEffect.transform;
        player1.facesystem.makeFace(FaceType.Smile, 0.3f);
    }
}
