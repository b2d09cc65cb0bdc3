/*
 * Drives the top-level menu shell. On start it loads saved player data and selects the current
 * role. On refresh it shows either the first-run help or the main menu, plus whichever sub-view
 * ScenesMansger.NowInterface names. The stored isFirst setting decides which branch runs, and both
 * guide buttons set it to 1 so later refreshes skip the help. The gold and ticket labels follow
 * the PlayerInfoChange event, and a QuietRoom event arms a flag that makes OnNowShowViewChange
 * close each newly shown view until the main or network-versus view appears.
 */
using UnityEngine;

public class BWUI : BWUIBase
{
    /// <summary>
    /// Assigned in Initialize before the base runs, so it points to the most recently initialized
    /// shell.
    /// </summary>
    public static BWUI Instance;
    //======Data Reference=======

    //======UI Reference=======
    protected UILabel playerGold;
    protected UILabel lblTicket;
    protected GameObject playerInfo;
    protected GameObject objHelp;
    protected GameObject objNewGuide;
    private UIButton btnNewPlayer;
    private UIButton btnOldPlayer;
    protected UIButton emailButton;
    protected UIButton helpButton;
    protected UILabel lblCountdown;
    /// <summary>
    /// True from a QuietRoom event until BWUIMain or BWUIVSNet next becomes the shown view. While
    /// it is set, other views are closed as soon as they appear.
    /// </summary>
    private bool isNotQuiteRoom;

    //======Logic==========

    //===========功能函数===========

    protected override void Initialize()
    {
        Instance = this;
        base.Initialize();
        // Loads the saved data that later steps read, such as the AllFileSaved entries that the
        // new-player button takes its fighters from.
        PlayerSave.ReadPlayerJoy();
        PlayerSave.ReadAllFiles();
        PlayerSave.loadPic();
        //读取玩家信息
        Singleton<ServerData>.Instance.playerData.PlayerRoles.SetNowRole("Yulya");
    }

    protected override void FindUI()
    {
        base.FindUI();
        playerInfo = transform.Find("Container").gameObject;
        playerGold = transform.Find("Container/Gold/Label").GetComponent<UILabel>();
        lblTicket = transform.Find("Container/Ticket/Label").GetComponent<UILabel>();
        emailButton = transform.Find("Container/Email").GetComponent<UIButton>();
        helpButton = transform.Find("helpRoot/Spriteback").GetComponent<UIButton>();
        btnNewPlayer = transform.Find("NewGuide/NewPlayer/NewGuideButton").GetComponent<UIButton>();
        btnOldPlayer = transform.Find("NewGuide/OldPlayer/OldGuideButton").GetComponent<UIButton>();
        lblCountdown = transform.Find("TipsContainer/LabelCountdown").GetComponent<UILabel>();
        objNewGuide = transform.Find("NewGuide").gameObject;
        objHelp = transform.Find("helpRoot").gameObject;
    }

    //===========功能函数===========
    //刷新UI
    public override void RefreshUI()
    {
        base.RefreshUI();
        UpdatePlayerInfo();
        // 0, the default when nothing is stored, means neither guide button has been pressed yet.
        // In that case only the help root is shown, and the main menu waits for a guide choice.
        if (PlayerSave.loadInt("isFirst", 0) == 0)
        {
            objHelp.SetActive(true);
        }
        else
        {
            SingletonBase<BWUIManager>.Instants.GetViewInstants<BWUIMain>(BWViewType.BWUIMain).Open();
            // Reopens the sub-view recorded in NowInterface on top of the main menu, and the two
            // versus modes also restore FightType. Any other value opens nothing more.
            switch (ScenesMansger.NowInterface)
            {
                case NowInterface.Story:
                    SingletonBase<BWUIManager>.Instants.GetViewInstants<BWUIStory>(BWViewType.BWUIStory).Open();
                    break;
                case NowInterface.ArcadeFight:
                    SingletonBase<BWUIManager>.Instants.GetViewInstants<BWUIArcade>(BWViewType.BWUIArcade).Open();
                    break;
                case NowInterface.LocalVS:
                    ScenesMansger.FightType = FightType.LocalVS;
                    SingletonBase<BWUIManager>.Instants.GetViewInstants<BWUIVSView>(BWViewType.BWUIVSView).Open();
                    break;
                case NowInterface.NetAgainst:
                    ScenesMansger.FightType = FightType.NetAgainst;
                    SingletonBase<BWUIManager>.Instants.GetViewInstants<BWUIVSNet>(BWViewType.BWUIVSNet).Open();
                    break;
            }
            ScenesMansger.BackType = 0;
        }
    }

