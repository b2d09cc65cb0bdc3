using Steamworks;
using UnityEngine;
using Xunit;
using static Game.Tests.TestFight;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    /// <summary>
    /// The tutorial (J11: the guide's modes, steps checked by AIManager, errors, ExcellentBeginner)
    /// and the combo lessons (J12: the lesson picker, practice checking, the next lesson).
    /// </summary>
    public class GuideTests
    {
        private static FightGuideContainer Guide
        {
            get { return FightGuideContainer.Instance; }
        }

        private static ActionManager P2Actions
        {
            get { return Actions(P2); }
        }

        private static Transform Strip
        {
            get { return GameContainer.Instance.fightGuideContainer.transform.Find("ScrollView/Grid"); }
        }

        /// <summary>
        /// A new start to the main menu, where the first-run box's new-player button loads the
        /// tutorial fight; returns once its mode menu shows.
        /// </summary>
        private static void StartTutorial()
        {
            StartToMain();
            Click(BWUI.Instance, "helpRoot/Spriteback");
            Click(BWUI.Instance, "NewGuide/NewPlayer/NewGuideButton");
            RunToFight("train");
            Assert.True(Guide.menuPanel.activeSelf);
        }

        /// <summary>
        /// Player 1's blow with the hit row id lands on player 2 (as the hit boxes hand it on).
        /// </summary>
        private static void Land(int hitId)
        {
            P2Actions.ChangeToBeHit(P1.playerName, hitId, new HitResult { bodyBeHitType = BodyBeHitType.UpBody });
        }

        /// <summary>
        /// Waits until the guide's commentary names the given practice row (a new step shows its
        /// last move's), and player 2 stands again.
        /// </summary>
        private static void StepShows(int practiceId)
        {
            Assert.True(Engine.RunUntil(() => Guide.commentaryLabel.text == "PracticeDic" + practiceId, 60), Guide.commentaryLabel.text);
            Assert.True(Engine.RunUntil(() => P2Actions.GetCurrentActionStateType() == StateType.Idle, 200));
        }

        /// <summary>
        /// A mode's punch, kick and throw steps from the practice row first on, each blow landing
        /// once its step shows, until the combo step after them (row first + 4) shows.
        /// </summary>
        private static void PunchKickThrow(int first)
        {
            StepShows(first);
            Land(1);
            StepShows(first + 1);
            Land(2);
            StepShows(first + 2);
            Land(3);
            StepShows(first + 4);
        }

        [Fact]
        public void TutorialRunsItsThreeModesToExcellentBeginner()
        {
            StartTutorial();
            Click(Guide.menuPanel.transform, "MobileButton");
            Assert.False(Guide.menuPanel.activeSelf);
            Assert.True(GameContainer.Instance.fightGuideContainer.activeSelf);
            Assert.Equal(1, Strip.childCount);
            Assert.Equal("arrowF", Strip.GetChild(0).Find("SpriteMove").GetChild(0).name);
            StepShows(1);

            // Moving: walk forward, walk back, jump, crouch, each a step of its own.
            Hold(10, KeyCode.D);
            StepShows(2);
            Hold(10, KeyCode.A);
            StepShows(3);
            Hold(10, KeyCode.W);
            Assert.True(Engine.RunUntil(() => Guide.commentaryLabel.text == "PracticeDic4", 60));
            Engine.Run(60);
            Hold(10, KeyCode.S);
            Assert.True(Engine.RunUntil(() => Guide.teachingOverPanel.activeSelf, 60));
            Assert.Equal("menu170", Guide.teachingOverPanel.transform.Find("Label").GetComponent<UILabel>().text);

            // Basic combat: punch, kick, throw, then a punch and a kick as one combo.
            Click(Guide.teachingOverPanel.transform, "NextButton");
            Assert.Equal(GuideMode.BasedCombat, ScenesMansger.GuideMode);
            PunchKickThrow(5);
            Assert.Equal(2, Strip.childCount);
            Land(1);
            Land(2);
            Assert.True(Engine.RunUntil(() => Guide.teachingOverPanel.activeSelf, 60));
            Assert.Equal("menu171", Guide.teachingOverPanel.transform.Find("Label").GetComponent<UILabel>().text);

            // Energy: the lesson panel first, the anger panel after step 4's second move, step 5
            // once it is closed.
            Click(Guide.teachingOverPanel.transform, "NextButton");
            Assert.True(Guide.energyTeaching.activeSelf);
            Click(Guide.energyTeaching.transform, "OkButton");
            PunchKickThrow(10);
            Land(1);
            Land(2);
            Assert.True(Engine.RunUntil(() => Guide.angerTeaching.activeSelf && Strip.childCount == 0, 60));
            Assert.False(GameContainer.Instance.fightGuideContainer.activeSelf);
            Click(Guide.angerTeaching.transform, "OkButton");
            StepShows(15);
            Land(2);
            Assert.True(Engine.RunUntil(() => Guide.teachingOver.activeSelf, 60));
            Assert.Equal(GuideMode.None, ScenesMansger.GuideMode);
            Engine.Run(2);
            Assert.True(SteamUserStats.GetAchievement("ExcellentBeginner", out bool achieved) && achieved);
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        [Fact]
        public void AWrongMoveClearsTheStepAndStartsItAgain()
        {
            StartTutorial();
            int errors = 0;
            EventManager.AddEventListener((int)NorlaRia.GameEvent.PracticeErrorActionOver, () => errors++);
            Click(Guide.menuPanel.transform, "FightButton");
            StepShows(5);

            // A kick where a punch is asked: an error, and the step is still the punch.
            Land(2);
            Assert.Equal(1, errors);
            Assert.Equal(1, AIManager.index);
            PunchKickThrow(5);

            // The combo's first blow moves on to its kick; a kick after player 2 has recovered is no
            // combo, so the fills clear and the combo starts over from the punch.
            Land(1);
            Assert.Equal(2, AIManager.index);
            Assert.True(Engine.RunUntil(() => P2Actions.GetCurrentActionStateType() == StateType.Idle, 200));
            Land(2);
            Assert.Equal(2, errors);
            Assert.Equal(1, AIManager.index);
            Assert.Equal("PracticeDic8", Guide.commentaryLabel.text);
            Assert.Equal(0f, Strip.GetChild(0).Find("CommandOver").GetComponent<UISprite>().fillAmount, 3);
            Land(1);
            Land(2);
            Assert.True(Engine.RunUntil(() => Guide.teachingOverPanel.activeSelf, 60));
            Assert.Equal(2, errors);
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        [Fact]
        public void ComboLessonsAreListedPractisedAndFollowedByTheNext()
        {
            // Free training as the training view starts it: the picker lists the role's lessons.
            StartFight(12, "Yulia", "Claudia", FightType.FreeTrain, PlayerType.AI, "train", AIType.TestMode);
            ScenesMansger.IsFightGuide = true;
            GameObject picker = GameContainer.Instance.practicePanel;
            Transform lessons = picker.transform.Find("Grid");
            Assert.True(picker.activeSelf);
            Assert.Equal(3, lessons.childCount);
            // TrainNum 1 (one lesson cleared): lessons 1 and 2 open, the second marked and explained.
            Assert.False(lessons.GetChild(1).Find("Gray").gameObject.activeSelf);
            Assert.True(lessons.GetChild(2).Find("Gray").gameObject.activeSelf);
            Assert.True(lessons.GetChild(1).Find("Highlight").gameObject.activeSelf);
            UILabel explain = picker.transform.Find("ExplainLabel").GetComponent<UILabel>();
            Assert.StartsWith("Lesson 2:", explain.text);

            // A locked lesson ignores the press; an open one is chosen and explained.
            lessons.GetChild(2).gameObject.SendMessage("OnPress", true);
            Assert.StartsWith("Lesson 2:", explain.text);
            lessons.GetChild(0).gameObject.SendMessage("OnPress", true);
            Assert.StartsWith("Lesson 1:", explain.text);
            Assert.False(lessons.GetChild(1).Find("Highlight").gameObject.activeSelf);

            Click(picker.transform, "OkButton");
            Assert.Equal(FightType.ComboTeaching, ScenesMansger.FightType);
            Assert.False(picker.activeSelf);
            Assert.Equal(2, Strip.childCount);
            Land(1);
            Land(2);
            Assert.True(Engine.RunUntil(() => !GameContainer.Instance.fightGuideContainer.activeSelf, 60));
            Assert.False(GameContainer.Instance.backgroundContainer.activeSelf);

            // The next lesson after the cleared ones (TrainNum + 1), as the result panel's button
            // gives it.
            GameObject.Find("FightGlobal/FightUI/Panel/GameOverContainer").GetComponent<GameOverController>().OnNextCheckpointButton();
            Engine.Step();
            Assert.Equal(2, ScenesMansger.ComboTeachingLevel);
            Assert.Equal(3, Strip.childCount);
            Assert.StartsWith("Lesson 2:", Singleton<ServerData>.Instance.practiceData[1][1].PracticeDic);
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }
    }
}
