/*
 * A player profile panel with three sections (head info, achievements, rankings), one visible at a
 * time, switched by the buttons on its left side. FindUI resolves every child by its hierarchy
 * path into fields, and every other method dereferences those fields, so it has to run before
 * them. RegisterEvent wires the buttons to the section handlers. RefreshUI opens the head section.
 * The achievement grid is destroyed and rebuilt on each visit, while ranking rows live in a pool
 * that only grows and is filled through the public OnRefreshAllItem and OnRefreshSelf.
 */
using System.Collections.Generic;
using UnityEngine;

public class BWUIPlayerInfo : BWUIBase
{
    /// <summary>
    /// Assigned in Initialize, so it holds the most recently initialized panel.
    /// </summary>
    public static BWUIPlayerInfo Instance;
    //Player Info
    protected UIButton btnBack;
    protected GameObject playerInfoObj;
    protected GameObject AchievementObj;
    protected GameObject RankObj;
    protected UIButton btnplayerInfo;
    protected UILabel LblPlayerName;
    protected UILabel LblPlayerExp;
    protected UILabel LblPlayerTime;
    protected UILabel lblComboLabel;
    protected UILabel lblPointLabel;
    protected UILabel LblgoldLabel;
    protected UILabel lblTicketLabel;
    protected UILabel lblAILabel;
    protected UILabel lblVSLabel;
    protected UILabel lblMostLabel;
    protected UILabel lblHighLabel;
    protected UITexture csAvatar;
    //Achievement
    protected UIGrid Achievgrid;
    protected UIButton btnAchie;
    /// <summary>
    /// Total and earned achievement points, reset to zero and summed again by both OpenPlayerInfo
    /// and RefreshUI(list).
    /// </summary>
    int allNum;
    public int completedNum;
    //Rank
    protected UIButton btnLevel;
    protected UIButton btnPaiWei;
    protected UIButton btnAchievement;
    protected UIGrid rankgrid;
    protected UILabel lblRank;
    /// <summary>
    /// Achievement items from the latest rebuild, cleared at the start of each rebuild; allListItem
    /// is the ranking row pool, which is added to but never emptied.
    /// </summary>
    List<BWUIAchievementItem> allList = new List<BWUIAchievementItem>();
    List<BWRankingListItem> allListItem = new List<BWRankingListItem>();

    private PlayerInfo info;
    protected override void Initialize()
    {
        // Set before base.Initialize, so Instance is already valid during anything the base class
        // runs there.
        Instance = this;
        base.Initialize();
        viewType = BWViewType.BWUIPlayerInfo;
    }
    //load player local info
    private void OpenPlayerInfo()
    {
        // A new PlayerInfo is built on every call and kept in info.
        info = new PlayerInfo();
        // Each section handler shows exactly one of the three section objects and hides the other
        // two.
        playerInfoObj.SetActive(true);
        AchievementObj.SetActive(false);
        RankObj.SetActive(false);
        LblPlayerName.text = info.PlayerName;
        LblPlayerExp.text = info.PlayerExp.ToString();
        LblPlayerTime.text = info.PlayerTime.ToString();
        LblgoldLabel.text = Localization.Get("menu176") + ": " + info.PlayerGold.ToString();
        lblTicketLabel.text = Localization.Get("menu177") + ": " + info.Ticket.ToString();

        // Points are weighted by m_point rather than counted: achievements worth 10, 20 and 30
        // with only the 20 earned show "20/60".
        allNum = 0; completedNum = 0;
        for (int i = 0; i < AchievementManager.Ins.m_Achievements.Count; i++)
        {
            allNum += AchievementManager.Ins.m_Achievements[i].m_point;
            if (AchievementManager.Ins.m_Achievements[i].m_bAchieved)
                completedNum += AchievementManager.Ins.m_Achievements[i].m_point;
        }
        lblPointLabel.text = Localization.Get("msg247") + ": " + completedNum.ToString() + "/" + allNum.ToString();

        lblComboLabel.text = Localization.Get("menu184") + ": " + AchievementManager.Ins.maxCombo.ToString();
        csAvatar.MainTexture = AchievementManager.Ins.downloadedAvatar;
        
        lblAILabel.text = Localization.Get("menu178")+": " + AchievementManager.Ins.roundAI.ToString();
        lblVSLabel.text = Localization.Get("menu179")+": " + AchievementManager.Ins.roundVS.ToString();
        // Picks the role with the most stars and the role with the most games. The >= comparison
        // lets a tie go to the later role in enumeration order, and lets zero values still select
        // a role. For example, stars 3, 5, 5 for roles 1, 2, 4 give highId 4. The id -1 survives
        // only when there are no roles.
        int highNumber = 0;
        int mostNumber = 0;
        int highId = -1;
        int mostId = -1;
        foreach (var item in info.PlayerRoles.GetPlayerRoles().Values)
        {
            if (item.starNum >= highNumber)
            {
                highNumber = item.starNum;
                highId = item.Roleid;
            }
            if (item.gameNum >= mostNumber)
            {
                mostNumber = item.gameNum;
                mostId = item.Roleid;
            }
        }
        // The localization key is built from the id, e.g. "CinfoName4". With no roles the key
        // becomes "CinfoName-1".
        lblMostLabel.text = Localization.Get("menu181")+": " + Localization.Get("CinfoName" + mostId).ToUpper();
        lblHighLabel.text = Localization.Get("menu182")+": " + Localization.Get("CinfoName" + highId).ToUpper();
    }


