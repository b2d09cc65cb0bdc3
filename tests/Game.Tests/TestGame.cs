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
        public static void StartToMain(params (string key, object value)[] saved)
        {
            Fresh();
            ClearSaves();
            Login(saved);
        }

        /// <summary>
        /// StartToMain on the saves and Steam stats as they are (e.g. a later start, or stats seeded).
        /// </summary>
        public static void Login(params (string key, object value)[] saved)
        {
            Host.Scenes.RegisterAll();
            SceneManager.LoadScene("Enter");
            Engine.Run(3);
            foreach (var setting in saved)
            {
                PlayerSave.saveSetting(setting.key, setting.value.ToString());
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

        /// <summary>
        /// Logs in to the main menu, then sets the fighters, players and mode as the versus view does
        /// and loads the map scene; returns once the opening banners are over and input is open.
        /// </summary>
        public static void StartFight(int modeId = 0, string p1 = "Yukina", string p2 = "Claudia",
            FightType type = FightType.LocalVS, PlayerType p2Type = PlayerType.Local, string map = "street")
        {
            StartToMain(("isFirst", 1));
            ServerData data = Singleton<ServerData>.Instance;
            ScenesMansger.FightType = type;
            PlayerSave.P1Save = new PlayerSave(p1);
            PlayerSave.P2Save = new PlayerSave(p2);
            data.nativeData[1] = new NativeData(data.playerData.PlayerName, PlayerType.Local, PlayerSave.P1Save);
            data.nativeData[2] = new NativeData("PLAYER2", p2Type, PlayerSave.P2Save);
            data.setCurrentFightMode(modeId);
            BWUILoadingView.LoadingLevel(map);
            Assert.True(Engine.RunUntil(() => GameContainer.Instance != null && GameContainer.Instance.isFightBeginOver, 1500));
        }
    }
}
