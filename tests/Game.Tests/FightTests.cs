using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Xunit;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// A fight round (J6): the map scene starts the fighters, keys drive them through their
    /// commands and actions, hits change life, energy, anger and combo, and KO or time-out ends the
    /// round.
    /// </summary>
    public class FightTests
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

        private static ActionManager Actions(PlayerEntity player)
        {
            return player.GetComponent<ActionManager>();
        }

        /// <summary>
        /// Logs in to the main menu, then sets the fighters, players and mode as the versus view does
        /// and loads the map scene; returns once the opening banners are over and input is open.
        /// </summary>
        private static void StartFight(int modeId = 0, string p1 = "Yukina", string p2 = "Claudia")
        {
            TestGame.Fresh();
            TestGame.ClearSaves();
            foreach (FieldInfo field in typeof(ObjectCache).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                ((IDictionary)field.GetValue(null)).Clear();
            }
            Singleton<RoundData>.Instance.resetRound();
            ScenesMansger.IsGameOver = false;
            Time.timeScale = 1f;
            Host.Scenes.RegisterAll();
            UnityEngine.SceneManagement.SceneManager.LoadScene("Enter");
            Engine.Run(3);
            PlayerSave.saveSetting("isFirst", 1);
            GameObject.Find("Login/Camera/Panel/LoginPanel/LoginButton").SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main", 60));

            ServerData data = Singleton<ServerData>.Instance;
            ScenesMansger.FightType = FightType.LocalVS;
            PlayerSave.P1Save = new PlayerSave(p1);
            PlayerSave.P2Save = new PlayerSave(p2);
            data.nativeData[1] = new NativeData(data.playerData.PlayerName, PlayerType.Local, PlayerSave.P1Save);
            data.nativeData[2] = new NativeData("PLAYER2", PlayerType.Local, PlayerSave.P2Save);
            data.setCurrentFightMode(modeId);
            BWUILoadingView.LoadingLevel("street");
            Assert.True(Engine.RunUntil(() => GameContainer.Instance != null && GameContainer.Instance.isFightBeginOver, 1500));
        }

        /// <summary>
        /// Holds the keys down for the given frames, then lets them go.
        /// </summary>
        private static void Press(int frames, params KeyCode[] keys)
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

        [Fact]
        public void RoundStartsAndAPunchTakesLife()
        {
            StartFight();
            Assert.True(Application.loadedLevelName == "street", Application.loadedLevelName + "\n" + string.Join("\n", Engine.Errors));
            Assert.Equal(StateType.Idle, Actions(P1).GetCurrentActionStateType());
            Assert.Equal(StateType.Idle, Actions(P2).GetCurrentActionStateType());

            // Walk in (D is right for player 1) until the bodies meet, then punch (U).
            Press(60, KeyCode.D);
            Assert.True(P1.transform.position.x > -2f);
            Press(1, KeyCode.U);
            Assert.True(Engine.RunUntil(() => Actions(P1).GetCurrentActionStateType() == StateType.IdlePunch, 10));
            Assert.True(Engine.RunUntil(() => P2.hp < P2.maxHp, 60));
            Assert.Equal(StateType.IdleBeHit, Actions(P2).GetCurrentActionStateType());
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }
    }
}
