/*
 * Runs one round of a two-fighter match in the fight scene. InitManager builds both fighters from
 * saved avatars, applies the fight mode's HP, energy and clock, and hides the models until the
 * entrance sequence (PlayRuChang, then the two RuChangOver callbacks) shows them and starts the
 * round. When a fighter dies, OnPlayerDead locks input and starts the slow motion in Dying,
 * delayJudge scores the round into RoundData, and ReloadScene either reloads the scene for the
 * next round or ends the match. State that must outlive a round (win counts, energy, anger, cloth
 * damage, fightCount) lives in Singleton<RoundData>, because each round reloads the current scene.
 * In net matches each side reports its progress as a numbered state through
 * NetworkControl.ServerCmd, with the host as player 1 and the client as player 2, and coroutines
 * poll until both p1State and p2State reach the same step.
 */
using UnityEngine;
using System.Collections;
using SteamMultiplayer.Core;
using SteamMultiplayer.Structures;
using SteamMultiplayer.Lobby;

/// <summary>
/// 战斗场景管理器
/// </summary>
public class FightSceneController : MonoBehaviour,IFighterManagerInit{

    /// <summary>
    /// Set in Awake; other managers read the fighters through it, so it is only valid after this
    /// component has awoken.
    /// </summary>
    public static FightSceneController Instance;


    /// <summary>
    /// Prefab that the local side spawns over the network at the end of CheckNetLoad.
    /// </summary>
    public Identity PlayerNetController;
    /// <summary>
    /// Neither controller is set by this class; CheckNetLoad and CheckNetPlayer loop each frame
    /// until they are non-null.
    /// </summary>
    public NetController player1NetController;
    public NetController player2NetController;
    /// <summary>
    /// Set by OnPlayerDead; while true, Update's call to Dying drives the slow motion, and
    /// dyingTimer counts real seconds since the death.
    /// </summary>
    private bool isDying = false;
    private float dyingTimer = 0;
    /// <summary>
    /// Chosen by delayJudge or offLineWin. In a draw, player 1 fills the winner slot and player 2
    /// the loser slot so that both can be animated.
    /// </summary>
    private ActionManager winnerActionManager;
    private ActionManager loserActionManager;
    /// <summary>
    /// Reset in InitManager. Once set, Dying stops changing the time scale and ReloadScene plays
    /// the small win pose on both fighters.
    /// </summary>
    private bool isDraw = false;
    /// <summary>
    /// Order matters here: CreatePlayer must run before InitFightModeInfo and the HideModel calls,
    /// because those read player1Go and player2Go.
    /// </summary>
    public IEnumerator InitManager()
    {
        // Clears the quit flag that offLineWin leaves set, so CheckReady can accept a rematch
        // again.
        ScenesMansger.IsQuite = false;
        isDraw = false;
        // Uses the saved FrameRate setting, or 60 when none is saved.
        Application.targetFrameRate = PlayerSave.loadInt("FrameRate", 60);
       
        ObjectPool.Instance.InitPool();
        CreatePlayer();
        InitFightModeInfo(Singleton<ServerData>.Instance.curFightMode);
        InitRoundInfo();
        backCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        playerCamera = GameObject.Find("PlayerCamera").GetComponent<Camera>();
        BackgroundContainer.Instance.SetHead();
        player1Go.GetComponent<PlayerEntity>().HideModel();
        player2Go.GetComponent<PlayerEntity>().HideModel();
        // The net handshake is started only after this frame has finished.
        yield return new WaitForEndOfFrame();
        
        if (ScenesMansger.FightType == FightType.NetAgainst)
            StartCoroutine(CheckNetLoad());
        
    }
    public IEnumerator CheckNetLoad()
    {

        // Reports this side as loaded (state 2). The host writes player1State and the client
        // writes player2State.
        NetworkControl.instance.ServerCmd(NetworkLobbyManager.instance.isHost ? cmdCode.player1State : cmdCode.player2State, 2);
        
        // Both sides must reach at least 2. yield return 0 re-checks once per frame.
        while (NetworkLobbyManager.instance.p1State < 2 || NetworkLobbyManager.instance.p2State < 2)
            yield return 0;
        yield return new WaitForSeconds(0.5f);
        // Only the host waits further, until the peer's controller exists, before it spawns its
        // own network object.
        while (NetworkLobbyManager.instance.isHost && player2NetController == null)
            yield return 0;

        // Spawns at the origin with a default rotation.
        Identity player= NetworkControl.instance.Spawn(this.PlayerNetController,default(Vector3),default(Quaternion)) as Identity;
    }
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows the win flags from the counts that RoundData keeps across rounds; a side with a count
    /// of 0 gets no flag.
    /// </summary>
    private void InitRoundInfo()
    {
        if(Singleton<RoundData>.Instance.p1WinCount > 0)
        {
            BackgroundContainer.Instance.P1WinFlag(Singleton<RoundData>.Instance.p1WinCount);
        }
        if(Singleton<RoundData>.Instance.p2WinCount > 0)
        {
            BackgroundContainer.Instance.P2WinFlag(Singleton<RoundData>.Instance.p2WinCount);
        }
    }

