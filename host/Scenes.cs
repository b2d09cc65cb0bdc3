using UnityEngine;

namespace Host
{
    /// <summary>
    /// The objects the game's scenes and prefabs would hold, built with the game's own components
    /// and the children its scripts look up.
    /// </summary>
    public static class Scenes
    {
        public const string GlobalPrefab = "Prefabs/Global/Background";

        public static void RegisterAll()
        {
            Engine.RegisterResource(GlobalPrefab, Background());
            FightScene.Register();
            PauseScene.Register();
            GameOverScene.Register();
            Engine.RegisterScene("Enter", () => Enter());
            Engine.RegisterScene("Loading", () => Loading());
            Engine.RegisterScene("Main", () => MainScene.Build());
            MainScene.RegisterPrefabs();
            NetScene.RegisterPrefabs();
            SelectScene.RegisterPrefabs();
            CreatorScene.RegisterPrefabs();
            ProfileScene.RegisterPrefabs();
            ShowcaseScene.RegisterPrefabs();
            SettingsScene.RegisterPrefabs();
            AIScene.Register();
            GuideScene.Register();
        }

        /// <summary>
        /// The lasting object GlobalCreater makes once: sound (UI clips, music, one AudioInfo per sound id)
        /// and the object pool with the fight's effects.
        /// </summary>
        private static GameObject Background()
        {
            GameObject root = Engine.NewPrefab("Background", typeof(AudioSource), typeof(AudioControl), typeof(ObjectPool));
            AudioControl control = root.GetComponent<AudioControl>();
            foreach (System.Reflection.FieldInfo field in typeof(AudioControl).GetFields())
            {
                if (field.FieldType == typeof(AudioClip))
                {
                    field.SetValue(control, new AudioClip { name = field.Name });
                }
            }
            GameObject music = Child(root, "AudioManager");
            music.AddComponent<AudioSource>().loop = true;
            AudioManager manager = music.AddComponent<AudioManager>();
            manager.bgMusic = new AudioClip[9];
            for (int i = 0; i < manager.bgMusic.Length; i++)
            {
                manager.bgMusic[i] = new AudioClip { name = "bgMusic" + i };
            }
            // One sound per id (the fight plays ids from its data); the manager registers them.
            foreach (AudioIDType id in System.Enum.GetValues(typeof(AudioIDType)))
            {
                if (id != AudioIDType.None)
                {
                    GameObject sound = Child(music, id.ToString());
                    sound.AddComponent<AudioInfo>().audioID = id;
                    sound.GetComponent<AudioSource>().clip = new AudioClip { name = id.ToString() };
                }
            }
            // The pool holds one blank effect per pool id the fight creates (0-21).
            ObjectPoolTemplate[] templates = new ObjectPoolTemplate[22];
            for (int i = 0; i < templates.Length; i++)
            {
                templates[i] = new ObjectPoolTemplate { prefab = Engine.NewPrefab("Effect" + i), destoryTime = 1f, catchNumber = 1 };
            }
            root.GetComponent<ObjectPool>().objectPoolTemplates = templates;
            return root;
        }

        /// <summary>
        /// The scene object GlobalCreater, which makes the lasting global object (GlobalPrefab) once.
        /// </summary>
        public static GlobalCreater Global()
        {
            GameObject go = new GameObject("GlobalCreater");
            go.SetActive(false);
            GlobalCreater creater = go.AddComponent<GlobalCreater>();
            creater.globalPathAndName = GlobalPrefab;
            go.SetActive(true);
            return creater;
        }

        /// <summary>
        /// Scene "Enter": the global object, the data tables, the first-launch copies and the login
        /// panel, in the order their Awake calls need.
        /// </summary>
        public static LoginContainer Enter()
        {
            Global();
            new GameObject("FileReader").AddComponent<FileReader>();
            ProfileScene.Steam();
            ProFiles profiles = new GameObject("ProFiles").AddComponent<ProFiles>();
            profiles.Fontprofile1 = new UnityEngine.PostProcessing.PostProcessingProfile();
            profiles.Fontprofile2 = new UnityEngine.PostProcessing.PostProcessingProfile();
            profiles.Fontprofile3 = new UnityEngine.PostProcessing.PostProcessingProfile();

            GameObject ui = new GameObject("Login");
            ui.SetActive(false);
            LoginContainer login = ui.AddComponent<LoginContainer>();
            login.userInputName = Child(ui, "Camera/Panel/LoginPanel/UserName").AddComponent<UIInput>();
            login.userInputPW = Child(ui, "Camera/Panel/LoginPanel/Password").AddComponent<UIInput>();
            login.checkboxState = Child(ui, "Camera/Panel/LoginPanel/SaveInfo").AddComponent<UIToggle>();
            login.loginPanel = ui.transform.Find("Camera/Panel/LoginPanel").gameObject;
            login.versionCode = Child(ui, "Camera/Panel/Version").AddComponent<UILabel>();
            Button(ui, "Camera/Panel/LoginPanel/LoginButton", login.Login);
            Child(ui, "Camera/Panel/TipsContainer");
            ui.SetActive(true);
            return login;
        }

        /// <summary>
        /// Scene "Loading": the loading view that loads the scene LoadingLevel asked for.
        /// </summary>
        public static BWUILoadingView Loading()
        {
            GameObject view = new GameObject("BWUILoadingView");
            view.SetActive(false);
            BWUILoadingView loading = view.AddComponent<BWUILoadingView>();
            Child(view, "sliderLoading").AddComponent<UISlider>();
            Child(view, "sliderLoading/Labeltips").AddComponent<UILabel>();
            view.SetActive(true);
            return loading;
        }

        /// <summary>
        /// The child at path under parent, making each missing step.
        /// </summary>
        public static GameObject Child(GameObject parent, string path)
        {
            Transform at = parent.transform;
            foreach (string step in path.Split('/'))
            {
                Transform next = at.Find(step);
                if (next == null)
                {
                    next = new GameObject(step).transform;
                    next.SetParent(at, false);
                }
                at = next;
            }
            return at.gameObject;
        }

        /// <summary>
        /// The child at path, hidden.
        /// </summary>
        public static GameObject Panel(GameObject parent, string path)
        {
            GameObject go = Child(parent, path);
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// A button at path whose click calls onClick.
        /// </summary>
        public static UIButton Button(GameObject parent, string path, EventDelegate.Callback onClick)
        {
            UIButton button = Child(parent, path).AddComponent<UIButton>();
            EventDelegate.Add(button.onClick, onClick);
            return button;
        }

        /// <summary>
        /// The three slots of the notices under a tips container, one above the other.
        /// </summary>
        public static void TopTipSlots(GameObject tips)
        {
            for (int i = 1; i <= 3; i++)
            {
                Child(tips, "DynamicTopTip/Transform" + i).transform.localPosition = new Vector3(0f, 40f * i, 0f);
            }
        }
    }
}
