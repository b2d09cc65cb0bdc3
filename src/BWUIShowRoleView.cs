/*
 * Presents a role gallery. RegisterEvent adds one name button per characterData entry to the grid.
 * A click, or RefreshUI picking the first button, resolves the role ID from the button's name and
 * stores it in ScenesMansger.ClickRoleID. It then loads that role's data, opens the attribute tab
 * and spawns the role's avatar under the scene object "showRoleTrans". The info, story and skill
 * tabs all reset through InitTogglePanel before showing their own panel. The avatar lives in the
 * static player1, so it is replaced on every role click, deleted on Close, and turned by dragging.
 * FindUI must run first, since every other method uses the fields it fills.
 */
using System;
using System.Collections.Generic;
using KSFramework;
using UnityEngine;
using Spine;

/// <summary>
/// 角色展示界面。
/// </summary>
public class BWUIShowRoleView : BWUIBase
{
    #region UI 变量

    protected UIButton backButton;

    protected UIGrid roleItemGrid;

    protected GameObject roleItem;

    protected UIButton infoButton;
    protected UIButton storyButton;
    protected UIButton skillButton;

    protected GameObject infoPanel;
    protected GameObject storyPanel;
    protected GameObject skillPanel;

    protected UILabel roleNamePic;

    protected UILabel roleAttackLabel;
    protected UILabel roleLifeLabel;
    protected UILabel roleKillAdd;
    protected UILabel roleCounterDamageLabel;
    protected UILabel roleConnterImmuneLabel;
    protected UILabel roleDefensiveSubLabel;
    protected UILabel roleAttackPowerLabel;
    protected UILabel roleBlowPowrLabel;
    protected UILabel roleAngerGetLabel;

    protected UILabel roleNameLabel;
    protected UILabel roleAgeLabel;
    protected UILabel roleBloodLabel;
    protected UILabel roleConstellationLabel;
    protected UILabel roleBWHLabel;
    protected UILabel roleHeightLabel;
    protected UILabel roleWeightLabel;
    protected UILabel roleStoryContentLabel;

    protected Transform starTrans;
    protected UILabel gradingLabel;


    protected Transform showRoleTrans;
    protected GameObject showRoleEffect;

    /// <summary>
    /// Static, so one avatar reference is shared by every instance of this view. OnRoleItemClick
    /// deletes it before spawning the next one, and Close deletes it without clearing the
    /// reference.
    /// </summary>
    private static PlayerAvatar player1 = null;


    /// <summary>
    /// 角色旋转触摸区域
    /// </summary>
    protected UIEventListener playerDragEvent;

    /// <summary>
    /// 预设角色
    /// </summary>
    private PlayerNameType playerNameType;
    /// <summary>
    /// 角色信息
    /// </summary>
    private PlayerRole playerRole;
    /// <summary>
    /// Character data of the selected role, taken from characterData by ClickRoleID in
    /// OnRoleItemClick.
    /// </summary>
    private RoleInfo roleInfo;

    /// <summary>
    /// 角色属性信息
    /// </summary>
    private Dictionary<int, RoleAttributeInfo> roleAttributData = new Dictionary<int, RoleAttributeInfo>();

    #endregion

    #region 代码逻辑部分
    #region 角色旋转事件
    /// <summary>
    /// 角色旋转委托。
    /// </summary>
    public event Action<Vector2> ActionOnPlayerRoate;


    #endregion

    protected override void Initialize()
    {
        // The view type is assigned before the base initialization runs.
        viewType = BWViewType.BWUIShowRoleView;
        base.Initialize();
    }

