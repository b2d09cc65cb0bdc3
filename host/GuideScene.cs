using UnityEngine;

namespace Host
{
    /// <summary>
    /// The tutorial and the combo lessons in the fight UI: the guide (FightGuideContainer) with its
    /// mode menu, command strip, lesson panels and pause menu, the lesson picker (ComboTeaching), and
    /// the command item the strip loads.
    /// </summary>
    public static class GuideScene
    {
        public const string CommandItem = "UI/UIItem/CommandItem";

        public static void Register()
        {
            GameObject item = Engine.NewPrefab("CommandItem");
            Scenes.Child(item, "SpriteMove").AddComponent<UIGrid>();
            Scenes.Child(item, "MoveTip").AddComponent<UILabel>();
            // The move's fill, empty until the move is made.
            Scenes.Child(item, "CommandOver").AddComponent<UISprite>().fillAmount = 0f;
            Engine.RegisterResource(CommandItem, item);
        }

        /// <summary>
        /// The guide's objects under GameContainer (below the fight UI panel). The lesson picker is
        /// shown when the training scene opens for free training; elsewhere it stays hidden.
        /// </summary>
        public static FightGuideContainer Build(GameObject panel)
        {
            GameContainer container = panel.transform.Find("GameContainer").GetComponent<GameContainer>();
            GameObject go = container.guideContainer;
            go.SetActive(false);
            FightGuideContainer guide = go.AddComponent<FightGuideContainer>();
            guide.movesAtlas = Engine.NewPrefab("MovesAtlas", typeof(UIAtlas)).GetComponent<UIAtlas>();

            // The mode menu GameContainer opens in the tutorial.
            GameObject menu = container.menuContainer;
            guide.menuPanel = menu;
            Scenes.Button(menu, "MobileButton", guide.OnMobileButton);
            Scenes.Button(menu, "FightButton", guide.OnFightButton);
            Scenes.Button(menu, "EnergyButton", guide.OnEnergyButton);
            menu.SetActive(false);

            // The command strip: the commentary and a scrolled grid of one item per move.
            GameObject strip = container.fightGuideContainer;
            guide.commentaryLabel = Scenes.Child(strip, "CommentaryLabel").AddComponent<UILabel>();
            GameObject view = Scenes.Child(strip, "ScrollView");
            view.AddComponent<UIPanel>();
            guide.commandScrollView = view.AddComponent<UIScrollView>();
            GameObject grid = Scenes.Child(view, "Grid");
            guide.commandGrid = grid.AddComponent<UIGrid>();
            guide.centerOnChild = grid.AddComponent<UICenterOnChild>();
            strip.SetActive(false);

            guide.teachingOverPanel = Scenes.Panel(go, "TeachingOverPanel");
            Scenes.Child(guide.teachingOverPanel, "Label").AddComponent<UILabel>();
            Scenes.Button(guide.teachingOverPanel, "NextButton", guide.OnClickNextTeachingButton);
            Scenes.Button(guide.teachingOverPanel, "BackButton", guide.LeaveTeaching);
            guide.energyTeaching = Scenes.Panel(go, "EnergyTeaching");
            Scenes.Button(guide.energyTeaching, "OkButton", guide.OnEnergyOk);
            guide.energyInstructions = Scenes.Panel(go, "EnergyInstructions");
            guide.angerTeaching = Scenes.Panel(go, "AngerTeaching");
            Scenes.Button(guide.angerTeaching, "OkButton", guide.OnAngerOk);
            guide.angerInstructions = Scenes.Panel(go, "AngerInstructions");
            guide.teachingOver = Scenes.Panel(go, "TeachingOver");
            Scenes.Button(guide.teachingOver, "AgainButton", guide.OnBeginGuideButton);
            Scenes.Button(guide.teachingOver, "BackButton", guide.LeaveTeaching);
            go.SetActive(true);

            // The pause menu of the tutorial and the lessons (the HUD's pause button opens it).
            GameObject pause = panel.transform.Find("BackgroundContainer").GetComponent<BackgroundContainer>().guideMenuContainer;
            pause.SetActive(false);
            Scenes.Button(pause, "AgainButton", guide.OnBeginGuideButton);
            Scenes.Button(pause, "BackMenuButton", guide.OnBackMenuButton);
            Scenes.Button(pause, "GiveUpButton", guide.OnGiveUpTrainingButton);
            Scenes.Button(pause, "ContinueButton", guide.OnContinueTraining);

            Picker(container.practicePanel);
            container.practicePanel.SetActive(Application.loadedLevelName == "train" && ScenesMansger.FightType == FightType.FreeTrain);
            return guide;
        }

        /// <summary>
        /// The lesson picker: a grid of lesson buttons, the lesson's explanation, OK and free fight.
        /// </summary>
        private static void Picker(GameObject go)
        {
            go.SetActive(false);
            ComboTeaching picker = go.AddComponent<ComboTeaching>();
            GameObject item = Engine.NewPrefab("CheckpointItem");
            Scenes.Child(item, "CheckpointLabel").AddComponent<UILabel>();
            Scenes.Child(item, "Gray");
            Scenes.Child(item, "Sprite").AddComponent<UISprite>();
            Scenes.Panel(item, "Highlight").AddComponent<UISprite>();
            picker.checkpointItem = item;
            picker.checkpointParent = Scenes.Child(go, "Grid").AddComponent<UIGrid>();
            picker.trainExplainContent = Scenes.Child(go, "ExplainLabel").AddComponent<UILabel>();
            Scenes.Button(go, "OkButton", picker.OnClickOkButton);
            Scenes.Button(go, "FreeFightButton", picker.FreeFightButton);
        }
    }
}
