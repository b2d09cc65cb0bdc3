using System.Collections;
using System.IO;
using System.Linq;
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
            Host.Setup.Style(null);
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
            ScenesMansger.GuideMode = GuideMode.None;
            ScenesMansger.IsFightGuide = false;
            ScenesMansger.ArcMaps.Clear();
            ScenesMansger.CheckpointID = 0;
            ScenesMansger.ArcCheckpointID = 0;
            ScenesMansger.DeadPlayerTag = null;
            ScenesMansger.IsNetWin = false;
            ScenesMansger.LoadSceneName = string.Empty;
            AIManager.AiType = AIType.None;
            PlayerSave.difficult = 1;
            PlayerSave.P1Save = null;
            PlayerSave.P2Save = null;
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
        /// StartToMain with the first-run choice made (isFirst 1) before the given settings; returns
        /// the main menu it shows.
        /// </summary>
        public static BWUIMain StartToMenu(params (string key, object value)[] saved)
        {
            StartToMain(saved.Prepend(("isFirst", 1)).ToArray());
            return Assert.IsType<BWUIMain>(Views.NowShowView);
        }

        /// <summary>
        /// StartToMenu, then the main menu's buttons in turn (paths under "Down/"); returns the view
        /// they opened.
        /// </summary>
        public static T OpenFromMenu<T>(params string[] buttons)
        {
            BWUIMain menu = StartToMenu();
            foreach (string button in buttons)
            {
                Click(menu, "Down/" + button);
            }
            return Assert.IsType<T>(Views.NowShowView);
        }

        /// <summary>
        /// The arcade button on a start with a saved order, and yes to the resume box.
        /// </summary>
        public static void ResumeArcade(params (string key, object value)[] saved)
        {
            Click(StartToMenu(saved), "Down/ArcButton");
            ChooseYes();
        }

        public static BWUIManager Views
        {
            get { return SingletonBase<BWUIManager>.Instants; }
        }

        public static ServerData Data
        {
            get { return Singleton<ServerData>.Instance; }
        }

        public static string Text(Component view, string path)
        {
            return view.transform.Find(path).GetComponent<UILabel>().text;
        }

        public static bool Shown(Component view, string path)
        {
            return view.transform.Find(path).gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Holds the keys down for the given frames, then lets them go (and the frame after).
        /// </summary>
        public static void Hold(int frames, params KeyCode[] keys)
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
        /// One key press and release, as a player's pad or keyboard gives it.
        /// </summary>
        public static void Press(KeyCode key)
        {
            Hold(1, key);
        }

        /// <summary>
        /// The yes (OK) button of the open choice box.
        /// </summary>
        public static void ChooseYes()
        {
            Click(GameObject.Find("TipsContainer/ChoiceBox/OKButton"));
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
        /// Logs in to the main menu with the CPU's AI type set, then LoadFight; returns the frame
        /// after the fight opens (the HUD's Start hands its GameContainer on then).
        /// </summary>
        public static void StartFight(int modeId = 0, string p1 = "Yukina", string p2 = "Claudia",
            FightType type = FightType.LocalVS, PlayerType p2Type = PlayerType.Local, string map = "street", AIType ai = AIType.None)
        {
            StartToMain(("isFirst", 1));
            AIManager.AiType = ai;
            LoadFight(modeId, p1, p2, type, p2Type, map);
            Engine.Step();
        }

        /// <summary>
        /// Sets the fighters, players and mode as the versus view does and loads the map scene
        /// (RunToFight).
        /// </summary>
        public static void LoadFight(int modeId, string p1, string p2, FightType type, PlayerType p2Type, string map)
        {
            ServerData data = Singleton<ServerData>.Instance;
            ScenesMansger.FightType = type;
            PlayerSave.P1Save = new PlayerSave(p1);
            PlayerSave.P2Save = new PlayerSave(p2);
            data.nativeData[1] = new NativeData(data.playerData.PlayerName, PlayerType.Local, PlayerSave.P1Save);
            data.nativeData[2] = new NativeData("PLAYER2", p2Type, PlayerSave.P2Save);
            data.setCurrentFightMode(modeId);
            BWUILoadingView.LoadingLevel(map);
            RunToFight(map);
        }

        /// <summary>
        /// Runs through scene "Loading" until the map scene (the given one, if any) is open for
        /// input: the opening banners are over.
        /// </summary>
        public static void RunToFight(string map = null)
        {
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Loading", 900));
            Assert.True(Engine.RunUntil(() => (map == null || Application.loadedLevelName == map)
                && GameContainer.Instance != null && GameContainer.Instance.isFightBeginOver, 1500));
        }
    }
}
