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

        /// <summary>
        /// Walks player 1 (D) into player 2 until the bodies meet.
        /// </summary>
        private static void Close()
        {
            Press(100, KeyCode.D);
            Assert.True(P2.transform.position.x - P1.transform.position.x < 1.6f);
        }

        /// <summary>
        /// Player 1 presses a button; waits until its action shows.
        /// </summary>
        private static void Attack(KeyCode key, StateType action)
        {
            Press(1, key);
            Assert.True(Engine.RunUntil(() => Actions(P1).GetCurrentActionStateType() == action, 10));
        }

        [Fact]
        public void RoundRunsFromIntroToKnockOut()
        {
            StartFight();
            Assert.Equal("60", GameObject.Find("FightGlobal/FightUI/Panel/BackgroundContainer/BackgroundContainer/TimeSprite/TimeLabel").GetComponent<UILabel>().text);
            Assert.Equal(StateType.Idle, Actions(P1).GetCurrentActionStateType());
            Assert.Equal(StateType.Idle, Actions(P2).GetCurrentActionStateType());

            Close();
            Attack(KeyCode.U, StateType.IdlePunch);
            Assert.True(Engine.RunUntil(() => P2.hp < P2.maxHp, 30));
            Assert.Equal(StateType.IdleBeHit, Actions(P2).GetCurrentActionStateType());
            Assert.Equal(P2.hp / (float)P2.maxHp, BackgroundContainer.Instance.p2LifeSlider.value);
            Assert.Equal(1, P1.combo);
            Assert.True(P1.energy > 0 && P2.energy > 0);
            Assert.True(P2.anger > 0);

            // A last blow: player 2 is knocked out, player 1 wins the round and the map reloads
            // for round 2.
            Engine.Run(60);
            P2.SetHp(10);
            Attack(KeyCode.U, StateType.IdlePunch);
            Assert.True(Engine.RunUntil(() => P2.hp == 0, 30));
            Assert.True(Actions(P2).GetIsDead());
            Assert.True(Engine.RunUntil(() => Singleton<RoundData>.Instance.p1WinCount == 1, 600));
            Assert.Equal("Player2", ScenesMansger.DeadPlayerTag);
            Assert.True(GameObject.Find("FightGlobal/FightUI/Panel/GameContainer/KOSprite").activeSelf);
            Assert.True(Engine.RunUntil(() => Actions(P1).GetCurrentActionStateType() == StateType.WinSmall, 600));
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Loading", 600));
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "street" && GameContainer.Instance != null && GameContainer.Instance.isFightBeginOver, 1500));
            Assert.Equal(1, Singleton<RoundData>.Instance.fightCount);
            Assert.Equal(2, Singleton<RoundData>.Instance.round);
            Assert.Equal(P2.maxHp, P2.hp);
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        [Fact]
        public void TimeOutGivesTheRoundToTheFighterWithMoreLife()
        {
            StartFight();
            Close();
            Attack(KeyCode.U, StateType.IdlePunch);
            Assert.True(Engine.RunUntil(() => P2.hp < P2.maxHp, 30));
            Fight.timeInt = 2;
            Assert.True(Engine.RunUntil(() => BackgroundContainer.Instance.isTimeOver, 200));
            Assert.Equal("00", GameObject.Find("FightGlobal/FightUI/Panel/BackgroundContainer/BackgroundContainer/TimeSprite/TimeLabel").GetComponent<UILabel>().text);
            Assert.True(GameObject.Find("FightGlobal/FightUI/Panel/GameContainer/TimeOverLabel").activeSelf);
            Assert.Equal("Player2", ScenesMansger.DeadPlayerTag);
            Assert.True(Engine.RunUntil(() => Singleton<RoundData>.Instance.p1WinCount == 1, 600));
            Assert.Equal(0, Singleton<RoundData>.Instance.p2WinCount);
            // Input is closed and life no longer changes after the clock has run out.
            int hp = P2.hp;
            P2.SetHp(1);
            Assert.Equal(hp, P2.hp);
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        [Fact]
        public void HoldingBackBlocksForLessDamageButNotAThrow()
        {
            StartFight();
            Close();
            // Player 2 stands on the right, so its right arrow is back: the guard.
            Input.SetKey(KeyCode.RightArrow, true);
            Engine.Run(5);
            Assert.Equal(StateType.MoveBackward, Actions(P2).GetCurrentActionStateType());
            Attack(KeyCode.U, StateType.IdlePunch);
            Assert.True(Engine.RunUntil(() => P2.hp < P2.maxHp, 30));
            Assert.Equal(StateType.IdleDefend, Actions(P2).GetCurrentActionStateType());
            int blocked = P2.maxHp - P2.hp;
            Assert.Equal(10, blocked);

            // A throw (J) takes the guarding fighter anyway.
            Assert.True(Engine.RunUntil(() => Actions(P1).GetCurrentActionStateType() == StateType.Idle
                && Actions(P2).GetCurrentActionStateType() == StateType.MoveBackward, 120));
            Engine.Run(10);
            int before = P2.hp;
            Attack(KeyCode.J, StateType.Skill1);
            Assert.True(Engine.RunUntil(() => P2.hp < before, 30));
            Assert.Equal(StateType.BeThroing, Actions(P2).GetCurrentActionStateType());
            Assert.Equal(50, before - P2.hp);
            Input.SetKey(KeyCode.RightArrow, false);
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }
    }
}
