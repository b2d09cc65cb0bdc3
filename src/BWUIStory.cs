/*
 * Plays a story-mode cutscene as a chain of entries from ServerData.chartData, starting with the
 * chart of the current checkpoint when the view opens. Each chart sets its text and background,
 * and may zoom the background or place an avatar at the left or right anchor. After the chart's
 * time it schedules the next step through DelayVoid: another chart, the fight tips with a start
 * button, or the story-end menu. A transition tween plays before the next chart or the fight
 * launch, and Begin loads the fight scene. The two avatars are static, so they persist beyond any
 * one instance until deleted.
 */
using UnityEngine;

public class BWUIStory : BWUIBase
{
	/// <summary>
	/// Shared by every instance; removed by charts with autoDelet, when the same side is replaced,
	/// and in Close.
	/// </summary>
	private static PlayerAvatar player1;

	private static PlayerAvatar player2;

	protected UIButton backButton;

	protected UIButton nextButton;

	protected UIButton beginButton;

	protected GameObject endmenu;

	protected UIButton backMenuButton;

	protected UILabel chartContent;

	protected UILabel victoryTitle;

	protected UILabel victoryCondition;

	protected GameObject tips;

	protected UITexture backGround;

	protected TweenScale bgAnimate;

	protected UILabel rivalname;

	protected TweenAlpha flash;

	protected TweenAlpha fallout;

	protected Transform Trans1;

	protected Transform Trans2;

	private int chapterID = 1;

	private int checkpoint = 1;

	protected int chartID = -1;

	/// <summary>
	/// Chart waiting for the Next button; -1 means none is pending and the click is ignored.
	/// </summary>
	private int nextid = -1;

	/// <summary>
	/// Open sets this to -2 so the first chart is not dropped by the repeat check in
	/// UpdateStoryChart.
	/// </summary>
	private int lastChartid;

	/// <summary>
	/// Stored by nextStoryChart or endStoryChart and used by the next button click; transition
	/// resets it to 0.
	/// </summary>
	private int TransitionID;

	protected override void Initialize()
	{
		this.viewType = BWViewType.BWUIStory;
		base.Initialize();
	}

	protected override void FindUI()
	{
		base.FindUI();
		this.chartContent = base.transform.Find("RivalInfo/chartContent").GetComponent<UILabel>();
		this.victoryTitle = base.transform.Find("RivalInfo/tips/tipstitle").GetComponent<UILabel>();
		this.victoryCondition = base.transform.Find("RivalInfo/tips/tipslabel").GetComponent<UILabel>();
		this.tips = base.transform.Find("RivalInfo/tips").gameObject;
		this.endmenu = base.transform.Find("StoryEndPanel").gameObject;
		this.backMenuButton = base.transform.Find("StoryEndPanel/BackButton").GetComponent<UIButton>();
		this.backGround = base.transform.Find("BackCamera/Panel/Background").GetComponent<UITexture>();
		this.bgAnimate = base.transform.Find("BackCamera/Panel/Background").GetComponent<TweenScale>();
		this.rivalname = base.transform.Find("RivalInfo/rivalname").GetComponent<UILabel>();
		this.flash = base.transform.Find("RivalInfo/BgFlash").GetComponent<TweenAlpha>();
		this.fallout = base.transform.Find("RivalInfo/BgFallout").GetComponent<TweenAlpha>();
		this.backButton = base.transform.Find("Container/BackButton").GetComponent<UIButton>();
		this.nextButton = base.transform.Find("NextButton").GetComponent<UIButton>();
		this.beginButton = base.transform.Find("StartButton").GetComponent<UIButton>();
		// These anchors are found by a scene-wide search, not under this view's transform.
		this.Trans1 = GameObject.Find("1Ppoint").transform;
		this.Trans2 = GameObject.Find("2Ppoint").transform;
		this.endmenu.SetActive(false);
	}

	public override void RefreshUI()
	{
		base.RefreshUI();
		this.nextButton.gameObject.SetActive(false);
		this.beginButton.gameObject.SetActive(false);
		this.tips.SetActive(false);
		this.flash.enabled = false;
		this.fallout.enabled = false;
		this.bgAnimate.enabled = false;
	}

