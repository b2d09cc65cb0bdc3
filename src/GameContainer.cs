/*
 * Plays the on-screen banners of a fight: round intro, round number, fight start, KO or time-over
 * ending, and win/lose. Awake caches child objects and subscribes to the round-begin and KO
 * events; Start caches the tween components and hides and disables all of them. BrginTween picks
 * an entry path by fight type. The round path is a chain in which each step starts the next from a
 * tween's onFinished, a coroutine wait, a delay or the Update timer. It ends in
 * OnFinishedFightSpruteTH, which turns on input, shows the background container and starts the
 * match time.
 */
using UnityEngine;
using System.Collections;

public class GameContainer : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it is only valid once this component has awoken.
	/// </summary>
	public static GameContainer Instance = null;

	public GameObject fightGuideContainer;

	public GameObject menuContainer;

	public GameObject guideContainer;

	/// <summary>
	/// Hidden from the inspector because Start fills it by finding the WaitLabel child.
	/// </summary>
	[HideInInspector]
	public GameObject objWaitLabel;

	public GameObject backgroundContainer;

	public GameObject practicePanel;

	/// <summary>
	/// Reset to false in Start and set true only when OnFinishedFightSpruteTH ends the fight intro.
	/// </summary>
	public bool isFightBeginOver = false;

	GameObject fightSprite;

	GameObject koSprite;

	GameObject koSprite2;

	GameObject loseSprite;

	GameObject winSprite;

	GameObject roundSprite;

	GameObject oneSprite;

	GameObject twoSprite;

	GameObject finalSprite;

	GameObject one;

	GameObject two;

	GameObject final;

	GameObject fight;

	GameObject ko;

	GameObject ko2;

	GameObject timeLabel;

	TweenScale fightSpriteTS;

	TweenHeight fightSpriteTH;

	TweenWidth fightSpriteTW;

	TweenHeight loseSpriteTH;

	TweenScale loseSpriteTS;

	TweenHeight winSpriteTH;

	TweenScale winSpriteTS;

	TweenScale roundSpriteTS;

	TweenScale oneSpriteTS;

	TweenScale twoSpriteTS;

	TweenScale finalSpriteTS;

	TweenScale oneTweenScale;

	TweenAlpha oneTweenAlpha;

	TweenScale twoTweenScale;

	TweenAlpha twoTweenAlpha;

	TweenScale finalTweenScale;

	TweenAlpha finalTweenAlpha;

	TweenWidth fightTweenWidth;

	TweenHeight fightTweenHeight;

	TweenAlpha fightTweenAlpha;

	TweenScale fightTweenScale;

	TweenScale timeSpriteTS;

	TweenHeight timeSpriteTH;

	/// <summary>
	/// Seconds that Update waits after the white round number fades before FightBegin; restored to
	/// 0.5 after each countdown.
	/// </summary>
	float roundNumTimer = 0.5f;

	/// <summary>
	/// Set by RoundNumOver to start the Update countdown, cleared once FightBegin has been called.
	/// </summary>
	bool isRoundNumBegin = false;

	/// <summary>
	/// Static, so the value is shared by every instance and is read and written through
	/// IsHandShank.
	/// </summary>
	static bool isHandShank = false;

	public static bool IsHandShank {

		get { return GameContainer.isHandShank; }	
		set { GameContainer.isHandShank = value; }

	}

	void Awake()
	{
		GameContainer.Instance = this;
		// Subscribes before any child is looked up, so a KO broadcast is handled from the first
		// frame this object is awake.
		EventManager.AddEventListener<string>(InGameEvent.GameOverKOString, GameOverKO);

		fightSprite = transform.Find ("FightSprite").gameObject;
		koSprite = transform.Find ("KOSprite").gameObject;
		koSprite2 = transform.Find ("KOSprite2").gameObject;
		loseSprite = transform.Find ("LoseSprite").gameObject;
		winSprite = transform.Find ("WinSprite").gameObject;
		roundSprite = transform.Find ("RoundSprite").gameObject;
		oneSprite = transform.Find ("OneSprite").gameObject;
		twoSprite = transform.Find ("TwoSprite").gameObject;
		finalSprite = transform.Find ("FinalSprite").gameObject;
		one = transform.Find ("One").gameObject;
		two = transform.Find ("Two").gameObject;
		final = transform.Find ("Final").gameObject;
		fight = transform.Find ("Fight").gameObject;
		ko = transform.Find ("Ko").gameObject;
		ko2 = transform.Find ("Ko2").gameObject;
		timeLabel = transform.Find ("TimeOverLabel").gameObject;
		// RoundBegin removes this subscription itself, so a later broadcast of the event does not
		// rerun the intro.
		EventManager.AddEventListener (InGameEvent.RoundBegin, RoundBegin);
	}

	void Start()
	{
		objWaitLabel = transform.Find ("WaitLabel").gameObject;
		fightSpriteTS = transform.Find ("FightSprite").GetComponent<TweenScale> ();
		fightSpriteTH = transform.Find ("FightSprite").GetComponent<TweenHeight> ();
		fightSpriteTW = transform.Find ("FightSprite").GetComponent<TweenWidth> ();

		loseSpriteTH = transform.Find ("LoseSprite").GetComponent<TweenHeight> ();
		loseSpriteTS = transform.Find ("LoseSprite").GetComponent<TweenScale> ();
		winSpriteTH = transform.Find ("WinSprite").GetComponent<TweenHeight> ();
		winSpriteTS = transform.Find ("WinSprite").GetComponent<TweenScale> ();

		timeSpriteTS = timeLabel.GetComponent<TweenScale> ();
		timeSpriteTH = timeLabel.GetComponent<TweenHeight> ();

		roundSpriteTS = transform.Find ("RoundSprite").GetComponent<TweenScale> ();
		oneSpriteTS = transform.Find ("OneSprite").GetComponent<TweenScale> ();
		twoSpriteTS = transform.Find ("TwoSprite").GetComponent<TweenScale> ();
		finalSpriteTS = transform.Find ("FinalSprite").GetComponent<TweenScale> ();

		oneTweenScale = one.GetComponent<TweenScale> ();
		oneTweenAlpha = one.GetComponent<TweenAlpha> ();
		twoTweenScale = two.GetComponent<TweenScale> ();
		twoTweenAlpha = two.GetComponent<TweenAlpha> ();
		finalTweenScale = final.GetComponent<TweenScale> ();
		finalTweenAlpha = final.GetComponent<TweenAlpha> ();

		fightTweenWidth = fight.GetComponent<TweenWidth> ();
		fightTweenHeight = fight.GetComponent<TweenHeight> ();
		fightTweenAlpha = fight.GetComponent<TweenAlpha> ();
		fightTweenScale = fight.GetComponent<TweenScale> ();

		// Every banner starts hidden and every tween disabled; each sequence below turns its own
		// objects and tweens on only when that step is reached.
		fightSprite.SetActive (false);
		koSprite.SetActive (false);
		koSprite2.SetActive (false);
		timeLabel.SetActive (false);
		loseSprite.SetActive (false);
		winSprite.SetActive (false);
		roundSprite.SetActive (false);
		oneSprite.SetActive (false);
		twoSprite.SetActive (false);
		finalSprite.SetActive (false);
	
		fightSpriteTS.enabled = false;
		fightSpriteTH.enabled = false;
		fightSpriteTW.enabled = false;

		timeSpriteTS.enabled = false;
		timeSpriteTH.enabled = false;

		roundSpriteTS.enabled = false;
		oneSpriteTS.enabled = false;
		twoSpriteTS.enabled = false;
		finalSpriteTS.enabled = false;

		loseSpriteTH.enabled = false;
		loseSpriteTS.enabled = false;
		winSpriteTH.enabled = false;
		winSpriteTS.enabled = false;
		oneTweenScale.enabled = false;
		oneTweenAlpha.enabled = false;
		twoTweenScale.enabled = false;
		twoTweenAlpha.enabled = false;
		finalTweenScale.enabled = false;
		finalTweenAlpha.enabled = false;
		fightTweenScale.enabled = false;
		fightTweenWidth.enabled = false;
		fightTweenHeight.enabled = false;
		fightTweenAlpha.enabled = false;
		// Stays hidden until OnFinishedFightSpruteTH shows it at the end of the fight intro.
		backgroundContainer.SetActive (false);
		isFightBeginOver = false;
	}

	public void BrginTween()
	{
		// For story, arcade, local, enter and network fights, fightCount 0 plays the entrance
		// coroutine instead of the round intro. Free training and guide mode skip the banners and
		// go straight to the end-of-intro step, which enables input and starts the time. Preorder
		// does nothing here.
		switch(ScenesMansger.FightType)
		{
		case FightType.None:
			FightSceneController.Instance.SetModelRanderer();
			RoundBegin();
			break;
		case FightType.Preorder:
			break;
		case FightType.HeroStory:
		case FightType.ArcadeFight:
		case FightType.LocalVS:
		case FightType.Enter:
			Debug.Log("********************************场次数 = "+RoundData.Instance.fightCount);
			if(RoundData.Instance.fightCount == 0)
			{
				StartCoroutine(FightSceneController.Instance.PlayRuChang());
			}
			else
			{
				FightSceneController.Instance.SetModelRanderer();
				RoundBegin();				
			}
			break;
		case FightType.NetAgainst:

			Debug.Log("********************************场次数 = "+RoundData.Instance.fightCount);
			if(RoundData.Instance.fightCount == 0)
			{
				StartCoroutine(FightSceneController.Instance.PlayRuChang());
			}
			else
			{
				FightSceneController.Instance.SetModelRanderer();
				// Later network fights wait on the CheckNetPlayer coroutine instead of calling
				// RoundBegin directly.
				StartCoroutine(FightSceneController.Instance.CheckNetPlayer());
			}
			break;
		case FightType.FreeTrain:
			FightSceneController.Instance.SetModelRanderer();
			FightSceneController.Instance.CloseInputCommand();
			OnFinishedFightSpruteTH();
			break;
		case FightType.Guide:
			FightSceneController.Instance.SetModelRanderer();
			FightSceneController.Instance.CloseInputCommand();
			menuContainer.SetActive(true);
			SteamControllerTest.Ins.setJoymode(CrlSets.menu);
			OnFinishedFightSpruteTH();
			break;

		}
	}

	public void RoundBegin()
	{
		objWaitLabel.SetActive (false);
		// On game over only the wait label is hidden; the round-begin subscription is left in
		// place.
		if (ScenesMansger.IsGameOver) {
			return;
		}
		roundSprite.SetActive (true);
		roundSpriteTS.enabled = true;
		AudioControl.Instance.PlayUIAudio ((int)AudioUIState.Round);
		StartCoroutine (Round ());
		EventManager.RemoveEventListener (InGameEvent.RoundBegin, RoundBegin);
	}

	IEnumerator Round()
	{
		// The round sprite stays up for a fixed 1.2 seconds rather than waiting for its tween to
		// finish, then its tween is reset so it can replay next round.
		yield return new WaitForSeconds (1.2f);
		roundSprite.SetActive (false);
		roundSpriteTS.enabled = false;
		roundSpriteTS.ResetToBeginning ();
		OnFinishedRoundSpriteTs ();
	}

	void Update()
	{
		// Example: at 60 frames per second deltaTime is about 0.0167, so the 0.5-second countdown
		// reaches zero after about 30 frames.
		if (isRoundNumBegin) {
			roundNumTimer -= Time.deltaTime;
			if (roundNumTimer <= 0)
			{
				FightBegin ();
				roundNumTimer = 0.5f;
				oneSprite.SetActive (false);
				twoSprite.SetActive (false);
				finalSprite.SetActive (false);
				isRoundNumBegin = false;
			}
		}
	}

	/// <summary>
	/// OneSpriteBegin, TwoSpriteBegin and FinalSpriteBegin each show one round-number sprite and
	/// chain ShowRoundNumWhite to the end of its scale tween.
	/// </summary>
	void OneSpriteBegin()
	{
		oneSprite.SetActive (true);
		oneSpriteTS.enabled = true;
		EventDelegate.Add (oneSpriteTS.onFinished, ShowRoundNumWhite);
	}

	void TwoSpriteBegin()
	{

		twoSprite.SetActive (true);
		twoSpriteTS.enabled = true;
		EventDelegate.Add (twoSpriteTS.onFinished, ShowRoundNumWhite);
	}

	void FinalSpriteBegin()
	{
		finalSprite.SetActive (true);
		finalSpriteTS.enabled = true;
		EventDelegate.Add (finalSpriteTS.onFinished, ShowRoundNumWhite);
	}

	/// <summary>
	/// Plays the number sound and overlays the matching white number for round 1, 2 or 3. Its alpha
	/// tween's end calls RoundNumOver; any other round value shows nothing and the chain goes no
	/// further.
	/// </summary>
	void ShowRoundNumWhite()
	{
		AudioControl.Instance.PlayUIAudio ((int)AudioUIState.Num);
		if (RoundData.Instance.round == 1) {
			one.SetActive (true);
			oneTweenScale.enabled = true;
			oneTweenAlpha.enabled = true;
			EventDelegate.Add (oneTweenAlpha.onFinished, RoundNumOver);
		} else if (RoundData.Instance.round == 2) {
			two.SetActive (true);
			twoTweenScale.enabled = true;
			twoTweenAlpha.enabled = true;
			EventDelegate.Add (twoTweenAlpha.onFinished, RoundNumOver);
		} else if (RoundData.Instance.round == 3) {
			final.SetActive (true);
			finalTweenScale.enabled = true;
			finalTweenAlpha.enabled = true;
			EventDelegate.Add (finalTweenAlpha.onFinished, RoundNumOver);
		}
	}

	void RoundNumOver()
	{
		// All three overlays are hidden and rewound whatever the round, so the next round starts
		// from their first frame.
		one.SetActive (false);
		oneTweenScale.enabled = false;
		oneTweenScale.ResetToBeginning ();
		oneTweenAlpha.enabled = false;
		oneTweenAlpha.ResetToBeginning ();
		two.SetActive (false);
		twoTweenScale.enabled = false;
		twoTweenScale.ResetToBeginning ();
		twoTweenAlpha.enabled = false;
		twoTweenAlpha.ResetToBeginning ();
		final.SetActive (false);
		finalTweenScale.enabled = false;
		finalTweenScale.ResetToBeginning ();
		finalTweenAlpha.enabled = false;
		finalTweenAlpha.ResetToBeginning ();
		// Hands control to Update, which waits roundNumTimer seconds before the fight sprite
		// appears.
		isRoundNumBegin = true;
	}

	void FightBegin()
	{
		fightSprite.SetActive (true);
		fightSpriteTS.enabled = true;
		EventDelegate.Add (fightSpriteTS.onFinished, FightTweenScaleToHeight);
	}

	void FightTweenScaleToHeight()
	{
		AudioControl.Instance.PlayUIAudio ((int)AudioUIState.GameStart);
		// The fight object is deactivated and reactivated so its components pass through OnDisable
		// and OnEnable before its four tweens are enabled.
		fight.SetActive (false);
		fightSpriteTH.enabled = true;
		fightSpriteTW.enabled = true;
		// Only the height tween's end continues the chain; the width tween runs alongside it.
		EventDelegate.Add (fightSpriteTH.onFinished, OnFinishedFightSpruteTH);
		fight.SetActive (true);
		fightTweenScale.enabled = true;
		fightTweenWidth.enabled = true;
		fightTweenHeight.enabled = true;
		fightTweenAlpha.enabled = true;
	}

	public void GameOverKO(string deadPlayerTag)
	{
		// Stores which player died for other code to read, and blocks input before either ending
		// banner plays.
		ScenesMansger.DeadPlayerTag = deadPlayerTag;
		FightSceneController.Instance.CloseInputCommand ();

		// A KO shows both KO sprites and adds the white KO overlay 0.1 seconds later. When the
		// time has run out, a time-over label scales in, then its height tween runs.
		if (!BackgroundContainer.Instance.isTimeOver) {
			koSprite.SetActive (true);
			koSprite2.SetActive (true);
			DelayVoid.Get ().SetDelay (ShowWidteKO, 0.1f);
		} else {
			timeLabel.SetActive (true);
			timeSpriteTS.enabled = true;
			timeSpriteTS.PlayForward ();
			EventDelegate.Add (timeSpriteTS.onFinished, TimeOverScaleOver);
			// 时间结束
		}

		// Unsubscribes after the first call, so later KO events in the same fight are ignored.
		EventManager.RemoveEventListener<string>(InGameEvent.GameOverKOString, GameOverKO);

	}

	void TimeOverScaleOver()
	{
		AudioControl.Instance.PlayUIAudio((int)AudioUIState.TimeOver);

		timeSpriteTH.enabled = true;
		timeSpriteTH.PlayForward ();
		EventDelegate.Add (timeSpriteTH.onFinished, TimeOverTweenOver);
	}

	void TimeOverTweenOver()
	{
		timeLabel.gameObject.SetActive (false);

		FFTools.ExDebug("时间结束，label关闭"+timeLabel.gameObject.activeSelf);
		FFTools.ExDebug("时间结束，label关闭"+timeLabel.gameObject.activeSelf);
	}



	/// <summary>
	/// The white KO overlays are closed 0.5 seconds later together with the KO sprites, so the KO
	/// banner is on screen about 0.6 seconds in all.
	/// </summary>
	void ShowWidteKO()
	{
		AudioControl.Instance.PlayUIAudio((int)AudioUIState.KO);
		ko.SetActive (true);
		ko2.SetActive (true);
		DelayVoid.Get ().SetDelay (OnFinishedKOSpriteTR, 0.5f);
	}

	void CloseKoWidte()
	{
		ko.SetActive (false);
		ko2.SetActive (false);
	}

	/// <summary>
	/// Both tweens call LoseTweenOver, so the lose sprite hides as soon as either one finishes.
	/// </summary>
	public void LoseTween()
	{
		loseSprite.SetActive (true);
		loseSpriteTH.enabled = true;
		loseSpriteTS.enabled = true;
		EventDelegate.Add (loseSpriteTH.onFinished, LoseTweenOver);
		EventDelegate.Add (loseSpriteTS.onFinished, LoseTweenOver);
	}

	void LoseTweenOver()
	{
		loseSprite.SetActive (false);
	}

	/// <summary>
	/// The win sprite is hidden by WinTweenOver when its height tween finishes.
	/// </summary>
	public void WinTween()
	{
		winSprite.SetActive (true);
		winSpriteTH.enabled = true;
		winSpriteTS.enabled = true;
		EventDelegate.Add (winSpriteTH.onFinished, WinTweenOver);
		EventDelegate.Add (winSpriteTH.onFinished, WinTweenOver);
	}

	void WinTweenOver()
	{
		winSprite.SetActive (false);
	}

	/// <summary>
	/// Shared end of every intro path, and called directly by free training and guide mode. It lets
	/// commands through again, rewinds and disables the fight sprite's scale and height tweens, and
	/// starts the match clock.
	/// </summary>
	void OnFinishedFightSpruteTH()
	{
		FightSceneController.Instance.CanReciveCommand ();
		fightSprite.SetActive (false);
		fightSpriteTS.ResetToBeginning ();
		fightSpriteTH.ResetToBeginning ();
		isFightBeginOver = true;
		fightSpriteTH.enabled = false;
		fightSpriteTS.enabled = false;
		backgroundContainer.SetActive (true);
		FightSceneController.Instance.startTime ();
	}

	void OnFinishedRoundSpriteTs()
	{
		// Round 1 returns early, while rounds 2 and 3 fall through to the end. The effect is the
		// same: exactly one number sprite is started for rounds 1 to 3 and none otherwise.
		if (RoundData.Instance.round == 1) {
			OneSpriteBegin ();
			return;
		} else if (RoundData.Instance.round == 2) {
			TwoSpriteBegin ();
		} else if (RoundData.Instance.round == 3)
		{
			FinalSpriteBegin ();
		}
	}

	/// <summary>
	/// Hides and disables all three round-number sprites and calls FightBegin at once, without the
	/// white overlay or the Update countdown.
	/// </summary>
	void OnFinishedSpruteTH()
	{
		oneSprite.SetActive (false);
		oneSpriteTS.enabled = false;
		twoSprite.SetActive (false);
		twoSpriteTS.enabled = false;
		finalSprite.SetActive (false);
		finalSpriteTS.enabled = false;
		FightBegin ();
	}

	/// <summary>
	/// Ends the KO sequence started in ShowWidteKO by hiding the white overlays and then both KO
	/// sprites.
	/// </summary>
	void OnFinishedKOSpriteTR()
	{
		CloseKoWidte ();
		koSprite.SetActive (false);
		koSprite2.SetActive (false);
	}
}
