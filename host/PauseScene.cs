using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The fight's pause menu: the HUD's pause button, the menu (restart, continue, move list, AI
    /// options, show commands, abandon) with its tweens, the move list, the AI option buttons, and
    /// the command list shown during the fight; and the command row prefab.
    /// </summary>
    public static class PauseScene
    {
        public const string CmdItem = "UI/UIItem/cmdItem";

        /// <summary>
        /// The AI option buttons, in PauseContainer's order (behaviour, defence, quick get-up,
        /// attack, energy, anger, attack data).
        /// </summary>
        public static readonly string[] AIOptions = { "Behavior", "Defense", "GetUpQuickly", "Attack", "EnergySlot", "AngerSlot", "AttackData" };

        public static void Register()
        {
            Engine.RegisterResource(CmdItem, CmdRow());
        }

        /// <summary>
        /// Builds the pause objects under the fight UI panel (before the scene is switched on, so the
        /// scripts' Awake finds its fields set).
        /// </summary>
        public static PauseContainer Build(GameObject panel)
        {
            BackgroundContainer hud = panel.transform.Find("BackgroundContainer").GetComponent<BackgroundContainer>();
            // Escape (what a pad's pause sends) presses it.
            Scenes.Button(hud.gameObject, "BackgroundContainer/PauseButton", hud.OnPauseButtonClick).gameObject.AddComponent<UIKeyBinding>().keyCode = KeyCode.Escape;

            GameObject go = Scenes.Child(panel, "PauseContainer");
            PauseContainer pause = go.AddComponent<PauseContainer>();
            GameObject menu = hud.fightMenuContainer;
            menu.SetActive(false);
            pause.fightPauseContainer = menu;
            Tween<TweenPosition>(Scenes.Child(menu, "MaunContainer"));
            Scenes.Child(menu, "MaunContainer/BeginButton/Selecting").AddComponent<UISprite>();
            Scenes.Button(menu, "MaunContainer/BeginButton", pause.OnBeginButton);
            Scenes.Button(menu, "MaunContainer/ContinueButton", pause.OnContinueGameButton);
            Scenes.Button(menu, "MaunContainer/MovesButton", pause.OnMovesListButton);
            pause.aiMenu = Scenes.Button(menu, "MaunContainer/AIButton", pause.OnAIChoosingButton);
            Scenes.Button(menu, "MaunContainer/ShowCmdButton", pause.OnShowCmdButton);
            Scenes.Button(menu, "MaunContainer/AbandonButton", pause.OnAbandonGameButton);

            // The AI options panel beside the menu, closed with its options until the AI button opens it.
            pause.aiMenuContainer = Scenes.Panel(go, "AIMenuContainer");
            Tween<TweenWidth>(pause.aiMenuContainer);
            pause.aiChooseList = new List<GameObject>();
            foreach (string option in AIOptions)
            {
                GameObject choice = Scenes.Panel(pause.aiMenuContainer, option);
                choice.AddComponent<UIButton>();
                Scenes.Child(choice, "Label").AddComponent<UILabel>();
                pause.aiChooseList.Add(choice);
            }

            pause.movesContainer = Scenes.Child(menu, "MovesContainer");
            Tween<TweenWidth>(pause.movesContainer);
            Scenes.Child(pause.movesContainer, "MoveList").AddComponent<UIScrollView>();
            MovesContaniner moves = pause.movesContainer.AddComponent<MovesContaniner>();
            moves.movesItemGrid = Scenes.Child(pause.movesContainer, "MoveList/Grid").AddComponent<UIGrid>();
            moves.movesAtlas = Scenes.Child(pause.movesContainer, "Atlas").AddComponent<UIAtlas>();
            pause.movesContainer.SetActive(false);

            // The command list beside the fighters, and the frames shown with it.
            pause.cmdContainer = Scenes.Child(panel, "CmdContainer");
            CmdContaniner commands = pause.cmdContainer.AddComponent<CmdContaniner>();
            commands.cmdItemGrid = Scenes.Child(pause.cmdContainer, "Grid").AddComponent<UIGrid>();
            commands.movesAtlas = Scenes.Child(pause.cmdContainer, "Atlas").AddComponent<UIAtlas>();
            pause.show1 = Scenes.Child(panel, "CmdShow1");
            pause.show1.AddComponent<UISprite>();
            pause.show2 = Scenes.Child(panel, "CmdShow2");
            pause.show2.AddComponent<UISprite>();
            return pause;
        }

        /// <summary>
        /// A panel's opening tween (0.3 s), switched off until the menu plays it, on a widget it sizes.
        /// </summary>
        private static void Tween<T>(GameObject go) where T : UITweener
        {
            go.AddComponent<UIWidget>();
            T tween = go.AddComponent<T>();
            tween.duration = 0.3f;
            tween.enabled = false;
        }

        /// <summary>
        /// One row of the command list: a fading widget with the command icons laid out by a grid.
        /// </summary>
        private static GameObject CmdRow()
        {
            GameObject root = Engine.NewPrefab("cmdItem", typeof(UIWidget));
            Scenes.Child(root, "SpriteMove").AddComponent<UIGrid>();
            return root;
        }
    }
}