    /// <summary>
    /// 注册事件监听
    /// </summary>
    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        //玩家信息修改
        EventManager.AddEventListener(EventID.PlayerInfoChange, UpdatePlayerInfo);
        //注册按钮点击事件
        btnNewPlayer.onClick.Add(new EventDelegate(OnNewPlayerButtonClick));
        btnOldPlayer.onClick.Add(new EventDelegate(OnOldPlayerButtonClick));
        emailButton.onClick.Add(new EventDelegate(OnEmailButtonClick));
        helpButton.onClick.Add(new EventDelegate(OnHelpButtonClick));
        EventManager.AddEventListener(EventID.QuietRoom, OnQuietRoom);
        SingletonBase<BWUIManager>.Instants.ActionOnNowShowViewChange += OnNowShowViewChange;
    }

    /// <summary>
    /// 取消事件监听
    /// </summary>
    protected override void CancelEvent()
    {
        base.CancelEvent();
        //移除玩家信息修改事件
        EventManager.RemoveEventListener(EventID.PlayerInfoChange, UpdatePlayerInfo);
        //注册按钮点击取消事件
        btnNewPlayer.onClick.Clear();
        btnOldPlayer.onClick.Clear();
        emailButton.onClick.Clear();
        EventManager.RemoveEventListener(EventID.QuietRoom, OnQuietRoom);
        SingletonBase<BWUIManager>.Instants.ActionOnNowShowViewChange -= OnNowShowViewChange;
    }

    private void OnNowShowViewChange(BWUIBase mView)
    {
        if (isNotQuiteRoom)
        {
            // Any view other than the main menu or the network-versus view is closed as soon as it
            // is shown. Reaching either of those two disarms the flag.
            if (mView.ViewType != BWViewType.BWUIMain && mView.ViewType != BWViewType.BWUIVSNet)
            {
                mView.Close();
            }
            else
            {
                isNotQuiteRoom = false;
            }
        }
    }

    private void OnQuietRoom()
    {
        isNotQuiteRoom = true;
        // The network-versus view is left open. Any other current view is closed, and the flag
        // then catches whatever view replaces it.
        if (SingletonBase<BWUIManager>.Instants.NowShowView.ViewType != BWViewType.BWUIVSNet)
        {
            SingletonBase<BWUIManager>.Instants.NowShowView.Close();
        }
        Debug.Log("===========" + SingletonBase<BWUIManager>.Instants.NowShowView.name);
    }

    //点击nemail
    protected virtual void OnEmailButtonClick()
    {
        SingletonBase<BWUIManager>.Instants.GetViewInstants<BWUIEmailView>(BWViewType.BWUIEmailView).Open();
        AudioControl.Instance.PlayUIAudio((int)UISound.Confirm);
    }
    //点击help
    protected virtual void OnHelpButtonClick()
    {
        objNewGuide.gameObject.SetActive(true);
        objHelp.SetActive(false);
    }

    //新手点击游戏
    private void OnNewPlayerButtonClick()
    {
        AudioControl.Instance.PlayUIAudio((int)UISound.Confirm);
        ScenesMansger.FightType = FightType.Guide;
        ScenesMansger.IsFightGuide = true;
        // These two saves supply the fighters' data for the guide match.
        PlayerSave.P1Save = PlayerSave.AllFileSaved["Yulia"];
        PlayerSave.P2Save = PlayerSave.AllFileSaved["Claudia"];
        NativeData native1 = new NativeData(Singleton<ServerData>.Instance.playerData.PlayerName, PlayerNameType.Yulya, PlayerType.Local);
        // Slot 1 holds the local player and slot 2 the AI opponent, the same slots the arcade flow
        // fills.
        Singleton<ServerData>.Instance.nativeData[1] = native1;
        NativeData native2 = new NativeData("PLAYER2", PlayerNameType.Claudia, PlayerType.AI);
        Singleton<ServerData>.Instance.nativeData[2] = native2;
        // Mode 12 is written both to ServerData and to ScenesMansger.FightModeID.
        Singleton<ServerData>.Instance.setCurrentFightMode(12);
        ScenesMansger.FightModeID = 12;
        AIManager.AiType = AIType.None;
        BWUILoadingView.LoadingLevel("train");
        // Saved last, so the next RefreshUI skips the help screen. The old-player button does the
        // same.
        PlayerSave.saveSetting("isFirst", 1);
    }
    //老手点击游戏
    private void OnOldPlayerButtonClick()
    {
        playerInfo.SetActive(true);
        objNewGuide.SetActive(false);
        SingletonBase<BWUIManager>.Instants.GetViewInstants<BWUIMain>(BWViewType.BWUIMain).Open();
        PlayerSave.saveSetting("isFirst", 1);
    }

    //刷新玩家信息
    private void UpdatePlayerInfo()
    {
        // This local PlayerInfo hides the playerInfo GameObject field, which is the container, not
        // the data.
        PlayerInfo playerInfo = Singleton<ServerData>.Instance.playerData;
        playerGold.text = playerInfo.PlayerGold.ToString();
        lblTicket.text = playerInfo.Ticket.ToString();
    }
}