    protected override void FindUI()
    {
        base.FindUI();

        //backButton
        backButton = transform.Find("Container/BackButton").GetComponent<UIButton>();

        //角色名称列表
        roleItemGrid = transform.Find("Left/Grid").GetComponent<UIGrid>();
        // Button template that RegisterEvent clones once per character. Resources.Load returns
        // null if no prefab exists at this path.
        roleItem = (GameObject)Resources.Load<GameObject>("UI/UIItem/roleNameButton");
        // Asks the NGUI grid to lay out its children again on its next update.
        roleItemGrid.repositionNow = true;

        //info
        infoButton = transform.Find("RoleInfoContainer/RoleInfoButton").GetComponent<UIButton>();
        storyButton = transform.Find("RoleInfoContainer/RoleStoryButton").GetComponent<UIButton>();
        skillButton = transform.Find("RoleInfoContainer/RoleSkillsButton").GetComponent<UIButton>();

        infoPanel = (GameObject)transform.Find("RoleInfoContainer/RoleInfo").gameObject;
        storyPanel = (GameObject)transform.Find("RoleInfoContainer/RoleStory").gameObject;
        skillPanel = (GameObject)transform.Find("RoleInfoContainer/RoleSkill").gameObject;

        //属性
        roleAttackLabel = transform.Find("RoleInfoContainer/RoleInfo/Attack/Label").GetComponent<UILabel>();
        roleLifeLabel = transform.Find("RoleInfoContainer/RoleInfo/Life/Label").GetComponent<UILabel>();
        roleKillAdd = transform.Find("RoleInfoContainer/RoleInfo/KillAdd/Label").GetComponent<UILabel>();
        roleConnterImmuneLabel = transform.Find("RoleInfoContainer/RoleInfo/ConnterImmune/Label").GetComponent<UILabel>();
        roleCounterDamageLabel = transform.Find("RoleInfoContainer/RoleInfo/CounterDamage/Label").GetComponent<UILabel>();
        roleDefensiveSubLabel = transform.Find("RoleInfoContainer/RoleInfo/DefensiveSub/Label").GetComponent<UILabel>();
        roleAttackPowerLabel = transform.Find("RoleInfoContainer/RoleInfo/AttackPower/Label").GetComponent<UILabel>();
        roleBlowPowrLabel = transform.Find("RoleInfoContainer/RoleInfo/BlowPower/Label").GetComponent<UILabel>();
        roleAngerGetLabel = transform.Find("RoleInfoContainer/RoleInfo/GetAnger/Label").GetComponent<UILabel>();

        //故事
        roleNameLabel = transform.Find("RoleInfoContainer/RoleStory/StoryView/1/NameLabel").GetComponent<UILabel>();
        roleAgeLabel = transform.Find("RoleInfoContainer/RoleStory/StoryView/2/AgeLabel").GetComponent<UILabel>();
        roleBloodLabel = transform.Find("RoleInfoContainer/RoleStory/StoryView/2/BloodLabel").GetComponent<UILabel>();
        roleConstellationLabel = transform.Find("RoleInfoContainer/RoleStory/StoryView/3/ConstellationLabel").GetComponent<UILabel>();
        roleBWHLabel = transform.Find("RoleInfoContainer/RoleStory/StoryView/3/BWHLabel").GetComponent<UILabel>();
        roleHeightLabel = transform.Find("RoleInfoContainer/RoleStory/StoryView/4/HeightLabel").GetComponent<UILabel>();
        roleWeightLabel = transform.Find("RoleInfoContainer/RoleStory/StoryView/4/WeightLabel").GetComponent<UILabel>();
        roleStoryContentLabel = transform.Find("RoleInfoContainer/RoleStory/StoryView/5/StoryContentLabel").GetComponent<UILabel>();

        //显示角色名图片
        roleNamePic = transform.Find("RoleName").GetComponent<UILabel>();  

        //角色评级
        gradingLabel = transform.Find("RoleInfoContainer/RoleInfo/Grading/Label").GetComponent<UILabel>();
        starTrans = transform.Find("RoleInfoContainer/RoleInfo/Grading/Grading");

        //显示人物位置
        showRoleTrans = GameObject.Find("showRoleTrans").transform;
        showRoleEffect = showRoleTrans.Find("RoleFX").gameObject;
        playerDragEvent = transform.Find("picPlayerDrag").GetComponent<UIEventListener>();
        
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        // Indexes the first grid child, so the grid must already hold the name buttons from
        // RegisterEvent or this throws. The button becomes UICamera's selected object for
        // navigation and is then handled as if clicked.
        GameObject first = roleItemGrid.GetChildList()[0].gameObject;
        UICamera.selectedObject = first;
        OnRoleItemClick(first);
    }

