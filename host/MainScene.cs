using UnityEngine;

namespace Host
{
    /// <summary>
    /// Scene "Main" and the prefabs its menu opens: the BWUI frame (gold, ticket, mail button,
    /// first-run tutorial choice, tips container), the main menu view, the mail view and the
    /// LoadingOrError boxes.
    /// </summary>
    public static class MainScene
    {
        public const string MainView = "UI/UIViews/BWUIMain";
        public const string EmailView = "UI/UIViews/BWUIEmailView";
        public const string ChoiceBox = "UI/UITip/ChoiceBox";
        public const string TopTip = "UI/UITip/TopTip";

        public static void RegisterPrefabs()
        {
            Engine.RegisterResource(MainView, Menu());
            Engine.RegisterResource(EmailView, Email());
            Engine.RegisterResource(ChoiceBox, Choice());
            Engine.RegisterResource(TopTip, Tip());
        }

        /// <summary>
        /// The scene: the global object, the pad reader, the presenter's spot (showRoleTrans with the
        /// menu's mainFX and the showcase's RoleFX), the network wait, the stage objects of the
        /// creator and shop (avatar system, stand points, cameras) and of the select views (preview
        /// points), then the BWUI frame, whose Awake opens the main menu (or shows the tutorial choice
        /// on a first run).
        /// </summary>
        public static BWUI Build()
        {
            Scenes.Global();
            new GameObject("SteamController").AddComponent<SteamControllerTest>();
            GameObject stand = new GameObject("showRoleTrans");
            Scenes.Child(stand, "mainFX");
            Scenes.Child(stand, "RoleFX").SetActive(false);
            ShowcaseScene.PresenterCamera();
            ProfileScene.NetWait();
            CreatorScene.BuildStage();
            SelectScene.BuildStage();

            GameObject ui = new GameObject("BWUI");
            ui.SetActive(false);
            // NGUI's event camera, in front of the UI looking at it.
            GameObject uiCamera = Scenes.Child(ui, "Camera");
            uiCamera.transform.localPosition = new Vector3(0f, 0f, -10f);
            uiCamera.AddComponent<Camera>();
            uiCamera.AddComponent<UICamera>();
            Scenes.Child(ui, "Container/Gold/Label").AddComponent<UILabel>();
            Scenes.Child(ui, "Container/Ticket/Label").AddComponent<UILabel>();
            Scenes.Child(ui, "Container/Email").AddComponent<UIButton>();
            Scenes.Child(ui, "helpRoot/Spriteback").AddComponent<UIButton>();
            Scenes.Child(ui, "NewGuide/NewPlayer/NewGuideButton").AddComponent<UIButton>();
            Scenes.Child(ui, "NewGuide/OldPlayer/OldGuideButton").AddComponent<UIButton>();
            Scenes.Child(ui, "TipsContainer/LabelCountdown").AddComponent<UILabel>();
            Scenes.TopTipSlots(Scenes.Child(ui, "TipsContainer"));
            ui.transform.Find("helpRoot").gameObject.SetActive(false);
            ui.transform.Find("NewGuide").gameObject.SetActive(false);
            BWUI bwui = ui.AddComponent<BWUI>();
            ui.SetActive(true);
            return bwui;
        }

        /// <summary>
        /// The main menu: the mode buttons, the three sub-menus (versus, training, difficulty) that
        /// slide in, the info line and the background picture.
        /// </summary>
        private static GameObject Menu()
        {
            GameObject root = Engine.NewPrefab("BWUIMain");
            string[] buttons =
            {
                "DanceButton", "MallButton", "pinchButton", "storyButton", "ArcButton", "vsButton", "trainingButton",
                "playerInfoButton", "ChooseButton", "SystemButton", "ExitButton",
                "VS/LocalvsButton", "VS/NetvsButton", "VS/FightClubButton", "Train/TeachingButton", "Train/FreeTrainButton",
                "Hard/H1Button", "Hard/H2Button", "Hard/H3Button", "Hard/H4Button"
            };
            foreach (string button in buttons)
            {
                Scenes.Child(root, "Down/" + button).AddComponent<UIButton>();
            }
            foreach (string menu in new[] { "VS", "Train", "Hard" })
            {
                Scenes.Child(root, "Down/" + menu).AddComponent<TweenPosition>();
            }
            Scenes.Child(root, "Info/cmdInfo").AddComponent<UILabel>();
            Scenes.Child(root, "back/Panel/Texture").AddComponent<UITexture>();
            root.AddComponent<BWUIMain>();
            return root;
        }

        /// <summary>
        /// The mail view: the list and its grid, the delete and back buttons.
        /// </summary>
        private static GameObject Email()
        {
            GameObject root = Engine.NewPrefab("BWUIEmailView");
            Scenes.Child(root, "ScrollEamil/Grid").AddComponent<UIGrid>();
            Scenes.Child(root, "ScrollEamil").AddComponent<BWUIPlayerEmailList>();
            Scenes.Child(root, "btnDele").AddComponent<UIButton>();
            Scenes.Child(root, "Container/BackButton").AddComponent<UIButton>();
            root.AddComponent<BWUIEmailView>();
            return root;
        }

        /// <summary>
        /// The yes/no box: a message and two captioned buttons.
        /// </summary>
        private static GameObject Choice()
        {
            GameObject root = Engine.NewPrefab("ChoiceBox");
            Scenes.Child(root, "ContentLabel").AddComponent<UILabel>();
            foreach (string button in new[] { "OKButton", "CancelButton" })
            {
                Scenes.Child(root, button).AddComponent<UIButton>();
                Scenes.Child(root, button + "/Label").AddComponent<UILabel>();
            }
            return root;
        }

        /// <summary>
        /// One notice: a message that fades out.
        /// </summary>
        private static GameObject Tip()
        {
            GameObject root = Engine.NewPrefab("TopTip");
            Scenes.Child(root, "ContentLabel").AddComponent<UILabel>();
            TweenAlpha fade = root.AddComponent<TweenAlpha>();
            fade.from = 1f;
            fade.to = 0f;
            fade.duration = 0.5f;
            return root;
        }
    }
}
