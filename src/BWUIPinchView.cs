/*
 * A character-customisation screen that shows one editable avatar at a scene anchor and lets the
 * user change its face and body sliders, colours, clothes, pose and camera, and save or load named
 * presets. Tabs and buttons fill grids with ItemSelectBtn or ControlSlider items, and those items
 * call back into selectChange, pinchChange or ColorChange. selectChange dispatches on a numeric
 * type code. The avatar (player1) is rebuilt from the working save playsave1 whenever a preset is
 * loaded. currFile, currCloth and currClothCount track the chosen preset and outfit across the
 * load, save and delete handlers. CreatePerson needs Trans1, which FindUI fills in, so FindUI must
 * have run before it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BWUIPinchView : BWUIBase
{
	protected UIButton backButton;
	
	protected UIToggle btnPerson;
	
	protected UIToggle btnCloth;
	
	protected UIButton btnLoad;
	
	protected UIButton btnSave;
	
	protected Transform roleGrid;
	
	protected UIButton btnPhotoYes;
	
	protected UIButton btnPhotoNo;
	
	protected Transform photoroot;
	
	/// <summary>
	/// These four toggles set clothViewID to 0 to 3. togglecloth4 is hidden unless
	/// AvatarSystem.exposeLayer is 1.
	/// </summary>
	protected UIToggle togglecloth1;
	
	protected UIToggle togglecloth2;
	
	protected UIToggle togglecloth3;
	
	protected UIToggle togglecloth4;

	protected UIButton btnFaceUp;
	
	protected UIButton btnFaceDown;
	
	protected UIButton btnFaceReset;
	
	/// <summary>
	/// The body buttons step the animator's StandType through 0 to 7 and wrap at both ends.
	/// </summary>
	protected UIButton btnBodyUp;
	
	protected UIButton btnBodyDown;
	
	protected UIButton btnBodyReset;
	
	protected UIButton btnCameraHead;
	
	protected UIButton btnCameraBody;
	
	protected UIButton btnCameraReset;
	
	/// <summary>
	/// btnLoad1 loads a preset's body only, btnLoad2 loads only its chosen outfit, and btnLoad3
	/// loads both.
	/// </summary>
	protected UIButton btnLoad1;
	
	protected UIButton btnLoad2;
	
	protected UIButton btnLoad3;
	
	protected UIButton btnSave1;
	
	protected UIButton btnSave2;
	
	protected UIButton btnSave3;
	
	protected UIButton btnSave4;
	
	protected UIButton btnSave5;
	
	protected UIButton btnSave6;

	protected Transform selectGrid;
	
	protected Transform pinchGrid;
	
	protected Transform colorGrid;
	
	protected Transform clothGrid;
	
	protected Palette itemPalette;

	protected Transform loadMenu;
	
	protected Transform saveMenu;

	protected Transform clothRoot;
	
	protected UITexture roleTexture;

	/// <summary>
	/// backA is shown for slider pages and backB for list pages. selectChange and CreateFileItem
	/// swap them.
	/// </summary>
	protected Transform backA;
	
	protected Transform backB;

	protected Transform newcsRoot;
	
	protected UIButton btnYes;
	
	protected UIButton btnNo;
	
	protected UIInput newCharactorName;
	
	protected UILabel tipsLabel;

	/// <summary>
	/// Sliders on the current page, keyed by pinch item id. They are rebuilt each time a type 1 or
	/// 2 page opens.
	/// </summary>
	Dictionary<int, ControlSlider> pinchItem = new Dictionary<int,ControlSlider>();

	Dictionary<int, ItemSelectBtn> leftItem = new Dictionary<int,ItemSelectBtn>();

	/// <summary>
	/// This is shared by several right-hand lists. Keys are cloth IDs, colour IDs, file indexes or
	/// outfit keys, depending on which list last filled it. Every rebuild clears it, but case 6
	/// writes outfit keys on top of the file-index entries.
	/// </summary>
	Dictionary<int, ItemSelectBtn> rightItem = new Dictionary<int,ItemSelectBtn>();

	Dictionary<int, ItemSelectBtn> downItem = new Dictionary<int,ItemSelectBtn>();

	/// <summary>
	/// Prefab paths for the list items. FindUI assigns them and UITools.CreateObject instantiates
	/// them.
	/// </summary>
	string itempinch = string.Empty;

	string itemselect = string.Empty;

	string itemtitle = string.Empty;

	string itemright = string.Empty;

	string itemcloth = string.Empty;

	string itemrole = string.Empty;

	/// <summary>
	/// Working save data behind the shown avatar. Loads copy preset data into it before ShowPlayer
	/// rebuilds the avatar, and saves copy out of it. Key 0 of clothSave and clothcolorSave holds
	/// the outfit currently worn.
	/// </summary>
	PlayerSave playsave1;
	
	PlayerAvatar player1;

	/// <summary>
	/// Scene anchor. Every avatar this class creates is moved to it, rotated like it and parented
	/// under it.
	/// </summary>
	Transform Trans1;

	/// <summary>
	/// The cloth ID worn in the same slot before a locked cloth is previewed, restored by offCloth.
	/// -1 means none.
	/// </summary>
	int tempClothID = -1;

	/// <summary>
	/// ID of the locked cloth under preview. Clicking it again does nothing until offCloth resets
	/// this to -1.
	/// </summary>
	int tempID = -1;
	
	/// <summary>
	/// Name of the selected preset. Empty means none, and load and save handlers check it before
	/// acting.
	/// </summary>
	string currFile = string.Empty;
	
	/// <summary>
	/// Key of the chosen outfit within the selected preset. -1 means none is chosen.
	/// </summary>
	int currCloth = -1;
	
	/// <summary>
	/// Number of outfits in the selected preset, set by case 6. Save6 refuses to delete when it is
	/// 1.
	/// </summary>
	int currClothCount = -1;
	
	/// <summary>
	/// Style items of the worn cloth, recoloured together through palette channel 2.
	/// </summary>
	List<StyleItem> currClothStyle = new List<StyleItem>();
	
	/// <summary>
	/// Preset names in the order AllFileSaved enumerates them. The index is the id that type 6
	/// items pass back.
	/// </summary>
	List<string> savedFile = new List<string>();
	
	/// <summary>
	/// Model id of the role picked in the naming panel. While it is empty, OnbtnNameYesClick does
	/// nothing.
	/// </summary>
	string currRoleMode = string.Empty;
	
	Dictionary<int, UIKeyNavigation> uikeyDown = new Dictionary<int, UIKeyNavigation>();

	/// <summary>
	/// Pose shown through the animator's StandType. The buttons keep it within 0 to 7. Case 5 sets
	/// 8 only briefly, through the animator, and leaves this field unchanged.
	/// </summary>
	int standtype = 0;
	
	/// <summary>
	/// The last cloth view picked by the toggles. Case 5 reapplies it after putting on a new cloth.
	/// </summary>
	int clothViewID = 0;
	
	/// <summary>
	/// Target of palette channel 1. It stays null until a colour item is chosen, and ColorChange
	/// skips channel 1 until then.
	/// </summary>
	StyleItem currStyle = null;
	
	/// <summary>
	/// StandType saved before case 5 sets pose 8. saynoReturn puts it back.
	/// </summary>
	int tempPos = -1;

	protected override void Initialize()
	{	
		// viewType is set before base.Initialize runs, so the base class sees the right view type.
		viewType = BWViewType.BWUIPinchView;
		base.Initialize();
		CreatePerson();
	}

	/// <summary>
	/// Caches components by their hierarchy path. If a path is renamed, Find returns null and the
	/// GetComponent call after it throws. GameObject.Find for peplePoint searches the whole scene
	/// and sees only active objects.
	/// </summary>
	protected override void FindUI()
	{
		base.FindUI();
		
		backButton = transform.Find("Container/BackButton").GetComponent<UIButton>();
		
		btnPerson = transform.Find("Left/BtnPerson").GetComponent<UIToggle>();

		Trans1 = GameObject.Find ("peplePoint").transform;
		
		btnCloth = transform.Find("Left/BtnCloth").GetComponent<UIToggle>();
		
		btnLoad = transform.Find("Right/BtnLoad").GetComponent<UIButton>();
		
		btnSave = transform.Find("Right/BtnSave").GetComponent<UIButton>();

		btnPhotoYes = transform.Find("Down/PhotoRoot/BtnYes").GetComponent<UIButton>();

		btnPhotoNo = transform.Find("Down/PhotoRoot/BtnCancel").GetComponent<UIButton>();

		photoroot = transform.Find("Down/PhotoRoot");

		// The photo, naming, outfit, load and save panels all start hidden. Handlers reveal them
		// later.
		photoroot.gameObject.SetActive(false);

		togglecloth1 = transform.Find("Left/Option/op1/BtnToggle1").GetComponent<UIToggle>();
		
		togglecloth2 = transform.Find("Left/Option/op1/BtnToggle2").GetComponent<UIToggle>();
		
		togglecloth3 = transform.Find("Left/Option/op1/BtnToggle3").GetComponent<UIToggle>();
		
		togglecloth4 = transform.Find("Left/Option/op1/BtnToggle4").GetComponent<UIToggle>();

		btnFaceUp = transform.Find("Left/Option/op2/BtnPup").GetComponent<UIButton>();
		
		btnFaceDown = transform.Find("Left/Option/op2/BtnPdown").GetComponent<UIButton>();

		btnFaceReset = transform.Find("Left/Option/op2/BtnReset").GetComponent<UIButton>();

		btnBodyUp = transform.Find("Left/Option/op3/BtnPup").GetComponent<UIButton>();
		
		btnBodyDown = transform.Find("Left/Option/op3/BtnPdown").GetComponent<UIButton>();
		
		btnBodyReset = transform.Find("Left/Option/op3/BtnReset").GetComponent<UIButton>();

		btnCameraHead = transform.Find("Left/Option/op4/BtnPup").GetComponent<UIButton>();
		
		btnCameraBody = transform.Find("Left/Option/op4/BtnPdown").GetComponent<UIButton>();
		
		btnCameraReset = transform.Find("Left/Option/op4/BtnReset").GetComponent<UIButton>();

		btnLoad1 = transform.Find("Right/load/BtnLoad1").GetComponent<UIButton>();

		btnLoad2 = transform.Find("Right/load/BtnLoad2").GetComponent<UIButton>();

		btnLoad3 = transform.Find("Right/load/BtnLoad3").GetComponent<UIButton>();

		btnSave1 = transform.Find("Right/save/BtnSave1").GetComponent<UIButton>();

		btnSave2 = transform.Find("Right/save/BtnSave2").GetComponent<UIButton>();

		btnSave3 = transform.Find("Right/save/BtnSave3").GetComponent<UIButton>();

		btnSave4 = transform.Find("Right/save/BtnSave4").GetComponent<UIButton>();

		btnSave5 = transform.Find("Right/save/BtnSave5").GetComponent<UIButton>();

		btnSave6 = transform.Find("Right/save/BtnSave6").GetComponent<UIButton>();

		btnYes = transform.Find("Down/NewCharactor/BtnYes").GetComponent<UIButton>();
		
		btnNo = transform.Find("Down/NewCharactor/BtnCancel").GetComponent<UIButton>();

		newCharactorName = transform.Find("Down/NewCharactor/UserCode").GetComponent<UIInput>();

		roleGrid = transform.Find("Down/NewCharactor/RoleList/Grid");

		newcsRoot = transform.Find("Down/NewCharactor");
		
		newcsRoot.gameObject.SetActive(false);


		tipsLabel = transform.Find("Down/TipsLabel").GetComponent<UILabel>();
		
		tipsLabel.text = Localization.Get("msg492");

		itemPalette = transform.Find("Right/Palette").GetComponent<Palette>();

		roleTexture = transform.Find("Right/Cloth/Texture").GetComponent<UITexture>();
		
		selectGrid = transform.Find("Left/SelectList/Grid");
		
		pinchGrid = transform.Find("Right/PinchList/Grid");

		colorGrid = transform.Find("Right/ColorList/Grid");

		clothGrid = transform.Find("Right/Cloth/ClothList/Grid");
		
		clothRoot = transform.Find("Right/Cloth");
		
		clothRoot.gameObject.SetActive(false);
		
		loadMenu = transform.Find("Right/load");
		
		loadMenu.gameObject.SetActive(false);
		
		saveMenu = transform.Find("Right/save");
		
		saveMenu.gameObject.SetActive(false);

		backA = transform.Find("Right/BackA");
		
		backA.gameObject.SetActive(true);
		
		backB = transform.Find("Right/BackB");
		
		backB.gameObject.SetActive(false);

		itempinch = "UI/UIItem/ControlSlider";
		
		itemselect = "UI/UIItem/SelectButton";
		
		itemtitle = "UI/UIItem/SelectTitle";

		itemright = "UI/UIItem/SelectItem";

		itemcloth = "UI/UIItem/SelectCloth";

		itemrole = "UI/UIItem/SelectType";

		// The same exposeLayer check also hides pinch items 19 and 20 in CreateSelectItem and
		// refuses cloths 0 and 2 in case 5.
		if(AvatarSystem.exposeLayer != 1)
		{
			togglecloth4.gameObject.SetActive(false);
		}
	}
	
	public override void RefreshUI()
	{
		base.RefreshUI();
		// Shows the person tab button as pressed each time the view refreshes.
		btnPerson.GetComponent<UIButton>().SetState(UIButtonColor.State.Pressed,false);
	}

	/// <summary>
	/// Every list filled here is emptied whole in CancelEvent. Clear also drops any delegates added
	/// elsewhere, so the two methods must cover the same controls.
	/// </summary>
	protected override void RegisterEvent()
	{	
		base.RegisterEvent();
		
		backButton.onClick.Add(new EventDelegate(OnBackButtonClick));
		
		btnPerson.onChange.Add(new EventDelegate(OnbtnPersonClick));
		
		btnCloth.onChange.Add(new EventDelegate(OnbtnClothClick));
		
		btnLoad.onClick.Add(new EventDelegate(OnbtnLoadClick));
		
		btnSave.onClick.Add(new EventDelegate(OnbtnSaveClick));
		
		btnPhotoYes.onClick.Add(new EventDelegate(OnPhotoYesClick));
		
		btnPhotoNo.onClick.Add(new EventDelegate(OnPhotoNoClick));

		togglecloth1.onChange.Add(new EventDelegate(Onbtncloth1Click));
		
		togglecloth2.onChange.Add(new EventDelegate(Onbtncloth2Click));
		
		togglecloth3.onChange.Add(new EventDelegate(Onbtncloth3Click));
		
		togglecloth4.onChange.Add(new EventDelegate(Onbtncloth4Click));
		
		btnFaceUp.onClick.Add(new EventDelegate(OnFaceUpClick));
		
		btnFaceDown.onClick.Add(new EventDelegate(OnFaceDownClick));
		
		btnFaceReset.onClick.Add(new EventDelegate(OnFaceResetClick));
		
		btnBodyUp.onClick.Add(new EventDelegate(OnBodyUpClick));
		
		btnBodyDown.onClick.Add(new EventDelegate(OnBodyDownClick));
		
		btnBodyReset.onClick.Add(new EventDelegate(OnBodyResetClick));
		
		btnCameraHead.onClick.Add(new EventDelegate(OnCameraHeadClick));
		
		btnCameraBody.onClick.Add(new EventDelegate(OnCameraBodyClick));
		
		btnCameraReset.onClick.Add(new EventDelegate(OnCameraResetClick));
		
		btnLoad1.onClick.Add(new EventDelegate(OnbtnLoad1Click));
		
		btnLoad2.onClick.Add(new EventDelegate(OnbtnLoad2Click));
		
		btnLoad3.onClick.Add(new EventDelegate(OnbtnLoad3Click));
		
		btnSave1.onClick.Add(new EventDelegate(OnbtnSave1Click));
		
		btnSave2.onClick.Add(new EventDelegate(OnbtnSave2Click));
		
		btnSave3.onClick.Add(new EventDelegate(OnbtnSave3Click));
		
		btnSave4.onClick.Add(new EventDelegate(OnbtnSave4Click));
		
		btnSave5.onClick.Add(new EventDelegate(OnbtnSave5Click));
		
		btnSave6.onClick.Add(new EventDelegate(OnbtnSave6Click));
		
		btnYes.onClick.Add(new EventDelegate(OnbtnNameYesClick));
		
		btnNo.onClick.Add(new EventDelegate(OnbtnNameNoClick));
	}
	
	protected override void CancelEvent()
	{	
		base.CancelEvent();
		
		backButton.onClick.Clear();
		
		btnPerson.onChange.Clear();
		
		btnCloth.onChange.Clear();
		
		btnLoad.onClick.Clear();
		
		btnSave.onClick.Clear();
		
		btnPhotoYes.onClick.Clear();
		
		btnPhotoNo.onClick.Clear();

		togglecloth1.onChange.Clear();
		
		togglecloth2.onChange.Clear();
		
		togglecloth3.onChange.Clear();
		
		togglecloth4.onChange.Clear();
		
		btnFaceUp.onClick.Clear();
		
		btnFaceDown.onClick.Clear();
		
		btnFaceReset.onClick.Clear();
		
		btnBodyUp.onClick.Clear();
		
		btnBodyDown.onClick.Clear();
		
		btnBodyReset.onClick.Clear();
		
		btnCameraHead.onClick.Clear();
		
		btnCameraBody.onClick.Clear();
		
		btnCameraReset.onClick.Clear();
		
		btnLoad1.onClick.Clear();
		
		btnLoad2.onClick.Clear();
		
		btnLoad3.onClick.Clear();
		
		btnSave1.onClick.Clear();
		
		btnSave2.onClick.Clear();
		
		btnSave3.onClick.Clear();
		
		btnSave4.onClick.Clear();
		
		btnSave5.onClick.Clear();
		
		btnSave6.onClick.Clear();
		
		btnYes.onClick.Clear();
		
		btnNo.onClick.Clear();
	}

	/// <summary>
	/// onChange fires when a toggle turns on and when it turns off, so this acts only when turning
	/// on. Keys 1 to 3 are RoleUIData groups, and each group becomes a title followed by its
	/// buttons.
	/// </summary>
	void OnbtnPersonClick()
	{
		int[] allKeys = {1, 2, 3};
		if(btnPerson.value)
		{
			CreateSelectItem(allKeys);
		}
	}

	/// <summary>
	/// The cloth tab shows only RoleUIData group 4.
	/// </summary>
	void OnbtnClothClick()
	{
		int[] allKeys = {4};
		if(btnCloth.value)
		{
			CreateSelectItem(allKeys);
		}
	}
	
	/// <summary>
	/// The load and save menus share the preset list on the right. The palette is hidden so the
	/// list can take its place.
	/// </summary>
	void OnbtnLoadClick()
	{	
		itemPalette.gameObject.SetActive(false);
		loadMenu.gameObject.SetActive(true);
		saveMenu.gameObject.SetActive(false);
		CreateFileItem();
	}

	void OnbtnSaveClick()
	{
		itemPalette.gameObject.SetActive(false);
		loadMenu.gameObject.SetActive(false);
		saveMenu.gameObject.SetActive(true);
		CreateFileItem();
	}

	void OnFaceUpClick()
	{
		player1.facesystem.nextFace(false);
	}

	void OnFaceDownClick()
	{
		player1.facesystem.nextFace(true);
	}
	
	void OnFaceResetClick()
	{
		player1.facesystem.resetFace();
	}
	
	void OnBodyUpClick()
	{
		// 7 wraps to 0 and any other value goes up by one. For example, 3 becomes 4.
		standtype = (standtype >= 7) ? 0 : standtype + 1;
		player1.animator.SetInteger("StandType", standtype);
	}
	
	void OnBodyDownClick()
	{
		// 0 wraps to 7. For example, 3 becomes 2.
		standtype = (standtype <= 0) ? 7 : standtype - 1;
		player1.animator.SetInteger("StandType", standtype);
	}
	
	void OnBodyResetClick()
	{
		standtype = 0;
		player1.animator.SetInteger("StandType", standtype);
	}
	
	void Onbtncloth1Click()
	{
		if (togglecloth1.value)
		{
			clothViewID = 0;
			// The second argument here is always 0. Case 5 passes the cloth ID instead.
			player1.setClothView(clothViewID, 0);
		}
	}
	
	void Onbtncloth2Click()
	{
		if (togglecloth2.value)
		{
			clothViewID = 1;
			player1.setClothView(clothViewID, 0);
		}
	}
	
	void Onbtncloth3Click()
	{
		if (togglecloth3.value)
		{
			clothViewID = 2;
			player1.setClothView(clothViewID, 0);
		}
	}

	void Onbtncloth4Click()
	{
		if (togglecloth4.value)
		{
			clothViewID = 3;
			player1.setClothView(clothViewID, 0);
		}
	}
	
	void OnCameraHeadClick()
	{
		PinchCamera.Instance.headCamera();
	}
	
	void OnCameraBodyClick()
	{
		PinchCamera.Instance.bodyCamera();
	}
	
	void OnCameraResetClick()
	{
		PinchCamera.Instance.resetCamera();
	}

	/// <summary>
	/// Copies body, face, style, colour and fight type from the selected preset into playsave1. It
	/// keeps the worn outfit, then replaces the avatar with a new one built from playsave1.
	/// </summary>
	void OnbtnLoad1Click()
	{
		if (currFile != string.Empty)
		{
			// The old avatar is deleted only if it has a target object. player1 is replaced either
			// way.
			if (player1.target != null)
			{
				AvatarSystem.Instance.DeletEntity(player1);
			}
			
			PlayerSave playdata = new PlayerSave(currFile);
			playsave1.fightType = playdata.fightType;
			playsave1.bodySave = playdata.bodySave;
			playsave1.faceSave = playdata.faceSave;
			playsave1.styleSave = playdata.styleSave;
			playsave1.colorSave = playdata.colorSave;
			player1 = AvatarSystem.Instance.ShowPlayer(playsave1, AvatarType.Pinch);
			player1.target.position = Trans1.position;
			player1.target.rotation = Trans1.rotation;
			player1.target.parent = Trans1;
			// standtype returns to 0 so that the body buttons count from the start again.
			standtype = 0;
		}
		else
		{
			LoadingOrError.DynamicTopTipUI(Localization.Get("msg417"));
		}
	}
	
	/// <summary>
	/// Needs both a preset and an outfit. Only the chosen outfit is copied into key 0 of the
	/// working save, and the rest of the avatar is kept.
	/// </summary>
	void OnbtnLoad2Click()
	{
		if (currFile != string.Empty && currCloth >= 0)
		{
			if (player1.target != null)
			{
				AvatarSystem.Instance.DeletEntity(player1);
			}
			
			PlayerSave playdata = new PlayerSave(currFile);
			playsave1.clothSave[0] = playdata.clothSave[currCloth];
			playsave1.clothcolorSave[0] = playdata.clothcolorSave[currCloth];
			player1 = AvatarSystem.Instance.ShowPlayer(playsave1, AvatarType.Pinch);
			player1.target.position = Trans1.position;
			player1.target.rotation = Trans1.rotation;
			player1.target.parent = Trans1;
			standtype = 0;
		}
		else
		{
			LoadingOrError.DynamicTopTipUI(Localization.Get("msg418"));
		}
	}
	
	void OnbtnLoad3Click()
	{
		if (currFile != string.Empty)
		{
			if (player1.target != null)
			{
				AvatarSystem.Instance.DeletEntity(player1);
			}
			
			PlayerSave playdata = new PlayerSave(currFile);
			playsave1.fightType = playdata.fightType;
			playsave1.bodySave = playdata.bodySave;
			playsave1.faceSave = playdata.faceSave;
			playsave1.styleSave = playdata.styleSave;
			playsave1.colorSave = playdata.colorSave;
			// When no outfit is chosen, key 0 is used, and currCloth stays 0 afterwards, so Save5
			// and Save6 will act on that outfit.
			if (currCloth < 0)
			{
				currCloth = 0;
			}
			playsave1.clothSave[0] = playdata.clothSave[currCloth];
			playsave1.clothcolorSave[0] = playdata.clothcolorSave[currCloth];
			player1 = AvatarSystem.Instance.ShowPlayer(playsave1, AvatarType.Pinch);
			player1.target.position = Trans1.position;
			player1.target.rotation = Trans1.rotation;
			player1.target.parent = Trans1;
			standtype = 0;
		}
		else
		{
			LoadingOrError.DynamicTopTipUI(Localization.Get("msg417"));
		}
	}
	
	/// <summary>
	/// Opens the photo confirmation. Yes starts CutScreen's screenshot. PhotoComplet, which is
	/// public and not called in this class, then opens the naming panel.
	/// </summary>
	void OnbtnSave1Click()
	{
		photoroot.gameObject.SetActive(true);
	}

	void OnPhotoYesClick()
	{
		CutScreen.Instance.StartScreenShoot();
	}

	public void PhotoComplet()
	{
		photoroot.gameObject.SetActive(false);
		
		newcsRoot.gameObject.SetActive(true);
		
		CreateRoleItem();
	}

	void OnPhotoNoClick()
	{
		photoroot.gameObject.SetActive(false);
	}
	
	void OnbtnSave2Click()
	{
		if (currFile != string.Empty)
		{
			// Presets with sysType "sys" cannot be overwritten. Otherwise a confirmation box runs
			// Save2Button, with "#" in the text replaced by the preset name.
			if(PlayerSave.AllFileSaved[currFile].sysType == "sys")
			{
				LoadingOrError.DynamicTopTipUI(Localization.Get("msg429"));
			}
			else
			{
				LoadingOrError.ShowChoiceBoxTip(Localization.Get("msg413").Replace("#", currFile), Save2Button);
			}
		}
		else
		{
			LoadingOrError.DynamicTopTipUI(Localization.Get("msg417"));
		}
	}
	
	void OnbtnSave3Click()
	{
		if (currFile != string.Empty)
		{
			// "sys" presets cannot be deleted either. The confirmation runs Save3Button.
			if(PlayerSave.AllFileSaved[currFile].sysType == "sys")
			{
				LoadingOrError.DynamicTopTipUI(Localization.Get("msg430"));
			}
			else
			{
				LoadingOrError.ShowChoiceBoxTip(Localization.Get("msg415").Replace("#", currFile), Save3Button);
			}
		}
		else
		{
			LoadingOrError.DynamicTopTipUI(Localization.Get("msg417"));
		}
	}
	
	/// <summary>
	/// Adds the worn outfit to the selected preset under the lowest free key from 0 to 9. For
	/// example, with keys 0, 1 and 3 it fills key 2 and reports outfit 3. When all ten keys are
	/// taken, it shows msg428 instead.
	/// </summary>
	void OnbtnSave4Click()
	{
		if (currFile != string.Empty)
		{
			PlayerSave playdata = new PlayerSave(currFile);
			
			for (int i = 0; i < 10; i++)
			{
				if (!playdata.clothSave.ContainsKey(i))
				{
					playdata.clothSave[i] = playsave1.clothSave[0];
					playdata.clothcolorSave[i] = playsave1.clothcolorSave[0];
					playdata.saveData();
					string str = Localization.Get("msg420").Replace("#", currFile);
					str = str.Replace("@", (i+1).ToString());
					LoadingOrError.DynamicTopTipUI(Localization.Get(str));
					// Rebuilding the list reselects currFile by name, which rebuilds its outfit
					// list with the new entry.
					CreateFileItem();
					return;
				}
			}
			
			LoadingOrError.DynamicTopTipUI(Localization.Get("msg428"));
		}
		else
		{
			LoadingOrError.DynamicTopTipUI(Localization.Get("msg421"));
		}
	}

	void OnbtnSave5Click()
	{
		if (currCloth >= 0)
		{
			string str = Localization.Get("msg414").Replace("#", currFile);
			// "@" gets currCloth + 1, so outfits are numbered from 1 for the user. Key 0 shows as
			// 1.
			str = str.Replace("@", (currCloth+1).ToString());
			LoadingOrError.ShowChoiceBoxTip(str, Save5Button);

		}
		else
		{
			LoadingOrError.DynamicTopTipUI(Localization.Get("msg418"));
		}
	}
	
	void OnbtnSave6Click()
	{
		// A preset always keeps at least one outfit, so deletion is refused when only one remains.
		if (currClothCount == 1)
		{
			LoadingOrError.DynamicTopTipUI(Localization.Get("msg427"));
		}
		else if (currCloth >= 0)
		{
			string str = Localization.Get("msg414").Replace("#", currFile);
			str = str.Replace("@", (currCloth+1).ToString());
			LoadingOrError.ShowChoiceBoxTip(str, Save6Button);
		}
		else
		{
			LoadingOrError.DynamicTopTipUI(Localization.Get("msg418"));
		}
	}

	void OnbtnNameYesClick()
	{
		string str = newCharactorName.value;

		// CreateRoleItem preselects role 1 when it exists, so the role mode is normally already
		// set here.
		if(currRoleMode != string.Empty)
		{
			if(str != string.Empty)
			{
				// Names are compared exactly against the presets listed at the last refresh, and a
				// match is refused.
				foreach(string check in savedFile)
				{
					if(str == check)
					{
						LoadingOrError.DynamicTopTipUI(Localization.Get("msg419"));
						return;
					}
				}

				// The working save itself is renamed and marked as a user preset. playsave1 keeps
				// this name and sysType after the save.
				playsave1.name = str;
				playsave1.sysType = "None";
				playsave1.fightType = currRoleMode;
				playsave1.saveData();
				// The screenshot is stored under the same name that CreateFileItem later looks up
				// as name + "0.png".
				CutScreen.Instance.Savepic(str);

				newcsRoot.gameObject.SetActive(false);

				AchievementManager.Ins.UnlockAchievement(Achievement.CreateNewRole);

				LoadingOrError.DynamicTopTipUI(Localization.Get("msg422").Replace("#", str));
				
				CreateFileItem();
			}
			else
			{
				LoadingOrError.DynamicTopTipUI(Localization.Get("msg426"));
			}
		}
	}
	
	void OnbtnNameNoClick()
	{
		newcsRoot.gameObject.SetActive(false);
	}

	/// <summary>
	/// Overwrites the preset's body data and its key 0 outfit with the working save. Its other
	/// outfits are left as they were.
	/// </summary>
	void Save2Button()
	{
		PlayerSave playdata = new PlayerSave(currFile);
		
		playdata.fightType = playsave1.fightType;
		playdata.bodySave = playsave1.bodySave;
		playdata.faceSave = playsave1.faceSave;
		playdata.styleSave = playsave1.styleSave;
		playdata.colorSave = playsave1.colorSave;
		playdata.clothSave[0] = playsave1.clothSave[0];
		playdata.clothcolorSave[0] = playsave1.clothcolorSave[0];
		
		playdata.saveData();
		
		LoadingOrError.DynamicTopTipUI(Localization.Get("msg422").Replace("#", currFile));
	}

	void Save3Button()
	{
		PlayerSave.deletData(currFile);
		
		LoadingOrError.DynamicTopTipUI(Localization.Get("msg423").Replace("#", currFile));
		// With currFile empty, the list rebuild below reselects nothing.
		currFile = string.Empty;
		// Its outfit list goes with it, none chosen.
		currCloth = -1;
		clothRoot.gameObject.SetActive(false);
		
		CreateFileItem();
	}
	
	/// <summary>
	/// Writes the worn outfit over the chosen key. The other outfits and the body data are kept.
	/// </summary>
	void Save5Button()
	{
		PlayerSave playdata = new PlayerSave(currFile);
		
		playdata.clothSave[currCloth] = playsave1.clothSave[0];
		playdata.clothcolorSave[currCloth] = playsave1.clothcolorSave[0];
		
		playdata.saveData();
		
		LoadingOrError.DynamicTopTipUI(Localization.Get("msg424").Replace("@", (currCloth+1).ToString()));
	}
	
	/// <summary>
	/// Removes the chosen outfit and then renumbers the rest from 0 in dictionary enumeration
	/// order. For example, keys 0, 1 and 2 with 1 removed become 0 and 1. Colours follow the same
	/// keys, so each outfit keeps its colour.
	/// </summary>
	void Save6Button()
	{
		PlayerSave playdata = new PlayerSave(currFile);
		
		List<Dictionary<string, int>> tempDic1 = new List<Dictionary<string, int>>();
		
		List<Dictionary<int, Color>> tempDic2 = new List<Dictionary<int, Color>>();

		playdata.clothSave.Remove(currCloth);
		
		playdata.clothcolorSave.Remove(currCloth);

		foreach(int check in playdata.clothSave.Keys)
		{
			tempDic1.Add(playdata.clothSave[check]);
			
			tempDic2.Add(playdata.clothcolorSave[check]);
		}

		playdata.clothSave.Clear();

		playdata.clothcolorSave.Clear();

		for(int i = 0; i < tempDic1.Count; i++)
		{
			playdata.clothSave[i] = tempDic1[i];
			
			playdata.clothcolorSave[i] = tempDic2[i];
		}

		tempDic1.Clear();
		
		tempDic2.Clear();

		playdata.saveData();
		
		LoadingOrError.DynamicTopTipUI(Localization.Get("msg425").Replace("@", (currCloth+1).ToString()));
		
		// The rebuild reselects the preset, which refreshes currClothCount and clears currCloth.
		CreateFileItem();
	}
	
	/// <summary>
	/// Builds the first avatar from the save named "newCharactor" and places it at Trans1.
	/// </summary>
	void CreatePerson()
	{
		playsave1 = new PlayerSave("newCharactor");
		player1 = AvatarSystem.Instance.ShowPlayer(playsave1, AvatarType.Pinch);
		player1.target.position = Trans1.position;
		player1.target.rotation = Trans1.rotation;
		player1.target.parent = Trans1;
		standtype = 0;
	}
	
	void CreateSelectItem(int[] keys)
	{
		UITools.DestroyChildren(selectGrid);

		GameObject obj = null;

		leftItem.Clear();

		foreach (int intkey in keys)
		{
			obj = UITools.CreateObject(selectGrid, itemtitle);
			// The group title comes from the subID of the group's first entry, so an empty group
			// throws here.
			obj.GetComponent<ItemSelectBtn>().RefreshUI(intkey, -1, Localization.Get("rphuisubname" + Singleton<ServerData>.Instance.RoleUIData[intkey][0].subID), this);

			foreach (RolePinchUI value in Singleton<ServerData>.Instance.RoleUIData[intkey])
			{
				// Items 19 and 20 are listed only when exposeLayer is 1.
				if(AvatarSystem.exposeLayer == 1 || (value.ID != 19 && value.ID != 20))
				{
					obj = UITools.CreateObject(selectGrid, itemselect);
					leftItem[value.ID] = obj.GetComponent<ItemSelectBtn>();
					leftItem[value.ID].RefreshUI(value.type, value.ID, Localization.Get("rphuiname" + value.ID), this);
				}
			}
		}

		selectGrid.parent.GetComponent<UIScrollView>().ResetPosition();
		selectGrid.GetComponent<UIGrid>().repositionNow = true;
		
		// On either tab, the right side opens on the type 1 page with id 0.
		selectChange(1, 0);
	}

	/// <summary>
	/// Dispatches on the type code that list items pass back. 1 and 2 open face or body sliders, 3
	/// lists cloths, and 4 lists colours. 5 puts on a cloth, 6 selects a preset, 7 selects an
	/// outfit, 8 selects a colour style and 9 selects a role model. Cases 3, 4 and 6 clear the
	/// right-hand grids. Cases 3 and 4 call back in with 5 or 8 for the item currently worn.
	/// </summary>
	public void selectChange(int type, int id)
	{
		GameObject obj = null;
		
		switch(type)
		{
			case 1:
			case 2:
			{
				backA.gameObject.SetActive(true);
				backB.gameObject.SetActive(false);
				itemPalette.gameObject.SetActive(false);
				clothRoot.gameObject.SetActive(false);
				loadMenu.gameObject.SetActive(false);
				saveMenu.gameObject.SetActive(false);

				string[] valuelist = Singleton<ServerData>.Instance.RoleUIDatall[id].itemID;
				
				UITools.DestroyChildren(pinchGrid);
				UITools.DestroyChildren(colorGrid);

				pinchItem.Clear();
				rightItem.Clear();

				PinchItem dd = new PinchItem();

				foreach (string value in valuelist)
				{
					// itemID holds numbers as strings. int.Parse throws if one is not numeric.
					int intid = int.Parse(value);
					
					obj = UITools.CreateObject(pinchGrid, itempinch);
					pinchItem[intid] = obj.GetComponent<ControlSlider>();

					// Type 1 reads pinchface and type 2 reads pinchbody. The slider is built from
					// that entry.
					if(type == 1)
					{
						dd = player1.pinchsystem.pinchface[intid];
					}
					else
					{
						dd = player1.pinchsystem.pinchbody[intid];
					}
					
					pinchItem[intid].RefreshUI(dd, this);
				}

				pinchGrid.parent.GetComponent<UIScrollView>().ResetPosition();
				
				pinchGrid.GetComponent<UIGrid>().repositionNow = true;
			}
			break;

			case 3:
			{
				backA.gameObject.SetActive(false);
				backB.gameObject.SetActive(true);
				itemPalette.gameObject.SetActive(true);
				clothRoot.gameObject.SetActive(false);
				loadMenu.gameObject.SetActive(false);
				saveMenu.gameObject.SetActive(false);

				string[] valuelist = Singleton<ServerData>.Instance.RoleUIDatall[id].itemID;
				
				UITools.DestroyChildren(pinchGrid);
				UITools.DestroyChildren(colorGrid);
				
				pinchItem.Clear();
				rightItem.Clear();

				foreach(ClothItem value in Singleton<ServerData>.Instance.ClothItemData.Values)
				{
					// Only the first itemID entry is used, as the cloth type to filter on.
					if(valuelist[0] == value.itemType)
					{
						obj = UITools.CreateObject(colorGrid, itemright);
						rightItem[value.ID] = obj.GetComponent<ItemSelectBtn>();
						rightItem[value.ID].RefreshUI(5, value.ID, Localization.Get("Cloth" + value.ID), this);

						// The worn outfit maps an item type to a cloth ID. The matching button is
						// highlighted and case 5 runs for it, which puts that cloth on again.
						if(player1.playerdata.clothSave[0].ContainsKey(value.itemType))
						{
							if(player1.playerdata.clothSave[0][value.itemType] == value.ID)
							{
								obj.GetComponent<UIButton>().SetState(UIButtonColor.State.Hover, false);
								selectChange(5, value.ID);
							}
						}
					}
				}

				colorGrid.parent.GetComponent<UIScrollView>().ResetPosition();
				
				colorGrid.GetComponent<UIGrid>().repositionNow = true;
			}
			break;

			case 4:
			{
				backA.gameObject.SetActive(false);
				backB.gameObject.SetActive(true);
				itemPalette.gameObject.SetActive(true);
				clothRoot.gameObject.SetActive(false);
				loadMenu.gameObject.SetActive(false);
				saveMenu.gameObject.SetActive(false);

				string[] valuelist = Singleton<ServerData>.Instance.RoleUIDatall[id].itemID;
				
				UITools.DestroyChildren(pinchGrid);
				UITools.DestroyChildren(colorGrid);
				
				pinchItem.Clear();
				rightItem.Clear();

				foreach(ColorItem value in Singleton<ServerData>.Instance.ColorItemData.Values)
				{
					if(valuelist[0] == value.type)
					{
						obj = UITools.CreateObject(colorGrid, itemright);
						rightItem[value.ID] = obj.GetComponent<ItemSelectBtn>();
						rightItem[value.ID].RefreshUI(8, value.ID, Localization.Get("colorname" + value.ID), this);

						// Unlike case 3, there is no ContainsKey check before reading styleSave.
						if(player1.playerdata.styleSave[value.type] == value.ID)
						{
							obj.GetComponent<UIButton>().SetState(UIButtonColor.State.Hover, false);
							selectChange(8, value.ID);
						}
					}
				}

				colorGrid.parent.GetComponent<UIScrollView>().ResetPosition();
				
				colorGrid.GetComponent<UIGrid>().repositionNow = true;
			}
			break;

			case 5:
			{
				ClothItem tempCloth = Singleton<ServerData>.Instance.ClothItemData[id];

				// When exposeLayer is not 1, cloths 0 and 2 are refused. The avatar plays pose 8
				// for 1.5 seconds before saynoReturn restores the earlier pose, and a tip is
				// shown.
				if(AvatarSystem.exposeLayer != 1)
				{
					if(tempCloth.ID == 0 || tempCloth.ID == 2)
					{
						tempPos = player1.animator.GetInteger("StandType");

						player1.animator.SetInteger("StandType", 8);
						
						DelayVoid.Get().SetDelay(saynoReturn, 1.5f);

						LoadingOrError.DynamicTopTipUI(Localization.Get("msg493"));

						return;
					}
				}

				// A locked cloth is only previewed. It is worn for 0.6 seconds, and then offCloth
				// removes it and puts back the cloth that was in that slot.
				if(tempCloth.locked == 1)
				{
					if(tempID != id)
					{
						tempID = id;

						LoadingOrError.DynamicTopTipUI(Localization.Get("msg494"));
						
						if(player1.bodyCloth.ContainsKey(tempCloth.itemType))
						{
							tempClothID = player1.bodyCloth[tempCloth.itemType].ID;
						}
						else
						{
							tempClothID = -1;
						}
						
						AvatarSystem.Instance.changeCloth(player1, id);
						
						DelayVoid.Get().SetDelay(offCloth, 0.6f, tempCloth.itemType);
					}
				}
				else
				{
					AvatarSystem.Instance.changeCloth(player1, id);
					
					// If the cloth has no colour styles, currClothStyle keeps the previous list.
					// Otherwise palette channel 2 starts at the first style's colour.
					if(player1.matsystem.clothColor.ContainsKey(id))
					{
						currClothStyle = player1.matsystem.clothColor[id];
						
						itemPalette.setColor(2, currClothStyle[0].getColor());
					}

					player1.setClothView(clothViewID, id);
				}
			}
			break;
			
			case 6:
			{
				currFile = savedFile[id];
				// Its outfit list is built anew with none chosen.
				currCloth = -1;
				
				clothRoot.gameObject.SetActive(true);
				
				UITools.DestroyChildren(clothGrid);
				
				PlayerSave playdata = new PlayerSave(currFile);
				
				// Case 6 always runs before an outfit can be picked, so this count is current when
				// Save6 checks it.
				currClothCount = playdata.clothSave.Count;

				foreach(int check in playdata.clothSave.Keys)
				{
					obj = UITools.CreateObject(clothGrid, itemcloth);
					rightItem[check] = obj.GetComponent<ItemSelectBtn>();
					// Labels are numbered from 1. Key 0 is shown as msg412 followed by "1".
					rightItem[check].RefreshUI(7, check, Localization.Get("msg412") + (check+1), this);
				}
				
				clothGrid.parent.GetComponent<UIScrollView>().ResetPosition();
				
				clothGrid.GetComponent<UIGrid>().repositionNow = true;

				// The preset's thumbnail is looked up under the name + "0.png". If it is missing,
				// the texture is cleared.
				if(PlayerSave.allTex2d.ContainsKey(currFile + "0.png"))
				{
					roleTexture.MainTexture = PlayerSave.allTex2d[currFile + "0.png"];
				}
				else
				{
					roleTexture.MainTexture = null;
				}
			}
			break;
			
			case 7:
			{
				currCloth = id;
			}
			break;
			
			case 8:
			{
				// The chosen style becomes the palette channel 1 target, and the palette shows its
				// colour.
				currStyle = player1.matsystem.styleDic[id];

				currStyle.SetColor();
				
				itemPalette.setColor(1, currStyle.getColor());
			}
			break;

			case 9:
			{
				// The role's model id becomes the fight type of the next new preset.
				currRoleMode = Singleton<ServerData>.Instance.characterData[id].CharacterModelid;
			}
			break;
		}
	}

	/// <summary>
	/// The delayed end of a locked cloth preview. It removes the previewed part and clears tempID
	/// so the cloth can be previewed again. If a cloth was worn in that slot before, it is put back
	/// on.
	/// </summary>
	void offCloth(string part)
	{
		AvatarSystem.Instance.deletPart(player1, part);
		tempID = -1;
		
		if(tempClothID != -1)
		{
			AvatarSystem.Instance.changeCloth(player1, tempClothID);
			tempClothID = -1;
		}
	}
	
	/// <summary>
	/// Reloads every preset and its pictures from storage, then rebuilds the list. The previously
	/// selected file is reselected by name, so currFile stays valid after a save; a deleted one
	/// has cleared it.
	/// </summary>
	void CreateFileItem()
	{
		UITools.DestroyChildren(pinchGrid);
		UITools.DestroyChildren(colorGrid);
		
		backA.gameObject.SetActive(false);
		backB.gameObject.SetActive(true);
		
		GameObject obj = null;
		
		pinchItem.Clear();
		rightItem.Clear();
		savedFile.Clear();

		// Every call reads all preset files and pictures from storage again, so the list reflects
		// saves and deletions made just before.
		PlayerSave.ReadAllFiles();

		PlayerSave.loadPic();

		foreach(string file in PlayerSave.AllFileSaved.Keys)
		{
			savedFile.Add(file);
		}
		
		for(int i = 0; i < savedFile.Count; i++)
		{
			// Built-in "sys" presets use the title prefab, so they look different from user
			// presets. They still pass type 6 and can be loaded.
			if(PlayerSave.AllFileSaved[savedFile[i]].sysType == "sys")
			{
				obj = UITools.CreateObject(colorGrid, itemtitle);
			}
			else
			{
				obj = UITools.CreateObject(colorGrid, itemright);
			}

			rightItem[i] = obj.GetComponent<ItemSelectBtn>();
			rightItem[i].RefreshUI(6, i, savedFile[i], this);

			if(currFile == savedFile[i])
			{
				obj.GetComponent<UIButton>().SetState(UIButtonColor.State.Hover, false);
				selectChange(6, i);
			}
		}

		colorGrid.parent.GetComponent<UIScrollView>().ResetPosition();
		
		colorGrid.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// Fills the role list shown in the naming panel. Role 1, if present, is highlighted and
	/// selected through case 9. If there is no role 1, currRoleMode keeps its earlier value.
	/// </summary>
	void CreateRoleItem()
	{
		UITools.DestroyChildren(roleGrid);
		
		GameObject obj = null;
		
		downItem.Clear();
		uikeyDown.Clear();
		
		foreach (RoleInfo value in Singleton<ServerData>.Instance.characterData.Values)
		{
			obj = UITools.CreateObject(roleGrid, itemrole);
			downItem[value.CharacterId] = obj.GetComponent<ItemSelectBtn>();
			downItem[value.CharacterId].RefreshUI(9, value.CharacterId, "Head" + value.CharacterModelid, this);
			
			if(value.CharacterId == 1)
			{
				obj.GetComponent<UIButton>().SetState(UIButtonColor.State.Hover,false);
				
				selectChange(9, 1);
			}
			
			uikeyDown[value.CharacterId] = obj.GetComponent<UIKeyNavigation>();
		}
		
		roleGrid.parent.GetComponent<UIScrollView>().ResetPosition();
		
		roleGrid.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// Called by sliders. Type 1 edits a face item and type 2 a body item. For any other type, a
	/// blank PinchItem is used. The change is applied with dynamic updates off, then turned back
	/// on, and finally written into the avatar's save data.
	/// </summary>
	public void pinchChange(int id, float value, int type)
	{
		PinchItem pinch = new PinchItem();

		if(type == 1)
		{
			pinch = player1.pinchsystem.pinchface[id];
		}
		else if(type == 2)
		{
			pinch = player1.pinchsystem.pinchbody[id];
		}
		
		player1.setDynamic(false);
		pinch.acceptPinch(value);
		player1.setDynamic(true);

		player1.pinchsystem.savePinchData(player1, pinch);
	}

	/// <summary>
	/// Channel 1 recolours the selected style. Channel 2 recolours every style of the worn cloth at
	/// once. Either way, the change is saved into the avatar's data.
	/// </summary>
	public void ColorChange(int type, Color color)
	{
		if(type == 1 && currStyle != null)
		{
			currStyle.SetColor(color);
			player1.matsystem.saveStyleData(player1, currStyle);
		}
		else if(type == 2)
		{
			foreach (StyleItem value in currClothStyle)
			{
				value.SetColor(color);
			}
			
			player1.matsystem.saveClothStyleData(player1, currClothStyle);
		}
	}

	void saynoReturn()
	{
		player1.animator.SetInteger("StandType", tempPos);
	}

	protected virtual void OnBackButtonClick()
	{
		Close();
	}

	/// <summary>
	/// The pinch camera and its Camera are turned on and reset before the view becomes active.
	/// Close turns both off again.
	/// </summary>
	public override void Open()
	{
		PinchCamera.Instance.enabled = true;
		PinchCamera.Instance.pinchCamera.enabled = true;

		PinchCamera.Instance.resetCamera();

		gameObject.SetActive(true);
		
		base.Open();
	}

	public override void Close()
	{
		PinchCamera.Instance.enabled = false;
		PinchCamera.Instance.pinchCamera.enabled = false;

		gameObject.SetActive(false);

		base.Close();
	}

}
