/*
 * Runs a clothing store with a live preview. Initialize fills the left list with the
 * RoleUIDatall[7] category plus each RoleUIData[4] entry. Calling selectChange with type 3 aims
 * the camera and lists the still-locked clothes of that category; type 5 puts one item on the
 * preview avatar, which Open spawns at "modelTrans", shows the buy button and syncs the palette.
 * Buying checks gold and asks for confirmation. buyit then unlocks the item, appends its ID to the
 * GotCloth setting, deducts and saves gold, reloads data and rebuilds the current category list.
 * Every list button is given this view through RefreshUI.
 */
using System;
using System.Collections.Generic;
using KSFramework;
using UnityEngine;

/// <summary>
/// 服饰商店界面。
/// </summary>
public class BWUIStoreView : BWUIBase
{
    #region UI 变量

    protected UIButton btnBack;
    protected UIButton btnBuy;
    protected Transform selectGrid;
    protected Transform pinchGrid;
    protected Palette itemPalette;

    /// <summary>
    /// leftItem is keyed by category ID and rightItem by cloth ID. selectChange reads
    /// rightItem.Count to detect the first listed item.
    /// </summary>
    private Dictionary<int, StoreItemBtn> leftItem = new Dictionary<int, StoreItemBtn>();
    private Dictionary<int, StoreItemBtn> rightItem= new Dictionary<int, StoreItemBtn>();
    /// <summary>
    /// Prefab paths for the list buttons, which FindUI assigns. CreateSelectItem needs them, so
    /// FindUI must have run before it.
    /// </summary>
    private string itemleft = string.Empty;
    private string itemright=string.Empty;

    private PlayerSave playsave1;
    private PlayerAvatar player1;
    private Transform Trans1;
    private GameObject showRoleEffect;
    private DanceCamera showCamera;
    protected UIEventListener playerDragEvent;

    /// <summary>
    /// 当前查看衣服
    /// </summary>
    private ClothItem Nowitem = null;

    /// <summary>
    /// 试穿衣服
    /// </summary>
    private ClothItem tempitem = null;
    /// <summary>
    /// 衣服类型
    /// </summary>
    private int tempID;
    /// <summary>
    /// currClothStyle holds the style list of the previewed cloth, and ColorChange type 2 recolours
    /// all of its entries together.
    /// </summary>
    private StyleItem currStyle;
    private List<StyleItem> currClothStyle=new List<StyleItem>();

    #endregion

    #region 创建显示人物
    /// <summary>
    /// Builds a fresh avatar from a new save and parents it to modelTrans. Open calls this each
    /// time, and Close deletes the avatar.
    /// </summary>
    private void CreatePerson()
    {
        playsave1 = new PlayerSave("newCharactor");
        player1 = AvatarSystem.Instance.ShowPlayer(playsave1, AvatarType.Model);
        player1.target.position = Trans1.position;
        player1.target.rotation = Trans1.rotation;
        player1.target.parent = Trans1;
    }
    #endregion

    #region 代码逻辑部分
    #region 角色旋转事件
    /// <summary>
    /// 角色旋转委托。
    /// </summary>
    public event Action<Vector2> ActionOnPlayerRoate;

