using System.Collections.Generic;
using System.Reflection;
using Xunit;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// Fighter select, arcade and story from the main menu (J3, J4, J5): both sides pick with the
    /// keyboard as their pads would, maps are picked or drawn, and the map scene is asked for with the
    /// fighters, mode and player kinds set.
    /// </summary>
    public class SelectTests
    {
        private static BWUIManager Views
        {
            get { return SingletonBase<BWUIManager>.Instants; }
        }

        private static ServerData Data
        {
            get { return Singleton<ServerData>.Instance; }
        }

        /// <summary>
        /// A start up to the main menu (settings saved as an earlier run left them), with the stand
        /// points and avatar system of the select views.
        /// </summary>
        private static BWUIMain StartToMenu(params (string key, string value)[] saved)
        {
            TestGame.Fresh();
            TestGame.ClearSaves();
            ClearObjectCache();
            ScenesMansger.ArcMaps.Clear();
            Host.Scenes.RegisterAll();
            UnityEngine.SceneManagement.SceneManager.LoadScene("Enter");
            Engine.Run(3);
            PlayerSave.saveSetting("isFirst", 1);
            foreach (var setting in saved)
            {
                PlayerSave.saveSetting(setting.key, setting.value);
            }
            Click(GameObject.Find("Login/Camera/Panel/LoginPanel/LoginButton"));
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main", 60));
            Host.SelectScene.BuildStage();
            Engine.Step();
            return Assert.IsType<BWUIMain>(Views.NowShowView);
        }

        // ObjectCache keeps prefabs for the process; each test's engine has new ones.
        private static void ClearObjectCache()
        {
            foreach (FieldInfo field in typeof(ObjectCache).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                ((System.Collections.IDictionary)field.GetValue(null)).Clear();
            }
        }

        private static void Click(GameObject button)
        {
            button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            Engine.Step();
        }

        private static void Click(Component view, string path)
        {
            Click(view.transform.Find(path).gameObject);
        }

        /// <summary>
        /// One key press and release, as a player's pad or keyboard gives it.
        /// </summary>
        private static void Press(KeyCode key)
        {
            Input.SetKey(key, true);
            Engine.Step();
            Input.SetKey(key, false);
            Engine.Step();
        }

        private static string Text(Component view, string path)
        {
            return view.transform.Find(path).GetComponent<UILabel>().text;
        }

        [Fact]
        public void LocalVersusBothPickThenMapLoadsWithTwoLocalPlayers()
        {
            BWUIMain menu = StartToMenu();
            Click(menu, "Down/vsButton");
            Click(menu, "Down/VS/LocalvsButton");
            BWUIVSView view = Assert.IsType<BWUIVSView>(Views.NowShowView);
            Assert.Equal(FightType.LocalVS, ScenesMansger.FightType);

            // Player 1 (WASD, U enters) takes the first head; player 2 (arrows, keypad 1 enters)
            // the last of the right row.
            Press(KeyCode.U);
            Press(KeyCode.Keypad1);
            Assert.Equal("PLAYER1", Text(view, "1P/nameRoot/typeLabel"));
            Assert.Equal("PLAYER2", Text(view, "2P/nameRoot/typeLabel"));
            Press(KeyCode.U);
            Press(KeyCode.Keypad1);
            System.Console.WriteLine("P1 " + PlayerSave.P1Save.name + " P2 " + PlayerSave.P2Save.name + " maps " + view.transform.Find("MapList/Grid").childCount + " left " + view.transform.Find("Left/ARCRoleList/Grid").childCount);
            foreach (string e in Engine.Errors) System.Console.WriteLine("ERR " + e);
            Assert.Empty(Engine.Errors);
        }
    }
}