    /// <summary>
    /// HP settings are percentages applied as maxHp * percent / 100 in integer math. For example,
    /// maxHp 1000 at 50 gives 500, and maxHp 999 at 33 gives 329 because the result is rounded
    /// down.
    /// </summary>
    void InitFightModeInfo(FightModeData fightMode)
    {
        PlayerEntity player1Entity = player1Go.GetComponent<PlayerEntity>();
        player1Entity.SetHp(player1Entity.maxHp * fightMode.SelfHP / 100);
        player1Entity.energyModeLimit = fightMode.MaxPowerPoint;
        // Full-power mode starts player 1 with a full energy bar and refreshes the UI so that it
        // shows at once.
        if (fightMode.IsFullPower)
        {
            player1Entity.energy = player1Entity.maxEnergy;
            player1Entity.isFullEnergy = true;
            player1Entity.RefreshEnergyUI();
        }

        BackgroundContainer.Instance.SetFightTime(fightMode.RoundTime);
        // timeInt is the countdown that setTimes decrements.
        timeInt = fightMode.RoundTime;
        PlayerEntity player2Entity = player2Go.GetComponent<PlayerEntity>();
        // An opponent HP of 0 makes the opponent invincible, and its HP is not changed.
        if (fightMode.OpponentHp == 0)
        {
            player2Entity.SetIsInvincible(true);
        }
        else
        {
            int nowPlayerMaxHP = player2Entity.maxHp * fightMode.OpponentHp / 100;
            player2Entity.SetHp(player2Entity.maxHp * fightMode.OpponentHp / 100); 
            // Above 100 percent the opponent's maxHp is raised to match, so hp never exceeds it.
            // For example, 1000 at 150 percent becomes 1500.
            if (nowPlayerMaxHP > player2Entity.maxHp)
                player2Entity.maxHp = nowPlayerMaxHP;
            player2Entity.SetIsInvincible(false);
        }
    }
    
    /// <summary>
    /// Only the host of a net match broadcasts the start. Offline this does nothing.
    /// </summary>
    public void startTime()
    {
        if (ScenesMansger.FightType == FightType.NetAgainst)
        {
            if (NetworkLobbyManager.instance.isHost)
                NetworkControl.instance.ServerCmd(cmdCode.startTime, 0);
        }
    }
    /// <summary>
    /// Decrements the round clock and clamps it at 0, so 1 becomes 0 and 0 stays 0. In a net match
    /// only the host sends the new value as timeDot; offline, FightTime updates the display
    /// directly.
    /// </summary>
    public void setTimes()
    {
        timeInt--;
        if (timeInt < 0)
            timeInt = 0;
        if (ScenesMansger.FightType == FightType.NetAgainst)
        {
            if (NetworkLobbyManager.instance.isHost)
                NetworkControl.instance.ServerCmd(cmdCode.timeDot, timeInt);
        }
        else
        {
            FightTime(timeInt);
        }
    }
    