    #endregion
    /// <summary>
    /// 创建左边选择栏
    /// </summary>
    private void CreateSelectItem()
    {
        // Rebuilds the category list from scratch. Entries are keyed by ID, so a repeated ID
        // overwrites its dictionary entry while both button objects stay in the grid.
        UITools.DestroyChildren(selectGrid);
        GameObject go =null;

        leftItem.Clear();
        go = UITools.CreateObject(selectGrid.transform,itemleft);
        leftItem[7] = go.GetComponent<StoreItemBtn>();
        leftItem[7].RefreshUI(Singleton<ServerData>.Instance.RoleUIDatall[7].type, Singleton<ServerData>.Instance.RoleUIDatall[7].ID, Localization.Get("rphuiname7"), this);
   
        foreach (RolePinchUI item in Singleton<ServerData>.Instance.RoleUIData[4])
        {
            go = UITools.CreateObject(selectGrid.transform, itemleft);
            leftItem[item.ID] = go.GetComponent<StoreItemBtn>();
            leftItem[item.ID].RefreshUI(item.type, item.ID, Localization.Get("rphuiname" + item.ID.ToString()), this);
        }

        selectGrid.parent.GetComponent<UIScrollView>().ResetPosition(); ;
        selectGrid.GetComponent<UIGrid>().repositionNow = true;

        selectChange(1,0);

        UICamera.selectedObject = selectGrid.GetChild(0).gameObject;
    }
    /// <summary>
    /// type 3 means a category with id as a RoleUIDatall key, and type 5 means a clothing item with
    /// id as a ClothItemData key. Other types fall through without effect.
    /// </summary>
    public void selectChange(int type,int id)
    {
        GameObject go = null;
       
        switch (type)
        {
            case 3:
                // Only the first element of the category's itemID array is used, both for the
                // camera and for filtering.
                string[] types = Singleton<ServerData>.Instance.RoleUIDatall[id].itemID;

                ChangeFpoint(types[0]);

                UITools.DestroyChildren(pinchGrid);
                rightItem.Clear();
                //衣服类型
                foreach (ClothItem item in Singleton<ServerData>.Instance.ClothItemData.Values)
                {
                    // locked == 1 marks an item not yet bought; buyit sets it to 0, so bought
                    // clothes drop out of the list.
                    if (types[0] == item.itemType && item.name != "none" && item.locked == 1)
                    {
                        go = UITools.CreateObject(pinchGrid.transform, itemright);
                        rightItem[item.ID] = go.GetComponent<StoreItemBtn>();
                        rightItem[item.ID].RefreshUI(5, item.ID, Localization.Get("Cloth" + item.ID.ToString()), this);
                        // The first listed item is highlighted and previewed at once through a
                        // recursive type 5 call.
                        if (rightItem.Count == 1)
                        { 
                            go.GetComponent<UIButton>().SetState(UIButtonColor.State.Hover, false);
                            selectChange(5, item.ID);
                        }
                    }
                }
                pinchGrid.parent.GetComponent<UIScrollView>().ResetPosition(); ;
                pinchGrid.GetComponent<UIGrid>().repositionNow = true;

                // This runs after that recursive preview and clears its Nowitem and buy button.
                // The auto-previewed item therefore has to be clicked before it can be bought.
                Nowitem = null;
                btnBuy.gameObject.SetActive(false);
                tempID = id;
                break;
            case 5:
                ClothItem item1 = Singleton<ServerData>.Instance.ClothItemData[id];
                // Panty, chest and hair are applied without try-on tracking. Any other type first
                // removes the previous try-on part by its item type.
                if (item1.itemType == "panty" || item1.itemType == "chest" || item1.itemType == "hair")
                {
                }
                else
                {
                    if (tempitem != null)
                    {
                        AvatarSystem.Instance.deletPart(player1, tempitem.itemType);
                        tempitem = null;
                    }

                    tempitem = item1;
                }
                    //衣服选择
                    AvatarSystem.Instance.changeCloth(player1,id);
                    Nowitem = item1;
                btnBuy.gameObject.SetActive(true);
                //衣服颜色选择
                if (player1.matsystem.clothColor.ContainsKey(id))
                {
                    currClothStyle = player1.matsystem.clothColor[id];
                    itemPalette.setColor(2, currClothStyle[0].getColor());
                }
                break;
        }

    }
    /// <summary>
    /// Offsets the camera by 1.2 for head items, by -1.2 for leg and foot items, and by 0 for
    /// everything else.
    /// </summary>
    private void ChangeFpoint(string itemType)
    {
        switch (itemType)
        {
            case "hair"://头发
            case "headwear"://折扇
            case "neck"://项圈
                showCamera.headCamera(1.2f);
            break;
            case "stocking"://丝袜
            case "ankle"://脚环
            case "shoes":
            showCamera.headCamera(-1.2f);//鞋
                break;
            default:
                showCamera.headCamera(0f);
                break;
        }
    }
    /// <summary>
    /// 颜色设置
    /// </summary>
    public void ColorChange(int type,Color color)
    {
        // Type 1 recolours currStyle when it is set. Type 2 recolours every style of the current
        // cloth and saves them. Other types are ignored.
        if (type == 1 && currStyle != null)
        {
            currStyle.SetColor(color);
            player1.matsystem.saveStyleData(player1,currStyle);
        }
        else if (type == 2)
        {
            foreach (StyleItem item in currClothStyle)
            {
                item.SetColor(color);
            }
            player1.matsystem.saveClothStyleData(player1, currClothStyle);
        }
    }
    /// <summary>
    /// 玩家人物旋转
    /// </summary>
    protected virtual void OnPlayerRotate(GameObject mGo, Vector2 mDelta)
    {
        if (player1 != null && player1.target != null)
        {
            player1.target.Rotate(player1.target.up * -mDelta.x);
        }
        if (ActionOnPlayerRoate != null)
            ActionOnPlayerRoate(mDelta);
    }

