/*
 * Shows the player's mail as a scrolling list that reuses item widgets. Every mail in
 * ServerData.PlayerMail is passed to listEamil.RefreshList, both on RefreshUI and whenever the
 * server data raises ActionOnEmailInfoChange. The list calls back into this view to create a new
 * item from a Resources prefab or to refill an existing one with other mail, and then signals that
 * it has refreshed so the grid can lay its children out again. Each subscription made in
 * RegisterEvent is undone in CancelEvent, and the delete-mail event only closes the network
 * loading overlay.
 */
using UnityEngine;
public class BWUIEmailView : BWUIBase
{
    protected UIGrid grid;
    protected UIButton btnDele;
    protected UIButton Btn_Back;
    protected EamilInfoBase mItem;
    protected BWUIPlayerEmailList listEamil;
    /// <summary>
    /// viewType is assigned before base.Initialize is called, so it already holds this view's type
    /// while the base setup runs.
    /// </summary>
    protected override void Initialize()
    {
        viewType = BWViewType.BWUIEmailView;
        base.Initialize();
    }
    protected override void FindUI()
    {
        base.FindUI();
        // Paths are relative to this view's transform; if a child is missing, Find returns null
        // and the GetComponent call on it throws.
        grid = transform.Find("ScrollEamil/Grid").GetComponent<UIGrid>();
        btnDele = transform.Find("btnDele").GetComponent<UIButton>();
        Btn_Back = transform.Find("Container/BackButton").GetComponent<UIButton>();
        listEamil = transform.Find("ScrollEamil").GetComponent<BWUIPlayerEmailList>();
    }
    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        // Each += here has a matching -= in CancelEvent. The button lists are emptied with Clear
        // instead, which also drops any delegates other code added to them.
        Singleton<ServerData>.Instance.ActionOnEmailInfoChange += EmailInfo;
        Btn_Back.onClick.Add(new EventDelegate(Close));
        btnDele.onClick.Add(new EventDelegate(OnBtnDeleClick));
        listEamil.ActionOnNeedInstantiate += OnEamilListNeedInstantiate;
        listEamil.ActionOnNeedMultiplexing += OnEamilListNeedMultiplexing;
        listEamil.ActionRefreshedUI += OnEamilListRefreshedUI;
        EventManager.AddEventListener(EventManager.Event.OnDeleteEmail, OnDeleteEmail);
    }
    protected override void CancelEvent()
    {
        base.CancelEvent();
        Singleton<ServerData>.Instance.ActionOnEmailInfoChange -= EmailInfo;
        Btn_Back.onClick.Clear();
        btnDele.onClick.Clear();
        listEamil.ActionOnNeedInstantiate -= OnEamilListNeedInstantiate;
        listEamil.ActionOnNeedMultiplexing -= OnEamilListNeedMultiplexing;
        listEamil.ActionRefreshedUI -= OnEamilListRefreshedUI;
        EventManager.RemoveEventListener(EventManager.Event.OnDeleteEmail, OnDeleteEmail);
    }
    /// <summary>
    /// Only hides the loading overlay shown while a delete request is pending; the list itself is
    /// not touched here.
    /// </summary>
    private void OnDeleteEmail() {
        NetWorkOutTime.Intence.CloseLoading();

    }
    public override void Open()
    {
        base.Open();
        gameObject.SetActive(true);
    }
    /// <summary>
    /// 关闭UI
    /// </summary>
    public override void Close()
    {
        base.Close();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 刷新UI
    /// </summary>
    public override void RefreshUI()
    {
        base.RefreshUI();
        // Rebuilds the list from every mail currently held in PlayerMail; EmailInfo makes the same
        // call when the server reports a mail change.
        listEamil.RefreshList(Singleton<ServerData>.Instance.PlayerMail.Values);
    }
    /// <summary>
    /// 邮件信息
    /// </summary>
    protected void EmailInfo() {
        listEamil.RefreshList(Singleton<ServerData>.Instance.PlayerMail.Values);
    }
    #region BWUIPlayerEmailList 事件
    /// <summary>
    /// Called by the list when it has no spare widget for a mail. It loads the prefab from
    /// Resources on each call. Setting transform.parent keeps the world transform, so the scale is
    /// reset to one afterwards to match the grid's own scale. The out parameter shadows the mItem
    /// field.
    /// </summary>
    protected virtual void OnEamilListNeedInstantiate(object mSender, out EamilInfoBase mItem, Mail mData)
    {
        EamilInfoBase prefab = Resources.Load<EamilInfoBase>("UI/UIItem/EmailInfoItem");
        mItem = UnityEngine.Object.Instantiate(prefab);
        mItem.RefreshUI(mData);
        mItem.transform.parent = grid.transform;
        mItem.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// Reuses a widget the list already owns; only the bound mail data changes.
    /// </summary>
    protected virtual void OnEamilListNeedMultiplexing(object mSender, EamilInfoBase mItem, Mail mData)
    {
        mItem.RefreshUI(mData);
    }
    protected virtual void OnEamilListRefreshedUI()
    {
        // Runs after items are added or refilled, so the grid lays out the final set of children
        // in one pass.
        grid.Reposition(); 
    }
    #endregion
    protected virtual void OnBtnDeleClick()
    {
        foreach (var i in Singleton<ServerData>.Instance.PlayerMail)
        {
            if (Singleton<ServerData>.Instance.PlayerMail[i.Key].State == 1)
            {
            }
        }
    }
}
