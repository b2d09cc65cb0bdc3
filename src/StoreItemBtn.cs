/*
 * One entry in the store list. RefreshUI records the item's type and id and fills its name, price
 * and optional sprite. A click passes the type and id to BWUIStoreView.selectChange.
 */
using UnityEngine;

public class StoreItemBtn : BWUIBase
{
    //======Data Reference=======
    protected UILabel namelb;
    protected UILabel pricelb;
    protected UISprite namesp;
    protected UIButton dfButton;
    private int itemid;
    private int itemtype;
    private BWUIStoreView StoreRoot;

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
        // Label and price must exist, and only Sprite is optional.
        namelb = transform.Find("Label").GetComponent<UILabel>();
        pricelb = transform.Find("price").GetComponent<UILabel>();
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

    public void RefreshUI(int type, int id, string name, BWUIStoreView bwstore)
    {
        StoreRoot = bwstore;
        itemtype = type;
        namelb.text = name;
        itemid = id;
        // Only clothing (type 5) writes a price, taken from ClothItemData. Other types keep
        // whatever text the price label already has.
        if (itemtype == 5)
        {
            ClothItem ci = Singleton<ServerData>.Instance.ClothItemData[id];
            pricelb.text = ci.sell.ToString();
        }
        if (namesp)
        {
            namesp.spriteName = name;
        }
    }
    //===========功能函数===========
    private void OndfButtonClick()
    {
        StoreRoot.selectChange(itemtype, itemid);
    }
}