    /// <summary>
    /// 购买界面
    /// </summary>
    protected virtual void OnBuyButtonClick()
    {
        // Gold is checked before the confirmation box, and buyit runs only when the player
        // confirms. In msg500, "#" becomes the item name and "@" the price, so a sell value of 300
        // is shown as "300".
        if (Nowitem == null)
            return;

        AudioControl.Instance.PlayUIAudio((int)AudioControl.Audio_UI.SmallClick);

        string name = Localization.Get("Cloth" + Nowitem.ID.ToString());
        int price = Nowitem.sell;
        if (Singleton<ServerData>.Instance.playerData.PlayerGold < price)
        {
            LoadingOrError.DynamicTopTipUI(Localization.Get("msg499"));
            return;
        }
        string ss = Localization.Get("msg500").Replace("#", name);
        LoadingOrError.ShowChoiceBoxTip(ss.Replace("@", price.ToString()),
                    () => { buyit(); });

    }
    private void buyit()
    {
        // The name is read first because the later selectChange(3) call sets Nowitem to null. The
        // ID is appended to the comma list, so "1" becomes "1,12" for item 12. Gold is not
        // rechecked here.
        string name = Localization.Get("Cloth" + Nowitem.ID.ToString());

        Nowitem.locked = 0;
        Singleton<ServerData>.Instance.ClothItemData[Nowitem.ID].locked = 0;
        string getCloth = PlayerSave.loadSetting("GotCloth", "1");
        getCloth = getCloth + "," + Nowitem.ID.ToString();
        PlayerSave.saveSetting("GotCloth", getCloth);

        Singleton<ServerData>.Instance.playerData.PlayerGold -= Nowitem.sell;
        AchievementManager.Ins.playGold = Singleton<ServerData>.Instance.playerData.PlayerGold;

        PlayerSave.saveSetting("PlayerGold", Singleton<ServerData>.Instance.playerData.PlayerGold);
        Singleton<ServerData>.Instance.DataInit();
        EventManager.TriggerEvent(EventManager.EventType.goldchange);
        // Rebuilding the current category removes the now-unlocked item from the list, clears
        // Nowitem and hides the buy button. A tempID of 0 means no category has been opened.
        if (tempID != 0) {  
           
            selectChange(3,tempID);
        }
        LoadingOrError.DynamicTopTipUI(Localization.Get("msg501").Replace("#", name));
    }
    protected virtual void OnBackButtonClick()
    {
        AudioControl.Instance.PlayUIAudio((int)AudioControl.Audio_UI.SmallClick);
        Close();
    }

    protected override void Initialize()
    {
        viewType = BWViewType.BWUIStoreView;
        base.Initialize();

        // The category list is built once here; Open does not rebuild it.
        CreateSelectItem();
    }

    protected override void FindUI()
    {
        base.FindUI();

        btnBack = transform.Find("Container/BackButton").GetComponent<UIButton>();
        btnBuy = transform.Find("Down/BtnYes").GetComponent<UIButton>();

        Trans1 = GameObject.Find("modelTrans").transform;
        showRoleEffect = Trans1.Find("mainFX").gameObject;
        // includeInactive is true, so DanceCamera is found even while mainFX is hidden before
        // Open.
        showCamera = showRoleEffect.GetComponentInChildren<DanceCamera>(true);

        //界面
        selectGrid = transform.Find("Left/SelectList/Grid");
        pinchGrid = transform.Find("Right/PinchList/Grid");

        itemPalette = transform.Find("Right/Palette").GetComponent<Palette>();

        itemleft = "UI/UIItem/StoreItemType";
        itemright = "UI/UIItem/StoreItem";

        playerDragEvent = transform.Find("picPlayerDrag").GetComponent<UIEventListener>();
    }

    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        btnBack.onClick.Add(new EventDelegate(OnBackButtonClick));
        btnBuy.onClick.Add(new EventDelegate(OnBuyButtonClick));
        playerDragEvent.onDrag += OnPlayerRotate;
    }

    protected override void CancelEvent()
    {
        base.CancelEvent();
        btnBack.onClick.Clear();
        btnBuy.onClick.Clear();

        playerDragEvent.onDrag -= OnPlayerRotate;
    }
    public override void RefreshUI()
    {
        base.RefreshUI();
    }
    public override void Open()
    {
        // A new avatar wears no try-on part, so tempitem is reset. The buy button stays hidden
        // until an item is picked.
        CreatePerson();
        tempitem = null;
        showRoleEffect.SetActive(true);

        btnBuy.gameObject.SetActive(false);
        gameObject.SetActive(true);
        base.Open();
    }
    public override void Close()
    {
        showRoleEffect.SetActive(false);
        gameObject.SetActive(false);

        // The preview avatar is deleted on every Close, and the next Open creates a new one.
        if (player1 != null && player1.target != null)
            AvatarSystem.Instance.DeletEntity(player1);
        gameObject.SetActive(false);
        base.Close();
    }
    #endregion
}