    public void FightTime(int i)
    {
        BackgroundContainer.Instance.GameOverTime(i);
    }
    
    public void SetModelRanderer()
    {
        player1Go.GetComponent<PlayerEntity>().ShowModel();
        player2Go.GetComponent<PlayerEntity>().ShowModel();
    }

    /// <summary>
    /// 播放入场动作
    /// </summary>
    public IEnumerator PlayRuChang()
    {
        // Both fighters stay locked out of commands for the whole entrance sequence, until
        // CanReciveCommand clears the flag.
        player1Go.GetComponent<ActionManager>().IsCantReciveCommand = true;
        player2Go.GetComponent<ActionManager>().IsCantReciveCommand = true;
        yield return new WaitForEndOfFrame();
        player1Go.GetComponent<PlayerEntity>().ShowModel();
        player1Go.GetComponent<ActionManager>().ChangeActionByType(StateType.RuChang, ChangeActionType.Local);
        // Only one fighter is visible during entrances; player 2 stays hidden until
        // OnPlayer1RuChangOver swaps them.
        player2Go.GetComponent<PlayerEntity>().HideModel();
        yield return new WaitForSeconds(1.2f);
    }

    /// <summary>
    /// Runs when player 1's entrance ends. Preorder mode keeps only player 1 and plays its
    /// "xiuxian" state; any other mode hides player 1 and plays player 2's entrance.
    /// </summary>
    public void OnPlayer1RuChangOver()
    {
        if(ScenesMansger.FightType == FightType.Preorder)
        {
            player1Go.GetComponent<Animator>().Play("xiuxian");
        }
        else
        {
            player2Go.GetComponent<PlayerEntity>().ShowModel();
            player1Go.GetComponent<PlayerEntity>().HideModel();
            player2Go.GetComponent<ActionManager>().ChangeActionByType(StateType.RuChang, ChangeActionType.Local);
        }
    }

    /// <summary>
    /// After player 2's entrance both models are visible. Net matches wait for the peer in
    /// CheckNetPlayer, Preorder plays Idle on player 1, and every other mode begins the round at
    /// once.
    /// </summary>
    public void OnPlayer2RuChangOver()
    {
        player1Go.GetComponent<PlayerEntity>().ShowModel();
        if (ScenesMansger.FightType == FightType.NetAgainst)
            StartCoroutine(CheckNetPlayer());
        else if (ScenesMansger.FightType == FightType.Preorder)
            player1Go.GetComponent<Animator>().Play("Idle");
        else
            GameContainer.Instance.RoundBegin();
    }

    /// <summary>
    /// Shows the waiting label, then steps through the handshake: both controllers present, both
    /// states at least 2, this side reports 3, both states at least 3, and finally only the host
    /// sends ready.
    /// </summary>
    public IEnumerator CheckNetPlayer()
    {
        GameContainer.Instance.objWaitLabel.SetActive(true);
        while (player1NetController == null || player2NetController == null)
            yield return 0;
        while (NetworkLobbyManager.instance.p1State < 2 || NetworkLobbyManager.instance.p2State < 2)
            yield return 0;
        NetworkControl.instance.ServerCmd(NetworkLobbyManager.instance.isHost ? cmdCode.player1State : cmdCode.player2State, 3);
        while (NetworkLobbyManager.instance.p1State < 3 || NetworkLobbyManager.instance.p2State < 3)
            yield return 0;
        if (NetworkLobbyManager.instance.isHost)
            NetworkControl.instance.ServerCmd(cmdCode.ready,0);
        
    }
    /// <summary>
    /// The argument tells the peer which side paused or resumed: 1 for the host, 2 for the client.
    /// </summary>
    public void PauseMsg(bool pause)
    {
        if (pause)
            NetworkControl.instance.ServerCmd(cmdCode.pauseTime, NetworkLobbyManager.instance.isHost ? 1 : 2);
        else
            NetworkControl.instance.ServerCmd(cmdCode.resume, NetworkLobbyManager.instance.isHost ? 1 : 2);
    }
    /// <summary>
    /// 禁止输入命令
    /// </summary>
    public void CloseInputCommand()
	{
		// Used by OnPlayerDead and offLineWin to freeze both fighters when a round ends.
		player1Go.GetComponent<ActionManager>().ReciveCommand(CommandType.Idle, ChangeActionType.Command);
		player2Go.GetComponent<ActionManager>().ReciveCommand(CommandType.Idle, ChangeActionType.Command);
		player1Go.GetComponent<ActionManager>().IsCantReciveCommand = true;
		player2Go.GetComponent<ActionManager>().IsCantReciveCommand = true;
    }

