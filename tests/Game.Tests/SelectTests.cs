using System.Collections.Generic;
using System.Linq;
using Xunit;
using UnityEngine;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    /// <summary>
    /// Fighter select, arcade and story from the main menu: both sides pick with the
    /// keyboard as their pads would, maps are picked or drawn, and the map scene is asked for with the
    /// fighters, mode and player kinds set.
    /// </summary>
    public class SelectTests
    {
        /// <summary>
        /// Runs frames until the select/story view has asked for the map scene through Loading.
        /// </summary>
        private static void RunToLoading()
        {
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Loading", 600));
        }

        private static List<int> Sorted(IEnumerable<int> values)
        {
            List<int> list = new List<int>(values);
            list.Sort();
            return list;
        }

        [Fact]
        public void LocalVersusBothPickThenMapLoadsWithTwoLocalPlayers()
        {
            BWUIVSView view = OpenFromMenu<BWUIVSView>("vsButton", "VS/LocalvsButton");
            Assert.Equal(FightType.LocalVS, ScenesMansger.FightType);
            Assert.Equal(10, view.transform.Find("Left/ARCRoleList/Grid").childCount);
            Assert.Equal(10, view.transform.Find("Right/ARCRoleList/Grid").childCount);

            // Player 1 (WASD, U enters) moves one head right and takes it; player 2 (arrows,
            // keypad 1 enters) takes the last head of the right row, where the cursor starts.
            Press(KeyCode.D);
            Press(KeyCode.U);
            Press(KeyCode.Keypad1);
            string first = view.transform.Find("Left/ARCRoleList/Grid").GetChild(1).GetComponent<UIJoySelect>().info;
            string last = view.transform.Find("Right/ARCRoleList/Grid").GetChild(4).GetComponent<UIJoySelect>().info;
            Assert.Equal(first, PlayerSave.P1Save.name);
            Assert.Equal(last, PlayerSave.P2Save.name);
            Assert.Equal(first.ToUpper(), Text(view, "1P/nameRoot/nameLabel"));
            Assert.Equal("PLAYER1", Text(view, "1P/nameRoot/typeLabel"));
            Assert.Equal("PLAYER2", Text(view, "2P/nameRoot/typeLabel"));
            Assert.Equal(PlayerSave.OldNameToNew(PlayerSave.P2Save.fightType), Text(view, "2P/attackType/attackLabel"));

            // Both confirm; the map list replaces the rosters with the last one to confirm on
            // "random"; player 2 steps left to the fifth map and takes it.
            Press(KeyCode.U);
            Assert.Equal(0, view.transform.Find("MapList/Grid").childCount);
            Press(KeyCode.Keypad1);
            Assert.False(view.transform.Find("Left/ARCRoleList/Grid").gameObject.activeSelf);
            Assert.Equal(12, view.transform.Find("MapList/Grid").childCount);
            Assert.True(view.transform.Find("BackCamera").gameObject.activeSelf);
            Press(KeyCode.LeftArrow);
            Press(KeyCode.Keypad1);
            Assert.True(view.transform.Find("VSPanel").gameObject.activeSelf);
            Assert.Equal("future", ScenesMansger.LoadSceneName);

            RunToLoading();
            Assert.Equal("future", BWUILoadingView.sceneName);
            Assert.Equal(string.Empty, ScenesMansger.LoadSceneName);
            Assert.Equal(FightType.LocalVS, ScenesMansger.FightType);
            Assert.Equal(0, Data.curFightMode.ID);
            Assert.Equal(PlayerType.Local, Data.nativeData[1].PlayerType);
            Assert.Equal(first, Data.nativeData[1].RoleName);
            Assert.Equal(PlayerType.Local, Data.nativeData[2].PlayerType);
            Assert.Equal(last, Data.nativeData[2].RoleName);
            Assert.Equal("PLAYER2", Data.nativeData[2].PlayerName);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void RandomButtonPicksASavedFighterAndRandomMapAKnownScene()
        {
            BWUIVSView view = OpenFromMenu<BWUIVSView>("vsButton", "VS/LocalvsButton");
            GameObject random = view.transform.Find("queMarkButton").gameObject;

            // A click shows the question-mark model in player 1's place; a double click draws.
            TestGame.Click(random);
            Assert.Equal("wenhao(Clone)", GameObject.Find("1Ppoint").transform.GetChild(0).name);
            random.SendMessage("OnDoubleClick", SendMessageOptions.DontRequireReceiver);
            Assert.Contains(PlayerSave.P1Save.name, PlayerSave.AllFileSaved.Keys);
            Assert.Equal("PLAYER1", Text(view, "1P/nameRoot/typeLabel"));
            // Player 2 walks onto the button with the pad.
            PlayerSave.steamcontrl[1].setTarget(random.GetComponent<UIJoySelect>());
            Press(KeyCode.Keypad1);
            Assert.Contains(PlayerSave.P2Save.name, PlayerSave.AllFileSaved.Keys);
            Assert.Equal("PLAYER2", Text(view, "2P/nameRoot/typeLabel"));

            view.transform.Find("1P/attackType").gameObject.SendMessage("OnDoubleClick", SendMessageOptions.DontRequireReceiver);
            PlayerSave.steamcontrl[1].setTarget(view.transform.Find("2P/attackType").GetComponent<UIJoySelect>());
            Press(KeyCode.Keypad1);
            Press(KeyCode.Keypad1);
            RunToLoading();
            List<string> scenes = new List<string>();
            foreach (MapInfo map in Data.MapData.Values)
            {
                scenes.Add(map.SceneID);
            }
            Assert.Contains(BWUILoadingView.sceneName, scenes);
            Assert.Equal(PlayerSave.P2Save.name, Data.nativeData[2].RoleName);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void MapsWaitForBothSidesAndEscapeUnlocksASideAlsoOnASecondVisit()
        {
            BWUIVSView view = OpenFromMenu<BWUIVSView>("vsButton", "VS/LocalvsButton");
            Press(KeyCode.U);
            Press(KeyCode.U);
            string chosen = PlayerSave.P1Save.name;

            // Player 1 backs out (I) and moves on: the cursor previews again and only a new
            // confirm locks the side.
            Press(KeyCode.I);
            Press(KeyCode.Keypad1);
            Press(KeyCode.Keypad1);
            Assert.Equal(0, view.transform.Find("MapList/Grid").childCount);
            Assert.True(view.transform.Find("Left/ARCRoleList/Grid").gameObject.activeSelf);
            PlayerSave.steamcontrl[0].setTarget(view.transform.Find("Left/ARCRoleList/Grid").GetChild(2).GetComponent<UIJoySelect>());
            Assert.NotEqual(chosen, PlayerSave.P1Save.name);
            Press(KeyCode.U);
            Press(KeyCode.U);
            Assert.Equal(12, view.transform.Find("MapList/Grid").childCount);

            // Back leaves for the menu and takes the previews away.
            TestGame.Click(view, "Container/BackButton");
            Assert.IsType<BWUIMain>(Views.NowShowView);
            Assert.False(view.gameObject.activeSelf);
            Engine.Step();
            Assert.Equal(0, GameObject.Find("1Ppoint").transform.childCount);
            Assert.Equal(0, GameObject.Find("2Ppoint").transform.childCount);

            // A second visit: player 1 takes a head, backs out (I) to the new roster and moves on.
            TestGame.Click(Views.NowShowView, "Down/vsButton");
            TestGame.Click(Views.NowShowView, "Down/VS/LocalvsButton");
            Press(KeyCode.U);
            Press(KeyCode.I);
            Press(KeyCode.D);
            Assert.Equal(view.transform.Find("Left/ARCRoleList/Grid").GetChild(1).GetComponent<UIJoySelect>().info, PlayerSave.P1Save.name);

            // Backing out on the roster goes to the back button, which leaves for the menu.
            Press(KeyCode.I);
            Press(KeyCode.U);
            Assert.IsType<BWUIMain>(Views.NowShowView);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ArcadeShufflesAndSavesTheStagesThenFacesTheStageFighter()
        {
            BWUIArcade view = OpenFromMenu<BWUIArcade>("ArcButton", "Hard/H3Button");
            Assert.Equal(3, PlayerSave.loadInt("ArcadeDifficult"));
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, Sorted(ScenesMansger.ArcMaps.GetRange(0, 9)));
            Assert.Equal(10, ScenesMansger.ArcMaps[9]);
            Assert.Equal(string.Join(",", ScenesMansger.ArcMaps) + ",", PlayerSave.loadSetting("ArcadeMaps"));
            Assert.Equal(0, PlayerSave.loadInt("ArcadeStage", -1));

            // Player 1 alone picks; the right side is the CPU of the first stage's map.
            Press(KeyCode.U);
            Press(KeyCode.U);
            MapInfo stage = Data.MapData[ScenesMansger.ArcMaps[0]];
            Assert.True(Engine.RunUntil(() => Text(view, "2P/nameRoot/typeLabel") == "CPU", 200));
            Assert.Equal(stage.CsID, PlayerSave.P2Save.name);
            RunToLoading();
            Assert.Equal(stage.SceneID, BWUILoadingView.sceneName);
            Assert.Equal(FightType.ArcadeFight, ScenesMansger.FightType);
            Assert.Equal(AIType.FightAI, AIManager.AiType);
            Assert.Equal(0, Data.curFightMode.ID);
            Assert.Equal(PlayerType.Local, Data.nativeData[1].PlayerType);
            Assert.Equal(PlayerType.AI, Data.nativeData[2].PlayerType);
            Assert.Equal(stage.CsID, Data.nativeData[2].RoleName);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ArcadeResumesTheSavedOrderAndReshufflesAfterTheLastStage()
        {
            // Stage 3 of a saved order: the resume box restores order, stage and difficulty.
            ResumeArcade(ArcadeSaved(3).Append(("ArcadeDifficult", 4)).ToArray());
            Assert.IsType<BWUIArcade>(Views.NowShowView);
            Assert.Equal(4, PlayerSave.difficult);
            Assert.Equal(ArcadeOrder, ScenesMansger.ArcMaps);
            Press(KeyCode.U);
            Press(KeyCode.U);
            RunToLoading();
            Assert.Equal(Data.MapData[6].SceneID, BWUILoadingView.sceneName);
            Assert.Equal(Data.MapData[6].CsID, Data.nativeData[2].RoleName);

            // Every stage played: a new order is drawn and play starts again at its first stage.
            ResumeArcade(ArcadeSaved(10));
            Press(KeyCode.U);
            Press(KeyCode.U);
            RunToLoading();
            Assert.Equal(10, ScenesMansger.ArcMaps.Count);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, Sorted(ScenesMansger.ArcMaps));
            Assert.Equal(0, ScenesMansger.ArcCheckpointID);
            Assert.Equal(0, PlayerSave.loadInt("ArcadeStage", -1));
            Assert.Equal(string.Join(",", ScenesMansger.ArcMaps) + ",", PlayerSave.loadSetting("ArcadeMaps"));
            Assert.Equal(Data.MapData[ScenesMansger.ArcMaps[0]].SceneID, BWUILoadingView.sceneName);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void StoryDialogueLeadsToTheStageFight()
        {
            BWUIStory story = OpenFromMenu<BWUIStory>("storyButton", "Hard/H2Button");
            Assert.Equal(2, PlayerSave.loadInt("StoryDifficult"));
            // Chart 101: the scene alone, then on by itself to 102, where Yulia speaks and the
            // player must press Next.
            Assert.Equal("chart101", Text(story, "RivalInfo/chartContent"));
            Assert.Equal(string.Empty, Text(story, "RivalInfo/rivalname"));
            Assert.True(Engine.RunUntil(() => story.transform.Find("NextButton").gameObject.activeSelf, 400));
            Assert.Equal("chart102", Text(story, "RivalInfo/chartContent"));
            Assert.Equal("Yulia", Text(story, "RivalInfo/rivalname"));
            Engine.Run(120);
            Assert.Equal("chart102", Text(story, "RivalInfo/chartContent"));

            TestGame.Click(story, "NextButton");
            Assert.Equal("chart103", Text(story, "RivalInfo/chartContent"));
            Assert.Equal("Claudia", Text(story, "RivalInfo/rivalname"));
            Assert.False(story.transform.Find("NextButton").gameObject.activeSelf);
            // The last line before the fight: the stage's victory condition and the start button.
            Assert.True(Engine.RunUntil(() => story.transform.Find("StartButton").gameObject.activeSelf, 200));
            Assert.True(story.transform.Find("RivalInfo/tips").gameObject.activeSelf);
            Assert.Equal("FMtitle1", Text(story, "RivalInfo/tips/tipstitle"));

            TestGame.Click(story, "StartButton");
            RunToLoading();
            Assert.Equal("future", BWUILoadingView.sceneName);
            Assert.Equal(FightType.HeroStory, ScenesMansger.FightType);
            Assert.Equal(1, Data.curFightMode.ID);
            Assert.Equal(AIType.FightAI, AIManager.AiType);
            Assert.Equal(PlayerType.Local, Data.nativeData[1].PlayerType);
            Assert.Equal("Yulia", Data.nativeData[1].RoleName);
            Assert.Equal(PlayerType.AI, Data.nativeData[2].PlayerType);
            Assert.Equal("Claudia", Data.nativeData[2].RoleName);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void StoryEpilogueClearsTheStoryAndOpensTheClub()
        {
            BWUIMain menu = StartToMenu(("StoryStage", "11"), ("StoryDifficult", "3"));
            TestGame.Click(menu, "Down/storyButton");
            ChooseYes();
            BWUIStory story = Assert.IsType<BWUIStory>(Views.NowShowView);
            Assert.Equal(3, PlayerSave.difficult);
            Assert.Equal("chart1201", Text(story, "RivalInfo/chartContent"));

            Assert.True(Engine.RunUntil(() => story.transform.Find("StoryEndPanel").gameObject.activeSelf, 900));
            Assert.Equal("chart1202", Text(story, "RivalInfo/chartContent"));
            Assert.Equal(0, PlayerSave.loadInt("StoryStage", -1));
            Assert.Equal(1, PlayerSave.loadInt("ShowClub"));
            Assert.Equal(1, PlayerSave.loadInt("ClearRoleYulia"));
            Assert.Equal("Yulia", PlayerSave.loadSetting("DefaultDancer"));
            Engine.Run(3);
            Assert.True(GameOverTests.Achieved("StoryCleared"));

            // The end panel's button goes to the club.
            TestGame.Click(story, "StoryEndPanel/BackButton");
            Assert.Equal("DanceStage", BWUILoadingView.sceneName);
            Assert.Equal(FightType.DanceMachine, ScenesMansger.FightType);
            Assert.Empty(Engine.Errors);
        }
    }
}
