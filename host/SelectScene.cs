using UnityEngine;

namespace Host
{
    /// <summary>
    /// The fighter select views (local versus, arcade), the story view, their list items, and the
    /// objects of scene "Main" they look up (the two stand points of the previews).
    /// </summary>
    public static class SelectScene
    {
        public const string VersusView = "UI/UIViews/BWUIVSView";
        public const string ArcadeView = "UI/UIViews/BWUIArcade";
        public const string StoryView = "UI/UIViews/BWUIStory";

        // Navigation layers of the pad cursor: roster, a side's buttons, maps.
        private const int RosterLayer = 0;
        private const int ButtonLayer = 1;
        private const int MapLayer = 2;

        public static void RegisterPrefabs()
        {
            Engine.RegisterResource(VersusView, Select("BWUIVSView", typeof(BWUIVSView)));
            Engine.RegisterResource(ArcadeView, Select("BWUIArcade", typeof(BWUIArcade)));
            Engine.RegisterResource(StoryView, Story());
            Engine.RegisterResource("UI/UIItem/HeadLeft", Head("HeadLeft"));
            Engine.RegisterResource("UI/UIItem/HeadRight", Head("HeadRight"));
            Engine.RegisterResource("UI/UIItem/mapItem", MapItem());
            // The random pick's stand-in model is art.
            Engine.RegisterResource("wenhao", Engine.NewPrefab("wenhao"));
        }

        /// <summary>
        /// The objects scene "Main" holds for these views: where the two previews stand.
        /// </summary>
        public static void BuildStage()
        {
            new GameObject("1Ppoint").transform.position = new Vector3(-1f, 0f, 3f);
            new GameObject("2Ppoint").transform.position = new Vector3(1f, 0f, 3f);
        }

        /// <summary>
        /// A select view: two rosters (five heads a row), the random button, each side's confirm,
        /// outfit and name panels, the VS panel, the map list and its background picture.
        /// </summary>
        internal static GameObject Select(string name, System.Type view)
        {
            GameObject root = Engine.NewPrefab(name);
            GameObject back = Scenes.Child(root, "Container/BackButton");
            // Layer -1: a cancel on the roster (SteamPlayerJoy.backLayer) moves the cursor to it.
            Joy(back, -1);
            back.AddComponent<UIButton>();
            Grid(root, "Left/ARCRoleList/Grid", new Vector3(-700f, 0f, 0f), 5);
            Grid(root, "Right/ARCRoleList/Grid", new Vector3(200f, 0f, 0f), 5);
            Joy(Scenes.Child(root, "queMarkButton"), RosterLayer).transform.localPosition = new Vector3(-100f, 0f, 0f);
            Scenes.Child(root, "MatchingLabel").AddComponent<UILabel>();
            Side(root, "1P", -400f);
            Side(root, "2P", 400f);
            Scenes.Child(root, "VSPanel");
            Scenes.Child(root, "MapList").AddComponent<UIScrollView>();
            Grid(root, "MapList/Grid", new Vector3(-500f, -400f, 0f), 0);
            Scenes.Child(root, "BackCamera/Panel/Background").AddComponent<UITexture>();
            root.AddComponent(view);
            return root;
        }

        /// <summary>
        /// One side's panel: the confirm button (fighting style), the outfit button with its arrow,
        /// and the name plate; each slides or grows in when the side confirms.
        /// </summary>
        private static void Side(GameObject root, string side, float x)
        {
            GameObject confirm = Scenes.Child(root, side + "/attackType");
            Joy(confirm, ButtonLayer);
            Slide(confirm, new Vector3(x, -250f, 0f));
            Scenes.Child(confirm, "attackLabel").AddComponent<UILabel>();
            GameObject cloth = Scenes.Child(root, side + "/clothButton");
            Joy(cloth, ButtonLayer);
            Slide(cloth, new Vector3(x, -320f, 0f));
            Scenes.Child(cloth, "clothLabel").AddComponent<UILabel>();
            Scenes.Child(cloth, "Sprite").AddComponent<UISprite>();
            GameObject plate = Scenes.Child(root, side + "/nameRoot");
            TweenScale grow = plate.AddComponent<TweenScale>();
            grow.from = Vector3.zero;
            grow.duration = 0.3f;
            grow.enabled = false;
            Scenes.Child(plate, "nameLabel").AddComponent<UILabel>();
            Scenes.Child(plate, "typeLabel").AddComponent<UILabel>();
        }

        private static void Slide(GameObject go, Vector3 to)
        {
            go.transform.localPosition = to;
            TweenPosition slide = go.AddComponent<TweenPosition>();
            slide.from = to + new Vector3(0f, -200f, 0f);
            slide.to = to;
            slide.duration = 0.3f;
            slide.enabled = false;
        }

        private static void Grid(GameObject root, string path, Vector3 position, int perLine)
        {
            GameObject go = Scenes.Child(root, path);
            go.transform.localPosition = position;
            UIGrid grid = go.AddComponent<UIGrid>();
            grid.cellWidth = 100f;
            grid.cellHeight = 100f;
            grid.maxPerLine = perLine;
        }

        /// <summary>
        /// A pad/mouse selectable item with no indicator pictures.
        /// </summary>
        private static UIJoySelect Joy(GameObject go, int layer)
        {
            UIJoySelect joy = go.AddComponent<UIJoySelect>();
            joy.positionpic = new UISprite[0];
            joy.selectP = new GameObject[0];
            joy.Layer = layer;
            return joy;
        }

        /// <summary>
        /// A roster head: the fighter's portrait.
        /// </summary>
        private static GameObject Head(string name)
        {
            GameObject root = Engine.NewPrefab(name);
            Joy(root, RosterLayer);
            Scenes.Child(root, "Texture").AddComponent<UITexture>();
            root.AddComponent<ItemSelectRole>();
            return root;
        }

        /// <summary>
        /// A map tile: the map's picture.
        /// </summary>
        private static GameObject MapItem()
        {
            GameObject root = Engine.NewPrefab("mapItem");
            Joy(root, MapLayer);
            root.AddComponent<UISprite>();
            return root;
        }

        /// <summary>
        /// The story view: the speaker's line and name, the stage's victory condition, the background
        /// picture with its zoom, the flash and fade layers, next/start/back buttons and the end panel.
        /// </summary>
        private static GameObject Story()
        {
            GameObject root = Engine.NewPrefab("BWUIStory");
            Scenes.Child(root, "RivalInfo/chartContent").AddComponent<UILabel>();
            Scenes.Child(root, "RivalInfo/tips/tipstitle").AddComponent<UILabel>();
            Scenes.Child(root, "RivalInfo/tips/tipslabel").AddComponent<UILabel>();
            Scenes.Child(root, "RivalInfo/rivalname").AddComponent<UILabel>();
            foreach (string layer in new[] { "RivalInfo/BgFlash", "RivalInfo/BgFallout" })
            {
                GameObject go = Scenes.Child(root, layer);
                go.AddComponent<UISprite>();
                TweenAlpha fade = go.AddComponent<TweenAlpha>();
                fade.from = 1f;
                fade.to = 0f;
                fade.duration = layer.EndsWith("Flash") ? 0.125f : 2f;
            }
            GameObject background = Scenes.Child(root, "BackCamera/Panel/Background");
            background.AddComponent<UITexture>();
            background.AddComponent<TweenScale>();
            foreach (string button in new[] { "StoryEndPanel/BackButton", "Container/BackButton", "NextButton", "StartButton" })
            {
                Scenes.Child(root, button).AddComponent<UIButton>();
            }
            root.AddComponent<BWUIStory>();
            return root;
        }
    }
}
