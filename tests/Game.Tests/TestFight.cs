/*
 * Read-only helpers for tests of a running fight. They reach the two fighters through
 * FightSceneController.Instance, read a fighter's current state from its ActionManager, and read
 * the HUD clock label by its scene path. Nothing is cached, so each read queries the scene again.
 */
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// The fighters of a started fight and the HUD's clock.
    /// </summary>
    public static class TestFight
    {
        public static FightSceneController Fight
        {
            get { return FightSceneController.Instance; }
        }

        public static PlayerEntity P1
        {
            get { return Fight.player1Go.GetComponent<PlayerEntity>(); }
        }

        public static PlayerEntity P2
        {
            get { return Fight.player2Go.GetComponent<PlayerEntity>(); }
        }

        public static ActionManager Actions(PlayerEntity player)
        {
            return player.GetComponent<ActionManager>();
        }

        public static StateType State(PlayerEntity player)
        {
            return Actions(player).GetCurrentActionStateType();
        }

        /// <summary>
        /// Walks player 1 (D) into player 2 until the bodies meet.
        /// </summary>
        public static void Close()
        {
            TestGame.Hold(100, KeyCode.D);
            // The walk passes only if the x gap between the two fighters has shrunk below 1.6.
            Xunit.Assert.True(P2.transform.position.x - P1.transform.position.x < 1.6f);
        }

        public static string Clock
        {
            get { return GameObject.Find("FightGlobal/FightUI/Panel/BackgroundContainer/BackgroundContainer/TimeSprite/TimeLabel").GetComponent<UILabel>().text; }
        }
    }
}
