using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;

namespace Host
{
    /// <summary>
    /// The character creator and the clothing shop: their views and list items, the avatar's body,
    /// head and cloth prefabs, and the scene objects of "Main" they use (the creator's stand point and
    /// orbit camera, the shop's model point and camera, the avatar system).
    /// </summary>
    public static class CreatorScene
    {
        public const string PinchView = "UI/UIViews/BWUIPinchView";
        public const string StoreView = "UI/UIViews/BWUIStoreView";

        public static void RegisterPrefabs()
        {
            Engine.RegisterResource(PinchView, Pinch());
            Engine.RegisterResource(StoreView, Store());
            Engine.RegisterResource("UI/UIItem/ControlSlider", Slider());
            foreach (string item in new[] { "SelectButton", "SelectTitle", "SelectItem", "SelectCloth", "SelectType" })
            {
                Engine.RegisterResource("UI/UIItem/" + item, SelectItem(item));
            }
            Engine.RegisterResource("UI/UIItem/StoreItemType", StoreItem("StoreItemType"));
            Engine.RegisterResource("UI/UIItem/StoreItem", StoreItem("StoreItem"));
            Engine.RegisterResource("Avatarbody", Body("Avatarbody"));
            Engine.RegisterResource("Modelbody", Body("Modelbody"));
            Engine.RegisterResource("Avatarhead", Head("Avatarhead"));
            // The cartoon style's body and head (ServerData.style): the same bones, blank art.
            Engine.RegisterResource("body2d", Body("body2d"));
            Engine.RegisterResource("body2dmodel", Body("body2dmodel"));
            Engine.RegisterResource("head2d", Head("head2d"));
            // One prefab per cloth row that has a model (the table's name column; "none" has none).
            string[] rows = Resources.Load<TextAsset>("Templates/ClothItem").text.Split(new[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 2; i < rows.Length; i++)
            {
                string[] cells = rows[i].Split(',');
                if (cells[1] != "none")
                {
                    Engine.RegisterResource("Cloth/" + cells[1], Cloth(cells[1], cells[2]));
                }
            }
        }

        /// <summary>
        /// The objects scene "Main" holds for these views; built after the login has loaded the
        /// tables (the avatar system reads the cloth table when it wakes).
        /// </summary>
        public static void BuildStage()
        {
            new GameObject("AvatarSystem").AddComponent<AvatarSystem>();
            new GameObject("peplePoint");

            GameObject rig = new GameObject("PinchCamera");
            rig.SetActive(false);
            Transform pivot = Scenes.Child(rig, "fovPoint").transform;
            pivot.localPosition = new Vector3(0f, 1f, 0f);
            Camera camera = Scenes.Child(rig, "Camera").AddComponent<Camera>();
            camera.gameObject.AddComponent<PostProcessingBehaviour>().profile = new PostProcessingProfile();
            PinchCamera pinch = rig.AddComponent<PinchCamera>();
            pinch.fovPoint = pivot;
            pinch.pinchCamera = camera;
            // The creator view switches both on while it is open.
            pinch.enabled = false;
            camera.enabled = false;
            rig.SetActive(true);

            GameObject model = new GameObject("modelTrans");
            Transform look = Scenes.Child(model, "lookPoint").transform;
            look.localPosition = new Vector3(0f, 1f, 0f);
            GameObject effect = Scenes.Child(model, "mainFX");
            effect.SetActive(false);
            GameObject showCamera = Scenes.Child(effect, "Camera");
            showCamera.AddComponent<Camera>();
            showCamera.AddComponent<DanceCamera>().target = look;
        }

        /// <summary>
        /// The creator: left toggles and option buttons, right lists, palette, preset load/save menus,
        /// the photo and naming panels, and the card maker (CutScreen) with its blank card templates.
        /// </summary>
        private static GameObject Pinch()
        {
            GameObject root = Engine.NewPrefab("BWUIPinchView");
            string[] buttons =
            {
                "Container/BackButton", "Right/BtnLoad", "Right/BtnSave", "Down/PhotoRoot/BtnYes", "Down/PhotoRoot/BtnCancel",
                "Down/NewCharactor/BtnYes", "Down/NewCharactor/BtnCancel"
            };
            foreach (string button in buttons)
            {
                Scenes.Child(root, button).AddComponent<UIButton>();
            }
            foreach (string option in new[] { "op2", "op3", "op4" })
            {
                foreach (string button in new[] { "BtnPup", "BtnPdown", "BtnReset" })
                {
                    Scenes.Child(root, "Left/Option/" + option + "/" + button).AddComponent<UIButton>();
                }
            }
            for (int i = 1; i <= 6; i++)
            {
                if (i <= 3)
                {
                    Scenes.Child(root, "Right/load/BtnLoad" + i).AddComponent<UIButton>();
                }
                Scenes.Child(root, "Right/save/BtnSave" + i).AddComponent<UIButton>();
            }
            GameObject person = Scenes.Child(root, "Left/BtnPerson");
            person.AddComponent<UIButton>();
            // The two list tabs are one toggle group, the four layer views another.
            UIToggle personTab = person.AddComponent<UIToggle>();
            personTab.group = 1;
            personTab.value = true;
            Scenes.Child(root, "Left/BtnCloth").AddComponent<UIToggle>().group = 1;
            for (int i = 1; i <= 4; i++)
            {
                UIToggle view = Scenes.Child(root, "Left/Option/op1/BtnToggle" + i).AddComponent<UIToggle>();
                view.group = 2;
                view.value = i == 1;
            }
            Scenes.Child(root, "Down/NewCharactor/UserCode").AddComponent<UIInput>();
            Scenes.Child(root, "Down/TipsLabel").AddComponent<UILabel>();
            Scenes.Child(root, "Right/Cloth/Texture").AddComponent<UITexture>();
            foreach (string list in new[] { "Down/NewCharactor/RoleList", "Left/SelectList", "Right/PinchList", "Right/ColorList", "Right/Cloth/ClothList" })
            {
                Scenes.Child(root, list).AddComponent<UIScrollView>();
                Scenes.Child(root, list + "/Grid").AddComponent<UIGrid>();
            }
            Scenes.Child(root, "Right/BackA");
            Scenes.Child(root, "Right/BackB");
            Palette(Scenes.Child(root, "Right/Palette"));
            CutScreen cards = Scenes.Child(root, "CutScreen").AddComponent<CutScreen>();
            cards.back0 = new Texture2D(16, 16);
            cards.back1 = new Texture2D(16, 16);
            cards.back2 = new Texture2D(16, 16);
            root.AddComponent<BWUIPinchView>();
            return root;
        }

        /// <summary>
        /// The shop: category and item lists, palette, buy and back buttons, the drag area that turns
        /// the model.
        /// </summary>
        private static GameObject Store()
        {
            GameObject root = Engine.NewPrefab("BWUIStoreView");
            Scenes.Child(root, "Container/BackButton").AddComponent<UIButton>();
            Scenes.Child(root, "Down/BtnYes").AddComponent<UIButton>();
            foreach (string list in new[] { "Left/SelectList", "Right/PinchList" })
            {
                Scenes.Child(root, list).AddComponent<UIScrollView>();
                Scenes.Child(root, list + "/Grid").AddComponent<UIGrid>();
            }
            Palette(Scenes.Child(root, "Right/Palette"));
            Scenes.Child(root, "picPlayerDrag").AddComponent<UIEventListener>();
            root.AddComponent<BWUIStoreView>();
            return root;
        }

        /// <summary>
        /// The colour picker: saturation/value square with its cursor, hue and alpha sliders, swatches,
        /// eyedropper and RGB labels.
        /// </summary>
        private static void Palette(GameObject palette)
        {
            UITexture zone = Scenes.Child(palette, "ColorZone").AddComponent<UITexture>();
            zone.width = 256;
            zone.height = 256;
            Scenes.Child(palette, "ColorZone/SelectPoint").AddComponent<UISprite>();
            Scenes.Child(palette, "Hue").AddComponent<UITexture>();
            Scenes.Child(palette, "Hue").AddComponent<UISlider>();
            Scenes.Child(palette, "Alpha").AddComponent<UISlider>();
            Scenes.Child(palette, "ColorRGB").AddComponent<UISprite>();
            Scenes.Child(palette, "ColorRGB/ColorA").AddComponent<UISprite>();
            Scenes.Child(palette, "BtnStraw").AddComponent<UIButton>();
            foreach (string label in new[] { "LabelR", "LabelG", "LabelB" })
            {
                Scenes.Child(palette, label).AddComponent<UILabel>();
            }
            palette.AddComponent<Palette>();
        }

        /// <summary>
        /// A slider row: name, value label and reset-to-default button.
        /// </summary>
        private static GameObject Slider()
        {
            GameObject root = Engine.NewPrefab("ControlSlider", typeof(UISlider));
            Scenes.Child(root, "Labelname").AddComponent<UILabel>();
            Scenes.Child(root, "DiffButton").AddComponent<UIButton>();
            Scenes.Child(root, "Label").AddComponent<UILabel>();
            root.AddComponent<ControlSlider>();
            return root;
        }

        /// <summary>
        /// A list button of the creator: caption, picture and price (shown for locked clothes).
        /// </summary>
        private static GameObject SelectItem(string name)
        {
            GameObject root = Engine.NewPrefab(name, typeof(UIButton), typeof(UIKeyNavigation));
            Scenes.Child(root, "Label").AddComponent<UILabel>();
            Scenes.Child(root, "Sprite").AddComponent<UISprite>();
            Scenes.Child(root, "price").AddComponent<UILabel>();
            Scenes.Child(root, "pricesp").AddComponent<UISprite>();
            root.AddComponent<ItemSelectBtn>();
            return root;
        }

        /// <summary>
        /// A list button of the shop: caption and price.
        /// </summary>
        private static GameObject StoreItem(string name)
        {
            GameObject root = Engine.NewPrefab(name, typeof(UIButton));
            Scenes.Child(root, "Label").AddComponent<UILabel>();
            Scenes.Child(root, "price").AddComponent<UILabel>();
            root.AddComponent<StoreItemBtn>();
            return root;
        }

        /// <summary>
        /// The body: the bones the pinch table moves (Hips, Breast_L/R, Thigh_L/R), the head bone the
        /// face follows, the two chest spring bones, a body capsule and the skin mesh.
        /// </summary>
        public static GameObject Body(string name)
        {
            GameObject root = Engine.NewPrefab(name, typeof(Animator));
            root.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "PinchController" };
            GameObject hips = Scenes.Child(root, "Hips");
            GameObject head = Scenes.Child(root, "Hips/Spine/Chest/Neck/Head");
            DynamicBone left = Scenes.Child(root, "Hips/Spine/Chest/Breast_L").AddComponent<DynamicBone>();
            DynamicBone right = Scenes.Child(root, "Hips/Spine/Chest/Breast_R").AddComponent<DynamicBone>();
            Scenes.Child(root, "Hips/Thigh_L");
            Scenes.Child(root, "Hips/Thigh_R");
            ColliderManage bones = root.AddComponent<ColliderManage>();
            bones.bodyCollider = new[] { hips.AddComponent<CapsuleCollider>() };
            bones.dymCollider = new List<DynamicBoneColliderBase>();
            bones.hairCollider = new List<DynamicBoneColliderBase> { head.AddComponent<DynamicBoneColliderBase>() };
            bones.bodydynamic = new List<DynamicBone> { left, right };
            bones.headbone = head.transform;
            bones.skinMesh = Scenes.Child(root, "Body").AddComponent<SkinnedMeshRenderer>();
            return root;
        }

