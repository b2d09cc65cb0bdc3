using System.Collections.Generic;
using System.IO;
using Xunit;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// The fight AI (J9): player 1's commands are recorded per situation and saved per fighter, and a
    /// CPU of that fighter replays them. Free training (J10): the training select loads scene "train"
    /// against a CPU that follows the chosen AI type and test settings; energy and fury options.
    /// </summary>
    public class AITests
    {
        private static FightSceneController Fight
        {
            get { return FightSceneController.Instance; }
        }

        private static PlayerEntity P1
        {
            get { return Fight.player1Go.GetComponent<PlayerEntity>(); }
        }

        private static PlayerEntity P2
        {
            get { return Fight.player2Go.GetComponent<PlayerEntity>(); }
        }

        private static StateType State(PlayerEntity player)
        {
            return player.GetComponent<ActionManager>().GetCurrentActionStateType();
        }

        /// <summary>
        /// Holds player 1's keys down for the given frames, then lets them go.
        /// </summary>
        private static void Hold(int frames, params KeyCode[] keys)
        {
            foreach (KeyCode key in keys)
            {
                Input.SetKey(key, true);
            }
            Engine.Run(frames);
            foreach (KeyCode key in keys)
            {
                Input.SetKey(key, false);
            }
            Engine.Step();
        }

        private static string Record(StateType from, CommandType command, int distance, int count)
        {
            return (int)from + ";" + (int)command + ";" + (int)ActionMoveType.Normal + ";" + (int)ActionPosType.GroundIdle + ";" + distance + ";" + count + "\r\n";
        }

        private static string SavedAI(string fighter)
        {
            return File.ReadAllText(PlayerSave.savepath + fighter + "AI.txt");
        }

        /// <summary>
        /// Player 1 walks up to player 2 and knocks it out with a punch: the round's records are saved.
        /// </summary>
        private static void WalkUpAndKnockOut()
        {
            Hold(100, KeyCode.D);
            Assert.True(Engine.RunUntil(() => State(P1) == StateType.Idle, 30));
            P2.SetHp(10);
            Hold(1, KeyCode.U);
            Assert.True(Engine.RunUntil(() => P2.hp == 0, 60));
        }

        /// <summary>
        /// Loads the map for a fight against a CPU as the arcade does, once the last scene is gone.
        /// </summary>
        private static void FightCpu(string p1, string cpu)
        {
            ServerData data = Singleton<ServerData>.Instance;
            Singleton<RoundData>.Instance.resetRound();
            ScenesMansger.FightType = FightType.ArcadeFight;
            AIManager.AiType = AIType.FightAI;
            PlayerSave.P1Save = new PlayerSave(p1);
            PlayerSave.P2Save = new PlayerSave(cpu);
            data.nativeData[1] = new NativeData(data.playerData.PlayerName, PlayerType.Local, PlayerSave.P1Save);
            data.nativeData[2] = new NativeData("PLAYER2", PlayerType.AI, PlayerSave.P2Save);
            data.setCurrentFightMode(0);
            BWUILoadingView.LoadingLevel("street");
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Loading", 60));
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "street" && GameContainer.Instance != null && GameContainer.Instance.isFightBeginOver, 1500));
        }

        [Fact]
        public void CpuFightsFromTheChoicesPlayerOneRecorded()
        {
            // Yukina (BuHuaGu) walks up from afar and punches: both choices are saved for BuHuaGu.
            TestGame.StartFight(p1: "Yukina", p2: "Claudia");
            Assert.Equal(string.Empty, SavedAI("BuHuaGu"));
            WalkUpAndKnockOut();
            Assert.Equal(Record(StateType.Idle, CommandType.F, 3, 1) + Record(StateType.Idle, CommandType.P, 1, 1), SavedAI("BuHuaGu"));

            // A CPU Yukina does the same with nobody at the keys: it walks in and punches.
            FightCpu("Claudia", "Yukina");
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
            TestGame.StartFight(p1: "Yukina", p2: "Claudia");
            // A kick from the middle distance counts apart from the close punch.
            Hold(60, KeyCode.D);
            Assert.Equal(2, AIrecord.Instance.GetEnemyDistance());
            Hold(1, KeyCode.I);
            Assert.True(Engine.RunUntil(() => State(P1) == StateType.Idle, 120));
            WalkUpAndKnockOut();
            string first = Record(StateType.Idle, CommandType.F, 3, 1) + Record(StateType.Idle, CommandType.K, 2, 1) + Record(StateType.Idle, CommandType.P, 1, 1);
            Assert.Equal(first, SavedAI("BuHuaGu"));

            // Round 2 starts from the saved records and adds its own onto them.
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Loading", 900));
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "street" && GameContainer.Instance != null && GameContainer.Instance.isFightBeginOver, 1500));
            WalkUpAndKnockOut();
            Assert.Equal(Record(StateType.Idle, CommandType.F, 3, 2) + Record(StateType.Idle, CommandType.K, 2, 1) + Record(StateType.Idle, CommandType.P, 1, 2), SavedAI("BuHuaGu"));
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        [Fact]
        public void CpuWithNoRecordsStandsStill()
        {
            AIManager.AiType = AIType.FightAI;
            TestGame.StartFight(type: FightType.ArcadeFight, p2Type: PlayerType.AI);
            Engine.Run(120);
            Assert.Equal(StateType.Idle, State(P2));
            Assert.Equal(3f, P2.transform.position.x, 3);
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }
    }
}
