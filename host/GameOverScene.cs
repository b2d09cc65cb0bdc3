using UnityEngine;

namespace Host
{
    /// <summary>
    /// The match end: the result screen of the fight UI (GameOverController with its fades, reward
    /// labels, stars, winner sprites and the button panels of each mode) and the defeated-fighter item
    /// it lists; the win pose's clip event that raises it is in FightScene's animator controllers.
    /// </summary>
    public static class GameOverScene
    {
        public const string DefeatItem = "UI/UIItem/HeadDefeat";

        public static void Register()
        {
            Engine.RegisterResource(DefeatItem, Defeat());
        }

        /// <summary>
        /// The result screen under the fight UI panel, with the buttons of each mode's panel.
        /// </summary>
        public static GameOverController Build(GameObject panel)
        {
            GameObject go = Scenes.Child(panel, "GameOverContainer");
            Fade(go, "MaskSprite");
            foreach (string side in new[] { "backSprite", "backSprite2" })
            {
                Fade(go, side);
                Scenes.Child(go, side + "/WinRoleName").AddComponent<UILabel>();
                Scenes.Child(go, side + "/WinnerSprite").AddComponent<UISprite>();
            }
            Scenes.Child(go, "backSprite/Player1").AddComponent<UILabel>();
            Scenes.Child(go, "backSprite2/Player2").AddComponent<UILabel>();
            Scenes.Child(go, "backSprite/EXPLabel").AddComponent<UILabel>();
            Scenes.Child(go, "backSprite/GlodLabel").AddComponent<UILabel>();
            Scenes.Child(go, "backSprite/CurrentLabel").AddComponent<UILabel>();
            for (int i = 1; i <= 5; i++)
            {
                Scenes.Child(go, "backSprite/Grading/Star" + i + "/Full");
            }
            Scenes.Child(go, "RoleManifestoLabel").AddComponent<UILabel>().gameObject.SetActive(false);

            GameOverController controller = go.AddComponent<GameOverController>();
            Scenes.Panel(go, "EnterButtonPanel");
            Scenes.Button(go, "EnterButtonPanel/BackButton", controller.OnBackButton);
            GameObject pvp = Scenes.Panel(go, "PVPFightButtonPanel");
            Scenes.Child(pvp, "Label").AddComponent<UILabel>();
            DefeatList(pvp);
            Scenes.Button(go, "PVPFightButtonPanel/AgainFightButton", controller.OnAgainFightButton);
            Scenes.Button(go, "PVPFightButtonPanel/BackButton", controller.OnBackButton);
            Scenes.Panel(go, "PracticeButtonPanel");
            Scenes.Button(go, "PracticeButtonPanel/NextButton", controller.OnNextCheckpointButton);
            Scenes.Button(go, "PracticeButtonPanel/BackButton", controller.OnBackButton);
            DefeatList(Scenes.Panel(go, "StoryButtonPanel"));
            Scenes.Button(go, "StoryButtonPanel/NextFightButton", controller.OnNextArcadeButton);
            Scenes.Button(go, "StoryButtonPanel/AgainFightButton", controller.OnAgainFightButton);
            Scenes.Button(go, "StoryButtonPanel/BackButton", controller.OnBackButton);
            Scenes.Panel(go, "StoryEndPanel");
            Scenes.Button(go, "StoryEndPanel/BackButton", controller.OnBackMenu);
            return controller;
        }

        /// <summary>
        /// A fade in of a sprite (0 to 1 alpha over 0.5 s).
        /// </summary>
        private static void Fade(GameObject parent, string path)
        {
            GameObject go = Scenes.Child(parent, path);
            go.AddComponent<UISprite>();
            TweenAlpha fade = go.AddComponent<TweenAlpha>();
            fade.from = 0f;
            fade.to = 1f;
            fade.duration = 0.5f;
        }


        /// <summary>
        /// The defeated-fighter list: a scroll view holding the grid.
        /// </summary>
        private static void DefeatList(GameObject panel)
        {
            Scenes.Child(panel, "Defeat/ARCRoleList").AddComponent<UIScrollView>();
            Scenes.Child(panel, "Defeat/ARCRoleList/Grid").AddComponent<UIGrid>();
        }

        /// <summary>
        /// One defeated fighter: the portrait and the cleared mark.
        /// </summary>
        private static GameObject Defeat()
        {
            GameObject root = Engine.NewPrefab("HeadDefeat");
            Scenes.Child(root, "Texture").AddComponent<UITexture>();
            Scenes.Child(root, "clearSprite").AddComponent<UISprite>();
            root.AddComponent<ItemDefeat>();
            return root;
        }
    }
}
