using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Host
{
    /// <summary>
    /// The role showcase view and its list items, the dance club scene "DanceStage" with its
    /// timeline, and the cartoon style's presenter body that reacts to touches, with the main
    /// camera of "Main" she is seen and touched through.
    /// </summary>
    public static class ShowcaseScene
    {
        public const string ShowRoleView = "UI/UIViews/BWUIShowRoleView";
        public const string DanceTimeline = "TimelineRes/myTimeline";

        /// <summary>
        /// The dancers the stage shows, lead first (the stage's inspector list).
        /// </summary>
        public static readonly string[] Dancers = { "Yulia", "Claudia", "Sugar" };

        public static void RegisterPrefabs()
        {
            Engine.RegisterResource(ShowRoleView, ShowRole());
            Engine.RegisterResource("UI/UIItem/roleNameButton", RoleItem());
            Engine.RegisterResource("UI/UIItem/MoveItem", MoveItem());
            Engine.RegisterResource(DanceTimeline, Timeline(Dancers.Length));
            Engine.RegisterScene("DanceStage", () => DanceStage());
            Engine.RegisterResource("body2dtouch", TouchBody());
        }

        /// <summary>
        /// The showcase: fighter list, name, the info/story/skills tabs (each with its highlight
        /// sprite), stats with five grading stars, story lines, move list, the drag area that turns
        /// the model.
        /// </summary>
        private static GameObject ShowRole()
        {
            GameObject root = Engine.NewPrefab("BWUIShowRoleView");
            Scenes.Child(root, "Container/BackButton").AddComponent<UIButton>();
            Scenes.Child(root, "Left/Grid").AddComponent<UIGrid>();
            foreach (string tab in new[] { "RoleInfoButton", "RoleStoryButton", "RoleSkillsButton" })
            {
                Scenes.Child(root, "RoleInfoContainer/" + tab).AddComponent<UIButton>();
                Scenes.Child(root, "RoleInfoContainer/" + tab + "/Sprite").AddComponent<UISprite>();
            }
            string[] stats = { "Attack", "Life", "KillAdd", "ConnterImmune", "CounterDamage", "DefensiveSub", "AttackPower", "BlowPower", "GetAnger", "Grading" };
            foreach (string stat in stats)
            {
                Scenes.Child(root, "RoleInfoContainer/RoleInfo/" + stat + "/Label").AddComponent<UILabel>();
            }
            for (int i = 1; i <= 5; i++)
            {
                Scenes.Child(root, "RoleInfoContainer/RoleInfo/Grading/Grading/Star" + i + "/Full");
            }
            string[] story = { "1/NameLabel", "2/AgeLabel", "2/BloodLabel", "3/ConstellationLabel", "3/BWHLabel", "4/HeightLabel", "4/WeightLabel", "5/StoryContentLabel" };
            foreach (string line in story)
            {
                Scenes.Child(root, "RoleInfoContainer/RoleStory/StoryView/" + line).AddComponent<UILabel>();
            }
            GameObject skills = Scenes.Child(root, "RoleInfoContainer/RoleSkill");
            Scenes.Child(skills, "MoveList").AddComponent<UIScrollView>();
            MovesContaniner moves = skills.AddComponent<MovesContaniner>();
            moves.movesItemGrid = Scenes.Child(skills, "MoveList/Grid").AddComponent<UIGrid>();
            moves.movesAtlas = Scenes.Child(skills, "Atlas").AddComponent<UIAtlas>();
            Scenes.Child(root, "RoleName").AddComponent<UILabel>();
            Scenes.Child(root, "picPlayerDrag").AddComponent<UIEventListener>();
            root.AddComponent<BWUIShowRoleView>();
            return root;
        }

        /// <summary>
        /// One row of the fighter list: a button with the fighter's name.
        /// </summary>
        private static GameObject RoleItem()
        {
            GameObject root = Engine.NewPrefab("roleNameButton", typeof(UIButton));
            Scenes.Child(root, "RoleNameLabel").AddComponent<UILabel>();
            return root;
        }

        /// <summary>
        /// One row of a move list: the command icons (laid out by a grid), type, name and tip.
        /// </summary>
        private static GameObject MoveItem()
        {
            GameObject root = Engine.NewPrefab("MoveItem");
            Scenes.Child(root, "SpriteMove").AddComponent<UIGrid>();
            foreach (string label in new[] { "MoveType", "MoveName", "MoveTip" })
            {
                Scenes.Child(root, label).AddComponent<UILabel>();
            }
            return root;
        }

        /// <summary>
        /// The dance timeline: one track per dancer (danceTrack0, 1, ...) with a dance clip, and the
        /// camera track the stage binds its main camera to.
        /// </summary>
        private static TimelineAsset Timeline(int dancers)
        {
            TimelineAsset timeline = new TimelineAsset { name = "myTimeline" };
            for (int i = 0; i < dancers; i++)
            {
                TimelineClip clip = timeline.CreateTrack<PlayableTrack>(null, "danceTrack" + i).CreateClip<DanceClip>();
                clip.duration = 30.0;
            }
            timeline.CreateTrack<PlayableTrack>(null, "CinemaTrack");
            return timeline;
        }

        /// <summary>
        /// Scene "DanceStage": the pad reader, the main camera, the director's camera rigs (the
        /// orbit one turned by the player), the dancers' spots and the runner, and the dance UI.
        /// </summary>
        public static DanceUI DanceStage()
        {
            new GameObject("SteamController").AddComponent<SteamControllerTest>();
            GameObject main = new GameObject("Main Camera");
            main.tag = "MainCamera";
            main.AddComponent<Camera>();
            main.transform.position = new Vector3(0f, 1.5f, -6f);

            GameObject stage = new GameObject("Stage");
            Transform center = Scenes.Child(stage, "Center").transform;
            center.localPosition = new Vector3(0f, 1f, 0f);
            GameObject rigs = new GameObject("CameraRigs");
            StageDirector director = rigs.AddComponent<StageDirector>();
            director.cameraRigs = new[] { Scenes.Child(rigs, "Front"), Scenes.Child(rigs, "Side"), Scenes.Child(rigs, "Orbit") };
            foreach (GameObject rig in director.cameraRigs)
            {
                rig.SetActive(false);
                rig.AddComponent<Camera>();
            }
            DanceCamera orbit = director.cameraRigs[2].AddComponent<DanceCamera>();
            orbit.target = center;
            orbit.canRot = true;

            GameObject runner = new GameObject("Runner");
            runner.SetActive(false);
            Runner dance = runner.AddComponent<Runner>();
            dance.roleNames = (string[])Dancers.Clone();
            Vector3[] spots = { new Vector3(0f, 0f, 0f), new Vector3(-1.5f, 0f, 1f), new Vector3(1.5f, 0f, 1f) };
            dance.trans = new Transform[Dancers.Length];
            for (int i = 0; i < Dancers.Length; i++)
            {
                dance.trans[i] = Scenes.Child(stage, "Spot" + i).transform;
                dance.trans[i].localPosition = spots[i];
            }
            runner.SetActive(true);

            GameObject ui = new GameObject("DanceUI");
            ui.SetActive(false);
            DanceUI danceUI = ui.AddComponent<DanceUI>();
            danceUI.director = director;
            TweenAlpha fade = Scenes.Child(ui, "Panel/StoryEndPanel").AddComponent<TweenAlpha>();
            fade.from = 0f;
            fade.to = 1f;
            fade.duration = 1f;
            Scenes.Button(ui, "Panel/StoryEndPanel/AgainButton", danceUI.OnAgainButton);
            Scenes.Button(ui, "Panel/StoryEndPanel/BackButton", danceUI.OnBackMenu);
            Scenes.Button(ui, "Panel/ButtonPanel/CameraButton", danceUI.ChangeCamera);
            Scenes.Button(ui, "Panel/ButtonPanel/BackButton", danceUI.OnBackMenu);
            Scenes.Button(ui, "Panel/ButtonPanel/SongButton", danceUI.ChangeSong).gameObject.AddComponent<UIPopupList>();
            Scenes.Button(ui, "Panel/ButtonPanel/SelectButton", danceUI.ChangeDancer).gameObject.AddComponent<UIPopupList>();
            foreach (string popup in new[] { "SongButton", "SelectButton" })
            {
                Scenes.Child(ui, "Panel/ButtonPanel/" + popup + "/nameLabel");
                Scenes.Child(ui, "Panel/ButtonPanel/" + popup + "/Label");
            }
            ui.SetActive(true);
            return danceUI;
        }

        /// <summary>
        /// The presenter's body (AvatarType.ShowGirl in the cartoon style): the creator's body with
        /// touch colliders on layer 10 where the reactions expect them (head, chest left/right, hands,
        /// hips left/right, waist) and SimpleTouch.
        /// </summary>
        private static GameObject TouchBody()
        {
            GameObject body = CreatorScene.Body("body2dtouch");
            Vector3[] spots =
            {
                new Vector3(0f, 1.6f, 0f), new Vector3(-0.1f, 1.3f, 0f), new Vector3(0.1f, 1.3f, 0f), new Vector3(-0.4f, 0.9f, 0f),
                new Vector3(0.4f, 0.9f, 0f), new Vector3(-0.15f, 0.85f, 0f), new Vector3(0.15f, 0.85f, 0f), new Vector3(0f, 1.05f, 0f)
            };
            string[] names = { "TouchHead", "TouchChest_L", "TouchChest_R", "TouchHand_L", "TouchHand_R", "TouchHip_L", "TouchHip_R", "TouchWaist" };
            Collider[] touch = new Collider[spots.Length];
            for (int i = 0; i < spots.Length; i++)
            {
                GameObject part = Scenes.Child(body, names[i]);
                part.layer = 10;
                part.transform.localPosition = spots[i];
                CapsuleCollider collider = part.AddComponent<CapsuleCollider>();
                collider.radius = 0.05f;
                collider.height = 0.1f;
                touch[i] = collider;
            }
            body.GetComponent<ColliderManage>().touchCollider = touch;
            body.AddComponent<SimpleTouch>();
            return body;
        }

        /// <summary>
        /// The main camera of "Main", facing the presenter's spot (showRoleTrans) from the front.
        /// </summary>
        public static void PresenterCamera()
        {
            GameObject main = new GameObject("Main Camera");
            main.tag = "MainCamera";
            main.transform.position = new Vector3(0f, 1.2f, -3f);
            main.AddComponent<Camera>();
        }
    }

    /// <summary>
    /// A dance clip of the stage timeline (the art's animation track): plays its state on the
    /// animator of the object bound to its track.
    /// </summary>
    public class DanceClip : PlayableAsset
    {
        public string state = "Dance";

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            return ScriptPlayable<DanceMove>.Create(graph, new DanceMove { state = state });
        }
    }

    public class DanceMove : PlayableBehaviour
    {
        public string state;

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            ((GameObject)playerData).GetComponent<Animator>().Play(state);
        }
    }
}
