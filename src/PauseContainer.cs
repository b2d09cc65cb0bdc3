/*
 * Controls the fight pause menu: resuming, restarting or leaving the match, and toggling the
 * command overlay saved under ShowCmd. In free training it can also slide out the AI settings or
 * the moves list. Either submenu first replays the shared MaunContainer position tween.
 * MenuTweenOver then reads nowClickButton to pick which container widens, and that width tween's
 * callback fills it. Each AI button pushes its counter to AIManager.GetAiSeting, shows a label
 * derived from it and then advances it.
 */
using UnityEngine;
using System.Collections.Generic;
using Renvoro.AI.Mecanim;


    public class PauseContainer : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake to the last instance that ran it.
        /// </summary>
        public static PauseContainer Instance;
        public GameObject fightPauseContainer;
        public GameObject aiMenuContainer;
        public UIButton aiMenu;
        /// <summary>
        /// The order matters. Indices 0 to 6 map to behaviour, defense, quick get-up, attack,
        /// energy, rage and attack data, both in ListenerPopupListChange and in the popupText
        /// indices used by the callbacks.
        /// </summary>
        public List<GameObject> aiChooseList;
        public GameObject movesContainer;
        public GameObject cmdContainer;
        public GameObject show1;
        public GameObject show2;
        private NowClickButton nowClickButton;
        private TweenPosition menuTweenPosition;
        private TweenWidth aiMenuTweenWidth;
        private TweenWidth movesTweenWidth;
        List<UIButton> popupList = new List<UIButton>();
        List<UILabel> popupText = new List<UILabel>();
        /// <summary>
        /// Each counter holds the value the next click will apply, not the one currently shown.
        /// </summary>
        private int aiBehavior = 0, aiDefense = 0, aiQuickIdle = 0, aiAttack = 0, aiEnergy = 0, aiRage = 0;
        private int attackData = 0;
        private void Awake()
        {
            Instance = this;
            menuTweenPosition = fightPauseContainer.transform.Find("MaunContainer").GetComponent<TweenPosition>();
            aiMenuTweenWidth = aiMenuContainer.GetComponent<TweenWidth>();
            movesTweenWidth = movesContainer.GetComponent<TweenWidth>();
            // popupList and popupText follow aiChooseList order. The true argument finds the label
            // even when it is inactive.
            foreach (var item in aiChooseList)
            {
                popupList.Add(item.GetComponent<UIButton>());
                popupText.Add(item.GetComponentInChildren<UILabel>(true));
            }
        }

        private void Start()
        {
            // Only the exact string "true" shows the overlay; a missing setting reads as empty and
            // hides it.
            if (PlayerSave.loadSetting("ShowCmd", string.Empty) == "true")
            {
                cmdContainer.SetActive(true);
                show1.SetActive(true);
                show2.SetActive(true);
            }
            else
            {
                cmdContainer.SetActive(false);
                show1.SetActive(false);
                show2.SetActive(false);
            }
            // In free training every callback runs once to push the starting values (all 0) and
            // set the labels, which leaves each counter at 1 for the first click. In other modes
            // the AI menu button is disabled.
            if (ScenesMansger.FightType == FightType.FreeTrain)
            {
                BehaviorBack();
                DefenseBack();
                GetUpQuicklyBack();
                AttackBack();
                EnergySlotBack();
                AngerSlotBack();
                AttackDataBack();
            }
            else
            {
                aiMenu.isEnabled = false;
            }
        }

        void ListenerPopupListChange()
        {
            for (int i = 0; i < popupList.Count; i++)
            {
                // Buttons past index 6 match no case and get no handler.
                switch (i)
                {
                    case 0:
                        EventDelegate.Add(popupList[i].onClick, BehaviorBack);
                        break;
                    case 1:
                        EventDelegate.Add(popupList[i].onClick, DefenseBack);
                        break;
                    case 2:
                        EventDelegate.Add(popupList[i].onClick, GetUpQuicklyBack);
                        break;
                    case 3:
                        EventDelegate.Add(popupList[i].onClick, AttackBack);
                        break;
                    case 4:
                        EventDelegate.Add(popupList[i].onClick, EnergySlotBack);
                        break;
                    case 5:
                        EventDelegate.Add(popupList[i].onClick, AngerSlotBack);
                        break;
                    case 6:
                        EventDelegate.Add(popupList[i].onClick, AttackDataBack);
                        break;
                }
            }
        }

        /// <summary>
        /// 重新开始本局
        /// </summary>
        public void OnBeginButton()
        {
            Time.timeScale = 1;
            fightPauseContainer.SetActive(false);
            EventManager.ClearAllListener();
            // Reloading by the loaded level's name restarts the match in the same scene.
            BWUILoadingView.LoadingLevel(Application.loadedLevelName);
            BackgroundContainer.Instance.isPause = false;
            SteamControllerTest.Ins.setJoymode(CrlSets.fight);
        }

        /// <summary>
        /// 动作表界面
        /// </summary>
        public void OnMovesListButton()
        {
            AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
            nowClickButton = NowClickButton.Moves;
            // The slide tween only runs when the moves list is hidden. onFinished is cleared
            // before MenuTweenOver is added, so only that handler fires.
            if (!movesContainer.activeSelf)
            {
                menuTweenPosition.onFinished.Clear();
                menuTweenPosition.enabled = true;
                menuTweenPosition.ResetToBeginning();
                menuTweenPosition.PlayForward();
                EventDelegate.Add(menuTweenPosition.onFinished, MenuTweenOver);
            }
            // Switching away from the AI menu hides its buttons and container. Reopening shows the
            // buttons again only after the width tween ends.
            if (aiMenuContainer.activeSelf)
            {
                foreach (var item in aiChooseList)
                {
                    item.SetActive(false);
                }
                aiMenuContainer.SetActive(false);
            }
        }
        /// <summary>
        /// 显示AI选择按钮菜单
        /// </summary>
        public void OnAIChoosingButton()
        {
            if (ScenesMansger.FightType != FightType.FreeTrain) //训练模式中才可以开启AI设定
            {
                return;
            }
            AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
            nowClickButton = NowClickButton.AI;
            if (!aiMenuContainer.activeSelf)
            {
                menuTweenPosition.onFinished.Clear();
                menuTweenPosition.enabled = true;
                menuTweenPosition.ResetToBeginning();
                menuTweenPosition.PlayForward();
                EventDelegate.Add(menuTweenPosition.onFinished, MenuTweenOver);
                // Button handlers are registered each time the AI menu opens from hidden.
                ListenerPopupListChange();
            }
            if (movesContainer.activeSelf)
            {
                // Switching away from the moves list destroys every grid item, so the next opening
                // starts from an empty grid before InitSkillList runs.
                foreach (Transform item in MovesContaniner.Instance.movesItemGrid.GetChildList())
                {
                    Destroy(item.gameObject);
                }
                movesContainer.SetActive(false);
            }
        }

        /// <summary>
        /// 动画移动结束
        /// </summary>
        private void MenuTweenOver()
        {
            // Removes itself first, because both submenu buttons reuse this tween and add the
            // handler again each time.
            EventDelegate.Remove(menuTweenPosition.onFinished, MenuTweenOver);
            if (nowClickButton == NowClickButton.AI)
            {
                aiMenuContainer.SetActive(true);
                aiMenuTweenWidth.onFinished.Clear();
                aiMenuTweenWidth.enabled = true;
                aiMenuTweenWidth.ResetToBeginning();
                aiMenuTweenWidth.PlayForward();
                EventDelegate.Add(aiMenuTweenWidth.onFinished, AIMenuTweenOver);
            }
            else if (nowClickButton == NowClickButton.Moves)
            {
                movesContainer.SetActive(true);
                movesTweenWidth.onFinished.Clear();
                movesTweenWidth.enabled = true;
                movesTweenWidth.ResetToBeginning();
                movesTweenWidth.PlayForward();
                EventDelegate.Add(movesTweenWidth.onFinished, MovesTweenOver);
            }
        }

        private void MovesTweenOver()
        {
            // The character id comes from nativeData[1]'s PlayerRoleName. That character's
            // gestures are loaded into the SkillGestureData singleton before the moves list is
            // filled, and the handler removes itself last.
            int characterid = Singleton<ServerData>.Instance.GetCharacterId(Singleton<ServerData>.Instance.nativeData[1].PlayerRoleName.ToString());
            SkillGestureData skd = Singleton<SkillGestureData>.Instance;
            skd.GetSkillGesture(characterid);
            MovesContaniner.Instance.InitSkillList();
                EventDelegate.Remove(movesTweenWidth.onFinished, MovesTweenOver);
        }

        private void AIMenuTweenOver()
        {
            foreach (var item in aiChooseList)
            {
                // The AI buttons become visible only once the width animation has finished.
                item.SetActive(true);
            }
            EventDelegate.Remove(aiMenuTweenWidth.onFinished, AIMenuTweenOver);
        }
             
        /// <summary>
        /// 放弃游戏回到英雄模式和街机模式选角色界面
        /// </summary>
        public void OnAbandonGameButton()
        {
            AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
            // For every mode except network play, the leave preparation runs at once. Network play
            // defers it to the confirmation action below.
            if (ScenesMansger.FightType != FightType.NetAgainst)
            {
                PrepareLeave();
            }
            // Each listed case sets FightType to None and loads a scene; most also set the screen
            // to return to and the controller mode. An unlisted FightType runs PrepareLeave but
            // loads nothing.
            switch (ScenesMansger.FightType)
            {
                case FightType.HeroStory:
                    ScenesMansger.FightType = FightType.None;
                    BWUILoadingView.LoadingLevel("Main");
                    ScenesMansger.NowInterface = NowInterface.Story;
                    SteamControllerTest.Ins.setJoymode(CrlSets.menu);
                    break;
                case FightType.ArcadeFight:
                    ScenesMansger.FightType = FightType.None;
                    BWUILoadingView.LoadingLevel("Main");
                    ScenesMansger.NowInterface = NowInterface.ArcadeFight;
                    SteamControllerTest.Ins.setJoymode(CrlSets.select);
                    break;
                case FightType.LocalVS:
                    ScenesMansger.FightType = FightType.None;
                    BWUILoadingView.LoadingLevel("Main");
                    ScenesMansger.NowInterface = NowInterface.LocalVS;
                    SteamControllerTest.Ins.setJoymode(CrlSets.select);
                    break;
                case FightType.NetAgainst:
                    // The action given to the choice box runs PrepareLeave, then netLeaveGame,
                    // only when the box invokes it.
                    LoadingOrError.ShowChoiceBoxTip(Localization.Get("msg480"), () => { PrepareLeave(); netLeaveGame(); });
                    break;
                case FightType.Enter:
                    ScenesMansger.FightType = FightType.None;
                    BWUILoadingView.LoadingLevel("Enter");
                    break;
                case FightType.ComboTeaching:
                case FightType.FreeTrain:
                    ScenesMansger.FightType = FightType.None;
                    BWUILoadingView.LoadingLevel("Main");
                    ScenesMansger.NowInterface = NowInterface.Main;
                    SteamControllerTest.Ins.setJoymode(CrlSets.menu);
                    break;
            }

        }

        private void PrepareLeave()
        {
            // Time.timeScale carries over between scenes, so restoring it to 1 here keeps the next
            // scene from starting frozen.
            ScenesMansger.BackType = 2;
            ScenesMansger.LoadSceneName = string.Empty;
            ScenesMansger.FightModeID = 0;
            Singleton<RoundData>.Instance.resetRound();
            EventManager.ClearAllListener();
            Time.timeScale = 1f;
        }

        /// <summary>
        /// 离开网络游戏
        /// </summary>
        void netLeaveGame()
        {
            // IsQuite is set before CheckLeave is called. The reset and load of Main follow, with
            // the network screen as the destination.
            ScenesMansger.IsQuite = true;
            FightSceneController.Instance.CheckLeave();
            ScenesMansger.FightType = FightType.None;
            BWUILoadingView.LoadingLevel("Main");
            ScenesMansger.NowInterface = NowInterface.NetAgainst;
            SteamControllerTest.Ins.setJoymode(CrlSets.select);
        }

        /// <summary>
        /// 继续游戏
        /// </summary>
        public void OnContinueGameButton()
        {
            AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
            Time.timeScale = 1f;
            fightPauseContainer.SetActive(false);
            BackgroundContainer.Instance.isPause = false;
            SteamControllerTest.Ins.setJoymode(CrlSets.fight);
            if (ScenesMansger.FightType == FightType.NetAgainst) FightSceneController.Instance.PauseMsg(false);
        }

        /// <summary>
        /// 显示按键指令
        /// </summary>
        public void OnShowCmdButton()
        {
            AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
            // The toggle reads the saved setting rather than the objects' current state, then
            // saves the opposite value, so the setting and the visibility stay paired.
            if (PlayerSave.loadSetting("ShowCmd", string.Empty) != "true")
            {
                cmdContainer.SetActive(true);
                show1.SetActive(true);
                show2.SetActive(true);
                PlayerSave.saveSetting("ShowCmd", "true");
            }
            else
            {
                cmdContainer.SetActive(false);
                show1.SetActive(false);
                show2.SetActive(false);
                PlayerSave.saveSetting("ShowCmd", "false");
            }
        }

       

        /// <summary>
        /// AI行为
        /// </summary>
        void BehaviorBack()
        {
            // For example, on the first click after Start aiBehavior is 1: AiBehavior becomes 1,
            // the label key is "msg4" + 58 = "msg458", and the counter moves to 2. The click after
            // that applies 2 and wraps the counter to 0.
            AIManager.GetAiSeting.AiBehavior = aiBehavior;
            popupText[0].text = Localization.Get("msg4"+ (57 + aiBehavior));
            aiBehavior = aiBehavior >= 2 ? 0 : aiBehavior + 1;
            Debug.Log("AI行为回调 AiBehavior = " + AIManager.GetAiSeting.AiBehavior);
        }

        /// <summary>
        /// AI防御
        /// </summary>
        void DefenseBack()
        {
            AIManager.GetAiSeting.AiDefense = aiDefense;
            // Defense cycles 0 to 2, using keys msg460 to msg462.
            popupText[1].text = Localization.Get("msg4" + (60 + aiDefense));
            aiDefense = aiDefense >= 2 ? 0 : aiDefense + 1;
            Debug.Log("AI行为回调 AiDefense = " + AIManager.GetAiSeting.AiDefense);
        }

        /// <summary>
        /// AI快速爬起
        /// </summary>
        void GetUpQuicklyBack()
        {
            AIManager.GetAiSeting.AiQuickIdle = aiQuickIdle;
            // Quick get-up cycles 0 to 2, using keys msg463 to msg465.
            popupText[2].text = Localization.Get("msg4" + (63 + aiQuickIdle));
            aiQuickIdle = aiQuickIdle >= 2 ? 0 : aiQuickIdle + 1;
            Debug.Log("AI行为回调 AiQuickIdle = " + AIManager.GetAiSeting.AiQuickIdle);
        }

        /// <summary>
        /// AI进攻性
        /// </summary>
        void AttackBack()
        {
            AIManager.GetAiSeting.AiAttack = aiAttack;
            popupText[3].text = Localization.Get("msg4" + (66 + aiAttack));
            // Attack cycles only 0 and 1, using keys msg466 and msg467.
            aiAttack = aiAttack >= 1 ? 0 : aiAttack + 1;
            Debug.Log("AI行为回调 AiAttack = " + AIManager.GetAiSeting.AiAttack);
        }

        /// <summary>
        /// AI自动能量槽
        /// </summary>
        void EnergySlotBack()
        {
            AIManager.GetAiSeting.AiEnergy = aiEnergy;
            popupText[4].text = Localization.Get("msg4" + (70 + aiEnergy));
            // Energy cycles 0 to 2, using keys msg470 to msg472.
            aiEnergy = aiEnergy >= 2 ? 0 : aiEnergy + 1;
            Debug.Log("AI行为回调 AiEnergy = " + AIManager.GetAiSeting.AiEnergy);
            // Unity's object-to-bool check skips the live update when no AIManager instance
            // exists; the stored setting is still changed.
            if (AIManager.Instance) AIManager.Instance.TestModeAIEnergy(AIManager.GetAiSeting.AiEnergy);
        }

        /// <summary>
        /// AI自动怒气
        /// </summary>
        void AngerSlotBack()
        {
            AIManager.GetAiSeting.AiRage = aiRage;
            popupText[5].text = Localization.Get("msg4" + (73 + aiRage));
            // Rage cycles 0 to 2, using keys msg473 to msg475, and is passed to a live AIManager
            // the same way as energy.
            aiRage = aiRage >= 2 ? 0 : aiRage + 1;
            Debug.Log("AI行为回调 AiRage = " + AIManager.GetAiSeting.AiRage);
            if (AIManager.Instance) AIManager.Instance.TestModeAIFury(AIManager.GetAiSeting.AiRage);
        }

        void AttackDataBack()
        {
            AIManager.GetAiSeting.AttackData = attackData;
            popupText[6].text = Localization.Get("msg4" + (76 + attackData));
            // Attack data cycles 0 and 1, using keys msg476 and msg477.
            attackData = attackData >= 1 ? 0 : attackData + 1;
            Debug.Log("AI行为回调 AttackData = " + AIManager.GetAiSeting.AttackData);        }
    }