    protected override void RegisterEvent()
    {
        base.RegisterEvent();

        // Each handler is appended to the button's onClick list. CancelEvent clears these lists
        // entirely.
        backButton.onClick.Add(new EventDelegate(OnBackButtonClick));     
        infoButton.onClick.Add(new EventDelegate(OnInfoButtonClick));
        storyButton.onClick.Add(new EventDelegate(OnStoryButtonClick));
        skillButton.onClick.Add(new EventDelegate(OnSkillButtonClick));
        playerDragEvent.onDrag += OnPlayerRotate;

        //角色名称
        foreach (var p in Singleton<ServerData>.Instance.characterData.Values)
        {
            GameObject id = NGUITools.AddChild(roleItemGrid.gameObject, roleItem);
            id.transform.Find("RoleNameLabel").GetComponent<UILabel>().text = Localization.Get("CinfoName" + p.CharacterId).ToUpper();          
            id.name = p.CharacterModelid;
            // Assigns rather than adds the handler, so a reused listener keeps only this click
            // handler.
            UIEventListener.Get(id).onClick = OnRoleItemClick;
        }
    }

    protected override void CancelEvent()
    {
        base.CancelEvent();
        backButton.onClick.Clear();
        infoButton.onClick.Clear();
        storyButton.onClick.Clear();
        skillButton.onClick.Clear();

        playerDragEvent.onDrag -= OnPlayerRotate;
        // Removes the listener component from every grid child, which detaches the role click
        // handlers while the buttons themselves stay in the grid. Unity carries out Destroy at the
        // end of the frame.
        for (int a = 0; a < roleItemGrid.GetChildList().Count; a++)
        {
            Destroy(roleItemGrid.GetChildList()[a].gameObject.GetComponent<UIEventListener>());
        }
    }
    /// <summary>
    /// 角色名点击
    /// </summary>
    protected virtual void OnRoleItemClick(GameObject go)
    {
        // Order matters here. ClickRoleID must be set before the role data is read,
        // OnInfoButtonClick reads it, and the old avatar is removed before the new one is spawned.
        AudioControl.Instance.PlayUIAudio((int)AudioControl.Audio_UI.ChooseChange);

        // Button names hold CharacterModelid. GetRoleID returns 0 when none of the player's roles
        // matches.
        ScenesMansger.ClickRoleID = GetRoleID(go.name);

        // Both lookups index dictionaries by the role ID and throw KeyNotFoundException when the
        // ID is missing, for example a 0 from GetRoleID when no role has ID 0.
        playerRole = Singleton<ServerData>.Instance.playerData.PlayerRoles.GetPlayerRoles()[ScenesMansger.ClickRoleID];
        roleInfo = Singleton<ServerData>.Instance.characterData[ScenesMansger.ClickRoleID];

        // Enum.Parse is case-sensitive and throws ArgumentException unless the model id is exactly
        // a PlayerNameType member name.
        playerNameType = (PlayerNameType)Enum.Parse(typeof(PlayerNameType), roleInfo.CharacterModelid);
        roleNamePic.text = roleInfo.CharacterName.ToUpper();

        // Switches to the attribute tab on every role change. The tab has no already-open guard,
        // so its labels are refilled for the new ClickRoleID.
        OnInfoButtonClick();

        //展示人物
        if (player1 != null && player1.target != null)
            AvatarSystem.Instance.DeletEntity(player1);
        // Replaces the shared P1Save with a save built from this character's name, and ShowPlayer
        // then builds the avatar from it.
        PlayerSave.P1Save = new PlayerSave(roleInfo.CharacterName);

        player1 = AvatarSystem.Instance.ShowPlayer(PlayerSave.P1Save, AvatarType.Select);
        // Transform.parent keeps the world pose when it is set, so the avatar stays exactly at
        // showRoleTrans and follows that transform afterwards.
        player1.target.position = showRoleTrans.position;
        player1.target.rotation = showRoleTrans.rotation;
        player1.target.parent = showRoleTrans;
        setRoleAnimation(player1, false);    

    }