    /// <summary>
    /// 允许输入命令
    /// </summary>
	public void CanReciveCommand()
	{
		player1Go.GetComponent<ActionManager>().IsCantReciveCommand = false;
		player2Go.GetComponent<ActionManager>().IsCantReciveCommand = false;

		// The AI starts only when player 2 (nativeData index 2) is AI-controlled and the AI type
		// is FightAI. Index 1 belongs to player 1, as CreatePlayer shows.
		if (Singleton<ServerData>.Instance.nativeData[2].PlayerType == PlayerType.AI && AIManager.AiType == AIType.FightAI)
		{
			AICommander.Instance.StartAI(true);
		}
    }
    /// <summary>
    /// 生成双方角色
    /// </summary>
    void CreatePlayer()
    {
        Player1a = AvatarSystem.Instance.ShowPlayer(PlayerSave.P1Save, AvatarType.Battle);
        Player2a = AvatarSystem.Instance.ShowPlayer(PlayerSave.P2Save, AvatarType.Battle);
        // fightCount is 0 on the first round of a match and reloadScence raises it. Later rounds
        // therefore restore the cloth damage saved by saveTempEx and reapply each entry to the
        // materials.
        if (Singleton<RoundData>.Instance.fightCount != 0)
        {
            
            Player1a.ClothTatter = Singleton<RoundData>.Instance.p1Cloth;
            foreach (int key in Player1a.ClothTatter.Keys)
            {
                Player1a.matsystem.clothTatter(key,Player1a.ClothTatter[key]);
            }
            Player2a.ClothTatter = Singleton<RoundData>.Instance.p2Cloth;
            foreach (int key in Player2a.ClothTatter.Keys)
            {
                Player2a.matsystem.clothTatter(key, Player2a.ClothTatter[key]);
            }
        }
        
        // The fighters start 6 units apart, at x = -3 and x = 3.
        Player1a.target.position = new Vector3(-3f, 0, 0);
        player1Go = Player1a.target.gameObject;
        // delayJudge and offLineWin compare these tags to tell the sides apart, and the death
        // event carries them.
        player1Go.tag = Tags.Player1;
        player1Go.GetComponent<PlayerEntity>().playerName = PlayerSave.P1Save.fightType;
        player1Go.GetComponent<PlayerController>().InitPlayerController(Singleton<ServerData>.Instance.nativeData[1].PlayerType);
        player1Go.GetComponent<Player>().RegisterCompoent();
        player1Go.SetActive(true);
        Player2a.target.position = new Vector3(3f, 0, 0);
        player2Go = Player2a.target.gameObject;
        player2Go.tag = Tags.Player2;
        player2Go.GetComponent<PlayerEntity>().playerName = PlayerSave.P2Save.fightType;
        player2Go.GetComponent<PlayerController>().InitPlayerController(Singleton<ServerData>.Instance.nativeData[2].PlayerType);
        player2Go.GetComponent<Player>().RegisterCompoent();
        player2Go.SetActive(true);
        SteamControllerTest.Ins.setJoymode(CrlSets.fight);
    }

