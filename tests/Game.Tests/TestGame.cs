using System.Collections;
using System.IO;
using System.Reflection;
using Steamworks;
using SteamMultiplayer.Core;
using Xunit;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// One data folder for the whole run (PlayerSave keeps its paths from the first use); each test
    /// starts from an empty engine and the game's statics as a new start has them.
    /// </summary>
    public static class TestGame
    {
        public static readonly string DataPath = Host.Setup.Prepare(null);

        public static void Fresh()
        {
            Engine.Reset();
            Engine.LogToConsole = false;
            Host.Setup.Prepare(DataPath);
            SteamStandIn.Reset();
            GlobalCreater.isCreated = false;
            AudioManager.audioDic.Clear();
            // ObjectCache keeps prefabs for the process; each test's engine has new ones.
            foreach (FieldInfo field in typeof(ObjectCache).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                ((IDictionary)field.GetValue(null)).Clear();
            }
            EventManager.ClearAllListener();
            NetworkControl.PlayerList.Clear();
            Singleton<RoundData>.Instance.resetRound();
            ScenesMansger.IsGameOver = false;
            ScenesMansger.NowInterface = NowInterface.None;
            ScenesMansger.FightType = FightType.None;
        }

        /// <summary>
        /// Removes the saves and empties PlayerSave's settings cache, so the next start is a first launch.
        /// </summary>
        public static void ClearSaves()
        {
            string saves = Path.Combine(DataPath, "PlayerSave");
            if (Directory.Exists(saves))
            {
                Directory.Delete(saves, true);
            }
            PlayerSave.playerSetting.Clear();
        }

        /// <summary>
        /// A new start (saves cleared) up to scene "Main" through Enter, the login and Loading; the
        /// settings given are saved before the login, as an earlier run would have left them.
        /// </summary>
        public static void StartToMain(params (string key, int value)[] saved)
        {
            Fresh();
            ClearSaves();
            Host.Scenes.RegisterAll();
            SceneManager.LoadScene("Enter");
            Engine.Run(3);
            foreach (var setting in saved)
            {
                PlayerSave.saveSetting(setting.key, setting.value);
            }
            Click(GameObject.Find("Login/Camera/Panel/LoginPanel/LoginButton"));
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main", 60));
            Engine.Step();
        }

        /// <summary>
        /// A click on the button, as NGUI sends it, and the frame after it.
        /// </summary>
        public static void Click(GameObject button)
        {
            button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            Engine.Step();
        }

        public static void Click(Component view, string path)
        {
            Click(view.transform.Find(path).gameObject);
        }
    }
}