    /// <summary>
    /// 获取角色ID
    /// </summary>
    private int GetRoleID(string roleName) {
        // Walks all of the player's roles and looks up each role's character. When several roles
        // share the model id, the last match wins; when none matches, the result stays 0. The
        // characterData indexer throws if a role has no character entry.
        int roleLimit = 0;
        foreach (PlayerRole role in Singleton<ServerData>.Instance.playerData.PlayerRoles.GetPlayerRoles().Values)
        {
            if (Singleton<ServerData>.Instance.characterData[role.Roleid].CharacterModelid == roleName)
            {
                roleLimit = role.Roleid;
            }
        }
        return roleLimit;
    }

    /// <summary>
    /// 玩家人物旋转
    /// </summary>
    protected virtual void OnPlayerRotate(GameObject mGo, Vector2 mDelta)
    {
        // Turns the avatar about its up axis by the negative horizontal drag, so a delta.x of 10
        // turns it by -10 degrees. Without an avatar only the event is raised.
        if (player1 != null && player1.target != null)
        {
            player1.target.Rotate(player1.target.up * -mDelta.x);
        }
        if (ActionOnPlayerRoate != null)
            ActionOnPlayerRoate(mDelta);
    }

    private void setRoleAnimation(PlayerAvatar player, bool right)
    {
        // Vector3 is a struct, so playerpos is a copy and the offsets below take effect only when
        // it is written back at the end. The offset is added to the current position. It therefore
        // lands once per spawned avatar, because OnRoleItemClick calls this right after placing
        // it.
        Vector3 playerpos = player.target.position;
        // Selects the stand pose index, facial expression and vertical offset by fightType. For
        // example "BuHuaGu" placed at y = 0 ends at y = 0.2. An unmatched value keeps the current
        // pose and face and still sets IsMirror.
        switch (player.playerdata.fightType)
        {
            case "Claudia"://克劳迪亚
                player.animator.SetInteger("StandType", 1);
                player.facesystem.makeFace(FaceType.Smile, 0.3f);
                break;
            case "BuHuaGu"://布花姑
                player.animator.SetInteger("StandType", 3);
                player.facesystem.makeFace(FaceType.Well, 0.3f);
                playerpos.y += 0.2f;
                break;
            case "JiXieNv"://机械女
                player.animator.SetInteger("StandType", 8);
                player.facesystem.makeFace(FaceType.Angry, 0.3f);
                playerpos.y -= 0.1f;
                break;
            case "Lighting"://洛丽塔
                player.animator.SetInteger("StandType", 7);
                player.facesystem.makeFace(FaceType.None, 0.3f);
                playerpos.y += 0.06f;
                break;
            case "NvBoss":
                player.animator.SetInteger("StandType", 5);
                player.facesystem.makeFace(FaceType.Fawn, 0.3f);
                playerpos.y += 0.1f;
                break;
            case "Suger":
                player.animator.SetInteger("StandType", 2);
                player.facesystem.makeFace(FaceType.Playful, 0.3f);
                playerpos.y += 0.16f;
                break;
            case "WuNiang":
                player.animator.SetInteger("StandType", 6);
                player.facesystem.makeFace(FaceType.Smile, 0.3f);
                playerpos.y += 0.1f;
                break;
            case "Yulya":
                player.animator.SetInteger("StandType", 4);
                player.facesystem.makeFace(FaceType.None, 0.3f);
                break;
            case "ZuiQuan":
                player.animator.SetInteger("StandType", 9);
                player.facesystem.makeFace(FaceType.Proud, 0.3f);
                break;
            case "GuiNv":
                player.animator.SetInteger("StandType", 10);
                player.facesystem.makeFace(FaceType.None, 0.3f);
                break;
        }
        player.animator.SetBool("IsMirror", right);
        player.target.position = playerpos;

    }