	protected override void RegisterEvent()
	{
		base.RegisterEvent();
		this.backButton.onClick.Add(new EventDelegate(OnBackButtonClick));
		this.nextButton.onClick.Add(new EventDelegate(OnNextButtonClick));
		this.beginButton.onClick.Add(new EventDelegate(OnBeginButtonClick));
		this.backMenuButton.onClick.Add(new EventDelegate(endMenu));
		EventManager.AddEventListener<int>((int)EventCode.OnUpdateStoryStage, OnUpdateStoryStage);
	}

	protected override void CancelEvent()
	{
		base.CancelEvent();
		this.backButton.onClick.Clear();
		this.nextButton.onClick.Clear();
		this.beginButton.onClick.Clear();
		this.backMenuButton.onClick.Clear();
		EventManager.RemoveEventListener<int>((int)EventCode.OnUpdateStoryStage, OnUpdateStoryStage);
	}

	private void OnUpdateStoryStage(int stage)
	{
		// Only stores and saves the stage, then hides buttons and tips and stops the tweens; the
		// shown chart is not reloaded.
		ScenesMansger.CheckpointID = stage;
		PlayerSave.saveSetting("StoryStage", ScenesMansger.CheckpointID);
		RefreshUI();
	}

	private void UpdateStoryChart(int chartID)
	{
		// Delayed calls can arrive after the view has been hidden; they are dropped here.
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		// A repeat request for the chart already shown is ignored.
		if (chartID == lastChartid)
		{
			return;
		}
		lastChartid = chartID;
		nextButton.gameObject.SetActive(false);
		ChartInfo chartInfo = Singleton<ServerData>.Instance.chartData[chartID];
		chartContent.text = Localization.Get("chart" + chartID);
		backGround.MainTexture = ObjectCache.getTexture("BackGround/" + chartInfo.backGround);
		bgAnimate.enabled = false;
		// The background zoom runs only for charts with playerName "0", and it lasts as long as
		// the chart itself.
		if (chartInfo.playerName == "0")
		{
			backGroundAnimate(chartInfo.animation, chartInfo.time);
		}
		if (chartInfo.autoDelet)
		{
			if (player1 != null && player1.target != null)
			{
				AvatarSystem.Instance.DeletEntity(player1);
			}
			if (player2 != null && player2.target != null)
			{
				AvatarSystem.Instance.DeletEntity(player2);
			}
		}
		PlayerSave playerSave = new PlayerSave(chartInfo.playerName);
		// An empty sysType means the chart has no character, so the rival name is cleared and no
		// avatar is placed.
		if (playerSave.sysType != string.Empty)
		{
			rivalname.text = playerSave.name;
			if (chartInfo.left)
			{
				if (player1 != null && player1.target != null)
				{
					AvatarSystem.Instance.DeletEntity(player1);
				}
				player1 = AvatarSystem.Instance.ShowPlayer(playerSave, AvatarType.Select);
				player1.animator.SetInteger("StandType", chartInfo.animation);
				player1.facesystem.makeFace(chartInfo.face, 0.3f);
				// Both sides sit 0.3 units below their anchor and turn by degree in opposite
				// directions; degree 20 gives 160 on the left and 200 on the mirrored right.
				player1.target.position = Trans1.position + new Vector3(0f, -0.3f, 0f);
				player1.target.localEulerAngles = new Vector3(0f, 180 - chartInfo.degree, 0f);
			}
			else
			{
				if (player2 != null && player2.target != null)
				{
					AvatarSystem.Instance.DeletEntity(player2);
				}
				player2 = AvatarSystem.Instance.ShowPlayer(playerSave, AvatarType.Select);
				player2.animator.SetInteger("StandType", chartInfo.animation);
				player2.facesystem.makeFace(chartInfo.face, 0.3f);
				player2.animator.SetBool("IsMirror", true);
				player2.target.position = Trans2.position + new Vector3(0f, -0.3f, 0f);
				player2.target.localEulerAngles = new Vector3(0f, 180 + chartInfo.degree, 0f);
			}
		}
		else
		{
			rivalname.text = string.Empty;
		}
		// Chart time is in milliseconds, so 1500 becomes a 1.5 second delay.
		float delay = (float)chartInfo.time * 0.001f;
		// A positive nextId passes this chart's own id, and nextStoryChart reads nextId from it. A
		// value of -1 leads to the tips, -2 to the end menu, and any other value schedules
		// nothing.
		if (chartInfo.nextId > 0)
		{
			DelayVoid.Get().SetDelay(nextStoryChart, delay, chartID);
		}
		else if (chartInfo.nextId == -1)
		{
			DelayVoid.Get().SetDelay(endStoryChart, delay, chartInfo.transition);
		}
		else if (chartInfo.nextId == -2)
		{
			DelayVoid.Get().SetDelay(ShowEndMenu, delay);
		}
	}

