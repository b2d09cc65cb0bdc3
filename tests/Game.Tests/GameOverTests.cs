using System.Linq;
using Xunit;
using UnityEngine;
using static Game.Tests.TestFight;

namespace Game.Tests
{
    /// <summary>
    /// Match end and rewards (and the story stage after a won fight): the winner's big win pose
    /// raises the result screen, which shows the winner, gives and saves gold, experience, tickets,
    /// level and stars, advances the story or arcade stage and unlocks achievements.
    /// </summary>
    public class GameOverTests
    {
        internal static GameObject Result(string path)
        {
            return GameObject.Find("FightGlobal/FightUI/Panel/GameOverContainer").transform.Find(path).gameObject;
        }

        private static string Text(string path)
        {
            return Result(path).GetComponent<UILabel>().text;
        }

        /// <summary>
        /// The winner beats the loser by its keys until the loser is knocked out: it walks up
        /// (player 1 D, player 2 its left arrow) and throws (J, or player 2's keypad 3) whenever it
        /// stands, the loser down or not.
        /// </summary>
        internal static void KnockOut(int loser)
        {
            KnockOut(loser, loser == 1 ? KeyCode.LeftArrow : KeyCode.D, loser == 1 ? KeyCode.Keypad3 : KeyCode.J);
        }

        /// <summary>
        /// KnockOut by the given keys (walking forward, the throw).
        /// </summary>
        internal static void KnockOut(int loser, KeyCode forward, KeyCode thrown)
        {
            PlayerEntity target = loser == 1 ? P1 : P2;
            PlayerEntity winner = loser == 1 ? P2 : P1;
            for (int i = 0; i < 150 && target.hp > 0; i++)
            {
                Input.SetKey(forward, true);
                Engine.RunUntil(() => P2.transform.position.x - P1.transform.position.x < 1.5f, 120);
                Input.SetKey(forward, false);
                TestGame.Press(thrown);
                Engine.RunUntil(() => State(winner) == StateType.Idle, 200);
            }
            Assert.Equal(0, target.hp);
        }

        /// <summary>
        /// Runs until the result screen has come up (the winner's role manifesto shows).
        /// </summary>
        private static void RunToResult()
        {
            Assert.True(Engine.RunUntil(() => ScenesMansger.IsGameOver, 900));
            Assert.True(Engine.RunUntil(() => Result("RoleManifestoLabel").activeSelf, 600));
            Engine.Step();
        }

