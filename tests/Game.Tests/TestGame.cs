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
        /// The player's cursor walks the roster by keys (player 1 D, player 2 the left arrow) to the
        /// named fighter, who is taken and confirmed (U, or player 2's keypad 1, twice).
        /// </summary>
        public static void Pick(int player, string name)
        {
            KeyCode step = player == 1 ? KeyCode.D : KeyCode.LeftArrow;
            KeyCode enter = player == 1 ? KeyCode.U : KeyCode.Keypad1;
            for (int i = 0; i < 12 && (player == 1 ? PlayerSave.P1Save : PlayerSave.P2Save)?.name != name; i++)
            {
                Press(step);
            }
            Assert.Equal(name, (player == 1 ? PlayerSave.P1Save : PlayerSave.P2Save).name);
            Press(enter);
            Press(enter);
        }

        /// <summary>
        /// In the open versus view Yukina (player 1) and Claudia (player 2) are picked by keys, then
        /// player 2 steps from "random" to the fifth map, future, and takes it.
        /// </summary>
        public static void VersusFight()
        {
            Pick(1, "Yukina");
            Pick(2, "Claudia");
            Press(KeyCode.LeftArrow);
            Press(KeyCode.Keypad1);
            RunToFight("future");
        }

        /// <summary>
        /// The main menu's local versus buttons, then VersusFight and the frame after the fight
        /// opens.
        /// </summary>
        public static void VersusFrom(BWUIMain menu)
        {
            Click(menu, "Down/vsButton");
            Click(menu, "Down/VS/LocalvsButton");
            VersusFight();
            Engine.Step();
        }

        /// <summary>
        /// A new start's local versus fight: VersusFrom the main menu.
        /// </summary>
        public static void StartVersus()
        {
            VersusFrom(StartToMenu());
        }

        /// <summary>
        /// A start on the story stage an earlier run saved (and the other settings given): the story
        /// button and yes to resume.
        /// </summary>
        public static void StartStory(int stage, params (string key, object value)[] saved)
        {
            Click(StartToMenu(saved.Prepend(("StoryStage", stage)).ToArray()), "Down/storyButton");
            ChooseYes();
        }

        /// <summary>
        /// The story view's dialogue, Next pressed whenever it shows, up to Start, which opens the
        /// stage's fight on its map.
        /// </summary>
        public static void PlayStory(string map)
        {
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main" && Views != null && Views.NowShowView is BWUIStory, 300));
            BWUIStory story = (BWUIStory)Views.NowShowView;
            while (!Shown(story, "StartButton"))
            {
                Assert.True(Engine.RunUntil(() => Shown(story, "NextButton") || Shown(story, "StartButton"), 600));
                if (Shown(story, "NextButton"))
                {
                    Click(story, "NextButton");
                }
            }
            Click(story, "StartButton");
            RunToFight(map);
        }

        /// <summary>
        /// A saved arcade stage order (map ids).
        /// </summary>
        public static readonly int[] ArcadeOrder = { 9, 8, 7, 6, 5, 4, 3, 2, 1, 10 };

        /// <summary>
        /// The settings an earlier run left at the given stage of ArcadeOrder.
        /// </summary>
        public static (string key, object value)[] ArcadeSaved(int stage)
        {
            return new (string key, object value)[] { ("ArcadeStage", stage), ("ArcadeMaps", string.Join(",", ArcadeOrder) + ",") };
        }

        /// <summary>
        /// In the arcade view resumed at the given stage player 1 picks by keys and faces the stage's
        /// fighter on its map.
        /// </summary>
        public static void ArcadeFight(int stage, string p1)
        {
            Pick(1, p1);
            RunToFight(Data.MapData[ArcadeOrder[stage]].SceneID);
        }

        /// <summary>
        /// An arcade fight at the given stage of ArcadeOrder an earlier run saved: ResumeArcade, then
        /// ArcadeFight.
        /// </summary>
        public static void StartArcade(int stage, string p1)
        {
            ResumeArcade(ArcadeSaved(stage));
            ArcadeFight(stage, p1);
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