	private void nextStoryChart(int chartID)
	{
		ChartInfo chartInfo = Singleton<ServerData>.Instance.chartData[chartID];
		// Without autoNext the chain pauses until the Next button is clicked.
		if (!chartInfo.autoNext)
		{
			nextButton.gameObject.SetActive(true);
			nextid = chartInfo.nextId;
			TransitionID = chartInfo.transition;
		}
		else
		{
			transition(chartInfo.transition, chartInfo.nextId);
		}
	}

	private void OnNextButtonClick()
	{
		if (nextid != -1)
		{
			transition(TransitionID, nextid);
			nextid = -1;
			nextButton.gameObject.SetActive(false);
		}
	}

	private void endStoryChart(int transitionID)
	{
		showTips();
		beginButton.gameObject.SetActive(true);
		TransitionID = transitionID;
	}

	private void transition(int ID, int nextID)
	{
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		float num = 0f;
		// ID 1 flashes for 0.125 s, 2 fades white for 2 s, and 3 fades black for 2 s; any other ID
		// plays nothing and continues at once.
		switch (ID)
		{
		case 1:
			flash.enabled = true;
			flash.ResetToBeginning();
			flash.PlayForward();
			num = 0.125f;
			break;
		case 2:
			fallout.GetComponent<UISprite>().color = Color.white;
			fallout.enabled = true;
			fallout.ResetToBeginning();
			fallout.PlayForward();
			num = 2f;
			break;
		case 3:
			fallout.GetComponent<UISprite>().color = Color.black;
			fallout.enabled = true;
			fallout.ResetToBeginning();
			fallout.PlayForward();
			num = 2f;
			break;
		}
		TransitionID = 0;
		// nextID -1 starts the fight after the effect; other non-positive values end the chain.
		if (nextID > 0)
		{
			DelayVoid.Get().SetDelay(UpdateStoryChart, num, nextID);
		}
		else if (nextID == -1)
		{
			DelayVoid.Get().SetDelay(Begin, num);
		}
	}

	private void showTips()
	{
		// A negative FightMode hides the tips; otherwise the localized keys are built from the
		// mode number, such as FMtitle2.
		int num = Singleton<ServerData>.Instance.storyData[checkpoint].FightMode;
		if (num >= 0)
		{
			victoryTitle.text = Localization.Get("FMtitle" + num);
			victoryCondition.text = Localization.Get("FMcondition" + num);
			tips.SetActive(true);
		}
		else
		{
			tips.SetActive(false);
		}
	}

	private void OnBeginButtonClick()
	{
		// Passing -1 makes transition call Begin once the effect finishes.
		transition(TransitionID, -1);
		beginButton.gameObject.SetActive(false);
	}