        [Fact]
        public void LocalVersusWinnerIsShownAndRewardsAreSaved()
        {
            TestGame.StartVersus();
            ServerData data = Singleton<ServerData>.Instance;
            PlayerRole role = data.playerData.PlayerRoles.GetNowRole();
            int gold = data.playerData.PlayerGold;
            int exp = role.Exp;
            KnockOut(2);
            TestGame.RunToFight();
            KnockOut(2);
            RunToResult();

            // Player 1's fighter (Yukina: character 6) won: her manifesto, both sides' names.
            Assert.Equal("CinfoManif6", Text("RoleManifestoLabel"));
            Assert.Equal("win", Result("backSprite/WinnerSprite").GetComponent<UISprite>().spriteName);
            Assert.Equal("lose", Result("backSprite2/WinnerSprite").GetComponent<UISprite>().spriteName);
            Assert.Equal("YUKINA", Text("backSprite/WinRoleName"));
            Assert.Equal("CLAUDIA", Text("backSprite2/WinRoleName"));
            Assert.Equal("PLAYER2", Text("backSprite2/Player2"));
            Assert.False(GameContainer.Instance.backgroundContainer.activeSelf);
            Assert.True(Result("PVPFightButtonPanel").activeSelf);
            // Versus rewards (gold 5 and the 5 stars of a one-sided match, 5 role experience) are
            // saved, though versus hides the progress labels.
            Assert.Equal(gold + 10, data.playerData.PlayerGold);
            Assert.Equal(gold + 10, PlayerSave.loadInt("PlayerGold"));
            Assert.Equal(exp + 5, PlayerSave.loadInt("role" + role.Roleid + "Exp"));
            Assert.False(Result("backSprite/GlodLabel").activeSelf);
            Assert.Equal("Claudia@", ScenesMansger.Defeats[ScenesMansger.Defeats.Count - 1]);
            Assert.True(Achieved("RealVersus"));

            // Back returns to the versus view of the main menu.
            TestGame.Click(Result("PVPFightButtonPanel/BackButton"));
            Assert.Equal("Main", BWUILoadingView.sceneName);
            Assert.Equal(NowInterface.LocalVS, ScenesMansger.NowInterface);
            Assert.False(ScenesMansger.IsGameOver);

            // A rematch that player 2 wins by KO: the knockout, not the tag the first match left
            // (player 2 lost), decides the loser shown.
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main" && TestGame.Views != null && TestGame.Views.NowShowView is BWUIVSView, 300));
            TestGame.VersusFight();
            gold = data.playerData.PlayerGold;
            KnockOut(1);
            TestGame.RunToFight();
            KnockOut(1);
            RunToResult();
            Assert.Equal("Player1", ScenesMansger.DeadPlayerTag);
            Assert.Equal("lose", Result("backSprite/WinnerSprite").GetComponent<UISprite>().spriteName);
            Assert.Equal("win", Result("backSprite2/WinnerSprite").GetComponent<UISprite>().spriteName);
            Assert.Equal(gold + 1, PlayerSave.loadInt("PlayerGold"));
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        internal static bool Achieved(string name)
        {
            bool achieved;
            Assert.True(Steamworks.SteamUserStats.GetAchievement(name, out achieved));
            return achieved;
        }

        [Fact]
        public void AWonStoryFightGivesTheStageAwardsAndSavesTheNextStage()
        {
            // An earlier run saved story stage 8 (index 7) and left Yulia (role 10) 34 experience
            // short of level 2. Stage 8 (24 experience) won, Next goes back to the story view, which
            // plays stage 9 (index 8): street, one KO to win.
            TestGame.StartStory(7, ("role10Exp", 66));
            TestGame.PlayStory("Janpan");
            KnockOut(2);
            TestGame.RunToFight();
            KnockOut(2);
            RunToResult();
            TestGame.Click(Result("StoryButtonPanel/NextFightButton"));
            TestGame.PlayStory("street");

            // The role is 10 short of a level.
            ServerData data = Singleton<ServerData>.Instance;
            PlayerRole role = data.playerData.PlayerRoles.GetNowRole();
            int level = role.Level;
            Assert.Equal(data.roleAttrBasicData[level].roleLevelUpExp - 10, role.Exp);
            int gold = data.playerData.PlayerGold;
            int games = role.gameNum;
            KnockOut(2);
            RunToResult();

            Assert.Equal(9, ScenesMansger.CheckpointID);
            Assert.Equal(9, PlayerSave.loadInt("StoryStage"));
            Assert.Equal(gold + 60, PlayerSave.loadInt("PlayerGold"));
            Assert.Equal(level + 1, PlayerSave.loadInt("role" + role.Roleid + "Level"));
            Assert.Equal(16, PlayerSave.loadInt("role" + role.Roleid + "Exp"));
            Assert.Equal(games + 1, PlayerSave.loadInt("role" + role.Roleid + "gameNum"));
            Assert.True(Result("StoryButtonPanel/NextFightButton").activeSelf);
            Assert.False(Result("StoryButtonPanel/AgainFightButton").activeSelf);
            // Stages 0-8 cleared, 9 next (the list is kept though the story hides it).
            Assert.Equal(10, ScenesMansger.Defeats.Count);
            Assert.Equal("Una#", ScenesMansger.Defeats[9]);
            Assert.True(Achieved("FightingEntertainment"));
            Assert.True(Achieved("APerfectFighting"));

            // Next goes back to the story view of the main menu.
            TestGame.Click(Result("StoryButtonPanel/NextFightButton"));
            Assert.Equal("Main", BWUILoadingView.sceneName);
            Assert.Equal(NowInterface.Story, ScenesMansger.NowInterface);
            Assert.Equal(FightType.None, ScenesMansger.FightType);
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        [Fact]
        public void ALostStoryFightOffersAgainAndKeepsTheStage()
        {
            // The CPU, acting as in the story, beats player 1, who stands idle: by KO, or on life
            // when the time attack's clock runs out first.
            TestGame.StartStory(8);
            TestGame.PlayStory("street");
            int gold = Singleton<ServerData>.Instance.playerData.PlayerGold;
            Assert.True(Engine.RunUntil(() => ScenesMansger.IsGameOver, 3600));
            RunToResult();
            Assert.Equal("Player1", ScenesMansger.DeadPlayerTag);
            Assert.Equal(8, ScenesMansger.CheckpointID);
            Assert.Equal(8, PlayerSave.loadInt("StoryStage"));
            Assert.Equal(gold + 1, PlayerSave.loadInt("PlayerGold"));
            Assert.Equal("lose", Result("backSprite/WinnerSprite").GetComponent<UISprite>().spriteName);
            Assert.False(Result("StoryButtonPanel/NextFightButton").activeSelf);
            Assert.True(Result("StoryButtonPanel/AgainFightButton").activeSelf);

            // Again replays the stage's map.
            TestGame.Click(Result("StoryButtonPanel/AgainFightButton"));
            Assert.Equal("street", BWUILoadingView.sceneName);
            Assert.True(ScenesMansger.IsAgainFight);
            Assert.False(ScenesMansger.IsGameOver);
            TestGame.RunToFight("street");
            Assert.Equal(0, Singleton<RoundData>.Instance.p2WinCount);
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        [Fact]
        public void AWonArcadeFightAdvancesTheStageAndNextFacesTheNextStagesFighter()
        {
            TestGame.StartArcade(3, "Una");
            ServerData data = Singleton<ServerData>.Instance;
            PlayerRole role = data.playerData.PlayerRoles.GetNowRole();
            int gold = data.playerData.PlayerGold;
            int stars = role.starNum;
            // Won by KO, player 2's stun bar running out under the throws five times more than
            // player 1's: five stars, and gold 5 plus the stars.
            KnockOut(2);
            Assert.True(Singleton<RoundData>.Instance.p2point > Singleton<RoundData>.Instance.p1point + 4);
            TestGame.RunToFight();
            KnockOut(2);
            RunToResult();
            Assert.Equal(gold + 10, PlayerSave.loadInt("PlayerGold"));
            Transform grading = Result("backSprite/Grading").transform;
            Assert.True(grading.gameObject.activeSelf);
            for (int i = 0; i < grading.childCount; i++)
            {
                Assert.True(grading.GetChild(i).GetChild(0).gameObject.activeSelf);
            }
            Assert.True(PlayerSave.loadInt("role" + role.Roleid + "starNum") > stars);
            // The next match starts from no points.
            Assert.Equal(0, Singleton<RoundData>.Instance.p2point);
            Assert.Equal(0, Singleton<RoundData>.Instance.p1WinCount);
            Assert.Equal(4, ScenesMansger.ArcCheckpointID);
            Assert.Equal(4, PlayerSave.loadInt("ArcadeStage"));
            // The four stages won and the next one are listed.
            Transform grid = Result("StoryButtonPanel/Defeat/ARCRoleList/Grid").transform;
            Assert.Equal(5, grid.childCount);
            Assert.True(grid.GetChild(3).Find("clearSprite").GetComponent<UISprite>().enabled);
            Assert.False(grid.GetChild(4).Find("clearSprite").GetComponent<UISprite>().enabled);
            Assert.True(Result("StoryButtonPanel/NextFightButton").activeSelf);
            Assert.False(Result("StoryEndPanel").activeSelf);

            // The next stage's fighter is the player's own: she comes in her second outfit.
            TestGame.Click(Result("StoryButtonPanel/NextFightButton"));
            Assert.Equal("gongdian", BWUILoadingView.sceneName);
            Assert.Equal("Una", Singleton<ServerData>.Instance.nativeData[2].RoleName);
            Assert.Equal(3, PlayerSave.P2Save.clothSave[0]["chest"]);
            Assert.Equal(PlayerType.AI, Singleton<ServerData>.Instance.nativeData[2].PlayerType);
            TestGame.RunToFight("gongdian");
            Assert.Equal(1, Singleton<RoundData>.Instance.round);
            Assert.Equal(0, Singleton<RoundData>.Instance.p1WinCount);
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        [Fact]
        public void WinningTheLastArcadeStageClearsTheArcadeAndOpensTheClub()
        {
            TestGame.StartArcade(9, "Claudia");
            KnockOut(2);
            TestGame.RunToFight();
            KnockOut(2);
            RunToResult();
            Assert.Equal(10, PlayerSave.loadInt("ArcadeStage"));
            Assert.True(Result("StoryEndPanel").activeSelf);
            Assert.False(Result("StoryButtonPanel").activeSelf);
            Assert.Equal(1, PlayerSave.loadInt("ShowClub"));
            Assert.Equal("Claudia", PlayerSave.loadSetting("DefaultDancer"));
            Assert.Equal(1, PlayerSave.loadInt("ClearRoleClaudia"));
            Assert.True(Achieved("ArcadeCleared"));
            // A built-in fighter: the achievement for a created one stays locked.
            Assert.False(Achieved("NewContestants"));

            // The end panel goes to the club, where she leads and the one who led takes her place;
            // the arcade starts again from its first stage. The club brings its own music.
            AudioSource music = AudioManager.Instance.GetComponent<AudioSource>();
            TestGame.Click(Result("StoryEndPanel/BackButton"));
            Assert.Equal("DanceStage", BWUILoadingView.sceneName);
            Assert.False(music.isPlaying);
            Assert.Equal(0, PlayerSave.loadInt("ArcadeStage", -1));
            ShowcaseTests.ToStage();
            string[] dancers = ShowcaseTests.Dancers().Cast<PlayerAvatar>().Select(dancer => dancer.name).ToArray();
            Assert.Equal(new[] { "Claudia", "Yulia", "Sugar" }, dancers);

            // The club's end menu shows after the cleared run; replay hides it.
            DanceUI ui = GameObject.Find("DanceUI").GetComponent<DanceUI>();
            Assert.True(TestGame.Shown(ui, "Panel/StoryEndPanel"));
            TestGame.Click(ui, "Panel/StoryEndPanel/AgainButton");
            ShowcaseTests.ToStage();
            ui = GameObject.Find("DanceUI").GetComponent<DanceUI>();
            Assert.False(TestGame.Shown(ui, "Panel/StoryEndPanel"));
            Assert.Equal(3, ShowcaseTests.Dancers().Count);
            Assert.Equal(NowInterface.Main, ScenesMansger.NowInterface);
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }
    }
}
