/*
 * These xUnit facts drive the game's Main scene through TestGame helpers: they click UI paths by
 * name and check the shared view stack (Views), the BWUI frame, the saved player values and the
 * engine's error log. Steam stats, PlayerSave, Views and ScenesMansger are global and shared
 * between tests. For that reason each test starts from a TestGame start call rather than relying
 * on state left by another test.
 */
using Steamworks;
using Xunit;
using UnityEngine;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    /// <summary>
    /// Scene "Main": the BWUI frame, the main menu, the view stack, the tutorial choice on a first
    /// run, the LoadingOrError boxes and Exit.
    /// </summary>
    public class MainMenuTests
    {
        [Fact]
        public void MenuShowsGoldAndOpensViewsAsAStack()
        {
            // Gold and tickets are the ones Steam keeps for the player.
            TestGame.Fresh();
            // The saves are cleared so that the only saved value is the isFirst = 1 given to
            // Login, which keeps the first-run tutorial prompt hidden.
            TestGame.ClearSaves();
            // These Steam stats are what the gold and ticket labels must show as text: "1200" and
            // "7".
            SteamUserStats.SetStat("playGold", 1200);
            SteamUserStats.SetStat("playTicket", 7);
            TestGame.Login(("isFirst", 1));
            BWUIMain menu = Assert.IsType<BWUIMain>(Views.NowShowView);
            Assert.Equal("1200", Text(BWUI.Instance.transform, "Container/Gold/Label"));
            Assert.Equal("7", Text(BWUI.Instance.transform, "Container/Ticket/Label"));
            Assert.False(Shown(BWUI.Instance, "helpRoot"));

            TestGame.Click(BWUI.Instance, "Container/Email");
            BWUIEmailView mail = Assert.IsType<BWUIEmailView>(Views.NowShowView);
            // The open-view list runs from oldest to newest, so the main menu sits under the email
            // view.
            Assert.Equal(new[] { BWViewType.BWUIMain, BWViewType.BWUIEmailView }, Views.GetOpenViewList());
            // Opening a view deactivates the one below it rather than destroying it, so the back
            // button can bring the same instance back.
            Assert.False(menu.gameObject.activeSelf);

            TestGame.Click(mail, "Container/BackButton");
            Assert.Same(menu, Views.NowShowView);
            Assert.Equal(new[] { BWViewType.BWUIMain }, Views.GetOpenViewList());
            Assert.True(menu.gameObject.activeSelf);
            Assert.False(mail.gameObject.activeSelf);

            // Opened again, the same view comes back on top.
            TestGame.Click(BWUI.Instance, "Container/Email");
            // Assert.Same checks that reopening reuses the existing email view instance instead of
            // building a new one.
            Assert.Same(mail, Views.NowShowView);
            // Each test here ends by checking that the engine logged no errors along the way.
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void FirstRunOffersTheTutorialAndAnOldHandGoesToTheMenu()
        {
            // No saved values are given, so this is a first run: the tutorial choice shows and no
            // view is open yet.
            TestGame.StartToMain();
            Assert.True(Shown(BWUI.Instance, "helpRoot"));
            Assert.True(Views.NowShowView == null);

            TestGame.Click(BWUI.Instance, "helpRoot/Spriteback");
            Assert.False(Shown(BWUI.Instance, "helpRoot"));
            Assert.True(Shown(BWUI.Instance, "NewGuide"));

            TestGame.Click(BWUI.Instance, "NewGuide/OldPlayer/OldGuideButton");
            Assert.IsType<BWUIMain>(Views.NowShowView);
            Assert.False(Shown(BWUI.Instance, "NewGuide"));
            // Choosing the old-player path stores isFirst = 1, which is what stops the offer on a
            // later visit.
            Assert.Equal(1, PlayerSave.loadInt("isFirst"));

            // Back in Main later, the choice is not offered again.
            BWUILoadingView.LoadingLevel("Main");
            // This waits, within a bound of 60, until Main is the loaded level and its BWUI frame
            // exists again.
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main" && BWUI.Instance != null, 60));
            Assert.False(Shown(BWUI.Instance, "helpRoot"));
            Assert.IsType<BWUIMain>(Views.NowShowView);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void FirstRunNewPlayerStartsTheTutorialFight()
        {
            TestGame.StartToMain();
            TestGame.Click(BWUI.Instance, "helpRoot/Spriteback");
            TestGame.Click(BWUI.Instance, "NewGuide/NewPlayer/NewGuideButton");

            // The new-player choice sets up a Guide fight: slot 1 is the local player and slot 2
            // an AI Claudia.
            Assert.Equal(FightType.Guide, ScenesMansger.FightType);
            Assert.Equal(12, ScenesMansger.FightModeID);
            Assert.Equal(PlayerType.Local, Singleton<ServerData>.Instance.nativeData[1].PlayerType);
            Assert.Equal(PlayerNameType.Claudia, Singleton<ServerData>.Instance.nativeData[2].PlayerRoleName);
            Assert.Equal(PlayerType.AI, Singleton<ServerData>.Instance.nativeData[2].PlayerType);
            // While the Loading level is current, the loading view holds "train" as the scene to
            // go to next.
            Assert.Equal("train", BWUILoadingView.sceneName);
            Assert.Equal("Loading", Application.loadedLevelName);
            Assert.Equal(1, PlayerSave.loadInt("isFirst"));
            // Leaving for the fight empties the view stack.
            Assert.Empty(Views.GetOpenViewList());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SubMenusShowOneAtATimeAndCloseWhenTheMenuReturns()
        {
            // StoryStage 3 gives saved story progress, and that progress is what makes the story
            // button ask about resuming.
            TestGame.StartToMain(("isFirst", 1), ("StoryStage", 3));
            BWUIMain menu = Assert.IsType<BWUIMain>(Views.NowShowView);

            TestGame.Click(menu, "Down/vsButton");
            Assert.True(Shown(menu, "Down/VS"));
            TestGame.Click(menu, "Down/trainingButton");
            Assert.True(Shown(menu, "Down/Train"));
            // Opening the training sub-menu hides VS, so only one sub-menu under Down is shown at
            // a time.
            Assert.False(Shown(menu, "Down/VS"));

            // Saved story progress: the resume box asks first; declining keeps a new run from
            // checkpoint 0 with the difficulty menu shown.
            TestGame.Click(menu, "Down/storyButton");
            Assert.True(Shown(menu, "Down/Hard"));
            Assert.False(Shown(menu, "Down/Train"));
            Transform box = GameObject.Find("TipsContainer/ChoiceBox").transform;
            Assert.Equal("msg504", Text(box, "ContentLabel"));
            Assert.Equal("msg505", Text(box, "OKButton/Label"));
            TestGame.Click(box, "CancelButton");
            Assert.Null(GameObject.Find("TipsContainer/ChoiceBox"));
            // Cancel keeps a new story run: checkpoint 0 with the HeroStory fight type.
            Assert.Equal(0, ScenesMansger.CheckpointID);
            Assert.Equal(FightType.HeroStory, ScenesMansger.FightType);

            // A hover on the exit button sets the menu's info line.
            menu.gameObject.transform.Find("Down/ExitButton").gameObject.SendMessage("OnHover", true);
            Assert.Equal("msg490", Text(menu.transform, "Info/cmdInfo"));

            // Back from another view, the sub-menus are closed and the mode is forgotten.
            TestGame.Click(BWUI.Instance, "Container/Email");
            TestGame.Click(Views.NowShowView, "Container/BackButton");
            Assert.False(Shown(menu, "Down/Hard"));
            // Coming back to the menu also resets the chosen fight type to None.
            Assert.Equal(FightType.None, ScenesMansger.FightType);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ExitAsksFirstAndQuitsOnlyOnYes()
        {
            TestGame.StartToMain(("isFirst", 1));
            BWUIMain menu = Assert.IsType<BWUIMain>(Views.NowShowView);

            TestGame.Click(menu, "Down/ExitButton");
            Transform box = GameObject.Find("TipsContainer/ChoiceBox").transform;
            Assert.Equal("msg480", Text(box, "ContentLabel"));
            TestGame.Click(box, "CancelButton");
            Assert.Null(GameObject.Find("TipsContainer/ChoiceBox"));
            // Cancel only closes the box, and no quit is requested.
            Assert.False(Engine.QuitRequested);

            TestGame.Click(menu, "Down/ExitButton");
            // ChooseYes answers the open choice box with yes.
            ChooseYes();
            Assert.True(Engine.QuitRequested);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void NoticesFillTwoSlotsAndFadeAway()
        {
            TestGame.StartToMain(("isFirst", 1));
            BWUIMain menu = Assert.IsType<BWUIMain>(Views.NowShowView);
            // Notices go into two slots, Transform1 and Transform2, each holding at most one.
            Transform slots = GameObject.Find("TipsContainer/DynamicTopTip").transform;

            // The club is locked until a cleared story or arcade opens it: a notice says so.
            TestGame.Click(menu, "Down/DanceButton");
            // The first notice lands in Transform2 and the next in Transform1.
            Assert.Equal("msg503", Text(slots, "Transform2/dynamicTopTip1/ContentLabel"));
            TestGame.Click(menu, "Down/vsButton");
            TestGame.Click(menu, "Down/VS/FightClubButton");
            Assert.Equal("msg219", Text(slots, "Transform1/dynamicTopTip2/ContentLabel"));
            // Both slots taken: a third notice is dropped.
            TestGame.Click(menu, "Down/VS/FightClubButton");
            // With both slots full, the third notice adds no child to either slot.
            Assert.Equal(1, slots.Find("Transform1").childCount);
            Assert.Equal(1, slots.Find("Transform2").childCount);

            // After 200 runs of the engine both notices are gone, and the game has not left Main.
            Engine.Run(200);
            Assert.Equal(0, slots.Find("Transform1").childCount);
            Assert.Equal(0, slots.Find("Transform2").childCount);
            Assert.Equal("Main", Application.loadedLevelName);
            Assert.Empty(Engine.Errors);
        }
    }
}
