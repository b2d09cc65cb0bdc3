using System.Collections.Generic;
using System.IO;
using Xunit;
using UnityEngine;
using static Game.Tests.TestFight;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    /// <summary>
    /// The fight AI: player 1's commands are recorded per situation and saved per fighter, and a
    /// CPU of that fighter replays them. Free training: the training select loads scene "train"
    /// against a CPU that follows the chosen AI type and test settings; energy and fury options.
    /// </summary>
    public class AITests
    {
        private static string Record(StateType from, CommandType command, int distance, int count)
        {
            return (int)from + ";" + (int)command + ";" + (int)ActionMoveType.Normal + ";" + (int)ActionPosType.GroundIdle + ";" + distance + ";" + count + "\r\n";
        }

        private static string SavedAI(string fighter)
        {
            return File.ReadAllText(PlayerSave.savepath + fighter + "AI.txt");
        }

        /// <summary>
        /// Player 1 walks up to player 2 and punches it, each time both stand close, until it is
        /// knocked out: the round's records are saved. Returns the punches.
        /// </summary>
        private static int WalkUpAndKnockOut()
        {
            int punches = 0;
            for (; punches < 100 && P2.hp > 0; punches++)
            {
                Input.SetKey(KeyCode.D, true);
                Engine.RunUntil(() => P2.transform.position.x - P1.transform.position.x < 1.5f, 150);
                Input.SetKey(KeyCode.D, false);
                Assert.True(Engine.RunUntil(() => State(P1) == StateType.Idle && State(P2) == StateType.Idle, 200));
                int hp = P2.hp;
                Hold(1, KeyCode.U);
                Assert.True(Engine.RunUntil(() => P2.hp < hp, 30));
            }
            Assert.Equal(0, P2.hp);
            return punches;
        }

        /// <summary>
        /// A new start with Yukina's (BuHuaGu's) shipped records emptied, so the file holds only what
        /// the fight records; then a local versus fight.
        /// </summary>
        private static void StartFightWithoutRecords()
        {
            BWUIMain menu = StartToMenu();
            File.WriteAllText(PlayerSave.savepath + "BuHuaGuAI.txt", string.Empty);
            VersusFrom(menu);
        }

        [Fact]
        public void CpuFightsFromTheChoicesPlayerOneRecorded()
        {
            // Yukina walks up from afar and punches player 2 out: both choices are saved for
            // BuHuaGu, the punch as often as she punched.
            StartFightWithoutRecords();
            int punches = WalkUpAndKnockOut();
            Assert.Equal(Record(StateType.Idle, CommandType.F, 3, 1) + Record(StateType.Idle, CommandType.P, 1, punches), SavedAI("BuHuaGu"));

            // A later start resumes an arcade run saved at stage 4 as Claudia: the stage's CPU Yukina
            // does the same with nobody at the keys: it walks in and punches.
            Fresh();
            Login(ArcadeSaved(3));
            Click(Views.NowShowView, "Down/ArcButton");
            ChooseYes();
            ArcadeFight(3, "Claudia");
            HashSet<StateType> seen = new HashSet<StateType>();
            for (int i = 0; i < 300; i++)
            {
                Engine.Step();
                seen.Add(State(P2));
            }
            Assert.Equal(new HashSet<StateType> { StateType.Idle, StateType.MoveForward, StateType.IdlePunch }, seen);
            Assert.True(P1.hp < P1.maxHp);
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        [Fact]
        public void RecordsCountUpOverRoundsBySituation()
        {
            StartFightWithoutRecords();
            // Kicks from the middle distance count apart from the close punch, each kick once; the
            // walk counts once however often it starts again.
            Hold(60, KeyCode.D);
            Assert.Equal(2, AIrecord.Instance.GetEnemyDistance());
            for (int i = 0; i < 2; i++)
            {
                Hold(1, KeyCode.I);
                Assert.True(Engine.RunUntil(() => State(P1) == StateType.IdleKick, 10));
                Assert.True(Engine.RunUntil(() => State(P1) == StateType.Idle, 120));
            }
            int punches = WalkUpAndKnockOut();
            Assert.Equal(Record(StateType.Idle, CommandType.F, 3, 1) + Record(StateType.Idle, CommandType.K, 2, 2) + Record(StateType.Idle, CommandType.P, 1, punches), SavedAI("BuHuaGu"));

            // Round 2 starts from the saved records and adds its own onto them.
            RunToFight("future");
            punches += WalkUpAndKnockOut();
            Assert.Equal(Record(StateType.Idle, CommandType.F, 3, 2) + Record(StateType.Idle, CommandType.K, 2, 2) + Record(StateType.Idle, CommandType.P, 1, punches), SavedAI("BuHuaGu"));
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        [Fact]
        public void CpuOnANewInstallFightsFromTheShippedRecords()
        {
            // Nobody has recorded Claudia yet: the CPU of the arcade's stage 6 walks in and attacks
            // player 1, who stands.
            StartArcade(5, "Yukina");
            Assert.Equal("Claudia", PlayerSave.P2Save.name);
            HashSet<StateType> seen = new HashSet<StateType>();
            for (int i = 0; i < 600; i++)
            {
                Engine.Step();
                seen.Add(State(P2));
            }
            Assert.Contains(StateType.MoveForward, seen);
            Assert.True(P1.hp < P1.maxHp);
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        [Fact]
        public void FreeTrainingPicksAFighterAndTrainsAgainstAStandingCpu()
        {
            BWUITrain view = OpenFromMenu<BWUITrain>("trainingButton", "Train/FreeTrainButton");
            Assert.True(view.transform.Find("TipsContainer").gameObject.activeSelf);

            // Player 1 takes the first head and confirms; the cursor jumps to the CPU's side, where
            // the same player takes and confirms the last head.
            Press(KeyCode.U);
            Press(KeyCode.U);
            Assert.Equal("msg491", view.transform.Find("MatchingLabel").GetComponent<UILabel>().text);
            Assert.False(view.transform.Find("TipsContainer").gameObject.activeSelf);
            Press(KeyCode.U);
            Press(KeyCode.U);
            string cpu = PlayerSave.P2Save.name;
            Assert.Equal(view.transform.Find("Right/ARCRoleList/Grid").GetChild(4).GetComponent<UIJoySelect>().info, cpu);
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Loading", 600));
            Assert.Equal("train", BWUILoadingView.sceneName);
            Assert.Equal(FightType.FreeTrain, ScenesMansger.FightType);
            Assert.Equal(12, Singleton<ServerData>.Instance.curFightMode.ID);
            Assert.Equal(AIType.TestMode, AIManager.AiType);
            Assert.Equal(PlayerType.AI, Singleton<ServerData>.Instance.nativeData[2].PlayerType);
            Assert.Equal(cpu, Singleton<ServerData>.Instance.nativeData[2].RoleName);

            // No banners and no clock; the CPU, left at the default settings, stands and takes the hits.
            RunToFight("train");
            Assert.NotNull(P2.GetComponent<AIManager>());
            Assert.True(GameObject.Find("FightGlobal/FightUI/Panel/BackgroundContainer/BackgroundContainer/TimeSprite/MaxTime").activeSelf);
            Engine.Run(60);
            Assert.Equal(StateType.Idle, State(P2));
            Hold(100, KeyCode.D);
            Hold(1, KeyCode.U);
            Assert.True(Engine.RunUntil(() => State(P2) == StateType.IdleBeHit, 30));
            Assert.True(P2.hp < P2.maxHp);
            Assert.True(Engine.RunUntil(() => State(P2) == StateType.Idle, 120));
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        private static void StartTraining()
        {
            TrainFrom(StartToMenu());
        }

        /// <summary>
        /// Free training from the main menu's training view: player 1 takes and confirms the first
        /// head (Yukina), then the last (Una) for the CPU; returns the frame after scene "train" opens.
        /// </summary>
        internal static void TrainFrom(BWUIMain menu)
        {
            Click(menu, "Down/trainingButton");
            Click(menu, "Down/Train/FreeTrainButton");
            for (int i = 0; i < 4; i++)
            {
                Press(KeyCode.U);
            }
            RunToFight("train");
            Engine.Step();
        }

        [Fact]
        public void TrainingCpuFollowsTheTestSettings()
        {
            StartTraining();
            AISeting setting = AIManager.GetAiSeting;
            setting.AiBehavior = 1;
            Assert.True(Engine.RunUntil(() => State(P2) == StateType.Squat, 30));
            Engine.Run(30);
            Assert.Equal(StateType.Squat, State(P2));
            setting.AiBehavior = 2;
            Assert.True(Engine.RunUntil(() => State(P2) == StateType.Jump, 30));

            // Crouching guard only while player 1 attacks.
            setting.AiBehavior = 0;
            setting.AiDefense = 2;
            Assert.True(Engine.RunUntil(() => State(P2) == StateType.Idle, 120));
            Hold(100, KeyCode.D);
            Assert.Equal(StateType.Idle, State(P2));
            Hold(1, KeyCode.U);
            Assert.True(Engine.RunUntil(() => State(P2) == StateType.SquatDefend, 10));
            Assert.True(Engine.RunUntil(() => State(P2) == StateType.Idle, 120));

            // Attacking: a punch or kick when close, at most one every 2 s (player 1 keeps walking in).
            setting.AiDefense = 0;
            setting.AiAttack = 1;
            List<float> attacks = new List<float>();
            StateType last = State(P2);
            Input.SetKey(KeyCode.D, true);
            for (int i = 0; i < 300; i++)
            {
                Engine.Step();
                StateType now = State(P2);
                if (now != last && (now == StateType.IdlePunch || now == StateType.IdleKick))
                {
                    attacks.Add(Time.time);
                }
                last = now;
            }
            Input.SetKey(KeyCode.D, false);
            Assert.True(attacks.Count >= 2);
            for (int i = 1; i < attacks.Count; i++)
            {
                Assert.True(attacks[i] - attacks[i - 1] > 2f);
            }
            Assert.True(P1.hp < P1.maxHp);
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        /// <summary>
        /// Player 1 walks up and punches; the life player 2 lost.
        /// </summary>
        private static int PunchDamage()
        {
            Hold(100, KeyCode.D);
            int hp = P2.hp;
            Hold(1, KeyCode.U);
            Assert.True(Engine.RunUntil(() => P2.hp < hp, 30));
            Assert.True(Engine.RunUntil(() => State(P1) == StateType.Idle && State(P2) == StateType.Idle, 120));
            return hp - P2.hp;
        }

        [Fact]
        public void CpuFollowsTheChosenAiType()
        {
            StartTraining();
            // Jumping: a new jump each time it lands.
            AIManager.AiType = AIType.AIJump;
            int jumps = 0;
            bool up = false;
            for (int i = 0; i < 200; i++)
            {
                Engine.Step();
                bool now = P2.transform.position.y > 0.01f;
                if (now && !up)
                {
                    jumps++;
                }
                up = now;
            }
            Assert.True(jumps >= 3);

            // Standing still a punch lands in full; on guard the CPU steps back (the guard) as player 1
            // attacks and takes less.
            AIManager.AiType = AIType.None;
            Assert.True(Engine.RunUntil(() => State(P2) == StateType.Idle, 60));
            int full = PunchDamage();
            AIManager.AiType = AIType.AIIdleDefens;
            Assert.True(Engine.RunUntil(() => State(P2) == StateType.Idle, 60));
            int guarded = PunchDamage();
            Assert.True(guarded > 0 && guarded < full);

            // Crouching guard all the time.
            AIManager.AiType = AIType.AIsquatDefense;
            Assert.True(Engine.RunUntil(() => State(P2) == StateType.SquatDefend, 30));
            Engine.Run(60);
            Assert.Equal(StateType.SquatDefend, State(P2));
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        private static void ClickOption(PauseContainer pause, int option)
        {
            TestGame.Click(pause.aiChooseList[option]);
        }

        private static string OptionText(PauseContainer pause, int option)
        {
            return pause.aiChooseList[option].transform.Find("Label").GetComponent<UILabel>().text;
        }

        [Fact]
        public void PauseAIOptionsSetTheCpuAndPlayerOnesBars()
        {
            StartTraining();
            PauseContainer pause = PauseContainer.Instance;
            // Each option starts at its first choice, as its label says: empty bars, which training's
            // mode refills by 20 a second from its first frame.
            Assert.Equal("msg470", OptionText(pause, 4));
            Assert.Equal(20, P1.energy);
            Assert.False(P1.isFullEnergy);

            // The lesson picker's free fight puts the CPU back at its default settings.
            TestGame.Click(GameContainer.Instance.practicePanel.transform, "FreeFightButton");
            Assert.True(AIManager.GetAiSeting.IsDefault);

            // Paused, the AI button opens the options, which take clicks: the CPU crouches.
            TestGame.Click(BackgroundContainer.Instance, "BackgroundContainer/PauseButton");
            Assert.False(pause.aiMenuContainer.activeSelf);
            TestGame.Click(pause.fightPauseContainer.transform, "MaunContainer/AIButton");
            Assert.True(Engine.RunUntil(() => pause.aiChooseList[4].activeInHierarchy, 120));
            ClickOption(pause, 0);
            Assert.Equal("msg458", OptionText(pause, 0));

            // Full energy (spent as usual, as the S button's test shows by keys); infinite energy
            // never runs out.
            ClickOption(pause, 4);
            Assert.Equal("msg471", OptionText(pause, 4));
            Assert.Equal(P1.maxEnergy, P1.energy);
            ClickOption(pause, 4);
            Assert.Equal("msg472", OptionText(pause, 4));
            Assert.True(P1.UseEnergy(1, false));
            Assert.Equal(P1.maxEnergy, P1.energy);
            Assert.Equal(1f, BackgroundContainer.Instance.p1EnergySliderList[4].value, 3);
            ClickOption(pause, 4);
            Assert.Equal(0, P1.energy);
            Assert.False(P1.UseEnergy(1, false));

            // Full fury (used up by one super, as the S button's test shows by keys); infinite fury
            // stays.
            ClickOption(pause, 5);
            Assert.Equal("msg474", OptionText(pause, 5));
            Assert.True(P1.CheckAnger());
            ClickOption(pause, 5);
            Assert.Equal("msg475", OptionText(pause, 5));
            Assert.Equal(10f, P1.UseAnger());
            Assert.True(P1.CheckAnger());
            TestGame.Click(pause.fightPauseContainer.transform, "MaunContainer/ContinueButton");
            Assert.True(Engine.RunUntil(() => State(P2) == StateType.Squat, 30));
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }
    }
}