    protected override void FindUI()
    {
        base.FindUI();
        // A renamed or moved child makes transform.Find return null, and the following
        // GetComponent call then throws.
        btnBack = transform.Find("Container/BackButton").GetComponent<UIButton>();
        playerInfoObj = transform.Find("Head").gameObject;
        AchievementObj = transform.Find("Achievement").gameObject;
        RankObj = transform.Find("Rank").gameObject;
        btnplayerInfo = transform.Find("Left/sys1Button").GetComponent<UIButton>();
        btnAchie = transform.Find("Left/sys2Button").GetComponent<UIButton>();
        btnLevel = transform.Find("Left/sys3Button").GetComponent<UIButton>();
        btnAchievement = transform.Find("Left/sys4Button").GetComponent<UIButton>();
        btnPaiWei = transform.Find("Left/sys5Button").GetComponent<UIButton>();
        LblPlayerName = transform.Find("Head/TheNoteOne/LabelName").GetComponent<UILabel>();
        LblPlayerExp = transform.Find("Head/TheNoteOne/LabelExp").GetComponent<UILabel>();
        LblPlayerTime = transform.Find("Head/TheNoteOne/LabelTime").GetComponent<UILabel>();
        lblComboLabel = transform.Find("Head/TheNoteOne/lblCombo").GetComponent<UILabel>();
        LblgoldLabel = transform.Find("Head/TheNoteOne/goldLabel").GetComponent<UILabel>();
        lblTicketLabel = transform.Find("Head/TheNoteOne/TicketLabel").GetComponent<UILabel>();
        lblPointLabel = transform.Find("Head/TheNoteOne/lblPoint").GetComponent<UILabel>();
        lblAILabel = transform.Find("Head/TheNoteOne/roundAILabel").GetComponent<UILabel>();
        lblVSLabel = transform.Find("Head/TheNoteOne/roundVSLabel").GetComponent<UILabel>();
        lblMostLabel = transform.Find("Head/TheNoteOne/mostLabel").GetComponent<UILabel>();
        lblHighLabel = transform.Find("Head/TheNoteOne/highLabel").GetComponent<UILabel>();
        csAvatar = transform.Find("Head/TheNoteOne/HeadSpr").GetComponent<UITexture>();
        Achievgrid = transform.Find("Achievement/GroupList/Scroll View/Grid").GetComponent<UIGrid>();
        rankgrid = transform.Find("Rank/Scroll View/Grid").GetComponent<UIGrid>();
        lblRank = transform.Find("Rank/lblRankPoint").GetComponent<UILabel>();
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        // Moves UICamera's selection to the player info button before the head section is filled.
        UICamera.selectedObject = btnplayerInfo.gameObject;
        OpenPlayerInfo();
    }

    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        // Add appends to the button's delegate list, so each registration adds one more call of
        // the handler per click.
        btnBack.onClick.Add(new EventDelegate(Close));
        btnplayerInfo.onClick.Add(new EventDelegate(OpenPlayerInfo));
        btnAchie.onClick.Add(new EventDelegate(OnBtnAchClick));
        btnLevel.onClick.Add(new EventDelegate(BtnLevelOnClick));
        btnPaiWei.onClick.Add(new EventDelegate(BtnPaiWeiOnClick));
        btnAchievement.onClick.Add(new EventDelegate(BtnAchievementOnClick));
    }
    protected override void CancelEvent()
    {
        base.CancelEvent();
        btnBack.onClick.Clear();
        btnAchie.onClick.Clear();
        btnLevel.onClick.Clear();
        btnPaiWei.onClick.Clear();
        btnAchievement.onClick.Clear();
    }

    private void OnBtnAchClick()
    {
        playerInfoObj.SetActive(false);
        AchievementObj.SetActive(true);
        RankObj.SetActive(false);
        // Rebuilds the grid from the manager's live achievement list.
        RefreshUI(AchievementManager.Ins.m_Achievements);
    }
    /// <summary>
    /// Destroys all existing grid children and instantiates one item per entry from the resource
    /// path. It fills each item and re-sums the points, then resets the scroll view and asks the
    /// grid to lay out again. An empty list leaves the grid empty and the label at "0/0".
    /// </summary>
    public void RefreshUI(List<Achievment_t> mData)
    {
        UITools.DestroyChildren(Achievgrid.transform);
        GameObject obj = null;
        allList.Clear();
        allNum = 0; completedNum = 0;
        for (int i = 0; i < mData.Count; i++)
        {
            obj = UITools.CreateObject(Achievgrid.transform, "UI/UIItem/BWUIAchievementItem");
            BWUIAchievementItem mAchiItem = obj.GetComponent<BWUIAchievementItem>();
            allList.Add(mAchiItem);
            mAchiItem.RefreshUI(mData[i]);
            allNum += mData[i].m_point;
            if(mData[i].m_bAchieved)
                completedNum += mData[i].m_point;

        }
        // The scroll view is looked up on the grid's parent, so the grid has to stay a direct
        // child of it.
        Achievgrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        Achievgrid.repositionNow = true;

        lblPointLabel.text = Localization.Get("msg247") + ": " + completedNum.ToString() + "/" + allNum.ToString();
    }

    protected void BtnLevelOnClick()
    {
        playerInfoObj.SetActive(false);
        AchievementObj.SetActive(false);
        RankObj.SetActive(true);
        AudioControl.Instance.PlayUIAudio(AudioCue.UIType.xuanzhongxiaoguo);
        // The string passed selects which leaderboard is requested: "PlayerExp" here and
        // "PlayerAch" in BtnAchievementOnClick.
        AchievementManager.Ins.setLeaderboard("PlayerExp");
    }
    protected void BtnAchievementOnClick()
    {
        playerInfoObj.SetActive(false);
        AchievementObj.SetActive(false);
        RankObj.SetActive(true);
        AudioControl.Instance.PlayUIAudio(AudioCue.UIType.xuanzhongxiaoguo);
        AchievementManager.Ins.setLeaderboard("PlayerAch");
    }

    protected void BtnPaiWeiOnClick()
    {
        playerInfoObj.SetActive(false);
        AchievementObj.SetActive(false);
        RankObj.SetActive(true);
        AudioControl.Instance.PlayUIAudio(AudioCue.UIType.xuanzhongxiaoguo);
        // Unlike the other two ranking buttons, this one requests no leaderboard. It shows the
        // rank section and only displays a message box.
        LoadingOrError.ShowMessageBox(Localization.Get("msg219"));
    }
    /// <summary>
    /// Hides every pooled row, then reuses row i when it exists or instantiates a new one. With 5
    /// pooled rows and 3 entries, rows 0 to 2 are reactivated and refilled while rows 3 and 4 stay
    /// hidden. With 7 entries, two new rows are created. The prefab is loaded once per call.
    /// </summary>
    public void OnRefreshAllItem(List<TopItem> mData, string name)
    {
        for (int i = 0; i < allListItem.Count; i++)
        {
            allListItem[i].gameObject.SetActive(false);
        }
        BWRankingListItem mRankingListItem = Resources.Load<BWRankingListItem>("UI/UIItem/BWRankingListItem");
        for (int i = 0; i < mData.Count; i++)
        {
            if (i >= allListItem.Count)
            {
                // New rows are not activated explicitly, so they keep the prefab's active state.
                // Their position is settled by the grid's reposition below.
                BWRankingListItem mItemGO = Object.Instantiate<BWRankingListItem>(mRankingListItem);
                mItemGO.transform.parent = rankgrid.transform;
                mItemGO.transform.localScale = Vector3.one;
                mItemGO.transform.localPosition = Vector3.one;
                allListItem.Add(mItemGO);
                mItemGO.RefreshUI(mData[i],name);
            }
            else
            {
                allListItem[i].gameObject.SetActive(true);
                allListItem[i].RefreshUI(mData[i], name);
            }
        }
        // The reset and reposition run after all rows are filled, so the layout includes the rows
        // that were just added.
        rankgrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        rankgrid.repositionNow = true;
    }

    /// <summary>
    /// Only the Rank value of the given item is shown in the label.
    /// </summary>
    public void OnRefreshSelf(TopItem mData)
    {
        lblRank.text = mData.Rank.ToString();
    }

    public override void Open()
    {
        // The object is activated before base.Open runs, and Close deactivates it before
        // base.Close.
        gameObject.SetActive(true);
        base.Open();
    }

    public override void Close()
    {
        gameObject.SetActive(false);
        base.Close();
    }
}
