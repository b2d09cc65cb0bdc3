/*
 * Drives the dance scene's overlay. Awake caches the panels and popup lists by child path, fills
 * the dancer list from saved data and hooks both change handlers. Update shows the button panel on
 * any key press and hides it after five seconds without input. Picking a different dancer saves it
 * and reloads the current level through OnAgainButton. OnBackMenu unhooks both lists before
 * loading Main. Start reads ScenesMansger.NowInterface to decide whether the story end panel fades
 * in or stays hidden.
 */
using UnityEngine;

public class DanceUI : MonoBehaviour {

	private GameObject storyEndPanel;// 剧情结尾显示下一步菜单的面板
	private TweenAlpha EndPanel;
	private GameObject btnPanel;
    private UIPopupList SongSelect;
    private GameObject songName;
    private GameObject songBtnName;
    private UIPopupList ShowgirlSelect;
    private GameObject girlName;
    private GameObject showBtnName;



    public StageDirector director;

    private string defauitDancer;

    private float delaytime;

	void Awake ()
	{
		// Every lookup is a fixed path under this object; if a child is missing, Find returns null
		// and the access on the same line throws.
		storyEndPanel = transform.Find("Panel/StoryEndPanel").gameObject;
		EndPanel = storyEndPanel.GetComponent<TweenAlpha>();
        btnPanel = transform.Find("Panel/ButtonPanel").gameObject;
        SongSelect = transform.Find("Panel/ButtonPanel/SongButton").GetComponent<UIPopupList>();
        songName = transform.Find("Panel/ButtonPanel/SongButton/nameLabel").gameObject;
        songBtnName = transform.Find("Panel/ButtonPanel/SongButton/Label").gameObject;
        ShowgirlSelect = transform.Find("Panel/ButtonPanel/SelectButton").GetComponent<UIPopupList>();
        girlName = transform.Find("Panel/ButtonPanel/SelectButton/nameLabel").gameObject;
        showBtnName = transform.Find("Panel/ButtonPanel/SelectButton/Label").gameObject;

        songName.SetActive(false);
        girlName.SetActive(false);

        btnPanel.SetActive(false);

        // Clearing first leaves only those keys of PlayerSave.AllFileSaved whose ClearRole value
        // is non-zero; a key with no saved value reads as 0 and is skipped.
        ShowgirlSelect.Clear();
        foreach (string key in PlayerSave.AllFileSaved.Keys)
        {
            if (PlayerSave.loadInt("ClearRole" + key, 0) != 0)
            {
                ShowgirlSelect.AddItem(key);
            }
        }
        // A built-in name is used when no setting exists. The value is assigned before the
        // onChange handlers are added, so this initial selection never reaches OnGirlChange.
        defauitDancer = PlayerSave.loadSetting("DefaultDancer", "Yulia");
        ShowgirlSelect.value = defauitDancer;
        SongSelect.onChange.Add(new EventDelegate(OnSongChange));
        ShowgirlSelect.onChange.Add(new EventDelegate(OnGirlChange));
	}

	// Use this for initialization
	void Start () 
	{
		if (ScenesMansger.NowInterface == NowInterface.Dance)
		{
			ShowEndMenu();
		}
		else
		{
			storyEndPanel.SetActive(false);
		}
	}

    void Update()
    {
        // The press that reveals the panel also refreshes delaytime below, so the countdown starts
        // from that press.
        if (!btnPanel.activeInHierarchy && Input.anyKeyDown)
        {
            btnPanel.SetActive(true);
        }

        if (Input.anyKeyDown)
        {
            delaytime = Time.time;
        }

        // The panel hides once five seconds pass with no key press. For example, a last press at
        // time 12.0 hides it on the first frame after 17.0.
        if (btnPanel.activeInHierarchy && (delaytime + 5.0f) < Time.time)
        {
            btnPanel.SetActive(false);
        }

    }

	public void ShowEndMenu ()
	{
		storyEndPanel.SetActive(true);
		// The tween is rewound before playing so the fade restarts from its first value each time
		// the panel is shown.
		EndPanel.ResetToBeginning();
		EndPanel.PlayForward();
	}

	/// <summary>
	/// 返回菜单
	/// </summary>
	public void OnBackMenu ()
	{
        // Both change handlers are detached before the scene switch, so later value changes on
        // these lists no longer call back into this component.
        SongSelect.onChange.Clear();
        ShowgirlSelect.onChange.Clear();
		ScenesMansger.FightType = FightType.None;
		ScenesMansger.NowInterface = NowInterface.Main;
		BWUILoadingView.LoadingLevel("Main");
	}


    /// <summary>
    /// 切换歌曲
    /// </summary>
    public void ChangeSong ()
    {
        // The button's caption label is swapped for its name label.
        songBtnName.SetActive(false);
        songName.SetActive(true);
    }
    /// <summary>
    /// 歌曲改变
    /// </summary>
    void OnSongChange()
    {
        return;
    }



    /// <summary>
    /// 切换视角
    /// </summary>
    public void ChangeCamera()
    {
        director.StopAutoCameraChange();
        director.RandomCamera();
    }

    /// <summary>
    /// 切换角色
    /// </summary>
    public void ChangeDancer()
    {
        showBtnName.SetActive(false);
        girlName.SetActive(true);
    }
    void OnGirlChange()
    {
        // Only a value different from the remembered dancer is saved and triggers a reload, so
        // re-selecting the current dancer does nothing.
        if (ShowgirlSelect.value != defauitDancer)
        {
            defauitDancer = ShowgirlSelect.value;
            PlayerSave.saveSetting("DefaultDancer", defauitDancer);
            OnAgainButton();
        }
        return;
    }

    /// <summary>
    /// 再次游戏
    /// </summary>
    public void OnAgainButton()
    {
        // NowInterface is reset to Main before the reload. Start shows the end menu only for
        // Dance, so the reloaded scene starts with the story end panel hidden.
        ScenesMansger.NowInterface = NowInterface.Main;
        BWUILoadingView.LoadingLevel(Application.loadedLevelName);
    }
}
