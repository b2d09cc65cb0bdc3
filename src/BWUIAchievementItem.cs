/*
 * Shows one achievement entry. FindUI caches the background, icon, name, description, progress and
 * status widgets, and RefreshUI copies an Achievment_t into them and keeps it in mData.
 */
using UnityEngine;

/// <summary>
/// 成就UIItem
/// </summary>
public class BWUIAchievementItem : BWUIBase
{
    //======Data Reference=======

    //======UI Reference=======
    public Achievment_t mData;
    protected UISprite picBG;
    protected UISprite picIcon;
    protected UILabel lblName;
    protected UILabel lblDes;
    protected UILabel lblProgress;
    protected UILabel lblIsState;

    //======Logic==========

    /// <summary>
    /// 搜寻所有组件
    /// </summary>
    protected override void FindUI()
    {
        base.FindUI();
        picBG = transform.Find("picBg").GetComponent<UISprite>();
        picIcon = transform.Find("picIcon").GetComponent<UISprite>();
        lblName = transform.Find("lblName").GetComponent<UILabel>();
        lblDes = transform.Find("lblDes").GetComponent<UILabel>();
        lblProgress = transform.Find("lblProgress").GetComponent<UILabel>();
        lblIsState = transform.Find("lblIsState").GetComponent<UILabel>();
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
    public void RefreshUI(Achievment_t mData)
    {
        this.mData = mData;
        // Icon names count from 1 and are zero-padded to two digits, so an achievement ID of 0
        // gives "iconAH01" and an ID of 11 gives "iconAH12".
        picIcon.spriteName = "iconAH" + ((int)(mData.m_eAchievementID + 1)).ToString("00");        
        lblName.text = mData.m_strName;
        lblDes.text = mData.m_strDescription;
        lblProgress.text = mData.m_point.ToString();
        // The status label shows msg245 while the achievement is unearned and msg246 once it is
        // earned. Progress shows m_point as a plain number.
        if (!mData.m_bAchieved)
        {
            lblIsState.text = Localization.Get("msg245");
        }
        else
        {
            lblIsState.text = Localization.Get("msg246");
        }
    }

    //===========功能函数===========
}
