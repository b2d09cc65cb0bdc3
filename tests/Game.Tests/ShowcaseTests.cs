using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Xunit;
using UnityEngine;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    /// <summary>
    /// The role showcase, the dance club and touch reactions.
    /// </summary>
    public class ShowcaseTests
    {
        // ---- role showcase ----

        /// <summary>
        /// The model on the showcase's stand (the only child besides the two effects).
        /// </summary>
        private static Transform Model()
        {
            Transform stand = GameObject.Find("showRoleTrans").transform;
            List<Transform> models = new List<Transform>();
            foreach (Transform child in stand)
            {
                if (child.name != "mainFX" && child.name != "RoleFX")
                {
                    models.Add(child);
                }
            }
            return Assert.Single(models);
        }

        [Fact]
        public void ShowcaseListsFightersAndShowsTheChosenOnesTabsAndModel()
        {
            BWUIMain menu = StartToMenu(("role3Level", 14), ("role3starNum", 50));
            TestGame.Click(menu, "Down/ChooseButton");
            BWUIShowRoleView view = Assert.IsType<BWUIShowRoleView>(Views.NowShowView);
            Assert.Equal(new[] { BWViewType.BWUIMain, BWViewType.BWUIShowRoleView }, Views.GetOpenViewList());
            GameObject effect = GameObject.Find("showRoleTrans/RoleFX");
            Assert.True(effect.activeSelf);

            // One row per fighter; the first is shown at once, on the stats tab.
            Transform grid = view.transform.Find("Left/Grid");
            Assert.Equal(10, grid.childCount);
            Assert.Equal("CINFONAME1", grid.GetChild(0).Find("RoleNameLabel").GetComponent<UILabel>().text);
            Assert.Equal("CLAUDIA", Text(view, "RoleName"));
            Assert.True(Shown(view, "RoleInfoContainer/RoleInfo"));
            Assert.Equal("50", Text(view, "RoleInfoContainer/RoleInfo/Attack/Label"));
            Assert.Equal("1000", Text(view, "RoleInfoContainer/RoleInfo/Life/Label"));
            Assert.Equal("25%", Text(view, "RoleInfoContainer/RoleInfo/CounterDamage/Label"));
            Assert.Equal("msg178", Text(view, "RoleInfoContainer/RoleInfo/Grading/Label"));
            Transform model = Model();
            Assert.Equal(1, model.GetComponent<Animator>().GetInteger("StandType"));

            // Another fighter: the model is replaced and raised by her height offset; level 14 is
            // grade 2; 50 star points round to 2 stars.
            TestGame.Click(grid.Find("Suger").gameObject);
            Assert.Equal(3, ScenesMansger.ClickRoleID);
            Assert.Equal("SUGAR", Text(view, "RoleName"));
            Assert.True(model == null);
            model = Model();
            Assert.Equal(2, model.GetComponent<Animator>().GetInteger("StandType"));
            Assert.Equal(GameObject.Find("showRoleTrans").transform.position.y + 0.16f, model.position.y, 3);
            Assert.Equal("msg180", Text(view, "RoleInfoContainer/RoleInfo/Grading/Label"));
            Transform stars = view.transform.Find("RoleInfoContainer/RoleInfo/Grading/Grading");
            bool[] full = new bool[stars.childCount];
            for (int i = 0; i < full.Length; i++)
            {
                full[i] = stars.GetChild(i).GetChild(0).gameObject.activeSelf;
            }
            Assert.Equal(new[] { true, true, false, false, false }, full);

            // Story tab: her profile lines; only its panel and highlight are on.
            TestGame.Click(view, "RoleInfoContainer/RoleStoryButton");
            Assert.False(Shown(view, "RoleInfoContainer/RoleInfo"));
            Assert.True(Shown(view, "RoleInfoContainer/RoleStory"));
            Assert.True(Shown(view, "RoleInfoContainer/RoleStoryButton/Sprite"));
            Assert.False(Shown(view, "RoleInfoContainer/RoleInfoButton/Sprite"));
            Assert.Equal("menu162CinfoName3", Text(view, "RoleInfoContainer/RoleStory/StoryView/1/NameLabel"));
            Assert.Equal("menu16319", Text(view, "RoleInfoContainer/RoleStory/StoryView/2/AgeLabel"));
            Assert.Equal("menu16848Kg", Text(view, "RoleInfoContainer/RoleStory/StoryView/4/WeightLabel"));

            // Skills tab: her move list from SkillGesture_3, commands as icons.
            TestGame.Click(view, "RoleInfoContainer/RoleSkillsButton");
            Transform moves = view.transform.Find("RoleInfoContainer/RoleSkill/MoveList/Grid");
            Assert.Equal(7, moves.childCount);
            Transform special = moves.GetChild(3);
            Assert.Equal("Skillname304", special.Find("MoveName").GetComponent<UILabel>().text);
            Assert.Equal("SkillType1", special.Find("MoveType").GetComponent<UILabel>().text);
            Assert.Equal("SkillDes304", special.Find("MoveTip").GetComponent<UILabel>().text);
            List<string> icons = new List<string>();
            foreach (Transform icon in special.Find("SpriteMove"))
            {
                icons.Add(icon.name);
            }
            Assert.Equal(new[] { "arrowD_B", "Arrow-addIcon", "EX-Icon" }, icons);

            // Dragging across the model turns it.
            view.transform.Find("picPlayerDrag").gameObject.SendMessage("OnDrag", new Vector2(30f, 0f));
            Assert.Equal(330f, model.eulerAngles.y, 2);

            // Back: the menu returns and the model is gone.
            TestGame.Click(view, "Container/BackButton");
            Assert.Same(menu, Views.NowShowView);
            Assert.False(view.gameObject.activeSelf);
            Assert.False(effect.activeSelf);
            Assert.True(model == null);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void MoveCommandsTurnIntoIcons()
        {
            TestGame.Fresh();
            SkillGestureData data = new SkillGestureData();
            // A "0" token drops the "+" before every later segment, for this call only.
            Assert.Equal(new[] { "arrowD_F", "Arrow-addIcon", "Arrow-Right", "Punch-Icon", "EX-Icon" }, data.StringToType("D_F;0_P;E"));
            Assert.Equal(new[] { "arrowD_B", "Arrow-addIcon", "Super-Icon" }, data.StringToType("D_B;S"));
        }

        // ---- dance club ----

        internal static IList Dancers()
        {
            Runner runner = GameObject.Find("Runner").GetComponent<Runner>();
            return (IList)typeof(Runner).GetField("players", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(runner);
        }

        internal static void ToStage()
        {
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "DanceStage", 60));
            Engine.Run(3);
        }

        private static int ActiveRig()
        {
            Transform rigs = GameObject.Find("CameraRigs").transform;
            int active = -1;
            for (int i = 0; i < rigs.childCount; i++)
            {
                if (rigs.GetChild(i).gameObject.activeSelf)
                {
                    Assert.Equal(-1, active);
                    active = i;
                }
            }
            return active;
        }

        [Fact]
        public void ClubShowsDancersSwitchesCameraAndPicksTheLeadDancer()
        {
            BWUIMain menu = StartToMenu(("ShowClub", 1), ("ClearRoleClaudia", 1));
            TestGame.Click(menu, "Down/DanceButton");
            Assert.Equal(FightType.DanceMachine, ScenesMansger.FightType);
            ToStage();

            // The dancers stand on their spots and dance to the timeline.
            IList dancers = Dancers();
            Assert.Equal(3, dancers.Count);
            Transform stage = GameObject.Find("Stage").transform;
            for (int i = 0; i < dancers.Count; i++)
            {
                PlayerAvatar dancer = (PlayerAvatar)dancers[i];
                Assert.Equal(Host.ShowcaseScene.Dancers[i], dancer.name);
                Assert.Equal(stage.Find("Spot" + i).position, dancer.target.position);
                Assert.True(dancer.animator.GetCurrentAnimatorStateInfo(0).IsName("Dance"));
            }

            // A key shows the buttons; the camera button stops the automatic cuts and picks a rig.
            DanceUI ui = GameObject.Find("DanceUI").GetComponent<DanceUI>();
            Assert.False(Shown(ui, "Panel/ButtonPanel"));
            Assert.False(Shown(ui, "Panel/StoryEndPanel"));
            Press(KeyCode.Space);
            Assert.True(Shown(ui, "Panel/ButtonPanel"));
            TestGame.Click(ui, "Panel/ButtonPanel/CameraButton");
            int rig = ActiveRig();
            Assert.NotEqual(-1, rig);
            Engine.Run(600);
            Assert.Equal(rig, ActiveRig());
            // Untouched for 5 s, the buttons hide again.
            Assert.False(Shown(ui, "Panel/ButtonPanel"));

            // Picking another dancer saves the choice and restarts the stage with her in the lead.
            ui.transform.Find("Panel/ButtonPanel/SelectButton").GetComponent<UIPopupList>().value = "Claudia";
            Assert.Equal("Claudia", PlayerSave.loadSetting("DefaultDancer"));
            Engine.Step();
            Assert.Equal("Loading", Application.loadedLevelName);
            ToStage();
            Assert.Equal("Claudia", ((PlayerAvatar)Dancers()[0]).name);

            // Back to the menu, which gets its song back (the club brings its own music).
            ui = GameObject.Find("DanceUI").GetComponent<DanceUI>();
            Press(KeyCode.Space);
            TestGame.Click(ui, "Panel/ButtonPanel/BackButton");
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main", 60));
            Assert.Equal(FightType.None, ScenesMansger.FightType);
            Assert.Equal(NowInterface.Main, ScenesMansger.NowInterface);
            AudioSource music = AudioManager.Instance.GetComponent<AudioSource>();
            Assert.Same(AudioManager.Instance.bgMusic[1], music.clip);
            Assert.True(music.isPlaying);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void OrbitCameraTurnsWithTheRightMouseWithinItsLimits()
        {
            BWUIMain menu = StartToMenu(("ShowClub", 1));
            TestGame.Click(menu, "Down/DanceButton");
            ToStage();
            // The director cuts to the orbit rig.
            Transform orbit = GameObject.Find("CameraRigs").transform.Find("Orbit");
            orbit.gameObject.SetActive(true);
            Vector3 center = GameObject.Find("Stage/Center").transform.position;

            // Held right button, mouse moved right: the yaw runs up to its 80 degree limit; the
            // camera settles at its distance of 8 from the centre, raised by the target height.
            Input.SetMouseButton(1, true);
            Input.SetAxis("Mouse X", 1f);
            Engine.Run(180);
            Assert.Equal(80f, orbit.eulerAngles.y, 0);
            Vector3 offset = orbit.position - center;
            Assert.Equal(1f, offset.y, 2);
            Assert.Equal(8f, new Vector3(offset.x, 0f, offset.z).magnitude, 1);

            // Released, it stays; the wheel zooms in no closer than the minimum distance.
            Input.SetMouseButton(1, false);
            Input.SetAxis("Mouse X", 0f);
            Input.SetAxis("Mouse ScrollWheel", 1f);
            Engine.Run(300);
            Assert.Equal(80f, orbit.eulerAngles.y, 0);
            offset = orbit.position - center;
            Assert.Equal(1f, new Vector3(offset.x, 0f, offset.z).magnitude, 1);
            Assert.Empty(Engine.Errors);
        }

        // ---- touch reactions ----

        /// <summary>
        /// The screen pixel of a world point seen by a camera that looks along +z without turning.
        /// </summary>
        private static Vector3 ScreenPoint(Camera camera, Vector3 world)
        {
            Vector3 d = world - camera.transform.position;
            float half = (float)Math.Tan(camera.fieldOfView * Math.PI / 360.0) * d.z;
            float aspect = Screen.width / (float)Screen.height;
            return new Vector3((0.5f + d.x / (2f * half * aspect)) * Screen.width, (0.5f + d.y / (2f * half)) * Screen.height, 0f);
        }

        private static void Tap(Vector3 at)
        {
            Input.SetMousePosition(at);
            Input.SetMouseButton(0, true);
            Engine.Step();
            Input.SetMouseButton(0, false);
            Engine.Step();
        }

        private static Vector3 Part(SimpleTouch presenter, string name)
        {
            return ScreenPoint(Camera.main, presenter.transform.Find("Touch" + name).position);
        }

        private static string State(SimpleTouch presenter)
        {
            AnimatorStateInfo info = presenter.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
            foreach (string state in new[] { "touch1", "touch2", "touch3", "touch4", "touch5", "touch6", "touch7", "touch8", "touch9", "angry" })
            {
                if (info.IsName(state))
                {
                    return state;
                }
            }
            return "other";
        }

        /// <summary>
        /// A first start of the cartoon edition (the start's style setting) to the main menu; returns
        /// the presenter standing on its spot.
        /// </summary>
        internal static SimpleTouch CartoonMenu()
        {
            TestGame.Fresh();
            TestGame.ClearSaves();
            Host.Setup.Style("cartoon");
            Login(("isFirst", 1));
            return Presenter();
        }

        private static SimpleTouch Presenter()
        {
            Engine.Step();
            return Assert.Single(GameObject.Find("showRoleTrans/mainFX").GetComponentsInChildren<SimpleTouch>());
        }

        [Fact]
        public void ThePresenterChosenInTheSettingsReactsToTapsAndTheTenthChestTapAngers()
        {
            SimpleTouch presenter = CartoonMenu();
            Assert.Equal("Yulia", PlayerSave.P1Save.name);
            // Another presenter picked in the settings stands there once the menu is back.
            TestGame.Click(Views.NowShowView, "Down/SystemButton");
            BWUISystemView settings = Assert.IsType<BWUISystemView>(Views.NowShowView);
            TestGame.Click(settings, "Left/sys4Button");
            settings.transform.Find("sys3/ShowGirlSelect").GetComponent<UIPopupList>().value = "Claudia";
            TestGame.Click(settings, "Container/BackButton");
            Assert.IsType<BWUIMain>(Views.NowShowView);
            Assert.True(presenter == null);
            presenter = Presenter();
            Assert.Equal("Claudia", PlayerSave.P1Save.name);

            Tap(Part(presenter, "Head"));
            Assert.Contains(State(presenter), new[] { "touch1", "touch2" });

            // Busy for 2 s: a tap on the waist now is ignored.
            string before = State(presenter);
            Tap(Part(presenter, "Waist"));
            Assert.Equal(before, State(presenter));
            Engine.Run(130);

            for (int i = 1; i <= 9; i++)
            {
                Tap(Part(presenter, i % 2 == 0 ? "Chest_L" : "Chest_R"));
                Assert.Contains(State(presenter), new[] { "touch3", "touch4" });
                Engine.Run(130);
            }
            Tap(Part(presenter, "Chest_L"));
            Assert.Equal("angry", State(presenter));
            Engine.Run(130);
            // The count starts again.
            Tap(Part(presenter, "Chest_R"));
            Assert.Contains(State(presenter), new[] { "touch3", "touch4" });
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void HipTapsStepThroughFourReactionsAndDragsAndMissesDoNothing()
        {
            SimpleTouch presenter = CartoonMenu();
            Tap(Part(presenter, "Hand_L"));
            Assert.Equal("touch5", State(presenter));
            Engine.Run(130);
            for (int i = 1; i <= 4; i++)
            {
                Tap(Part(presenter, "Hip_L"));
                Assert.Equal("touch" + (i + 5), State(presenter));
                Engine.Run(130);
            }
            // The fifth hip tap plays nothing and restarts the cycle.
            Tap(Part(presenter, "Hip_R"));
            Engine.Run(130);
            Tap(Part(presenter, "Hip_R"));
            Assert.Equal("touch6", State(presenter));
            Engine.Run(130);

            // A drag from the waist is no tap; nor is a click beside the presenter.
            Vector3 waist = Part(presenter, "Waist");
            Input.SetMousePosition(waist);
            Input.SetMouseButton(0, true);
            Engine.Step();
            Input.SetMousePosition(waist + new Vector3(40f, 0f, 0f));
            Engine.Step();
            Input.SetMouseButton(0, false);
            Engine.Step();
            Assert.Equal("touch6", State(presenter));
            Tap(ScreenPoint(Camera.main, new Vector3(1.5f, 1f, 0f)));
            Assert.Equal("touch6", State(presenter));
            // Not busy after those: the waist tap angers her at once.
            Tap(waist);
            Assert.Equal("angry", State(presenter));
            Assert.Empty(Engine.Errors);
        }
    }
}
