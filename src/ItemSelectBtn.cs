/*
 * One selectable option in the pinch view. RefreshUI stores its type and id and fills whichever
 * label or sprite the prefab has. For clothing it shows a price only while the item is locked. A
 * click passes the type and id to BWUIPinchView.selectChange.
 */
using UnityEngine;

public class ItemSelectBtn : BWUIBase
{
    //======Data Reference=======
    protected UILabel namelb;
    protected UISprite namesp;
    protected UILabel pricelb;
    protected UISprite pricesp;
    protected UIButton dfButton;
    private int itemid;
    private int itemtype;
    private Transform price;
    private BWUIPinchView PinchRoot;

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
        // Label, Sprite and the price pair are optional children, so one script serves prefabs
        // with or without them. pricelb and pricesp are looked up only when a price child exists.
        price = transform.Find("price");
        if (price != null)
        {
            pricelb = transform.Find("price").GetComponent<UILabel>();
            pricesp = transform.Find("pricesp").GetComponent<UISprite>();
        }
        Transform tsl = transform.Find("Label");
        if (tsl != null)
        {
            namelb = tsl.GetComponent<UILabel>();
        }
        Transform tss = transform.Find("Sprite");
        if (tss != null)
        {
            namesp = tss.GetComponent<UISprite>();
        }
        dfButton = GetComponent<UIButton>();
    }

    /// <summary>
    /// 注册事件监听
    /// </summary>
    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        dfButton.onClick.Add(new EventDelegate(OndfButtonClick));
    }

    /// <summary>
    /// 取消事件监听
    /// </summary>
    protected override void CancelEvent()
    {
        base.CancelEvent();
        dfButton.onClick.Clear();
    }

    /// <summary>
    /// type: 0角色 1场景 2建筑 3道具 4手臂 5服装
    /// </summary>
    /// <param name="type"></param>
    /// <param name="id"></param>
    /// <param name="name"></param>
    /// <param name="bwpinch"></param>
    public void RefreshUI(int type, int id, string name, BWUIPinchView bwpinch)
    {
        PinchRoot = bwpinch;
        itemid = id;
        itemtype = type;
        if (namelb)
        {
            namelb.text = name;
        }
        if (namesp)
        {
            namesp.spriteName = name;
        }
        // A negative id leaves the entry on screen but removes its click handler.
        if (id < 0)
        {
            dfButton.onClick.Clear();
        }
        // Type 5 is clothing, which needs the price widgets and an entry for id in ClothItemData.
        if (itemtype == 5)
        {
            ClothItem ci = Singleton<ServerData>.Instance.ClothItemData[id];
            // A locked item (locked == 1) shows its sell price. Otherwise both price widgets are
            // hidden.
            if (ci.locked == 1)
            {
                pricesp.enabled = true;
                pricelb.text = ci.sell.ToString();
            }
            else
            {
                pricelb.enabled = false;
                pricesp.enabled = false;
            }
        }
        else if (price != null)
        {
            pricelb.enabled = false;
            pricesp.enabled = false;
        }
    }
    //===========功能函数===========
    private void OndfButtonClick()
    {
        PinchRoot.selectChange(itemtype, itemid);
    }
}
