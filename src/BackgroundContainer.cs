/*
 * Drives the fight-screen HUD for two players: life bars with a trailing bar, stun bars,
 * five-segment energy bars, anger gauges, combo, rating and counter pop-ups, the round clock, win
 * flags and the pause menu. Awake caches child widgets by path and hides the pop-ups, and Start
 * reads the round's win tallies. Update then ticks per-frame timers, hides expired pop-ups and
 * counts the clock down in one-second steps, calling FightSceneController each second while the
 * clock is shown. Other game code pushes values in through the public Set and Show methods, and
 * most methods come in pairs that write to one side's fields each. When GameOverTime reports zero,
 * GameOver ends the round by comparing the two life values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundContainer : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so it points at the most recently awakened copy; other scripts reach the HUD
	/// through it.
	/// </summary>
	public static BackgroundContainer Instance;
	public GameObject fightMenuContainer;
	public GameObject guideMenuContainer;
	/// <summary>
	/// The eight energy lists are indexed by segment number minus one, and the energy code reaches
	/// indices 0 to 4, so each list needs at least five entries in the same segment order.
	/// </summary>
	public List<TweenAlpha> p1EnergyEffectList;
	public List<TweenAlpha> p2EnergyEffectList;
	public List<TweenScale> p1EnergyMaxEffectList;
	public List<TweenScale> p2EnergyMaxEffectList;
	public List<UISlider> p1EnergySliderList;
	public List<UISlider> p2EnergySliderList;
	public List<GameObject> p1EnergySpriteList;
	public List<GameObject> p2EnergySpriteList;

	private UILabel P1roleNameLabel;
	private UILabel P2roleNameLabel;
	private UILabel Player2NameLabel;
	private UILabel Player1NameLabel;
	private UILabel P1cmdLabel;
	private UILabel P2cmdLabel;
	private UITexture P1Texture;
	private UITexture P2Texture;
	public UISlider p1LifeSlider;
	public UISlider p2LifeSlider;
	public UISprite p1SecondSlider;
	public UISprite p2SecondSlider;
	public UISlider p1stunSlider;
	public UISlider p2stunSlider;
	private UISlider p1AngerSprite;
	private UISlider p2AngerSprite;
	private TweenAlpha p1MaxAlphaSprite;
	private TweenAlpha p2MaxAlphaSprite;
	private GameObject p1AngerEffect;
	private GameObject p2AngerEffect;
	private GameObject p1AngerEffect2;
	private GameObject p2AngerEffect2;
	private UILabel timerTime;
	private GameObject maxTime;
	private Transform p1WinGrid;
	private Transform p2WinGrid;

	private UILabel PScoreLabel;
	private UILabel HighSCoreLabel;

	private UILabel p1ComboLabel;
	private UISprite p1ComboSprite;
	private TweenPosition p1ComboTweenPosition;
	private TweenScale p1ComboLabelTweenScale;
	private UISprite p1GoodSprite;
	private TweenPosition p1GoodTweenPosition;
	private TweenScale p1GoodTweenScale;
	/// <summary>
	/// Seconds left before Timer hides the P1 combo pop-up; each show resets it to 1.5, and Update
	/// keeps lowering it, so it goes negative while nothing is shown.
	/// </summary>
	private float p1ComboTime;
	private float p1GoodTime;
	private UILabel p2ComboLabel;
	private UISprite p2ComboSprite;
	private TweenPosition p2ComboTweenPosition;
	private TweenScale p2ComboLabelTweenScale;
	private UISprite p2GoodSprite;
	private TweenPosition p2GoodTweenPosition;
	private TweenScale p2GoodTweenScale;
	private float p2ComboTime;
	private float p2GoodTime;

	private UISprite p1CounterSprite;
	private TweenPosition p1CounterTween;
	private TweenScale p1CounterTweenScale;
	private float p1CounterTime;
	private UISprite p2CounterSprite;
	private TweenPosition p2CounterTween;
	private TweenScale p2CounterTweenScale;
	private float p2CounterTime;

	private GameContainer gameContainer;
	/// <summary>
	/// Latches the first time GameOverTime sees zero or less, so a later zero reading does not call
	/// GameOver again while it stays true.
	/// </summary>
	[HideInInspector]
	public bool isTimeOver;

	/// <summary>
	/// In NetAgainst mode the clock stays frozen until this is true; other modes ignore it.
	/// </summary>
	[HideInInspector]
	public bool netStart;

	/// <summary>
	/// Seconds left in the current one-second clock step; Timer refills it to 1 each time it runs
	/// out.
	/// </summary>
	private float time;
	/// <summary>
	/// Toggled by OnPauseButtonClick; outside NetAgainst it also stops the clock step in Timer.
	/// </summary>
	public bool isPause;

	/// <summary>
	/// Time.time of each side's last stun hit; Update refills that stun bar only between 2 and 5
	/// seconds after it.
	/// </summary>
	private float p1behittime;
	private float p2behittime;

	private TweenAlpha p1EnergySliderAlpha;
	private TweenScale p1EnergyMaxScaleEffect;
	private TweenAlpha p1EnergyMaxAlphaEffect;
	/// <summary>
	/// 1-based number of the highest segment whose full-energy effect was started; P1MaxEffectOver
	/// reads it, so PlayP1EnergyEffect must set it before that runs.
	/// </summary>
	private int p1EnergyIndex;
	private TweenAlpha p2EnergySliderAlpha;
	private TweenScale p2EnergyMaxScaleEffect;
	private TweenAlpha p2EnergyMaxAlphaEffect;
	private int p2EnergyIndex;

	private TweenAlpha[] p1AlphaAngerTweens;

	/// <summary>
	/// Set by P1ComboShow for any positive combo and cleared by Update 2 seconds after the last
	/// such call.
	/// </summary>
	[HideInInspector]
	public bool beattack;
	private float beattacktime ;

	/// <summary>
	/// isPlaycombo and isPlayP2Combo hold the combo sound to one play until that side's combo
	/// pop-up is hidden; comboNum and comboNum2 keep the last combo of 12 or more, and the isPlayed
	/// flags hold the perfect sound to one play until the rating pop-up is hidden.
	/// </summary>
	private bool isPlaycombo;
	private int comboNum;
	private bool isPlayedPerfact;

	private bool isPlayP2Combo;
	private int comboNum2;
	private bool isPlayedAudio2;

	private void Awake() {
		Instance = this;
		// Every lookup below is a fixed path under this object; a missing child makes the
		// following GetComponent or SetActive call throw, so the hierarchy must match these names.
		p1WinGrid = transform.Find("BackgroundContainer/P1winGrid");
		p2WinGrid = transform.Find("BackgroundContainer/P2winGrid");

		PScoreLabel = transform.Find("BackgroundContainer/PlayerScore").GetComponent<UILabel>();
		HighSCoreLabel = transform.Find("BackgroundContainer/HighScore").GetComponent<UILabel>();
		PScoreLabel.gameObject.SetActive(false);
		HighSCoreLabel.gameObject.SetActive(false);

		P1roleNameLabel = transform.Find("BackgroundContainer/P1root/P1roleNameLabel").GetComponent<UILabel>();
		P2roleNameLabel = transform.Find("BackgroundContainer/P2root/P2roleNameLabel").GetComponent<UILabel>();
		Player2NameLabel = transform.Find("BackgroundContainer/P2root/Player2NameLabel").GetComponent<UILabel>();
		Player1NameLabel = transform.Find("BackgroundContainer/P1root/Player1NameLabel").GetComponent<UILabel>();
		P1cmdLabel = transform.Find("BackgroundContainer/P1root/P1cmdLabel").GetComponent<UILabel>();
		P2cmdLabel = transform.Find("BackgroundContainer/P2root/P2cmdLabel").GetComponent<UILabel>();

		P1Texture = transform.Find("BackgroundContainer/P1root/p1Texture").GetComponent<UITexture>();
		P2Texture = transform.Find("BackgroundContainer/P2root/p2Texture").GetComponent<UITexture>();
		p1AngerSprite = transform.Find("BackgroundContainer/P1Portrait/Anger").GetComponent<UISlider>();
		p2AngerSprite = transform.Find("BackgroundContainer/P2Portrait/Anger").GetComponent<UISlider>();
		p1MaxAlphaSprite = transform.Find("BackgroundContainer/P1Portrait/Anger").GetComponent<TweenAlpha>();
		p2MaxAlphaSprite = transform.Find("BackgroundContainer/P2Portrait/Anger").GetComponent<TweenAlpha>();
		p1AngerEffect = transform.Find("BackgroundContainer/P1Portrait/BattleRageFX").gameObject;
		p2AngerEffect = transform.Find("BackgroundContainer/P2Portrait/BattleRageFX").gameObject;
		p1AngerEffect2 = transform.Find("BackgroundContainer/P1Portrait/Angerfx").gameObject;
		p2AngerEffect2 = transform.Find("BackgroundContainer/P2Portrait/Angerfx").gameObject;
		p1AngerEffect.SetActive(false);
		p2AngerEffect.SetActive(false);
		p1AngerEffect2.SetActive(false);
		p2AngerEffect2.SetActive(false);

		p1ComboLabel = transform.Find("BackgroundContainer/P1Combo/ComboLabel").GetComponent<UILabel>();
		p1ComboSprite = transform.Find("BackgroundContainer/P1Combo/Hit").GetComponent<UISprite>();
		p1ComboTweenPosition = transform.Find("BackgroundContainer/P1Combo").GetComponent<TweenPosition>();
		p1ComboLabelTweenScale = transform.Find("BackgroundContainer/P1Combo/ComboLabel").GetComponent<TweenScale>();
		p1GoodSprite = transform.Find("BackgroundContainer/P1GoodSprite").GetComponent<UISprite>();
		p1GoodTweenPosition = transform.Find("BackgroundContainer/P1GoodSprite").GetComponent<TweenPosition>();
		p1GoodTweenScale = transform.Find("BackgroundContainer/P1GoodSprite").GetComponent<TweenScale>();

		p2ComboLabel = transform.Find("BackgroundContainer/P2Combo/ComboLabel").GetComponent<UILabel>();
		p2ComboSprite = transform.Find("BackgroundContainer/P2Combo/Hit").GetComponent<UISprite>();
		p2ComboTweenPosition = transform.Find("BackgroundContainer/P2Combo").GetComponent<TweenPosition>();
		p2ComboLabelTweenScale = transform.Find("BackgroundContainer/P2Combo/ComboLabel").GetComponent<TweenScale>();
		p2GoodSprite = transform.Find("BackgroundContainer/P2GoodSprite").GetComponent<UISprite>();
		p2GoodTweenPosition = transform.Find("BackgroundContainer/P2GoodSprite").GetComponent<TweenPosition>();
		p2GoodTweenScale = transform.Find("BackgroundContainer/P2GoodSprite").GetComponent<TweenScale>();

		p1CounterSprite = transform.Find("BackgroundContainer/P1CounterSprite").GetComponent<UISprite>();
		p1CounterTween = transform.Find("BackgroundContainer/P1CounterSprite").GetComponent<TweenPosition>();
		p1CounterTweenScale = transform.Find("BackgroundContainer/P1CounterSprite").GetComponent<TweenScale>();
		p2CounterSprite = transform.Find("BackgroundContainer/P2CounterSprite").GetComponent<UISprite>();
		p2CounterTween = transform.Find("BackgroundContainer/P2CounterSprite").GetComponent<TweenPosition>();
		p2CounterTweenScale = transform.Find("BackgroundContainer/P2CounterSprite").GetComponent<TweenScale>();

		timerTime = transform.Find("BackgroundContainer/TimeSprite/TimeLabel").GetComponent<UILabel>();
		maxTime = transform.Find("BackgroundContainer/TimeSprite/MaxTime").gameObject;
		// The clock label is hidden and the max-time marker shown in guide, free training and
		// combo teaching, or when the mode's round time is 0; Timer skips setTimes whenever the
		// label is hidden.
		if (ScenesMansger.FightType == FightType.Guide || ScenesMansger.FightType == FightType.FreeTrain ||
			ScenesMansger.FightType == FightType.ComboTeaching || Singleton<ServerData>.Instance.curFightMode.RoundTime == 0) {
			timerTime.gameObject.SetActive(false);
			maxTime.SetActive(true);
		} else {
			timerTime.gameObject.SetActive(true);
		}

		// Starting anger fill; SetP1Anger later maps zero anger to 0.329 instead.
		p1AngerSprite.value = 0.289f;
		p2AngerSprite.value = 0.289f;

		p1ComboLabel.enabled = false;
		p1ComboSprite.gameObject.SetActive(false);
		p1ComboTweenPosition.enabled = false;
		p1ComboLabelTweenScale.enabled = false;
		p1GoodSprite.gameObject.SetActive(false);
		p1GoodTweenPosition.enabled = false;
		p1GoodTweenScale.enabled = false;
		// All pop-up timers start at the same 1.5 seconds that each show call sets.
		p1ComboTime = 1.5f;
		p1GoodTime = 1.5f;

		p2ComboLabel.enabled = false;
		p2ComboSprite.gameObject.SetActive(false);
		p2ComboTweenPosition.enabled = false;
		p2ComboLabelTweenScale.enabled = false;
		p2GoodSprite.gameObject.SetActive(false);
		p2GoodTweenPosition.enabled = false;
		p2GoodTweenScale.enabled = false;
		p2ComboTime = 1.5f;
		p2GoodTime = 1.5f;

		p1CounterSprite.gameObject.SetActive(false);
		p1CounterTween.enabled = false;
		p1CounterTweenScale.enabled = false;
		p2CounterSprite.gameObject.SetActive(false);
		p2CounterTween.enabled = false;
		p2CounterTweenScale.enabled = false;
		p1CounterTime = 1.5f;
		p2CounterTime = 1.5f;
		// The first clock step ends one second after the HUD starts ticking.
		time = 1;
	}

	/// <summary>
	/// Shows the first k entries under root and hides the rest, used for win flags.
	/// GetComponentsInChildren with true also returns inactive objects, deeper descendants and the
	/// root itself, so the root entry is skipped and k is raised by one to keep the index
	/// comparison aligned. With the root at index 0 and k = 2, k becomes 3, entries 1 and 2 are
	/// shown and entries 3 onward hidden; k of 0 hides them all.
	/// </summary>
	private void setChirdren(Transform root, int k) {
		Transform[] childrens = root.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < childrens.Length; i++) {
			if (childrens[i] == root) {
				k++;
				continue;
			}
			if (i < k) {
				childrens[i].gameObject.SetActive(true);
			} else {
				childrens[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Win flags are drawn from the tallies held in RoundData, so they show wins already counted
	/// when this HUD starts; both stun bars start full.
	/// </summary>
	private void Start() {
		gameContainer = GameContainer.Instance;
		setChirdren(p1WinGrid, Singleton<RoundData>.Instance.p1WinCount);
		setChirdren(p2WinGrid, Singleton<RoundData>.Instance.p2WinCount);
		p1stunSlider.value = 1;
		p2stunSlider.value = 1;
		isPause = false;
	}

	/// <summary>
	/// Time.deltaTime is zero while Time.timeScale is 0, so the pause used outside NetAgainst also
	/// freezes these timers, the trailing bars and the stun refill.
	/// </summary>
	private void Update() {
		p1ComboTime -= Time.deltaTime;
		p1GoodTime -= Time.deltaTime;
		p2ComboTime -= Time.deltaTime;
		p2GoodTime -= Time.deltaTime;
		p1CounterTime -= Time.deltaTime;
		p2CounterTime -= Time.deltaTime;

		SecondSlider();

		// Refill runs at 0.2 per second only from 2 to 5 seconds after the last hit, so one quiet
		// spell restores at most about 0.6 of the bar; a hit inside the window restarts the
		// 2-second delay.
		if (p1behittime + 2 < Time.time && p1behittime + 5 > Time.time && p1stunSlider.value <= 1) {
			p1stunSlider.value += Time.deltaTime * 0.2f;
		}
		if (p2behittime + 2 < Time.time && p2behittime + 5 > Time.time && p2stunSlider.value <= 1) {
			p2stunSlider.value += Time.deltaTime * 0.2f;
		}

		if (beattack && beattacktime + 2 < Time.time) {
			beattack = false;
		}

		// Timer runs after this frame's decrements, so a pop-up is hidden on the frame its time
		// reaches zero.
		Timer();
	}

	/// <summary>
	/// Fills the P1 and P2 portraits from ServerData.nativeData entries 1 and 2. The texture key is
	/// the role name as stored plus "2.png", while the label shows it upper-cased; when the key is
	/// absent the texture already on the widget stays.
	/// </summary>
	public void SetHead() {
		string P1Name = Singleton<ServerData>.Instance.nativeData[1].RoleName;
		string P2Name = Singleton<ServerData>.Instance.nativeData[2].RoleName;
		P1roleNameLabel.text = P1Name.ToUpper();
		P2roleNameLabel.text = P2Name.ToUpper();
		Player1NameLabel.text = Singleton<ServerData>.Instance.nativeData[1].PlayerName;
		Player2NameLabel.text = Singleton<ServerData>.Instance.nativeData[2].PlayerName;
		P1cmdLabel.text = Singleton<ServerData>.Instance.nativeData[1].getCmdType(1);
		P2cmdLabel.text = Singleton<ServerData>.Instance.nativeData[2].getCmdType(2);
		if (PlayerSave.allTex2d.ContainsKey(P1Name + "2.png")) {
			P1Texture.MainTexture = PlayerSave.allTex2d[P1Name + "2.png"];
		}
		if (PlayerSave.allTex2d.ContainsKey(P2Name + "2.png")) {
			P2Texture.MainTexture = PlayerSave.allTex2d[P2Name + "2.png"];
		}
	}

	/// <summary>
	/// Writes the number as plain digits, while GameOverTime pads it to two.
	/// </summary>
	public void SetFightTime(int time) {
		timerTime.text = time.ToString();
	}

	/// <summary>
	/// Each frame moves the trailing fill toward the current life value by a fraction of the gap
	/// equal to twice the frame time; at 60 frames per second about 3.3 percent of the gap closes
	/// per frame, so the trailing bar eases down after a hit.
	/// </summary>
	void SecondSlider() {
		p1SecondSlider.fillAmount = Mathf.Lerp(p1SecondSlider.fillAmount, p1LifeSlider.value, Time.deltaTime * 2);
		p2SecondSlider.fillAmount = Mathf.Lerp(p2SecondSlider.fillAmount, p2LifeSlider.value, Time.deltaTime * 2);
	}

	/// <summary>
	/// First hides each pop-up whose 1.5-second span has run out while it is still shown, then
	/// advances the one-second clock step. The pop-up checks run even while paused or before a net
	/// fight starts; the clock step does not, except that in NetAgainst isPause does not stop it.
	/// </summary>
	void Timer() {
		if (p1CounterTime <= 0 && p1CounterSprite.gameObject.activeSelf) {
			P1CounterOver();
		}
		if (p2CounterTime <= 0 && p2CounterSprite.gameObject.activeSelf) {
			P2CounterOver();
		}

		if (p1ComboTime <= 0 && p1ComboSprite.gameObject.activeSelf) {
			P1ComboOver();
		}
		if (p1GoodTime <= 0 && p1GoodSprite.gameObject.activeSelf) {
			P1GoodOver();
		}

		if (p2ComboTime <= 0 && p2ComboSprite.gameObject.activeSelf) {
			P2ComboOver();
		}
		if (p2GoodTime <= 0 && p2GoodSprite.gameObject.activeSelf) {
			P2GoodOver();
		}

		if (isPause && ScenesMansger.FightType != FightType.NetAgainst) { return; }
		if (!netStart && ScenesMansger.FightType == FightType.NetAgainst) { return; }
		time -= Time.deltaTime;
		if (time <= 0) {
			// FightSceneController.setTimes is called once per elapsed second, and only while the
			// clock label is visible.
			if (timerTime.gameObject.activeSelf) {
				FightSceneController.Instance.setTimes();
			}
			time = 1;
		}
	}

	/// <summary>
	/// Ignored until GameContainer reports the fight intro finished. The first call with timeInt at
	/// or below zero clamps it to 0, latches isTimeOver and ends the round through GameOver; later
	/// calls only update the label. The "00" format pads, so 7 shows as 07.
	/// </summary>
	public void GameOverTime(int timeInt) {
		if (gameContainer.isFightBeginOver) {
			if (timeInt <= 0 && !isTimeOver) {
				timeInt = 0;
				isTimeOver = true;
				GameOver();
			}
			timerTime.text = timeInt.ToString("00");
		}
	}

	/// <summary>
	/// 中断按钮
	/// </summary>
	public void OnPauseButtonClick() {
		// Does nothing before the fight intro ends. Otherwise it toggles pause in one of three
		// ways by fight type: guide and combo teaching use the guide menu and stop time;
		// NetAgainst shows the fight menu and reports through PauseMsg but leaves Time.timeScale
		// alone; every other mode shows the fight menu and stops time. Any exception is logged and
		// swallowed.
		if (!gameContainer.isFightBeginOver) { return; }
		try {
			if (ScenesMansger.FightType == FightType.Guide || ScenesMansger.FightType == FightType.ComboTeaching) {
				if (!isPause) {
					isPause = true;
					// Zeroing Time.timeScale also zeroes Time.deltaTime, so Update's pop-up
					// timers, clock and stun refill stop too.
					Time.timeScale = 0;
					SteamControllerTest.Ins.setJoymode(CrlSets.menu);
					guideMenuContainer.SetActive(true);
					// The guide's teaching and instruction panels are hidden so only the pause
					// menu is on screen.
					FightGuideContainer.Instance.menuPanel.SetActive(false);
					FightGuideContainer.Instance.energyTeaching.SetActive(false);
					FightGuideContainer.Instance.energyInstructions.SetActive(false);
					FightGuideContainer.Instance.angerInstructions.SetActive(false);
					FightGuideContainer.Instance.angerTeaching.SetActive(false);

				} else {
					isPause = false;
					Time.timeScale = 1;
					guideMenuContainer.SetActive(false);
					SteamControllerTest.Ins.setJoymode(CrlSets.fight);
					switch (ScenesMansger.FightType) {
						case FightType.Guide:
							// On resume in Guide, the guide menu panel returns only if neither it
							// nor the guide container is already showing.
							if (!FightGuideContainer.Instance.menuPanel.activeSelf && !GameContainer.Instance.fightGuideContainer.activeSelf) {
								FightGuideContainer.Instance.menuPanel.SetActive(true);
							}
							break;
						case FightType.ComboTeaching:
							break;
						default:
							break;
					}
				}
			} else if (ScenesMansger.FightType == FightType.NetAgainst) {
				if (!isPause) {
					isPause = true;
					SteamControllerTest.Ins.setJoymode(CrlSets.menu);
					// An open AI or moves submenu is first passed to its PauseContainer button
					// handler, then the fight menu is shown.
					if (PauseContainer.Instance.aiMenuContainer.activeSelf) {
						PauseContainer.Instance.OnAIChoosingButton();
					} else if (PauseContainer.Instance.movesContainer.activeSelf) {
						PauseContainer.Instance.OnMovesListButton();
					}
					fightMenuContainer.SetActive(true);
					// No time stop here; the pause is reported through PauseMsg instead.
					FightSceneController.Instance.PauseMsg(true);
				} else {
					isPause = false;
					fightMenuContainer.SetActive(false);
					SteamControllerTest.Ins.setJoymode(CrlSets.fight);
					FightSceneController.Instance.PauseMsg(false);
				}
			} else {
				if (!isPause) {
					isPause = true;
					Time.timeScale = 0;
					SteamControllerTest.Ins.setJoymode(CrlSets.menu);
					if (PauseContainer.Instance.aiMenuContainer.activeSelf) {
						PauseContainer.Instance.OnAIChoosingButton();
					} else if (PauseContainer.Instance.movesContainer.activeSelf) {
						PauseContainer.Instance.OnMovesListButton();
					}
					fightMenuContainer.SetActive(true);
				} else {
					isPause = false;
					Time.timeScale = 1;
					fightMenuContainer.SetActive(false);
					SteamControllerTest.Ins.setJoymode(CrlSets.fight);
				}
			}
		} catch (System.Exception ex) {
			FFTools.ExDebug("Pause Error = " + ex.ToString());
		}

		// Runs after pausing and after resuming alike, and only when GameContainer.IsHandShank is
		// set, turning on the selection sprite of the fight menu's begin button.
		if (GameContainer.IsHandShank) {
			fightMenuContainer.transform.Find("MaunContainer/BeginButton/Selecting").GetComponent<UISprite>().enabled = true;
		}
	}

	/// <summary>
	/// A changed value costs 0.2 of the stun bar and an unchanged one 0.05; the stun cost is
	/// applied before the new life is stored, and life below 0 is stored as 0.
	/// </summary>
	public void SetPlayer1Hp(float hp) {
		if (p1LifeSlider.value != hp) {
			p1behit(0.2f);
			p1LifeSlider.value = hp;
			if (p1LifeSlider.value <= 0) {
				p1LifeSlider.value = 0;
			}
		} else {
			p1behit(0.05f);
		}
	}

	/// <summary>
	/// Lowers the stun bar by the given amount, floors it at 0 and stamps the hit time that gates
	/// Update's refill. When it reaches exactly 0 it adds a point for P1 in RoundData, calls
	/// setClothTatter on Player1a and refills the bar to 1. From full with no refill, about five
	/// changed-life hits or twenty unchanged-life hits empty it.
	/// </summary>
	void p1behit(float hp) {
		p1stunSlider.value -= hp;
		p1stunSlider.value = p1stunSlider.value < 0 ? 0 : p1stunSlider.value;
		p1behittime = Time.time;
		if (p1stunSlider.value == 0) {
			Singleton<RoundData>.Instance.p1point++;
			FightSceneController.Instance.Player1a.setClothTatter();
			p1stunSlider.value = 1;
		}
	}

	/// <summary>
	/// P2 counterpart of SetPlayer1Hp, with the same 0.2 and 0.05 stun costs through p2behit.
	/// </summary>
	public void SetPlayer2Hp(float hp) {
		if (p2LifeSlider.value != hp) {
			p2behit(0.2f);
			p2LifeSlider.value = hp;
			if (p2LifeSlider.value <= 0) {
				p2LifeSlider.value = 0;
			}
		} else {
			p2behit(0.05f);
		}
	}

	/// <summary>
	/// Same stun rule as p1behit, adding to p2point and acting on Player2a.
	/// </summary>
	void p2behit(float hp) {
		p2stunSlider.value -= hp;
		p2stunSlider.value = p2stunSlider.value < 0 ? 0 : p2stunSlider.value;
		p2behittime = Time.time;
		if (p2stunSlider.value == 0) {
			Singleton<RoundData>.Instance.p2point++;
			FightSceneController.Instance.Player2a.setClothTatter();
			p2stunSlider.value = 1;
		}
	}

	/// <summary>
	/// 清除P1能量条数据
	/// </summary>
	void ClearPlayer1Mp() {
		// Zeroes the first five P1 segment sliders so SetPlayer1Mp redraws from empty.
		for (int i = 0; i < 5; i++) {
			p1EnergySliderList[i].value = 0f;
		}
	}

	/// <summary>
	/// 清除P2能量条数据
	/// </summary>
	void ClearPlayer2Mp() {
		for (int i = 0; i < 5; i++) {
			p2EnergySliderList[i].value = 0f;
		}
	}

	/// <summary>
	/// Splits mp into five 0.2-wide segments. Each whole 0.2 fills the next segment through
	/// AddP1Energy, and P1MaxEffectOver runs right after so only the highest full segment keeps its
	/// flash; the remainder goes to the first unfilled segment at five times its size. For mp 0.5,
	/// segments 1 and 2 are full, segment 3 gets 0.1 × 5 = 0.5, and segments 4 and 5 get 0. Values
	/// past 1 add nothing, since cases beyond 5 do nothing.
	/// </summary>
	public void SetPlayer1Mp(float mp) {
		ClearPlayer1Mp();
		int j = 1;
		while (mp >= 0.2f) {
			switch (j) {
				case 1: AddP1Energy(j); P1MaxEffectOver(); break;
				case 2: AddP1Energy(j); P1MaxEffectOver(); break;
				case 3: AddP1Energy(j); P1MaxEffectOver(); break;
				case 4: AddP1Energy(j); P1MaxEffectOver(); break;
				case 5: AddP1Energy(j); P1MaxEffectOver(); break;
				default: break;
			}
			mp -= 0.2f;
			j++;
		}
		// Only the first segment after the full ones receives the remainder; mp is zeroed after it
		// so the rest are emptied.
		for (int k = j; k <= 5; k++) {
			switch (k) {
				case 1: SetP1Energy(k, mp); break;
				case 2: SetP1Energy(k, mp); break;
				case 3: SetP1Energy(k, mp); break;
				case 4: SetP1Energy(k, mp); break;
				case 5: SetP1Energy(k, mp); break;
				default: break;
			}
			mp = 0f;
		}
	}

	/// <summary>
	/// 满能量条
	/// </summary>
	private void AddP1Energy(int index) {
		// Sets the 1-based segment full and starts its full-energy effect, leaving the matching
		// p1EnergySpriteList entry as it is.
		p1EnergySliderList[index - 1].value = 1;
		PlayP1EnergyEffect(index);
	}

	/// <summary>
	/// Draws a partial segment: mp is the remainder below 0.2, so mp × 5 spans 0 to 1. It resets
	/// that segment's full-energy effect and, when the segment is under 1 and its sprite is
	/// showing, hides the sprite and its flash object.
	/// </summary>
	private void SetP1Energy(int index, float mp) {
		p1EnergySliderList[index - 1].value = mp * 5;
		RestP1Effect(index);
		if (p1EnergySpriteList[index - 1].activeSelf && p1EnergySliderList[index - 1].value < 1) {
			p1EnergySpriteList[index - 1].SetActive(false);
			p1EnergyEffectList[index - 1].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 播放P1能量条闪SE
	/// </summary>
	/// <param name="index"></param>
	private void PlayP1EnergyEffect(int index) {
		// Records index for P1MaxEffectOver, shows the segment's full-energy effect, points the
		// shared p1EnergyMax fields at it and plays its alpha tween forward.
		p1EnergyIndex = index;
		p1EnergyMaxEffectList[index - 1].gameObject.SetActive(true);
		p1EnergyMaxScaleEffect = p1EnergyMaxEffectList[index - 1];
		p1EnergyMaxAlphaEffect = p1EnergyMaxEffectList[index - 1].GetComponent<TweenAlpha>();
		p1EnergyMaxAlphaEffect.enabled = true;

		// Clearing first leaves P1MaxEffectOver as the only finish callback on this tween.
		p1EnergyMaxAlphaEffect.onFinished.Clear();
		p1EnergyMaxAlphaEffect.PlayForward();
		EventDelegate.Add(p1EnergyMaxAlphaEffect.onFinished, P1MaxEffectOver);

	}

	private void P1MaxEffectOver() {
		// Stops the flash tween on each segment up to p1EnergyIndex and restores full alpha on its
		// sprite, then shows and re-enables only the flash on segment p1EnergyIndex, so one flash
		// runs at a time; p1EnergyIndex must be at least 1 here. It also clears the finish list of
		// the current max-effect alpha tween.
		for (int i = 0; i < p1EnergyIndex; i++) {
			p1EnergyEffectList[i].enabled = false;
			Color c = p1EnergyEffectList[i].GetComponent<UISprite>().color;
			p1EnergyEffectList[i].GetComponent<UISprite>().color = new Color(c.r, c.g, c.b, 1);
		}
		p1EnergyEffectList[p1EnergyIndex - 1].gameObject.SetActive(true);
		p1EnergyEffectList[p1EnergyIndex - 1].enabled = true;
		p1EnergyMaxAlphaEffect.onFinished.Clear();
	}

	/// <summary>
	/// 重置特效
	/// </summary>
	/// <param name="index"></param>
	private void RestP1Effect(int index) {
		// Hides the segment's max effect, rewinds its scale and alpha tweens so the next fill
		// plays them from the start, and stops the segment's flash tween; it also repoints the
		// shared p1EnergyMax fields at this segment.
		p1EnergyMaxEffectList[index - 1].gameObject.SetActive(false);
		p1EnergyMaxScaleEffect = p1EnergyMaxEffectList[index - 1];
		p1EnergyMaxAlphaEffect = p1EnergyMaxEffectList[index - 1].GetComponent<TweenAlpha>();

		p1EnergyMaxScaleEffect.ResetToBeginning();
		p1EnergyMaxAlphaEffect.ResetToBeginning();
		p1EnergyEffectList[index - 1].enabled = false;
	}

	/// <summary>
	/// Same segment split as SetPlayer1Mp, applied to P2's lists.
	/// </summary>
	public void SetPlayer2Mp(float mp) {
		ClearPlayer2Mp();
		int j = 1;
		while (mp >= 0.2f) {
			switch (j) {
				case 1: AddP2Energy(j); P2MaxEffectOver(); break;
				case 2: AddP2Energy(j); P2MaxEffectOver(); break;
				case 3: AddP2Energy(j); P2MaxEffectOver(); break;
				case 4: AddP2Energy(j); P2MaxEffectOver(); break;
				case 5: AddP2Energy(j); P2MaxEffectOver(); break;
				default: break;
			}
			mp -= 0.2f;
			j++;
		}
		for (int k = j; k <= 5; k++) {
			switch (k) {
				case 1: SetP2Energy(k, mp); break;
				case 2: SetP2Energy(k, mp); break;
				case 3: SetP2Energy(k, mp); break;
				case 4: SetP2Energy(k, mp); break;
				case 5: SetP2Energy(k, mp); break;
				default: break;
			}
			mp = 0f;
		}
	}

	/// <summary>
	/// 满能量条
	/// </summary>
	private void AddP2Energy(int index) {
		// Also shows the segment sprite, which SetP2Energy hides again once the segment is below
		// full.
		p2EnergySliderList[index - 1].value = 1;
		p2EnergySpriteList[index - 1].SetActive(true);
		PlayP2EnergyEffect(index);
	}
	/// <summary>
	/// Partial P2 segment at mp × 5; it resets the segment's effect and hides only the segment
	/// sprite when under 1.
	/// </summary>
	private void SetP2Energy(int index, float mp) {
		p2EnergySliderList[index - 1].value = mp * 5;
		RestP2Effect(index);
		if (p2EnergySpriteList[index - 1].activeSelf && p2EnergySliderList[index - 1].value < 1) {
			p2EnergySpriteList[index - 1].SetActive(false);
		}
	}

	/// <summary>
	/// 播放P2能量条闪SE
	/// </summary>
	/// <param name="index"></param>
	private void PlayP2EnergyEffect(int index) {
		// Records index for P2MaxEffectOver and starts the segment's full-energy alpha tween.
		p2EnergyIndex = index;
		p2EnergyMaxEffectList[index - 1].gameObject.SetActive(true);
		p2EnergyMaxScaleEffect = p2EnergyMaxEffectList[index - 1];
		p2EnergyMaxAlphaEffect = p2EnergyMaxEffectList[index - 1].GetComponent<TweenAlpha>();
		p2EnergyMaxAlphaEffect.enabled = true;

		p2EnergyMaxAlphaEffect.PlayForward();
		EventDelegate.Add(p2EnergyMaxAlphaEffect.onFinished, P2MaxEffectOver);
	}

	/// <summary>
	/// Same flash hand-off as P1MaxEffectOver, over P2's lists and p2EnergyIndex.
	/// </summary>
	private void P2MaxEffectOver() {
		for (int i = 0; i < p2EnergyIndex; i++) {
			p2EnergyEffectList[i].enabled = false;
			Color c = p2EnergyEffectList[i].GetComponent<UISprite>().color;
			p2EnergyEffectList[i].GetComponent<UISprite>().color = new Color(c.r, c.g, c.b, 1);
		}
		p2EnergyEffectList[p2EnergyIndex - 1].gameObject.SetActive(true);
		p2EnergyEffectList[p2EnergyIndex - 1].enabled = true;
		p2EnergyMaxAlphaEffect.onFinished.Clear();
	}

	/// <summary>
	/// 重置特效
	/// </summary>
	/// <param name="index"></param>
	private void RestP2Effect(int index) {
		// Same reset as RestP1Effect for P2's segment.
		p2EnergyMaxEffectList[index - 1].gameObject.SetActive(false);
		p2EnergyMaxScaleEffect = p2EnergyMaxEffectList[index - 1];
		p2EnergyMaxAlphaEffect = p2EnergyMaxEffectList[index - 1].GetComponent<TweenAlpha>();

		p2EnergyMaxScaleEffect.ResetToBeginning();
		p2EnergyMaxAlphaEffect.ResetToBeginning();
		p2EnergyEffectList[index - 1].enabled = false;
	}

	public void SetP1Anger(float anger) {
		// Maps anger 0 to 1 onto slider values 0.329 to 1: 0 gives 0.329, 0.5 gives 0.329 + 0.3355
		// = 0.6645, 1 gives 1.0. The final line sets the value in every case, so the branches
		// matter for the effects they switch: at 1 or more both rage effects and the blinking
		// alpha tween start; at 0 or less they stop and the sprite colour goes back to opaque
		// white.
		double AValue = anger * 0.671f;
		if (anger >= 1) {
			p1AngerSprite.value = 1;
			p1AngerEffect.SetActive(true);
			p1AngerEffect2.SetActive(true);
			p1MaxAlphaSprite.enabled = true;
		}
		if (anger <= 0) {
			p1AngerSprite.value = 0.329f;
			p1AngerEffect.SetActive(false);
			p1AngerEffect2.SetActive(false);
			p1MaxAlphaSprite.enabled = false;
			p1AngerSprite.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
		}
		p1AngerSprite.value = 0.329f + (float)AValue;
	}

	/// <summary>
	/// Same mapping and effect switching as SetP1Anger for P2.
	/// </summary>
	public void SetP2Anger(float anger) {
		double AValue = anger * 0.671f;
		if (anger >= 1) {
			p2AngerSprite.value = 1;
			p2AngerEffect.SetActive(true);
			p2AngerEffect2.SetActive(true);
			p2MaxAlphaSprite.enabled = true;
		}
		if (anger <= 0) {
			p2AngerSprite.value = 0.329f;
			p2AngerEffect.SetActive(false);
			p2AngerEffect2.SetActive(false);
			p2MaxAlphaSprite.enabled = false;
			p2AngerSprite.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
		}
		p2AngerSprite.value = 0.329f + (float)AValue;
	}

	public void P1ComboShow(int value) {
		// Any positive count sets beattack. Counts of 3 or more show the number and restart its
		// 1.5-second timer; 6 or more add the "good" rating, and 12 or more switch it to "perfect"
		// and store the count for the perfect sound. The rating tweens replay for every count of 3
		// or more, and the highest count is kept in AchievementManager.maxCombo. At 4 only the
		// number shows; at 12 the rating reads perfect.
		if (value > 0) {
			beattack = true;
			beattacktime = Time.time;
		}
		if (value > 2) {
			p1ComboTime = 1.5f;
			p1ComboLabel.text = value.ToString();
			p1ComboSprite.gameObject.SetActive(true);
			p1ComboLabel.enabled = true;
			p1ComboTweenPosition.enabled = true;
			p1ComboTweenPosition.PlayForward();
			p1ComboLabelTweenScale.enabled = true;
			p1ComboLabelTweenScale.PlayForward();
			EventDelegate.Add(p1ComboLabelTweenScale.onFinished, P1ComboLabelScaleOver);
			// Started once for each shown count and a second time at 12 or more; the flags inside
			// hold each sound to one play.
			StartCoroutine(PlayPerfactAudio());

			if (value >= 6) {
				p1GoodTime = 1.5f;
				p1GoodSprite.spriteName = "good";
				p1GoodSprite.gameObject.SetActive(true);
				p1GoodTweenPosition.onFinished.Clear();
				p1GoodTweenPosition.enabled = true;
			}
			if (value >= 12) {
				comboNum = value;
				p1GoodTime = 1.5f;
				p1GoodSprite.spriteName = "perfect";
				p1GoodSprite.gameObject.SetActive(true);
				p1GoodTweenPosition.onFinished.Clear();
				p1GoodTweenPosition.enabled = true;
				StartCoroutine(PlayPerfactAudio());
			}
			p1GoodTweenPosition.PlayForward();
			p1GoodTweenScale.enabled = true;
			p1GoodTweenScale.PlayForward();
			EventDelegate.Add(p1GoodTweenScale.onFinished, P1GoodScaleOver);

			if (value > AchievementManager.Ins.maxCombo) {
				AchievementManager.Ins.maxCombo = value;
			}
		}

	}

	IEnumerator PlayPerfactAudio() {
		// Plays the combo sound if it has not played since the pop-up was last hidden, then after
		// a zero-second wait plays the perfect sound once when comboNum is above 15, so 16 gets it
		// and 15 does not.
		if (!gameObject.activeSelf) { yield return null; }
		if (!isPlaycombo) {
			AudioControl.Instance.PlayUIAudio((int)AudioUIState.Combo);
			isPlaycombo = true;
		}
		yield return new WaitForSeconds(0f);
		if (!isPlayedPerfact && comboNum > 15) {
			AudioControl.Instance.PlayUIAudio((int)AudioUIState.Perfect);
			isPlayedPerfact = true;
		}
	}

	void P1ComboLabelScaleOver() {
		// Finish callback of the label pop: stops and rewinds the scale tween so the next show
		// replays it.
		p1ComboLabelTweenScale.enabled = false;
		p1ComboLabelTweenScale.ResetToBeginning();
	}

	void P1ComboOver() {
		// Reached from Timer once the combo timer runs out: slides the group back, hides the hit
		// sprite and lets the combo sound play again.
		p1ComboTweenPosition.PlayReverse();
		p1ComboSprite.gameObject.SetActive(false);
		isPlaycombo = false;
	}

	void P1GoodScaleOver() {
		p1GoodTweenScale.enabled = false;
		p1GoodTweenScale.ResetToBeginning();
	}

	void P1GoodOver() {
		// Hides the rating pop-up and clears the perfect-sound flag and stored count, so the next
		// long combo can play it again.
		p1GoodTweenPosition.PlayReverse();
		p1GoodSprite.gameObject.SetActive(false);
		isPlayedPerfact = false;
		comboNum = 0;
	}

	public void P2ComboShow(int value) {
		// Counts below 2 hide the P2 pop-up at once, and 2 or more show it, while P1 needs 3;
		// ratings use the same 6 and 12 steps. This side sets neither beattack nor the achievement
		// record.
		if (value < 2) {
			P2ComboOver();
		} else {
			p2ComboTime = 1.5f;
			p2ComboLabel.text = value.ToString();
			p2ComboSprite.gameObject.SetActive(true);
			p2ComboLabel.enabled = true;
			p2ComboTweenPosition.enabled = true;
			p2ComboTweenPosition.PlayForward();
			p2ComboLabelTweenScale.enabled = true;
			p2ComboLabelTweenScale.PlayForward();
			EventDelegate.Add(p2ComboLabelTweenScale.onFinished, P2ComboLabelScaleOver);
			StartCoroutine(PlayP2Audio());

			if (value >= 6) {
				p2GoodTime = 1.5f;
				p2GoodSprite.spriteName = "good";
				p2GoodSprite.gameObject.SetActive(true);
				p2GoodTweenPosition.enabled = true;
			}
			if (value >= 12) {
				p2GoodTime = 1.5f;
				comboNum2 = value;
				p2GoodSprite.spriteName = "perfect";
				p2GoodSprite.gameObject.SetActive(true);
				p2GoodTweenPosition.enabled = true;
				StartCoroutine(PlayP2Audio());
			}
			p2GoodTweenPosition.PlayForward();
			p2GoodTweenScale.enabled = true;
			p2GoodTweenScale.PlayForward();
			EventDelegate.Add(p2GoodTweenScale.onFinished, P2GoodScaleOver);
		}
	}

	IEnumerator PlayP2Audio() {
		// Same as PlayPerfactAudio for P2, but the perfect sound needs comboNum2 of 15 or more.
		if (!gameObject.activeSelf) { yield return null; }
		if (!isPlayP2Combo) {
			AudioControl.Instance.PlayUIAudio((int)AudioUIState.Combo);
			isPlayP2Combo = true;
		}
		yield return new WaitForSeconds(0f);
		if (!isPlayedAudio2 && comboNum2 >= 15) {
			AudioControl.Instance.PlayUIAudio((int)AudioUIState.Perfect);
			isPlayedAudio2 = true;
		}
	}

	void P2ComboLabelScaleOver() {
		p2ComboLabelTweenScale.enabled = false;
		p2ComboLabelTweenScale.ResetToBeginning();
	}

	void P2ComboOver() {
		// Reached from Timer and also straight from P2ComboShow for counts below 2.
		p2ComboTweenPosition.PlayReverse();
		p2ComboSprite.gameObject.SetActive(false);
		isPlayP2Combo = false;
	}

	void P2GoodScaleOver() {
		p2GoodTweenScale.enabled = false;
		p2GoodTweenScale.ResetToBeginning();
	}

	void P2GoodOver() {
		// Hides P2's rating pop-up and clears its perfect-sound flag and stored count.
		p2GoodTweenPosition.PlayReverse();
		p2GoodSprite.gameObject.SetActive(false);
		isPlayedAudio2 = false;
		comboNum2 = 0;
	}

	public void P1CounterShow() {
		// Shows the counter sprite and plays its position tween; on finish P1OnCounterOver chains
		// the scale tween, whose own finish P1OnCounterScaleOver stops and rewinds. Timer hides
		// the sprite 1.5 seconds after the last show through P1CounterOver.
		p1CounterTime = 1.5f;
		p1CounterSprite.gameObject.SetActive(true);
		p1CounterSprite.enabled = true;
		p1CounterTween.enabled = true;
		p1CounterTween.PlayForward();
		EventDelegate.Add(p1CounterTween.onFinished, P1OnCounterOver);
	}

	void P1OnCounterScaleOver() {
		p1CounterTweenScale.enabled = false;
		p1CounterTweenScale.ResetToBeginning();
	}

	void P1OnCounterOver() {
		// Second stage of the counter pop, started when the slide-in finishes.
		p1CounterTweenScale.enabled = true;
		p1CounterTweenScale.PlayForward();
		EventDelegate.Add(p1CounterTweenScale.onFinished, P1OnCounterScaleOver);
	}

	void P1CounterOver() {
		// Rewinds the slide tween and hides the sprite so the next show starts from the beginning.
		p1CounterTween.ResetToBeginning();
		p1CounterSprite.gameObject.SetActive(false);
		p1CounterTween.enabled = false;
		p1CounterTween.PlayReverse();
	}

	public void P2CounterShow() {
		p2CounterTime = 1.5f;
		p2CounterSprite.gameObject.SetActive(true);
		p2CounterSprite.enabled = true;
		p2CounterTween.enabled = true;
		p2CounterTween.PlayForward();
		EventDelegate.Add(p2CounterTween.onFinished, P2OnCounterOver);
	}

	void P2OnCounterScaleOver() {
		p2CounterTweenScale.enabled = false;
		p2CounterTweenScale.ResetToBeginning();
	}

	void P2OnCounterOver() {
		p2CounterTweenScale.enabled = true;
		p2CounterTweenScale.PlayForward();
		EventDelegate.Add(p2CounterTweenScale.onFinished, P2OnCounterScaleOver);
	}

	void P2CounterOver() {
		// Same rewind and hide as P1CounterOver for P2.
		p2CounterTween.ResetToBeginning();
		p2CounterSprite.gameObject.SetActive(false);
		p2CounterTween.enabled = false;
	}

	void GameOver() {
		// Called on time-out: input is closed first, then the side with less life is reported as
		// dead and ScenesMansger.DeadPlayerTag is set to match. Equal life reports "Draw" and
		// leaves ScenesMansger.DeadPlayerTag unchanged, and fight mode ID 7 overrides any result
		// with Player1. For life 0.4 against 0.7, "Player1" goes to OnPlayerDead.
		FightSceneController.Instance.CloseInputCommand();
		string DeadPlayerTag = string.Empty;
		if (p1LifeSlider.value > p2LifeSlider.value) {
			DeadPlayerTag = "Player2";
			ScenesMansger.DeadPlayerTag = "Player2";
		} else if (p1LifeSlider.value < p2LifeSlider.value) {
			DeadPlayerTag = "Player1";
			ScenesMansger.DeadPlayerTag = "Player1";
		} else if (p1LifeSlider.value == p2LifeSlider.value) {
			DeadPlayerTag = "Draw";
		}
		if (Singleton<ServerData>.Instance.curFightMode.ID == 7) {
			DeadPlayerTag = "Player1";
			ScenesMansger.DeadPlayerTag = "Player1";
		}
		FightSceneController.Instance.OnPlayerDead(DeadPlayerTag);
	}

	/// <summary>
	/// Shows i win flags for P1 through setChirdren.
	/// </summary>
	public void P1WinFlag(int i) {
		setChirdren(p1WinGrid, i);
	}

	/// <summary>
	/// Shows i win flags for P2 through setChirdren.
	/// </summary>
	public void P2WinFlag(int i) {
		setChirdren(p2WinGrid, i);
	}

}
