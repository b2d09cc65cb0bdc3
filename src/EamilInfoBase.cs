/*
 * One expandable mail row in a list. RefreshUI fills the theme, sender and body labels and shows a
 * new-mail badge when State is 1. It leaves the body hidden and the height tween reset; the read
 * button then plays the tween and reveals the body.
 */
using UnityEngine;

public class EamilInfoBase : ItemIconBase<Mail>
{
    protected UISprite picIsNew;
    protected UILabel lblTheme;
    protected UILabel lblFromPlayer;
    protected UILabel lblContent;
    protected UIButton btnRead;
    protected UIButton btnDel;
    protected TweenHeight tweenHeigh;

    /// <summary>
    /// The mail on show. RefreshUI keeps it here, and its parameterless base call does not set
    /// Template.
    /// </summary>
    private Mail email;


    protected override void FindUI()
    {
        base.FindUI();
        lblTheme = transform.Find("lblEamilTheme").GetComponent<UILabel>();
        picIsNew = transform.Find("picIsNew").GetComponent<UISprite>();
        lblFromPlayer = transform.Find("lblFromPlayer").GetComponent<UILabel>();
        lblContent = transform.Find("lblContent").GetComponent<UILabel>();
        btnRead = transform.Find("btnRead").GetComponent<UIButton>();
        btnDel = transform.Find("btnDel").GetComponent<UIButton>();
        tweenHeigh = GetComponent<TweenHeight>();
    }

    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        btnRead.onClick.Add(new EventDelegate(OnBtnReadClick));
        btnDel.onClick.Add(new EventDelegate(OnBtnDeleClick));
    }

    protected override void CancelEvent()
    {
        base.CancelEvent();
        btnRead.onClick.Clear();
        btnDel.onClick.Clear();
    }

    public override void RefreshUI(Mail emailInfo)
    {
        // A null mail leaves the row unchanged.
        if (emailInfo != null)
        {
            email = emailInfo;
            base.RefreshUI();
            lblTheme.text = email.MailTheme;
            // The sender line is the localized msg263 text, a colon, then FromWhere.
            lblFromPlayer.text = string.Format("{0}:{1}", Localization.Get("msg263"), email.FromWhere);
            lblContent.text = email.Content;
            if (emailInfo.State == 1)
            {
                picIsNew.gameObject.SetActive(true);
            }
            else
            {
                picIsNew.gameObject.SetActive(false);
            }
            // Every refresh collapses the row: the body is hidden and the tween is rewound and
            // stopped.
            lblContent.gameObject.SetActive(false);
            tweenHeigh.ResetToBeginning();
            tweenHeigh.enabled = false;
        }
    }

    protected virtual void OnBtnReadClick()
    {
        NetWorkOutTime.Intence.CloseLoading();
        // Rewinding first makes the expand play from its start on every click.
        tweenHeigh.ResetToBeginning();
        tweenHeigh.enabled = true;
        tweenHeigh.PlayForward();
        lblContent.gameObject.SetActive(true);
    }

    private void OnBtnDeleClick()
    {
    }
}
