/*
 * Builds each fight map scene and the prefabs a fight loads, all in code. Register reads the
 * MapData table and registers one scene per data row, every one of which runs Build. It also
 * registers the two battle bodies, one animator controller and one actions prefab per
 * PlayerNameType name, and the two camera prefabs. Build wires the camera tree, then the
 * FightGlobal tree with its controller, HUD, banners and pause UI while inactive, and switches it
 * on before adding the game-over and guide UI. Actions are put together through the Action, Attack
 * and Sound helpers. Serialized fills null list, array and serializable-class fields before those
 * helpers append to them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// A fight: the map scenes (one per MapData SceneID) with the fight objects and the HUD, and the
    /// prefabs the fight loads (the battle body, each fighter's animator controller and actions, the
    /// action camera, the lose camera).
    /// </summary>
    public static class FightScene
    {
        /// <summary>
        /// The PlayerNameType names in declaration order. Register makes one controller and one
        /// actions prefab per name. Actions looks each name up in Specials, and a name without an
        /// entry gets no special.
        /// </summary>
        public static readonly string[] Fighters = Enum.GetNames(typeof(PlayerNameType));

        public static void Register()
        {
            // The table is split on CRLF only, and empty lines are dropped, so each remaining line
            // is one row.
            TextAsset maps = Resources.Load<TextAsset>("Templates/MapData");
            string[] lines = maps.text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            // Starting at index 2 skips the first two rows. Every later row must have at least
            // three comma-separated cells, because cell 2 is read as the scene name.
            for (int i = 2; i < lines.Length; i++)
            {
                // The lambda ignores the row, so every map scene is built the same way. Only the
                // name it is registered under differs.
                Engine.RegisterScene(lines[i].Split(',')[2], () => Build());
            }
            // One battle body for each body style, matching the creator's Avatarbody and body2d.
            Engine.RegisterResource("Avatarbattle", Body("Avatarbattle"));
            Engine.RegisterResource("body2dbattle", Body("body2dbattle"));
            foreach (string fighter in Fighters)
            {
                // For a name X the keys are "Animator/XController" and "Action/XActions". These
                // match the names Controller and Actions give their results.
                Engine.RegisterResource("Animator/" + fighter + "Controller", Controller(fighter));
                Engine.RegisterResource("Action/" + fighter + "Actions", Actions(fighter));
            }
            Engine.RegisterResource("Prefabs/Global/ActionCameraRoot", ActionCameraRoot());
            // The lose camera prefab is just an object with a Camera.
            Engine.RegisterResource("Prefabs/Global/LoseCamera", Engine.NewPrefab("LoseCamera", typeof(Camera)));
        }

        /// <summary>
        /// A map scene: cameras, FightGlobal with its managers and the fight UI (banners, HUD).
        /// </summary>
        public static FightGlobal Build()
        {
            new GameObject("SteamController").AddComponent<SteamControllerTest>();

            // Camera tree: CameraRoot (tagged, 1.5 up and 9 back) holds CameraRootForShake, which
            // holds the main camera, the background camera and the inactive skill mask. The
            // CameraRoot component is added only after these children exist.
            GameObject cameraRoot = new GameObject("CameraRoot");
            cameraRoot.tag = "CameraRoot";
            cameraRoot.transform.position = new Vector3(0f, 1.5f, -9f);
            GameObject shake = Scenes.Child(cameraRoot, "CameraRootForShake");
            GameObject main = Scenes.Child(shake, "MainCamera");
            // The MainCamera tag is what Camera.main looks up.
            main.tag = "MainCamera";
            main.AddComponent<Camera>();
            Scenes.Child(shake, "BackgroundCamera").AddComponent<Camera>();
            Scenes.Child(shake, "NormalBigSkillMask").SetActive(false);
            cameraRoot.AddComponent<CameraRoot>();
            new GameObject("PlayerCamera").AddComponent<Camera>();
            // The notices and message boxes (pad plugged in or pulled, a rival who left).
            Scenes.TopTipSlots(new GameObject("TipsContainer"));

            // Unity holds back Awake for components added to an inactive object until it is
            // activated. Keeping the root off means the FightSceneController, HUD and FightGlobal
            // wake only once every field below has been assigned.
            GameObject root = new GameObject("FightGlobal");
            root.SetActive(false);
            FightSceneController controller = Scenes.Child(root, "FightSceneController").AddComponent<FightSceneController>();
            // The network player online versus spawns once both sides have loaded.
            controller.PlayerNetController = Resources.Load<GameObject>(NetScene.NetPlayer).GetComponent<SteamMultiplayer.Core.Identity>();
            // Each material's shader is looked up by name with Shader.Find.
            controller.fireGlowMaterial = new Material(Shader.Find("FireGlow"));
            controller.lightingGlowMaterial = new Material(Shader.Find("LightingGlow"));
            controller.ghostFireMaterial = new Material(Shader.Find("GhostFire"));
            controller.gameObject.AddComponent<AIrecord>();
            controller.gameObject.AddComponent<AICommander>();
            Scenes.Child(root, "PositionController").AddComponent<PositionController>();
            Scenes.Child(root, "CameraController").AddComponent<CameraController>();
            // Hud runs first, because its returned object becomes the banners' backgroundContainer
            // reference.
            GameObject panel = Scenes.Child(root, "FightUI/Panel");
            // The HUD panel is hidden (its clock stopped) until the opening banners are over.
            Banners(Scenes.Child(panel, "GameContainer"), Hud(Scenes.Child(panel, "BackgroundContainer")));
            // The pause UI is added while the root is still inactive, so it wakes together with
            // FightGlobal at activation.
            PauseScene.Build(panel);
            // FightGlobal is added last, so its Awake at activation follows the wiring above. It
            // is returned to the caller, and the scene lambdas ignore it.
            FightGlobal global = root.AddComponent<FightGlobal>();
            root.SetActive(true);
            // These two are built after activation, so their components wake as soon as they are
            // added.
            GameOverScene.Build(panel);
            GuideScene.Build(panel);
            return global;
        }

        /// <summary>
        /// GameContainer: the round, number, fight, KO, time-up, win and lose banners with their tweens.
        /// </summary>
        private static GameContainer Banners(GameObject go, GameObject background)
        {
            // Each listed tween type is added to the named child with a 0.3 s duration.
            // FightSprite, for example, gets three tweens.
            Tween(go, "FightSprite", typeof(TweenScale), typeof(TweenHeight), typeof(TweenWidth));
            // With no tween types, Tween only makes the child.
            Tween(go, "KOSprite");
            Tween(go, "KOSprite2");
            Tween(go, "LoseSprite", typeof(TweenHeight), typeof(TweenScale));
            Tween(go, "WinSprite", typeof(TweenHeight), typeof(TweenScale));
            Tween(go, "RoundSprite", typeof(TweenScale));
            Tween(go, "OneSprite", typeof(TweenScale));
            Tween(go, "TwoSprite", typeof(TweenScale));
            Tween(go, "FinalSprite", typeof(TweenScale));
            Tween(go, "One", typeof(TweenScale), typeof(TweenAlpha));
            Tween(go, "Two", typeof(TweenScale), typeof(TweenAlpha));
            Tween(go, "Final", typeof(TweenScale), typeof(TweenAlpha));
            Tween(go, "Fight", typeof(TweenWidth), typeof(TweenHeight), typeof(TweenAlpha), typeof(TweenScale));
            Tween(go, "Ko");
            Tween(go, "Ko2");
            // The label goes on after the tweens, on the same object Tween returns.
            Tween(go, "TimeOverLabel", typeof(TweenScale), typeof(TweenHeight)).AddComponent<UILabel>();
            Scenes.Child(go, "WaitLabel");
            // The container's other panels are plain children found or made under GameContainer.
            GameContainer container = go.AddComponent<GameContainer>();
            container.backgroundContainer = background;
            container.fightGuideContainer = Scenes.Child(go, "FightGuideContainer");
            container.menuContainer = Scenes.Child(go, "MenuContainer");
            container.guideContainer = Scenes.Child(go, "GuideContainer");
            container.practicePanel = Scenes.Child(go, "PracticePanel");
            return container;
        }

        /// <summary>
        /// BackgroundContainer: life, stun, energy and anger bars, names, portraits, combo and counter
        /// notices, round wins and the clock.
        /// </summary>
        private static GameObject Hud(GameObject go)
        {
            // Every HUD path starts with this prefix, so these objects sit under a
            // BackgroundContainer child of go, not directly on go.
            string b = "BackgroundContainer/";
            // Player 1 then player 2. For p = 1 the name label path is
            // "BackgroundContainer/P1root/P1roleNameLabel", and the portrait texture is
            // "p1Texture" with a lowercase p.
            for (int p = 1; p <= 2; p++)
            {
                Scenes.Child(go, b + "P" + p + "winGrid/Win1");
                Scenes.Child(go, b + "P" + p + "winGrid/Win2");
                string root = b + "P" + p + "root/";
                Scenes.Child(go, root + "P" + p + "roleNameLabel").AddComponent<UILabel>();
                Scenes.Child(go, root + "Player" + p + "NameLabel").AddComponent<UILabel>();
                Scenes.Child(go, root + "P" + p + "cmdLabel").AddComponent<UILabel>();
                Scenes.Child(go, root + "p" + p + "Texture").AddComponent<UITexture>();
                // The anger bar is a sprite and a slider on the same object, with a fade tween.
                GameObject anger = Scenes.Child(go, b + "P" + p + "Portrait/Anger");
                anger.AddComponent<UISprite>();
                anger.AddComponent<UISlider>();
                anger.AddComponent<TweenAlpha>();
                Scenes.Child(go, b + "P" + p + "Portrait/BattleRageFX");
                Scenes.Child(go, b + "P" + p + "Portrait/Angerfx");
                // The combo block slides as a whole, and its label also scales.
                Scenes.Child(go, b + "P" + p + "Combo").AddComponent<TweenPosition>();
                Tween(go, b + "P" + p + "Combo/ComboLabel", typeof(TweenScale)).AddComponent<UILabel>();
                Scenes.Child(go, b + "P" + p + "Combo/Hit").AddComponent<UISprite>();
                Tween(go, b + "P" + p + "GoodSprite", typeof(TweenPosition), typeof(TweenScale)).AddComponent<UISprite>();
                Tween(go, b + "P" + p + "CounterSprite", typeof(TweenPosition), typeof(TweenScale)).AddComponent<UISprite>();
            }
            Scenes.Child(go, b + "PlayerScore").AddComponent<UILabel>();
            Scenes.Child(go, b + "HighScore").AddComponent<UILabel>();
            Scenes.Child(go, b + "TimeSprite/TimeLabel").AddComponent<UILabel>();
            Scenes.Child(go, b + "TimeSprite/MaxTime");
            BackgroundContainer hud = go.AddComponent<BackgroundContainer>();
            hud.fightMenuContainer = Scenes.Child(go, "FightMenuContainer");
            hud.guideMenuContainer = Scenes.Child(go, "GuideMenuContainer");
            // Both life bars start full at 1.
            hud.p1LifeSlider = Scenes.Child(go, b + "P1Life").AddComponent<UISlider>();
            hud.p2LifeSlider = Scenes.Child(go, b + "P2Life").AddComponent<UISlider>();
            hud.p1LifeSlider.value = 1f;
            hud.p2LifeSlider.value = 1f;
            hud.p1SecondSlider = Scenes.Child(go, b + "P1Second").AddComponent<UISprite>();
            hud.p2SecondSlider = Scenes.Child(go, b + "P2Second").AddComponent<UISprite>();
            hud.p1stunSlider = Scenes.Child(go, b + "P1Stun").AddComponent<UISlider>();
            hud.p2stunSlider = Scenes.Child(go, b + "P2Stun").AddComponent<UISlider>();
            // The lists are created empty here because Energy only appends to them.
            hud.p1EnergyEffectList = new List<TweenAlpha>();
            hud.p2EnergyEffectList = new List<TweenAlpha>();
            hud.p1EnergyMaxEffectList = new List<TweenScale>();
            hud.p2EnergyMaxEffectList = new List<TweenScale>();
            hud.p1EnergySliderList = new List<UISlider>();
            hud.p2EnergySliderList = new List<UISlider>();
            hud.p1EnergySpriteList = new List<GameObject>();
            hud.p2EnergySpriteList = new List<GameObject>();
            // Five bars per side, in order, so list index 0 holds Energy1 and index 4 holds
            // Energy5. The calls alternate between players, but each side's lists only get that
            // side's bars.
            for (int i = 1; i <= 5; i++)
            {
                Energy(go, b + "P1Energy" + i, hud.p1EnergySliderList, hud.p1EnergySpriteList, hud.p1EnergyEffectList, hud.p1EnergyMaxEffectList);
                Energy(go, b + "P2Energy" + i, hud.p2EnergySliderList, hud.p2EnergySpriteList, hud.p2EnergyEffectList, hud.p2EnergyMaxEffectList);
            }
            return go;
        }

        /// <summary>
        /// Appends exactly one entry to each of the four lists, so the same index in all four
        /// refers to the same bar. The Flash child gives its TweenAlpha. The Max child carries
        /// scale and alpha tweens, but only its TweenScale is recorded.
        /// </summary>
        private static void Energy(GameObject go, string path, List<UISlider> sliders, List<GameObject> sprites, List<TweenAlpha> effects, List<TweenScale> maxEffects)
        {
            sliders.Add(Scenes.Child(go, path).AddComponent<UISlider>());
            sprites.Add(Scenes.Child(go, path + "/Full"));
            GameObject effect = Tween(go, path + "/Flash", typeof(TweenAlpha));
            effect.AddComponent<UISprite>();
            effects.Add(effect.GetComponent<TweenAlpha>());
            GameObject max = Tween(go, path + "/Max", typeof(TweenScale), typeof(TweenAlpha));
            maxEffects.Add(max.GetComponent<TweenScale>());
        }

        /// <summary>
        /// A child with the given tweens, each lasting 0.3 s.
        /// </summary>
        private static GameObject Tween(GameObject parent, string path, params Type[] tweens)
        {
            // Each type is cast to UITweener, so every type passed in must derive from it or the
            // cast throws. Every tween gets the same 0.3 s duration.
            GameObject go = Scenes.Child(parent, path);
            foreach (Type type in tweens)
            {
                ((UITweener)go.AddComponent(type)).duration = 0.3f;
            }
            return go;
        }

        /// <summary>
        /// The skill camera rig CameraController instantiates once.
        /// </summary>
        private static GameObject ActionCameraRoot()
        {
            // The same names as the scene's shake and background cameras. Here the skill mask sits
            // under BackgroundCamera and starts inactive.
            GameObject root = Engine.NewPrefab("ActionCameraRoot");
            Scenes.Child(root, "CameraRootForShake/BackgroundCamera").AddComponent<Camera>();
            Scenes.Child(root, "CameraRootForShake/BackgroundCamera/NormalBigSkillMask").SetActive(false);
            return root;
        }

        /// <summary>
        /// The battle body: the creator's body (CreatorScene.Body) with the fighter's components, the
        /// bones the hit boxes use placed standing 1.8 high, facing +z, and the hit boxes.
        /// </summary>
        private static GameObject Body(string name)
        {
            // Starts from the creator body and adds PlayerController. The Bone calls below then
            // set local positions on its paths and add the marker bones (Root_M, Chest_M, Head_M,
            // elbows, fingers, knees, toes).
            GameObject root = CreatorScene.Body(name);
            root.AddComponent<PlayerController>();
            // Positions are local to each parent. The head ends up at 1 (Hips) + 0.4 (Chest) + 0.4
            // (Head) = 1.8, and the toes at 1 − 0.5 − 0.45 = 0.05, assuming Spine and Neck stay at
            // zero.
            Bone(root, "Hips", 0f, 1f, 0f);
            Bone(root, "Hips/Root_M", 0f, 0f, 0f);
            Bone(root, "Hips/Spine/Chest", 0f, 0.4f, 0f);
            Bone(root, "Hips/Spine/Chest/Chest_M", 0f, 0f, 0f);
            Bone(root, "Hips/Spine/Chest/Neck/Head", 0f, 0.4f, 0f);
            Bone(root, "Hips/Spine/Chest/Neck/Head/Head_M", 0f, 0f, 0f);
            Bone(root, "Hips/Spine/Chest/Breast_L", -0.1f, 0f, 0.1f);
            Bone(root, "Hips/Spine/Chest/Breast_R", 0.1f, 0f, 0.1f);
            foreach (string side in new[] { "L", "R" })
            {
                // Left is −x. Arms sit 0.2 out and thighs 0.75 × 0.2 = 0.15 out. Elbows, fingers,
                // knees and toes all lean forward on +z.
                float x = side == "L" ? -0.2f : 0.2f;
                Bone(root, "Hips/Spine/Chest/Elbow_" + side, x, -0.1f, 0.25f);
                Bone(root, "Hips/Spine/Chest/Elbow_" + side + "/MiddleFinger1_" + side, 0f, 0.1f, 0.35f);
                Bone(root, "Hips/Thigh_" + side, x * 0.75f, 0f, 0f);
                Bone(root, "Hips/Thigh_" + side + "/Knee_" + side, 0f, -0.5f, 0.1f);
                Bone(root, "Hips/Thigh_" + side + "/Knee_" + side + "/Toes_" + side, 0f, -0.45f, 0.1f);
            }
            // The hit boxes as the editor made them (HitBoxManager.Reset): one per body part, found by
            // bone name.
            HitBoxManager hitBoxes = root.GetComponent<HitBoxManager>();
            // Eleven boxes, for BodyPartType values 1 through 11. Value 0 gets no box. Each box is
            // reset before it joins the list.
            for (int i = 1; i < 12; i++)
            {
                HitBox box = new HitBox { bodyPartType = (BodyPartType)i, hitBoxManager = hitBoxes };
                box.ResetHitBox();
                hitBoxes.hitBoxList.Add(box);
            }
            hitBoxes.type = HitBoxManagerType.Player;
            return root;
        }

        /// <summary>
        /// Sets the position relative to the bone's parent, not in world space.
        /// </summary>
        private static GameObject Bone(GameObject root, string path, float x, float y, float z)
        {
            GameObject bone = Scenes.Child(root, path);
            bone.transform.localPosition = new Vector3(x, y, z);
            return bone;
        }

        /// <summary>
        /// Every state the actions and the data tables name, with its clip length in seconds.
        /// </summary>
        private static readonly (string state, float length)[] States =
        {
            ("Idle", 2f), ("Walk", 1f), ("WalkBack", 1f), ("Jump", 0.8f), ("Squat", 1f),
            ("SquatDefend", 1f), ("SquatDefendHit", 0.3f), ("IdleDefend", 0.3f),
            ("Punch", 0.5f), ("Kick", 1f), ("Throw", 0.6f), ("Thrown", 1f),
            ("BeHitUp", 0.4f), ("BeHitDown", 0.4f), ("SquatBeHit", 0.4f), ("HitDown", 1f),
            ("Down", 1f), ("GetUp", 0.5f), ("RuChang", 1f), ("WinSmall", 1.5f), ("WinBig", 1.5f), ("Lose", 1.5f),
            ("Special", 0.8f), ("S", 0.8f), ("SuperS", 1.2f),
        };

        /// <summary>
        /// The states whose clips fire OnPlayAudio at 20% of their length: 0.1 s into a 0.5 s
        /// Punch, 0.2 s into a 1 s Kick.
        /// </summary>
        private static readonly string[] Swings = { "Punch", "Kick", "Throw", "Special", "S", "SuperS" };

        /// <summary>
        /// Each fighter's motion special (its SkillGesture table's row 4) by the command that does it.
        /// </summary>
        private static readonly Dictionary<string, CommandType> Specials = new Dictionary<string, CommandType>
        {
            { "Claudia", CommandType.D_F__P }, { "NvBoss", CommandType.D_B__P }, { "Suger", CommandType.D_B__E },
            { "Lighting", CommandType.F_D_F__P }, { "WuNiang", CommandType.D_B__K }, { "BuHuaGu", CommandType.F_D_F__E },
            { "JiXieNv", CommandType.D_F__E }, { "ZuiQuan", CommandType.F_D_F__K }, { "GuiNv", CommandType.D_B__K }, { "Yulya", CommandType.D_F__P },
        };

        /// <summary>
        /// Each fighter gets its own controller with fresh clips, one per States entry, added in
        /// the array's order. Clips only carry a name, a length and events.
        /// </summary>
        private static RuntimeAnimatorController Controller(string fighter)
        {
            RuntimeAnimatorController controller = new RuntimeAnimatorController { name = fighter + "Controller" };
            foreach (var (state, length) in States)
            {
                AnimationClip clip = new AnimationClip { name = state, length = length };
                // The attacks' clips raise OnPlayAudio as the blow swings.
                if (Array.IndexOf(Swings, state) >= 0)
                {
                    clip.AddEvent(new AnimationEvent { functionName = "OnPlayAudio", time = length * 0.2f });
                }
                // The big win pose calls OnShowRolePic (the match end) two thirds through.
                if (state == "WinBig")
                {
                    // For WinBig's 1.5 s clip the event fires at 1.5 × 2 / 3 = 1.0 s.
                    clip.AddEvent(new AnimationEvent { functionName = "OnShowRolePic", time = length * 2f / 3f });
                }
                controller.AddState(state, clip);
            }
            return controller;
        }

        /// <summary>
        /// A fighter's actions (the move set every fighter shares, and its own special): walk, jump,
        /// crouch, blocks, punch, kick, throw, the S attack and super, the hit reactions, the intro
        /// and the end poses.
        /// </summary>
        private static GameObject Actions(string fighter)
        {
            GameObject root = Engine.NewPrefab(fighter + "Actions");
            // The ground states. Except removes the action's own state, so Idle can be entered
            // from the other five ground states but not from itself.
            StateType[] ground = { StateType.Idle, StateType.MoveForward, StateType.MoveBackward, StateType.Squat, StateType.SquatDefend, StateType.IdleDefend };
            Action<Idle>(root, "Idle", StateType.Idle, ActionMoveType.Normal, ActionPosType.GroundIdle, new[] { CommandType.Idle }, Except(ground, StateType.Idle), "Idle", "Idle", "Idle");
            // Forward walking speed is set to 3. No other action here gets a moveSpeed.
            Action<MoveForward>(root, "MoveForward", StateType.MoveForward, ActionMoveType.Normal, ActionPosType.GroundIdle, new[] { CommandType.F }, Except(ground, StateType.MoveForward), "Walk").moveSpeed = 3f;
            // Walking back is the guard: a hit lands on a Defend action as a block.
            Action<MoveBackward>(root, "MoveBackward", StateType.MoveBackward, ActionMoveType.Defend, ActionPosType.GroundIdle, new[] { CommandType.B }, Except(ground, StateType.MoveBackward), "WalkBack");
            // A jump starts only from standing or walking, on up, up-forward or up-back. Its 0.8 s
            // jumpTime equals the Jump clip's length in States.
            Jump jump = Action<Jump>(root, "Jump", StateType.Jump, ActionMoveType.Normal, ActionPosType.GroundIdle, new[] { CommandType.U, CommandType.UF, CommandType.UB }, new[] { StateType.Idle, StateType.MoveForward, StateType.MoveBackward }, "Jump", "Jump", "Jump");
            jump.jumpHigh = 2f;
            jump.jumpTime = 0.8f;
            jump.jumpID = 1;
            Sound(jump, AudioCreateTiming.StartAction, AudioIDType.Jump);
            // Squat takes down and down-forward. Down-back goes to SquatDefend on the next line
            // instead.
            Action<Squat>(root, "Squat", StateType.Squat, ActionMoveType.Normal, ActionPosType.GroundSquat, new[] { CommandType.D, CommandType.DF }, Except(ground, StateType.Squat), "Squat", "Squat");
            Action<SquatDefend>(root, "SquatDefend", StateType.SquatDefend, ActionMoveType.Defend, ActionPosType.GroundSquat, new[] { CommandType.DB }, Except(ground, StateType.SquatDefend), "SquatDefendHit", "SquatDefend", "SquatDefend");
            // IdleDefend lists no command and no source state.
            Action<IdleDefend>(root, "IdleDefend", StateType.IdleDefend, ActionMoveType.Defend, ActionPosType.GroundIdle, new CommandType[0], new StateType[0], "IdleDefend");
            StateType[] attackFrom = { StateType.Idle, StateType.MoveForward, StateType.MoveBackward };
            // The chains: a punch that hits cuts into another punch or a kick, a kick into a punch.
            Attack<NormalSkill>(root, "IdlePunch", StateType.IdlePunch, CommandType.P, attackFrom, "Punch").canCutToStateList.AddRange(new[] { StateType.IdlePunch, StateType.IdleKick });
            Attack<NormalSkill>(root, "IdleKick", StateType.IdleKick, CommandType.K, attackFrom, "Kick").canCutToStateList.Add(StateType.IdlePunch);
            // The throw is a SkillCatch on Skill1, triggered by E from the same standing states as
            // the punch and kick.
            Attack<SkillCatch>(root, "Throw", StateType.Skill1, CommandType.E, attackFrom, "Throw");
            // Fighters without a Specials entry get no Skill2 action at all.
            if (Specials.TryGetValue(fighter, out CommandType special))
            {
                // The motion ends crouched or guarding low, so the special starts from there too.
                StateType[] specialFrom = { StateType.Idle, StateType.MoveForward, StateType.MoveBackward, StateType.Squat, StateType.SquatDefend };
                NormalSkill skill = Attack<NormalSkill>(root, "Special", StateType.Skill2, special, specialFrom, "Special");
                // Overrides the Normal type that Attack set.
                skill.attackSkillType = AttackSkillType.Skill;
                // The special now has two sounds: Attack's swing whoosh and this charge sound at
                // the start of the action.
                Sound(skill, AudioCreateTiming.StartAction, AudioIDType.XuLi1);
            }
            // The S button: the anger super when the anger bar is half full or more (or kept full), else
            // the energy attack (the first action that passes is taken).
            Attack<NormalSkill>(root, "SuperS", StateType.Skill4, CommandType.S, attackFrom, "SuperS").attackSkillType = AttackSkillType.SuperS;
            Attack<NormalSkill>(root, "S", StateType.Skill3, CommandType.S, attackFrom, "S").attackSkillType = AttackSkillType.S;
            // The hit reactions, knock-downs, being thrown, the intro and the end poses list no
            // command and no source state.
            Action<IdleBeHit>(root, "IdleBeHit", StateType.IdleBeHit, ActionMoveType.BeAttack, ActionPosType.GroundIdle, new CommandType[0], new StateType[0], "BeHitUp", "BeHitDown");
            Action<SquatBeHit>(root, "SquatBeHit", StateType.SquatBeHit, ActionMoveType.BeAttack, ActionPosType.GroundSquat, new CommandType[0], new StateType[0], "SquatBeHit");
            Action<HitDown>(root, "HitDown", StateType.HitDown, ActionMoveType.BeAttack, ActionPosType.GroundDown, new CommandType[0], new StateType[0], "HitDown", "HitDown");
            Action<Downing>(root, "Downing", StateType.Downing, ActionMoveType.BeAttack, ActionPosType.GroundDown, new CommandType[0], new StateType[0], "Down", "GetUp");
            Action<BeThrowing>(root, "BeThrowing", StateType.BeThroing, ActionMoveType.BeAttack, ActionPosType.GroundIdle, new CommandType[0], new StateType[0], "Thrown");
            Action<RuChang>(root, "RuChang", StateType.RuChang, ActionMoveType.Other, ActionPosType.GroundIdle, new CommandType[0], new StateType[0], "RuChang");
            Action<Win>(root, "WinSmall", StateType.WinSmall, ActionMoveType.Other, ActionPosType.GroundIdle, new CommandType[0], new StateType[0], "WinSmall");
            Action<Win>(root, "WinBig", StateType.WinBig, ActionMoveType.Other, ActionPosType.GroundIdle, new CommandType[0], new StateType[0], "WinBig");
            Action<Lose>(root, "Lose", StateType.Lose, ActionMoveType.Other, ActionPosType.GroundIdle, new CommandType[0], new StateType[0], "Lose");
            return root;
        }

        /// <summary>
        /// Wraps Action as a standing Attack-type action with a single command. It sets
        /// attackSkillType to Normal, which callers may overwrite after it returns, and sets
        /// blockSuccessChangeTo to Null.
        /// </summary>
        private static T Attack<T>(GameObject root, string name, StateType state, CommandType command, StateType[] from, string animation) where T : NormalSkill
        {
            T skill = Action<T>(root, name, state, ActionMoveType.Attack, ActionPosType.GroundIdle, new[] { command }, from, animation);
            skill.attackSkillType = AttackSkillType.Normal;
            skill.blockSuccessChangeTo = StateType.Null;
            // The attack's effects: the foot dust when it starts.
            EffectManager effects = skill.gameObject.AddComponent<EffectManager>();
            // Run before appending, so infoList exists.
            Serialized(effects);
            // destroyValueWhenCreate is set here because Serialized only fills fields of objects
            // it is given, not of this new info object.
            effects.infoList.Add(new EffectCreateInfo { objectID = (int)ObjectType.JiaoBuYanWu, timing = EffectCreateTiming.StartAction, posType = EffectPosType.Player, destoryTime = 0.5f, destroyValueWhenCreate = new List<int>() });
            // The swing's whoosh, on its clip's OnPlayAudio.
            Sound(skill, AudioCreateTiming.PlayAudio, AudioIDType.Move);
            return skill;
        }

        /// <summary>
        /// A sound in the action's AudioCreater list, played at the timing.
        /// </summary>
        private static void Sound(ActionBase action, AudioCreateTiming timing, AudioIDType id)
        {
            // Reuses the action's AudioCreater if it has one. A second Sound call on the same
            // action appends to the same list instead of adding another component.
            AudioCreater sounds = action.GetComponent<AudioCreater>();
            if (sounds == null)
            {
                sounds = action.gameObject.AddComponent<AudioCreater>();
                sounds.audioCreateInfoList = new List<AudioCreateInfo>();
            }
            sounds.audioCreateInfoList.Add(new AudioCreateInfo { audioID = id, audioCreateTiming = timing });
        }

        /// <summary>
        /// One action object under the actions root, its inspector fields as the prefab holds them.
        /// </summary>
        private static T Action<T>(GameObject root, string name, StateType state, ActionMoveType move, ActionPosType pos, CommandType[] commands, StateType[] from, params string[] animations) where T : ActionBase
        {
            // Serialized runs before the AddRange calls, so the three lists are non-null when they
            // are filled.
            GameObject go = Scenes.Child(root, name);
            T action = go.AddComponent<T>();
            Serialized(action);
            action.stateType = state;
            action.moveType = move;
            action.posType = pos;
            // Every action built here uses NoCut as its face type.
            action.faceType = FaceType.NoCut;
            // Animation names are kept in the order given, as with "BeHitUp" then "BeHitDown" for
            // IdleBeHit.
            action.actionNameList.AddRange(animations);
            action.reciveCommandTypeList.AddRange(commands);
            action.canChangeFromStateList.AddRange(from);
            return action;
        }

        private static StateType[] Except(StateType[] states, StateType left)
        {
            // Keeps the order of the rest. Removing Squat from the six ground states leaves five.
            return Array.FindAll(states, s => s != left);
        }

        /// <summary>
        /// What the editor's serializer gives a component: empty lists and arrays, and an instance of
        /// each serializable class field.
        /// </summary>
        private static void Serialized(object target)
        {
            // Walks from the runtime type up to, but not including, MonoBehaviour. The target must
            // derive from MonoBehaviour, otherwise BaseType reaches null and GetFields is called
            // on it.
            for (Type t = target.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                // DeclaredOnly makes each level report only its own fields, so none is visited
                // twice.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    // Set fields are left alone. Value-type fields always box to non-null, so they
                    // are skipped too. UnityEngine.Object references and strings stay null.
                    if (f.GetValue(target) != null || f.FieldType.IsSubclassOf(typeof(UnityEngine.Object)) || f.FieldType == typeof(string))
                    {
                        continue;
                    }
                    if (f.FieldType.IsArray)
                    {
                        // An array field becomes a zero-length array of its element type.
                        f.SetValue(target, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    }
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)
                        || f.FieldType.IsClass && f.FieldType.IsDefined(typeof(SerializableAttribute), false))
                    {
                        f.SetValue(target, Activator.CreateInstance(f.FieldType));
                    }
                }
            }
        }
    }
}