    /// <summary>
    /// 技能界面
    /// </summary>
    protected virtual void OnSkillButtonClick()
    {
        // Returns when the skill tab is already open, which avoids replaying the sound and
        // reloading the skill data.
        if (skillPanel.activeSelf)
        {
            return;
        }
        AudioControl.Instance.PlayUIAudio((int)AudioControl.Audio_UI.ClassChange);

        InitTogglePanel();
        skillPanel.SetActive(true);
        skillButton.transform.Find("Sprite").gameObject.SetActive(true);

        // Loads gesture data for the selected role before the skill list is rebuilt from it.
        Singleton<SkillGestureData>.Instance.GetSkillGesture(ScenesMansger.ClickRoleID);

        //技能按钮列表
        MovesContaniner.Instance.InitSkillList();

      
    }

    /// <summary>
    /// 故事界面
    /// </summary>
    protected virtual void OnStoryButtonClick()
    {
        // Returns when the story tab is already open, so the labels are not refilled.
        if (storyPanel.activeSelf)
        {
            return;
        }
        AudioControl.Instance.PlayUIAudio((int)AudioControl.Audio_UI.ClassChange);

        // This local shadows the roleInfo field and is fetched again by ClickRoleID.
        RoleInfo roleInfo = Singleton<ServerData>.Instance.characterData[ScenesMansger.ClickRoleID];
        InitTogglePanel();
        storyPanel.SetActive(true);
        storyButton.transform.Find("Sprite").gameObject.SetActive(true);

        // Each label joins a localized caption (menu162 to menu169) with a value. Name,
        // constellation and story come from localization keys built from CharacterId; the other
        // values come straight from RoleInfo, and the weight gets "Kg" appended.
        roleNameLabel.text = Localization.Get("menu162") + Localization.Get("CinfoName" + roleInfo.CharacterId);
        roleAgeLabel.text =  Localization.Get("menu163") + roleInfo.CharacterAge;
        roleBloodLabel.text =  Localization.Get("menu164") + roleInfo.CharacterBlood;
        roleConstellationLabel.text = Localization.Get("menu165") + Localization.Get("CinfoCon" + roleInfo.CharacterId);
        roleBWHLabel.text =  Localization.Get("menu166") + roleInfo.CharacterBWH;
        roleHeightLabel.text =  Localization.Get("menu167") + roleInfo.CharacterHeight;
        roleWeightLabel.text = Localization.Get("menu168") + roleInfo.CharacterWeight + "Kg";
        roleStoryContentLabel.text = Localization.Get("menu169") + Localization.Get("CinfoStory" + roleInfo.CharacterId);
    }