	private void Begin()
	{
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		ScenesMansger.FightType = FightType.HeroStory;
		StoryModeInfo storyModeInfo = Singleton<ServerData>.Instance.storyData[checkpoint];
		ScenesMansger.IsGameOver = false;
		ScenesMansger.FightModeID = storyModeInfo.FightMode;
		Singleton<ServerData>.Instance.setCurrentFightMode(storyModeInfo.FightMode);
		string name = storyModeInfo.RivalName;
		string rivalId = storyModeInfo.RivalId;
		// Player one is built from RivalName and the AI opponent from RivalId; they fill
		// nativeData slots 1 and 2.
		PlayerSave.P1Save = new PlayerSave(name);
		Singleton<ServerData>.Instance.playerData.PlayerRoles.SetNowRole(PlayerSave.P1Save.fightType);
		Singleton<ServerData>.Instance.nativeData[1] = new NativeData(Singleton<ServerData>.Instance.playerData.PlayerName, PlayerType.Local, PlayerSave.P1Save);
		PlayerSave.P2Save = new PlayerSave(rivalId);
		Singleton<ServerData>.Instance.nativeData[2] = new NativeData("AI", PlayerType.AI, PlayerSave.P2Save);
		AIManager.AiType = AIType.FightAI;
		ScenesMansger.LoadSceneName = storyModeInfo.ScenceId;
		BWUILoadingView.LoadingLevel(ScenesMansger.LoadSceneName);
		// The scene name is cleared right after the loading call has been given it.
		ScenesMansger.LoadSceneName = string.Empty;
	}

	private void ShowEndMenu()
	{
		AchievementManager.Ins.UnlockAchievement(Achievement.StoryCleared);
		endmenu.SetActive(true);
		// Resets the story to checkpoint 0 and saves it, so the next story run starts from that
		// stage.
		ScenesMansger.CheckpointID = 0;
		PlayerSave.saveSetting("StoryStage", ScenesMansger.CheckpointID);
		PlayerSave.saveSetting("ShowClub", 1);
		PlayerSave.saveSetting("DefaultDancer", "Yulia");
		int num = PlayerSave.loadInt("ClearRoleYulia", 0);
		// Counts completions by adding one to the saved value, which starts from 0 if none is
		// saved.
		PlayerSave.saveSetting("ClearRoleYulia", num + 1);
	}

	private void backGroundAnimate(int animate, int time)
	{
		if (animate != 0)
		{
			// A positive value zooms in from scale 1; 4 gives 1 + 4 × 0.05 = 1.2. A negative value
			// zooms out to 1 from 1 − animate × 0.05, so −4 starts at 1.2. Zero leaves the tween
			// disabled.
			if (animate > 0)
			{
				bgAnimate.from = new Vector3(1f, 1f, 1f);
				bgAnimate.to = new Vector3(1f + (float)animate * 0.05f, 1f + (float)animate * 0.05f, 1f);
			}
			else if (animate < 0)
			{
				bgAnimate.to = new Vector3(1f, 1f, 1f);
				bgAnimate.from = new Vector3(1f - (float)animate * 0.05f, 1f - (float)animate * 0.05f, 1f);
			}
			bgAnimate.duration = (float)time * 0.001f;
			bgAnimate.enabled = true;
			bgAnimate.ResetToBeginning();
			bgAnimate.PlayForward();
		}
	}

	private void endMenu()
	{
		// The end-menu button leaves story mode and loads the dance stage.
		ScenesMansger.FightType = FightType.DanceMachine;
		ScenesMansger.NowInterface = NowInterface.Dance;
		BWUILoadingView.LoadingLevel("DanceStage");
	}

	protected virtual void OnBackButtonClick()
	{
		Close();
	}

	public override void Open()
	{
		base.gameObject.SetActive(true);
		lastChartid = -2;
		// The chart is chosen from the saved checkpoint each time the view opens.
		checkpoint = ScenesMansger.CheckpointID;
		chartID = Singleton<ServerData>.Instance.storyData[checkpoint].ChartId;
		UpdateStoryChart(chartID);
		base.Open();
	}

	public override void Close()
	{
		// The static avatars would stay in the scene after this view is hidden, so both are
		// deleted here.
		if (player1 != null && player1.target != null)
		{
			AvatarSystem.Instance.DeletEntity(player1);
		}
		if (player2 != null && player2.target != null)
		{
			AvatarSystem.Instance.DeletEntity(player2);
		}
		ScenesMansger.NowInterface = NowInterface.Main;
		base.gameObject.SetActive(false);
		base.Close();
	}
}
