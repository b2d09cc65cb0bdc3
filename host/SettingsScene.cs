using UnityEngine;

namespace Host
{
    /// <summary>
    /// The settings view the main menu opens (pad panels, key bindings, video, display and sound
    /// tabs) and the message box the pad notices use.
    /// </summary>
    public static class SettingsScene
    {
        public const string SystemView = "UI/UIViews/BWUISystemView";
        public const string MessageBox = "UI/UITip/MessageBox";

        /// <summary>
        /// The key prompts of the keyboard capture, one per step: step 8 (left) is asked first,
        /// step 1 (the Y button) last.
        /// </summary>
        public const int KeySteps = 8;

        public static void RegisterPrefabs()
        {
            Engine.RegisterResource(SystemView, Settings());
            Engine.RegisterResource(MessageBox, Message());
        }

        /// <summary>
        /// The view: back button, five tab buttons and their roots (sys10 is shown first: the pad
        /// binding panels; sys1 key bindings with the capture component; sys2 video; sys3 display
        /// and sound; sys4 the last tab).
        /// </summary>
        private static GameObject Settings()
        {
            GameObject root = Engine.NewPrefab("BWUISystemView");
            Scenes.Child(root, "Container/BackButton").AddComponent<UIButton>();
            // Escape presses it.
            Scenes.Child(root, "Container/BackButton").AddComponent<UIKeyBinding>().keyCode = KeyCode.Escape;
            for (int i = 1; i <= 5; i++)
            {
                Scenes.Child(root, "Left/sys" + i + "Button").AddComponent<UIButton>();
            }
            foreach (string tab in new[] { "sys1", "sys2", "sys3", "sys4" })
            {
                Scenes.Child(root, tab).SetActive(false);
            }
            Scenes.Child(root, "sys10/Btnreset1").AddComponent<UIButton>();
            Scenes.Child(root, "sys10/Btnreset2").AddComponent<UIButton>();

            foreach (string button in new[] { "BtnPlayer1", "BtnPlayer2", "select1Btn", "select2Btn", "Btnreset1", "Btnreset2", "Btnreset3" })
            {
                Scenes.Child(root, "sys1/" + button).AddComponent<UIButton>();
            }
            foreach (string label in new[] { "JoySystem/Label", "KeySystem/Label", "Tips", "SystemLabel" })
            {
                Scenes.Child(root, "sys1/" + label).AddComponent<UILabel>();
            }
            // The pad part of the key tab is hidden; the keyboard list shows.
            Scenes.Child(root, "sys1/JoySystem").SetActive(false);
            PlayerJoyTest capture = Scenes.Child(root, "sys1").AddComponent<PlayerJoyTest>();
            capture.tutorial = new TutorialUI[0];
            capture.tutorial2 = new TutorialUI[KeySteps];
            for (int step = KeySteps; step >= 1; step--)
            {
                capture.tutorial2[KeySteps - step] = KeyPrompt(Scenes.Child(root, "sys1/KeySystem/Key" + step), step);
            }

            foreach (string toggle in new[] { "st01", "st02", "BtnvideoSetting4", "BtnvideoSetting5" })
            {
                Scenes.Child(root, "sys2/TheSystem/" + toggle).AddComponent<UIToggle>();
            }
            // Full screen and windowed are one toggle group, the three outfit wears another.
            root.transform.Find("sys2/TheSystem/st01").GetComponent<UIToggle>().group = 3;
            root.transform.Find("sys2/TheSystem/st02").GetComponent<UIToggle>().group = 3;
            for (int i = 1; i <= 3; i++)
            {
                Scenes.Child(root, "sys2/TheSystem/BtnvideoSetting" + i).AddComponent<UIPopupList>();
                Scenes.Child(root, "sys2/TheSystem/BtnvideoSetting" + i + "/Label").AddComponent<UILabel>();
            }

            Scenes.Child(root, "sys3/st00").AddComponent<UIToggle>();
            Scenes.Child(root, "sys3/ShowGirlSelect").AddComponent<UIPopupList>();
            for (int i = 1; i <= 3; i++)
            {
                Scenes.Child(root, "sys3/TheSystem/st0" + i).AddComponent<UIToggle>().group = 4;
            }
            Scenes.Child(root, "sys3/MusicSlider").AddComponent<UISlider>();
            Scenes.Child(root, "sys3/SoundSlider").AddComponent<UISlider>();

            root.AddComponent<BWUISystemView>();
            return root;
        }

        /// <summary>
        /// One prompt of the key list: a blinking frame, its caption, a done mark and the key's name.
        /// </summary>
        private static TutorialUI KeyPrompt(GameObject frame, int step)
        {
            frame.AddComponent<UISprite>();
            TweenAlpha blink = frame.AddComponent<TweenAlpha>();
            blink.from = 1f;
            blink.to = 0.3f;
            blink.enabled = false;
            return new TutorialUI
            {
                step = step,
                tweencolor = blink,
                textlab = Scenes.Child(frame, "Label").AddComponent<UILabel>(),
                endpic = Scenes.Child(frame, "Done").AddComponent<UISprite>(),
                endtextlab = Scenes.Child(frame, "Key").AddComponent<UILabel>(),
            };
        }

        /// <summary>
        /// The one-button message box: a message and an OK button.
        /// </summary>
        private static GameObject Message()
        {
            GameObject root = Engine.NewPrefab("MessageBox");
            Scenes.Child(root, "ContentLabel").AddComponent<UILabel>();
            Scenes.Child(root, "OKButton").AddComponent<UIButton>();
            return root;
        }
    }
}