        /// <summary>
        /// The head: the face mesh (seven expression blend shapes; face and eyelash materials), eyes,
        /// brows, and FaceRoot with the bones the face sliders move and the two gaze points.
        /// </summary>
        private static GameObject Head(string name)
        {
            GameObject root = Engine.NewPrefab(name);
            FaceCtrl face = root.AddComponent<FaceCtrl>();
            face.skinMesh = Scenes.Child(root, "Face").AddComponent<SkinnedMeshRenderer>();
            face.skinMesh.materials = new[] { new Material(Shader.Find("Face")) { name = "Face" }, new Material(Shader.Find("Face")) { name = "Eyelash" } };
            for (int i = 0; i < 7; i++)
            {
                face.skinMesh.SetBlendShapeWeight(i, 0f);
            }
            face.eyeMesh = Scenes.Child(root, "Eyes").AddComponent<SkinnedMeshRenderer>();
            face.eyebrowMesh = Scenes.Child(root, "Eyebrow").AddComponent<SkinnedMeshRenderer>();
            Scenes.Child(root, "FaceRoot/Jaw/Chin");
            face.eyeSightL = Scenes.Child(root, "FaceRoot/Eye_L/Sight_L").transform;
            face.eyeSightR = Scenes.Child(root, "FaceRoot/Eye_R/Sight_R").transform;
            return root;
        }

        /// <summary>
        /// A garment: one skinned mesh bound to the skeleton's Hips by name; hair and headwear also
        /// carry their own root bone (HT + the head bone's name) with a spring bone under it.
        /// </summary>
        private static GameObject Cloth(string name, string itemType)
        {
            GameObject root = Engine.NewPrefab(name);
            List<Transform> bones = new List<Transform> { Scenes.Child(root, "Armature/Hips").transform };
            if (itemType == "hair" || itemType == "headwear")
            {
                GameObject own = Scenes.Child(root, "Armature/HTHead");
                bones.Add(own.transform);
                bones.Add(Scenes.Child(own, "DB" + name).transform);
            }
            Scenes.Child(root, name + "Mesh").AddComponent<SkinnedMeshRenderer>().bones = bones.ToArray();
            return root;
        }
    }
}