	private void Update()
	{
        // The dying slow motion is skipped once the round clock has run out.
        if(!BackgroundContainer.Instance.isTimeOver)
        {
            Dying();
        }
        // CheckPlay is set by CheckReady when this side was ready first. This check polls each
        // frame until both states are 1, clears the flag so the reload runs only once, and reloads
        // the scene for a rematch.
        if(CheckPlay && NetworkLobbyManager.instance.p1State == 1 && NetworkLobbyManager.instance.p2State == 1)
        {
            CheckPlay = false;
            EventManager.ClearAllListener();
            ScenesMansger.IsGameOver = false;
            BWUILoadingView.LoadingLevel(Application.loadedLevelName);
        }
	}
	/// <summary>
	/// 玩家死亡
	/// </summary>
	public void OnPlayerDead(string deadPlayerTag)
	{
		// The round is decided: the pause key and the clock, which wait on isFightBeginOver, no
		// longer resume it or judge it again before the reload.
		GameContainer.Instance.isFightBeginOver = false;
		CloseInputCommand();
		AIrecord.Instance.completedRecord();
		AICommander.Instance.StartAI(false);
		// Starts the slow motion that Update runs through Dying.
		isDying = true;
        // delayJudge checks both HP values only after its delay, so if the other fighter dies
        // within that time the result becomes a draw.
        StartCoroutine(delayJudge(deadPlayerTag));
	}
    private IEnumerator delayJudge(string deadPlayerTag)
    {
        // WaitForSeconds uses scaled time. With Dying holding timeScale at 0.08, this 0.2 s wait
        // lasts about 2.5 s of real time.
        yield return new WaitForSeconds(0.2f);
        if (player1Go.GetComponent<PlayerEntity>().hp == 0 && player2Go.GetComponent<PlayerEntity>().hp == 0)
        {
            deadPlayerTag = "Draw";
        }

        // winCount stays 0 for a draw.
        int winCount = 0;
        // The tag names the dead fighter, so a dead Player2 means player 1 wins. Each win raises
        // the round number and that side's win count, and shows a new win flag.
        if (deadPlayerTag == Tags.Player2)
        {
            Singleton<RoundData>.Instance.round++;
            Singleton<RoundData>.Instance.p1WinCount++;
            winCount = Singleton<RoundData>.Instance.p1WinCount;
            BackgroundContainer.Instance.P1WinFlag(winCount);
            winnerActionManager = player1Go.GetComponent<ActionManager>();
            loserActionManager = player2Go.GetComponent<ActionManager>();
        }
        else if (deadPlayerTag == Tags.Player1)
        {
            Singleton<RoundData>.Instance.round++;
            Singleton<RoundData>.Instance.p2WinCount++;
            winCount = Singleton<RoundData>.Instance.p2WinCount;
            BackgroundContainer.Instance.P2WinFlag(winCount);
            winnerActionManager = player2Go.GetComponent<ActionManager>();
            loserActionManager = player1Go.GetComponent<ActionManager>();
        }
        else if(deadPlayerTag == "Draw")
        {
            // A draw adds no round and no win.
            isDraw = true;
            winnerActionManager = player1Go.GetComponent<ActionManager>();
            loserActionManager = player2Go.GetComponent<ActionManager>();
        }
        BackgroundContainer.Instance.isPause = true;
        // The die event carries the loser's tag, which is player 2's in a draw.
        EventManager.TriggerEvent<string>(GameEvent.OnPlayerDie, loserActionManager.tag);
        
        // winCount decides in ReloadScene whether the match goes on.
        StartCoroutine(ReloadScene(winCount));
    }
    /// <summary>
    /// Ends a net match with the local side as winner: IsNetWin is set and the lobby is left.
    /// IsQuite is set before the IsGameOver check, so CheckReady refuses a rematch even if the
    /// match had already ended.
    /// </summary>
    public void offLineWin(string deadPlayerTag)
    {
        ScenesMansger.IsQuite = true;
        if (ScenesMansger.IsGameOver) return;
        LoadingOrError.AddMessageBox(Localization.Get("msg266"));
        CloseInputCommand();
        if (deadPlayerTag == Tags.Player2)
        {
            winnerActionManager = player1Go.GetComponent<ActionManager>();
            loserActionManager = player2Go.GetComponent<ActionManager>();
        }
        else if (deadPlayerTag == Tags.Player1)
        {
            winnerActionManager = player2Go.GetComponent<ActionManager>();
            loserActionManager = player1Go.GetComponent<ActionManager>();
        }
        BackgroundContainer.Instance.isPause = true;
        ScenesMansger.IsGameOver = true;
        ScenesMansger.IsNetWin = true;
        winnerActionManager.ChangeActionByType(StateType.WinBig, ChangeActionType.Local);
        GameContainer.Instance.backgroundContainer.SetActive(false);
        PauseContainer.Instance.cmdContainer.SetActive(false);
        NetworkLobbyManager.instance.LeaveLobby();
    }
	/// <summary>
	/// Polls each frame until CheckIsCanPlayWinAction allows the win pose, saves energy, anger and
	/// cloth for the next round, then waits 2 seconds.
	/// </summary>
	private IEnumerator ReloadScene(int winCount)
	{
        while (true)
        {
            if (!CheckIsCanPlayWinAction())
            {
                yield return null;
            }
            else
            {
                break;
            }
        }
        
		saveTempEx();
		yield return new WaitForSeconds(2.0F);
        if(ScenesMansger.FightType == FightType.NetAgainst)
        {
            // Net sides report state 4 and wait for each other. Afterwards every spawned network
            // object is destroyed and the list is cleared; entries that are already destroyed are
            // skipped.
            NetworkControl.instance.ServerCmd(NetworkLobbyManager.instance.isHost ? cmdCode.player1State : cmdCode.player2State, 4);
            while (NetworkLobbyManager.instance.p1State < 4 || NetworkLobbyManager.instance.p2State < 4)
                yield return 0;
            // The next round waits for both sides' load states again.
            NetworkLobbyManager.instance.p1State = 0;
            NetworkLobbyManager.instance.p2State = 0;
            foreach (Identity onlineObject in NetworkControl.instance.OnlineObjects)
            {
                if (onlineObject == null)
                    continue;
                Destroy(onlineObject.gameObject);
            }
            NetworkControl.instance.OnlineObjects.Clear();
        }
        // A draw plays the small win pose on both fighters and replays the round, but only when
        // OpponentHp is not 0.
        if (isDraw && Singleton<ServerData>.Instance.curFightMode.OpponentHp != 0)
        {
            winnerActionManager.ChangeActionByType(StateType.WinSmall, ChangeActionType.Local);
            loserActionManager.ChangeActionByType(StateType.WinSmall, ChangeActionType.Local);
            yield return new WaitForSeconds(4f);
            reloadScence();
        }
        else if (winCount < Singleton<ServerData>.Instance.curFightMode.getWinAim(winnerActionManager.tag))
		{
			winnerActionManager.ChangeActionByType(StateType.WinSmall, ChangeActionType.Local);
			yield return new WaitForSeconds(4f);
			reloadScence();
		}
		else
		{
            if(ScenesMansger.FightType == FightType.NetAgainst)
            {
                // The host is player 1 and the client is player 2, so each side compares the win
                // counts from its own seat. Equal counts give a loss.
                if (NetworkLobbyManager.instance.isHost && Singleton<RoundData>.Instance.p1WinCount > Singleton<RoundData>.Instance.p2WinCount ||
                    !NetworkLobbyManager.instance.isHost && Singleton<RoundData>.Instance.p1WinCount < Singleton<RoundData>.Instance.p2WinCount)
                    ScenesMansger.IsNetWin = true;
                else
                    ScenesMansger.IsNetWin = false;
            }
            ScenesMansger.IsGameOver = true;
            winnerActionManager.ChangeActionByType(StateType.WinBig, ChangeActionType.Local);
            GameContainer.Instance.backgroundContainer.SetActive(false);
            PauseContainer.Instance.cmdContainer.SetActive(false);
			// A net match reports state 5 and stops here. Story and arcade modes grant the
			// perfect-fight achievement when player 1's life slider is full (value 1). No branch
			// reloads the scene.
			switch (ScenesMansger.FightType)
			{
				case FightType.NetAgainst:
                    NetworkControl.instance.ServerCmd(NetworkLobbyManager.instance.isHost ? cmdCode.player1State : cmdCode.player2State, 5);
                    yield break;
				case FightType.HeroStory:
				case FightType.ArcadeFight:
                    if (BackgroundContainer.Instance.p1LifeSlider.value == 1)
                    {
                        AchievementManager.Ins.UnlockAchievement(Achievement.APerfectFighting);
                    }
					yield break;
			}
		}
    }
	/// <summary>
	/// 记忆双方的怒气和气
	/// </summary>
	void saveTempEx()
	{
		// Stored in RoundData so the values survive the scene reload. CreatePlayer reads the cloth
		// entries back whenever fightCount is not 0.
		Singleton<RoundData>.Instance.p1Ex = player1Go.GetComponent<PlayerEntity>().energy;
		Singleton<RoundData>.Instance.p1Anger = player1Go.GetComponent<PlayerEntity>().anger;
		Singleton<RoundData>.Instance.p2Ex = player2Go.GetComponent<PlayerEntity>().energy;
		Singleton<RoundData>.Instance.p2Anger = player2Go.GetComponent<PlayerEntity>().anger;
		Singleton<RoundData>.Instance.p1Cloth = Player1a.ClothTatter;
		Singleton<RoundData>.Instance.p2Cloth = Player2a.ClothTatter;
    }
	/// <summary>
	/// 场景重新加载
	/// </summary>
	void reloadScence()
	{
		// Raising fightCount tells the next CreatePlayer to restore the cloth damage.
		Singleton<RoundData>.Instance.fightCount++;
		// Listeners are cleared before the load, the same as in Update's rematch path.
		EventManager.ClearAllListener();
        ScenesMansger.IsGameOver = false;
        BWUILoadingView.LoadingLevel(Application.loadedLevelName);
		// aiIsDead is cleared only when player 2 is AI-controlled.
		if (Singleton<ServerData>.Instance.nativeData[2].PlayerType == PlayerType.AI)
		{
			AIManager.Instance.aiIsDead = false;
		}
    }
    public void CheckLeave()
    {
        // Leaves the lobby only when its Steam ID is non-zero; delManage runs in every case.
        if(NetworkLobbyManager.instance.lobby.m_SteamID != 0)
        {
            NetworkLobbyManager.instance.LeaveLobby();
        }
        NetworkLobbyManager.instance.delManage();
    }
    /// <summary>
    /// Set by CheckReady when this side is ready but the peer is not. Update then waits for both
    /// states to be 1.
    /// </summary>
    private bool CheckPlay = false;
    /// <summary>
    /// Returns true only when the peer has already reported state 1; this side then reports its own
    /// 1. If the peer is not ready, this side still reports 1, shows a waiting tip and leaves the
    /// reload to Update. When quitting, or when the player count is not 2, it shows menu199. Since
    /// the four checks cover every two-player case, menu200 is reached only outside a lobby.
    /// </summary>
    public bool CheckReady()
    {
        if(ScenesMansger.IsQuite)
        {
            LoadingOrError.DynamicTopTipUI(Localization.Get("menu199"));
            return false;
        }
        CheckPlay = false;
        if(NetworkLobbyManager.instance.lobby.m_SteamID != 0)
        {
            if(NetworkControl.instance.PlayerCount == 2)
            {
                if(NetworkLobbyManager.instance.isHost && NetworkLobbyManager.instance.p2State == 1)
                {
                    NetworkControl.instance.ServerCmd(cmdCode.player1State, 1);
                    return true;
                }
                if(!NetworkLobbyManager.instance.isHost && NetworkLobbyManager.instance.p1State == 1)
                {
                    NetworkControl.instance.ServerCmd(cmdCode.player2State, 1);
                    return true;
                }
                if(NetworkLobbyManager.instance.isHost && NetworkLobbyManager.instance.p2State != 1)
                {
                    NetworkControl.instance.ServerCmd(cmdCode.player1State, 1);
                    LoadingOrError.DynamicTopTipUI(Localization.Get("menu198"));
                    CheckPlay = true;
                    return false;
                }
                if(!NetworkLobbyManager.instance.isHost && NetworkLobbyManager.instance.p1State != 1)
                {
                    NetworkControl.instance.ServerCmd(cmdCode.player2State, 1);
                    LoadingOrError.DynamicTopTipUI(Localization.Get("menu198"));
                    CheckPlay = true;
                    return false;
                }
            }
            else
            {
                LoadingOrError.DynamicTopTipUI(Localization.Get("menu199"));
                return false;
            }
        }
        LoadingOrError.DynamicTopTipUI(Localization.Get("menu200"));
        return false;
    }
	/// <summary>
	/// 获取是否可以播放胜利动作
	/// 由于动作是通过Animation播放的，有动作融合的功能，因此需要炸这里判断一下
	/// 确保被动方没有和主动角色重叠，防止出现负压才播放胜利动作
	/// </summary>
	/// <returns></returns>
	bool CheckIsCanPlayWinAction()
	{
		// True only when both fighters are on the ground and the winner's current action is not an
		// attack. ReloadScene polls this every frame.
		if (loserActionManager.CheckPosIsGround() && winnerActionManager.CheckPosIsGround() && winnerActionManager.GetCurrentActionMoveType() !=  ActionMoveType.Attack)
		{
			return true;
		}
		return false;
    }
    /// <summary>
    /// 入死动画
    /// </summary>
    void Dying()
    {
        // Draws skip the slow motion.
        if (isDying && !isDraw)
        {
            // Real time is used because the slowed time scale set here would also slow a scaled
            // timer.
            dyingTimer += Time.unscaledDeltaTime;
            // Traced by seconds since the death: at 1.5 s the scale is 0.08, at 2.2 s it is 0.3,
            // and from 2.5 s it returns to 1 and isDying is cleared, which ends the effect.
            if (dyingTimer > 0 && dyingTimer < 2)
            {
                Time.timeScale = 0.08f;
            }
            else if (dyingTimer >= 1 && dyingTimer < 2.5f)
            {
                Time.timeScale = 0.3f;
            }
            else
            {
                Time.timeScale = 1;
                isDying = false;
            }
        }
    }

	private void SetCamera()
	{
		backCamera.fieldOfView = 20;
		playerCamera.fieldOfView = 20;
	}

    public PlayerAvatar Player1a;
    public PlayerAvatar Player2a;
    public GameObject player1Go;
    public GameObject player2Go;
    public Camera backCamera;
    public Camera playerCamera;
    public Material fireGlowMaterial;
    public Material lightingGlowMaterial;
    public Material ghostFireMaterial;
    [HideInInspector]
    public int timeInt;
	/// <summary>
	/// Non-null once ShowLoser has run, which limits it to one run per scene.
	/// </summary>
	private GameObject loseCamera;
	/// <summary>
	/// Uses the loser from the last verdict: shows its model, plays the lose pose and places a
	/// LoseCamera prefab at its position.
	/// </summary>
	public void ShowLoser()
	{
		if (loseCamera == null)
		{
			loserActionManager.GetComponent<PlayerEntity>().ShowModel();
			loserActionManager.ChangeActionByType(StateType.Lose, ChangeActionType.Local);
			loseCamera = (GameObject)MonoBehaviour.Instantiate(ObjectCache.getPrefab("Prefabs/Global/LoseCamera"));
			loseCamera.transform.position = loserActionManager.transform.position;
		}
	}
}