    /// <summary>
    /// 属性界面
    /// </summary>
    protected virtual void OnInfoButtonClick()
    {
        // Unlike the other tabs, this one has no already-open guard, which lets OnRoleItemClick
        // refresh it for a newly chosen role.
        AudioControl.Instance.PlayUIAudio((int)AudioControl.Audio_UI.ClassChange);

        InitTogglePanel();
        infoPanel.SetActive(true);
        infoButton.transform.Find("Sprite").gameObject.SetActive(true);

        int id = ScenesMansger.ClickRoleID;
        roleAttributData = Singleton<ServerData>.Instance.roleAttributData;
        // When the labels were never found, the method returns after the panel is shown but before
        // any text is written.
        if (roleAttackLabel == null)
            return;

        roleAttackLabel.text = roleAttributData[id].RoleATK.ToString();
        roleLifeLabel.text = roleAttributData[id].RoleHP.ToString();
        roleKillAdd.text = roleAttributData[id].RoleCritical.ToString();
        // Ratio values are scaled to percent, so 0.25 is shown as "25%".
        roleCounterDamageLabel.text = (roleAttributData[id].RoleWreck * 100).ToString() + "%";
        roleConnterImmuneLabel.text = (roleAttributData[id].RoleLowBeWreck * 100).ToString() + "%";
        roleDefensiveSubLabel.text = (roleAttributData[id].RoleParryReduction * 100).ToString() + "%";
        roleAttackPowerLabel.text = roleAttributData[id].RoleAttackObtain.ToString();
        roleBlowPowrLabel.text = roleAttributData[id].RoleBeAttackObtain.ToString();
        roleAngerGetLabel.text = (roleAttributData[id].RoleRevengeObtain * 100).ToString() + "%";


        //角色评级
        int roleLv = Singleton<ServerData>.Instance.playerData.PlayerRoles.GetPlayerRoles()[ScenesMansger.ClickRoleID].Level;
        int roleStarLv = Singleton<ServerData>.Instance.playerData.PlayerRoles.GetPlayerRoles()[ScenesMansger.ClickRoleID].starNum;
        // Mathf.RoundToInt rounds halves to even, so 50 gives 2.5, which becomes 2, while 70 gives
        // 3.5, which becomes 4.
        int roleStarNum = Mathf.RoundToInt(roleStarLv / 20f);
        switch (LoadingOrError.GetRoleGrading(roleLv)) {
            case 0:
                gradingLabel.text = Localization.Get("msg178");               
                break;
            case 1:
                gradingLabel.text = Localization.Get("msg179");   
                break;
            case 2:
                gradingLabel.text = Localization.Get("msg180");
                break;
            case 3:
                gradingLabel.text = Localization.Get("msg181");
                break;
            case 4:
                gradingLabel.text = Localization.Get("msg182");
                break;
            case 5:
                gradingLabel.text = Localization.Get("msg225");
                break;
        }

        // Each child of starTrans is a star slot. Its first child, the filled star, is shown for
        // the first roleStarNum slots and hidden for the rest.
        for (int i = 0; i < starTrans.childCount; i++)
        {
            if (i < roleStarNum)
            {
                starTrans.GetChild(i).GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                starTrans.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides all three panels and their highlight sprites. Every tab handler calls this before
    /// showing its own, so only one panel is ever visible.
    /// </summary>
    protected virtual void InitTogglePanel()
    {
        infoButton.transform.Find("Sprite").gameObject.SetActive(false);
        storyButton.transform.Find("Sprite").gameObject.SetActive(false);
        skillButton.transform.Find("Sprite").gameObject.SetActive(false);

        infoPanel.SetActive(false);
        storyPanel.SetActive(false);
        skillPanel.SetActive(false);
    }

    protected virtual void OnBackButtonClick()
    {
        InitTogglePanel();
        AudioControl.Instance.PlayUIAudio((int)AudioControl.Audio_UI.SmallClick);
        Close();
    }

    public override void Open()
    {
        // The effect and the view's own object are enabled before the base Open runs.
        showRoleEffect.SetActive(true);
        gameObject.SetActive(true);
        base.Open();
    }

    public override void Close()
    {
        // Besides hiding the view, this deletes the shown avatar. player1 still points at it
        // afterwards, and the next role click checks its target before deleting again.
        showRoleEffect.SetActive(false);
        gameObject.SetActive(false);
        if (player1 != null && player1.target != null)
            AvatarSystem.Instance.DeletEntity(player1);
        base.Close();
    }
    #endregion
}
