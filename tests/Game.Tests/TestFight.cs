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

        public static string Clock
        {
            get { return GameObject.Find("FightGlobal/FightUI/Panel/BackgroundContainer/BackgroundContainer/TimeSprite/TimeLabel").GetComponent<UILabel>().text; }
        }
    }
}
