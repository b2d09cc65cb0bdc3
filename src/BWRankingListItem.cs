/*
 * Fills one row of a ranking list from a TopItem. FindUI caches the rank number, avatar, name,
 * value and rank-badge widgets by child name, and RefreshUI writes a row's data into them. The
 * string passed to RefreshUI picks which localized caption goes in front of the score. Initialize
 * and the event hooks add nothing beyond the base class.
 */
using UnityEngine;

/// <summary>
/// 排行榜子项
/// </summary>
public class BWRankingListItem : BWUIBase
{
    //======Data Reference=======

    //======UI Reference=======

    //排名序号
    protected UILabel lblRankingListNum;
    //玩家头像
    protected UITexture picPlayerIcon;
    //玩家ID
    protected UILabel lblPlayerName;
    //玩家Exp值
    protected UILabel lblPlayerValue;
    //排名图标
    protected UISprite picRanking;

    //======Logic==========

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
    }

    /// <summary>
    /// 搜寻所有组件
    /// </summary>
    protected override void FindUI()
    {
        base.FindUI();
        // Each child must exist under exactly these names, because Transform.Find returns null for
        // a missing child and GetComponent on that null throws.
        lblRankingListNum = transform.Find("lblRankingListNum").GetComponent<UILabel>();
        picPlayerIcon = transform.Find("HeadTexture").GetComponent<UITexture>();
        lblPlayerName = transform.Find("lblPlayerName").GetComponent<UILabel>();
        lblPlayerValue = transform.Find("lblPlayerValue").GetComponent<UILabel>();
        picRanking = transform.Find("picRankNumBg").GetComponent<UISprite>();
    }

    /// <summary>
    /// 注册事件监听
    /// </summary>
    protected override void RegisterEvent()
    {
        base.RegisterEvent();
    }

    /// <summary>
    /// 取消事件监听
    /// </summary>
    protected override void CancelEvent()
    {
        base.CancelEvent();
    }
	
	
	/// <summary>
    /// 刷新UI
    /// </summary>  
    public void RefreshUI(TopItem rank,string name)
    {
        // The three board keys fill the same fields and differ only in the caption key. Any other
        // key changes nothing, so the row keeps showing its previous contents.
        switch (name)
        {
            case "PlayerExp":
                lblRankingListNum.text = rank.Rank.ToString();
                // PlayerAvatar is filled later by TopItem.FetchAcatar, so a row refreshed before
                // that download ends may get a null texture.
                picPlayerIcon.MainTexture = rank.PlayerAvatar;
                lblPlayerName.text = rank.Playername;
                lblPlayerValue.text = Localization.Get("msg216")+" : "+rank.Value.ToString();
            break;
            case "PlayerAch":
                lblRankingListNum.text = rank.Rank.ToString();
                 picPlayerIcon.MainTexture = rank.PlayerAvatar;
                lblPlayerName.text = rank.Playername;
                lblPlayerValue.text = Localization.Get("msg215")+" : "+rank.Value.ToString();
            break;
            case "PlayerRank":
                lblRankingListNum.text = rank.Rank.ToString();
                 picPlayerIcon.MainTexture = rank.PlayerAvatar; 
                lblPlayerName.text = rank.Playername;
                // Unlike the other two boards, no " : " separator is added here, so the caption
                // and the number run together unless msg217 carries its own spacing.
                lblPlayerValue.text = Localization.Get("msg217")+rank.Value.ToString();
            break;

        }
        
    }

    //===========功能函数===========

}
