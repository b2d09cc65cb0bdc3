using System.IO;
using Steamworks;
using Xunit;
using UnityEngine;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    /// <summary>
    /// The character creator and the clothing shop, opened from the main menu.
    /// </summary>
    public class CreatorTests
    {
        /// <summary>
        /// A start up to scene "Main" (login, Loading), where the creator's and shop's scene objects
        /// are; the gold is the one Steam keeps for the player, the clothes owned are saved.
        /// </summary>
        private static BWUIMain StartToMain(int gold, string gotCloth = "1")
        {
            TestGame.Fresh();
            TestGame.ClearSaves();
            SteamUserStats.SetStat("playGold", gold);
            TestGame.Login(("isFirst", 1), ("GotCloth", gotCloth));
            return Assert.IsType<BWUIMain>(Views.NowShowView);
        }

        /// <summary>
        /// The text of the newest notice at the top of the screen.
        /// </summary>
        internal static string Tip()
        {
            Transform slots = GameObject.Find("TipsContainer/DynamicTopTip").transform;
            Transform slot = slots.Find("Transform1").childCount > 0 ? slots.Find("Transform1") : slots.Find("Transform2");
            return slot.GetChild(0).Find("ContentLabel").GetComponent<UILabel>().text;
        }

        /// <summary>
        /// Runs until the notices have faded, so the next one is shown.
        /// </summary>
        private static void WaitTips()
        {
            Transform slots = GameObject.Find("TipsContainer/DynamicTopTip").transform;
            Assert.True(Engine.RunUntil(() => slots.Find("Transform1").childCount == 0 && slots.Find("Transform2").childCount == 0, 400));
        }

        private static string[] Captions(Transform grid)
        {
            System.Collections.Generic.List<string> captions = new System.Collections.Generic.List<string>();
            foreach (Transform child in grid)
            {
                captions.Add(child.Find("Label").GetComponent<UILabel>().text);
            }
            return captions.ToArray();
        }

        /// <summary>
        /// The list button under grid whose caption is text.
        /// </summary>
        private static GameObject Item(Transform grid, string text)
        {
            foreach (Transform child in grid)
            {
                Transform label = child.Find("Label");
                if (label != null && label.GetComponent<UILabel>().text == text)
                {
                    return child.gameObject;
                }
            }
            throw new Xunit.Sdk.XunitException("no item '" + text + "' under " + grid.name);
        }

        private static UISlider Slider(Transform grid, string name)
        {
            foreach (Transform child in grid)
            {
                if (child.Find("Labelname").GetComponent<UILabel>().text == name)
                {
                    return child.GetComponent<UISlider>();
                }
            }
            throw new Xunit.Sdk.XunitException("no slider '" + name + "'");
        }

        /// <summary>
        /// The avatar standing at the creator's point.
        /// </summary>
        private static Transform Avatar()
        {
            Transform point = GameObject.Find("peplePoint").transform;
            Assert.Equal(1, point.childCount);
            return point.GetChild(0);
        }

        private static Color Tint(Transform avatar, string mesh)
        {
            return avatar.Find(mesh).GetComponent<SkinnedMeshRenderer>().material.GetColor("_TintColor");
        }

        private static BWUIPinchView OpenCreator(string gotCloth = "1")
        {
            BWUIMain menu = StartToMain(0, gotCloth);
            TestGame.Click(menu, "Down/pinchButton");
            return Assert.IsType<BWUIPinchView>(Views.NowShowView);
        }

        private static BWUIStoreView OpenShop(int gold)
        {
            BWUIMain menu = StartToMain(gold);
            TestGame.Click(menu, "Down/MallButton");
            return Assert.IsType<BWUIStoreView>(Views.NowShowView);
        }

        [Fact]
        public void SlidersMoveBonesAndThePaletteRecoloursTheSkin()
        {
            BWUIPinchView pinch = OpenCreator();
            Transform avatar = Avatar();
            Transform left = pinch.transform.Find("Left/SelectList/Grid");
            Transform sliders = pinch.transform.Find("Right/PinchList/Grid");
            Transform head = avatar.Find("Hips/Spine/Chest/Neck/Head");

            // The body toggle is on: its list opens with the face sliders (defaults 50).
            Assert.Equal(2, sliders.childCount);
            UISlider width = Slider(sliders, "rpanchname1");
            Assert.Equal(0.5f, width.value, 3);
            Assert.Equal(1f, head.Find("FaceRoot/Jaw").localScale.x, 3);
            width.value = 0.8f;
            Assert.Equal(1.06f, head.Find("FaceRoot/Jaw").localScale.x, 3);
            Assert.Equal("80", width.transform.Find("Label").GetComponent<UILabel>().text);

            TestGame.Click(Item(left, "rphuiname2"));
            UISlider chest = Slider(sliders, "rpinchname2");
            chest.value = 0f;
            Assert.Equal(0.8f, avatar.Find("Hips/Spine/Chest/Breast_L").localScale.x, 3);
            Assert.Equal(0.8f, avatar.Find("Hips/Spine/Chest/Breast_R").localScale.y, 3);
            // The reset button puts the default back.
            TestGame.Click(chest.transform.Find("DiffButton").gameObject);
            Assert.Equal(1f, avatar.Find("Hips/Spine/Chest/Breast_L").localScale.x, 3);

            // Skin colours: the worn one is picked first; another is clicked, then the hue moved.
            TestGame.Click(Item(left, "rphuiname4"));
            Transform colours = pinch.transform.Find("Right/ColorList/Grid");
            Assert.Equal(3, colours.childCount);
            TestGame.Click(Item(colours, "colorname2"));
            Engine.Step();
            Assert.Equal(PlayerSave.HexToColor("8C5A3CFF"), Tint(avatar, "Body"));
            Assert.Equal(Tint(avatar, "Body"), Tint(avatar, "Avatarhead(Clone)/Face"));
            Transform palette = pinch.transform.Find("Right/Palette");
            palette.Find("Hue").GetComponent<UISlider>().value = 0.6f;
            Color picked = Tint(avatar, "Body");
            Assert.NotEqual(PlayerSave.HexToColor("8C5A3CFF"), picked);
            Assert.Equal(Mathf.RoundToInt(picked.b * 255).ToString(), palette.Find("LabelB").GetComponent<UILabel>().text);
            // A press on the colour square left of and below its middle moves the cursor there and
            // picks that colour.
            Input.SetMousePosition(Vector3.zero);
            Input.SetMouseButton(0, true);
            Engine.Step();
            Input.SetMouseButton(0, false);
            Vector3 cursor = palette.Find("ColorZone/SelectPoint").localPosition;
            Assert.True(cursor.x < 0f && cursor.y < 0f);
            Assert.NotEqual(picked, Tint(avatar, "Body"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ClothesChangeLockedOnesAreOnlyPreviewedAndLayersCanBeHidden()
        {
            BWUIPinchView pinch = OpenCreator("1,7");
            Transform avatar = Avatar();
            Transform left = pinch.transform.Find("Left/SelectList/Grid");
            Transform clothes = pinch.transform.Find("Right/ColorList/Grid");
            // A new character wears the three starting clothes.
            Assert.NotNull(avatar.Find("hair_shortMesh"));
            Assert.NotNull(avatar.Find("shirtMesh"));
            Assert.NotNull(avatar.Find("shortsMesh"));
            // The hair's own root bone now hangs under the head bone, its spring bone set up.
            Transform hairBone = avatar.Find("Hips/Spine/Chest/Neck/Head/HTHead");
            Assert.NotNull(hairBone.Find("DBhair_short").GetComponent<DynamicBone>());

            TestGame.Click(pinch, "Left/BtnCloth");
            Assert.DoesNotContain("rphuiname19", Captions(left));
            TestGame.Click(Item(left, "rphuiname11"));
            // A locked headwear: shown with its price, worn for a moment, then taken off.
            GameObject fan = Item(clothes, "Cloth5");
            Assert.True(fan.transform.Find("pricesp").GetComponent<UISprite>().enabled);
            Assert.Equal("150", fan.transform.Find("price").GetComponent<UILabel>().text);
            TestGame.Click(fan);
            Assert.Equal("msg494", Tip());
            Assert.NotNull(avatar.Find("fanMesh"));
            Engine.Run(60);
            Assert.Null(avatar.Find("fanMesh"));
            Assert.Null(avatar.Find("Hips/Spine/Chest/Neck/Head/HTHead/DBfan"));

            // A locked top replaces the shirt only while previewed.
            TestGame.Click(Item(left, "rphuiname8"));
            Assert.Equal(new[] { "Cloth7", "Cloth17" }, Captions(clothes));
            TestGame.Click(Item(left, "rphuiname13"));
            TestGame.Click(Item(clothes, "Cloth10"));
            Assert.NotNull(avatar.Find("stockingsMesh"));
            Engine.Run(60);
            Assert.Null(avatar.Find("stockingsMesh"));

            // An owned top (bought earlier) is worn for good and takes the palette's colour.
            TestGame.Click(Item(left, "rphuiname8"));
            TestGame.Click(Item(clothes, "Cloth7"));
            Engine.Run(60);
            Assert.Null(avatar.Find("shirtMesh"));
            Material jacket = avatar.Find("jacketMesh").GetComponent<SkinnedMeshRenderer>().material;
            pinch.transform.Find("Right/Palette/Hue").GetComponent<UISlider>().value = 0.3f;
            Color dyed = jacket.GetColor("_Color1");
            Assert.NotEqual(PlayerSave.HexToColor("FFFFFFFF"), dyed);

            // Layer views: view 3 keeps layers up to 1 (the jacket, 3, and the shorts, 2, are hidden).
            TestGame.Click(pinch, "Left/Option/op1/BtnToggle3");
            Assert.Equal(1f, jacket.GetFloat("_TatterVaule"));
            Assert.Equal(1f, avatar.Find("shortsMesh").GetComponent<SkinnedMeshRenderer>().material.GetFloat("_TatterVaule"));
            Assert.Equal(0f, avatar.Find("hair_shortMesh").GetComponent<SkinnedMeshRenderer>().material.GetFloat("_TatterVaule"));

            // One click on the body tab lists the body parts again (the clothes tab goes off).
            TestGame.Click(pinch, "Left/BtnPerson");
            Assert.False(pinch.transform.Find("Left/BtnCloth").GetComponent<UIToggle>().value);
            Assert.Contains("rphuiname2", Captions(left));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ExpressionsAndPosesStepRoundBothWays()
        {
            BWUIPinchView pinch = OpenCreator();
            Transform avatar = Avatar();
            SkinnedMeshRenderer face = avatar.Find("Avatarhead(Clone)/Face").GetComponent<SkinnedMeshRenderer>();
            Animator animator = avatar.GetComponent<Animator>();

            // Down steps to the next expression (smile), blending over 0.2 s.
            TestGame.Click(pinch, "Left/Option/op2/BtnPdown");
            Engine.Run(20);
            Assert.Equal(60f, face.GetBlendShapeWeight(2), 3);
            Assert.Equal(0f, face.GetBlendShapeWeight(0), 3);
            // Up from the first expression wraps to the last one (proud).
            TestGame.Click(pinch, "Left/Option/op2/BtnPup");
            TestGame.Click(pinch, "Left/Option/op2/BtnPup");
            Engine.Run(20);
            Assert.Equal(30f, face.GetBlendShapeWeight(4), 3);
            TestGame.Click(pinch, "Left/Option/op2/BtnReset");
            Engine.Run(20);
            Assert.Equal(0f, face.GetBlendShapeWeight(4), 3);

            TestGame.Click(pinch, "Left/Option/op3/BtnPdown");
            Assert.Equal(7, animator.GetInteger("StandType"));
            TestGame.Click(pinch, "Left/Option/op3/BtnPup");
            TestGame.Click(pinch, "Left/Option/op3/BtnPup");
            Assert.Equal(1, animator.GetInteger("StandType"));
            TestGame.Click(pinch, "Left/Option/op3/BtnReset");
            Assert.Equal(0, animator.GetInteger("StandType"));

            // The camera closes in on the head and backs off for the whole body.
            Transform camera = GameObject.Find("PinchCamera/Camera").transform;
            Transform pivot = GameObject.Find("PinchCamera/fovPoint").transform;
            TestGame.Click(pinch, "Left/Option/op4/BtnPup");
            Engine.Run(120);
            float near = Vector3.Distance(camera.position, pivot.position);
            TestGame.Click(pinch, "Left/Option/op4/BtnPdown");
            Engine.Run(120);
            Assert.True(Vector3.Distance(camera.position, pivot.position) > near + 5f);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void BuiltInPresetsShowTheirPictureAndCannotBeOverwrittenOrDeleted()
        {
            BWUIPinchView pinch = OpenCreator();
            Slider(pinch.transform.Find("Right/PinchList/Grid"), "rpanchname1").value = 0.75f;
            TestGame.Click(pinch, "Right/BtnLoad");
            Transform presets = pinch.transform.Find("Right/ColorList/Grid");
            Assert.Contains("Claudia", Captions(presets));
            Assert.Contains("Wu May", Captions(presets));
            TestGame.Click(Item(presets, "Claudia"));
            Assert.True(Shown(pinch, "Right/Cloth"));
            // The picture copied on first launch (Claudia0.png) is found and shown.
            Texture shown = pinch.transform.Find("Right/Cloth/Texture").GetComponent<UITexture>().MainTexture;
            Assert.NotNull(shown);
            Assert.Equal(1, shown.width);
            Transform outfits = pinch.transform.Find("Right/Cloth/ClothList/Grid");
            Assert.Equal(new[] { "msg4121", "msg4122" }, Captions(outfits));

            // The new character's outfit (only a slider moved) is added to hers as the third.
            TestGame.Click(pinch, "Right/BtnSave");
            TestGame.Click(pinch, "Right/save/BtnSave4");
            Assert.Equal("msg420", Tip());
            Assert.Equal(3, new PlayerSave("Claudia").clothSave.Count);
            WaitTips();
            TestGame.Click(pinch, "Right/save/BtnSave2");
            Assert.Equal("msg429", Tip());
            TestGame.Click(pinch, "Right/save/BtnSave3");
            Assert.Equal("msg430", Tip());
            Assert.Null(GameObject.Find("TipsContainer/ChoiceBox"));
            Assert.True(File.Exists(PlayerSave.rolepath + "Claudia.txt"));

            // A full load wears her first outfit, a load of her second one its clothes, none of them
            // sold in the shop; once another preset is picked, none of its outfits is chosen.
            WaitTips();
            TestGame.Click(pinch, "Right/BtnLoad");
            TestGame.Click(pinch, "Right/load/BtnLoad3");
            Assert.NotNull(Avatar().Find("shirtMesh"));
            TestGame.Click(Item(outfits, "msg4122"));
            TestGame.Click(pinch, "Right/load/BtnLoad2");
            Assert.NotNull(Avatar().Find("bra_plainMesh"));
            Assert.DoesNotContain(Singleton<ServerData>.Instance.ClothItemData.Values, cloth => cloth.locked == 1 && Avatar().Find(cloth.name + "Mesh") != null);
            TestGame.Click(Item(presets, "Wu May"));
            TestGame.Click(pinch, "Right/load/BtnLoad2");
            Assert.Equal("msg418", Tip());
            Assert.NotNull(Avatar().Find("bra_plainMesh"));

            // In the versus view her outfit button steps twice to the added outfit, which she wears.
            TestGame.Click(pinch, "Container/BackButton");
            TestGame.Click(Views.NowShowView, "Down/vsButton");
            TestGame.Click(Views.NowShowView, "Down/VS/LocalvsButton");
            Pick(1, "Claudia");
            Press(KeyCode.S);
            Press(KeyCode.U);
            Press(KeyCode.U);
            Assert.Equal("msg4123", Text(Views.NowShowView, "1P/clothButton/clothLabel"));
            Assert.NotNull(GameObject.Find("1Ppoint").transform.GetChild(0).Find("shirtMesh"));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// The cartoon edition (the start's style setting): the creator reads its tables, and the
        /// cartoon head's brows take part in expressions.
        /// </summary>
        [Fact]
        public void CartoonEditionCreatorUsesItsTablesAndHead()
        {
            ShowcaseTests.CartoonMenu();
            TestGame.Click(Views.NowShowView, "Down/pinchButton");
            BWUIPinchView pinch = Assert.IsType<BWUIPinchView>(Views.NowShowView);
            TestGame.Click(Item(pinch.transform.Find("Left/SelectList/Grid"), "rphuiname1"));
            Slider(pinch.transform.Find("Right/PinchList/Grid"), "rpanchname3").value = 1f;
            Assert.Equal(1.3f, Avatar().Find("Hips/Spine/Chest/Neck/Head/FaceRoot/Eye_L").localScale.x, 3);
            // Surprise, the fifth expression down, raises the brows.
            for (int i = 0; i < 5; i++)
            {
                TestGame.Click(pinch, "Left/Option/op2/BtnPdown");
            }
            Engine.Run(20);
            Assert.Equal(100f, Avatar().Find("head2d(Clone)/Eyebrow").GetComponent<SkinnedMeshRenderer>().GetBlendShapeWeight(0), 3);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// Photo, naming panel, save; the preset is listed with its card, loads back onto a new
        /// character, gets outfits added and removed, and is deleted.
        /// </summary>
        [Fact]
        public void NewPresetIsSavedWithItsCardLoadedBackAndDeleted()
        {
            BWUIPinchView pinch = OpenCreator();
            Slider(pinch.transform.Find("Right/PinchList/Grid"), "rpanchname1").value = 0.75f;
            TestGame.Click(pinch, "Right/BtnSave");
            TestGame.Click(pinch, "Right/save/BtnSave1");
            Assert.True(Shown(pinch, "Down/PhotoRoot"));
            TestGame.Click(pinch, "Down/PhotoRoot/BtnYes");
            Assert.True(Engine.RunUntil(() => Shown(pinch, "Down/NewCharactor"), 10));
            Assert.False(Shown(pinch, "Down/PhotoRoot"));
            Assert.Equal(Singleton<ServerData>.Instance.characterData.Count, pinch.transform.Find("Down/NewCharactor/RoleList/Grid").childCount);

            // No name: refused. Then a name already taken by a preset: refused.
            TestGame.Click(pinch, "Down/NewCharactor/BtnYes");
            Assert.Equal("msg426", Tip());
            WaitTips();
            UIInput name = pinch.transform.Find("Down/NewCharactor/UserCode").GetComponent<UIInput>();
            name.value = "Claudia";
            TestGame.Click(pinch, "Down/NewCharactor/BtnYes");
            Assert.Equal("msg419", Tip());
            WaitTips();
            name.value = "Mine";
            TestGame.Click(pinch, "Down/NewCharactor/BtnYes");
            Assert.Equal("msg422", Tip());
            Assert.False(Shown(pinch, "Down/NewCharactor"));
            Assert.True(File.Exists(PlayerSave.rolepath + "Mine2.png"));
            PlayerSave saved = new PlayerSave("Mine");
            Assert.Equal("None", saved.sysType);
            Assert.Equal(Singleton<ServerData>.Instance.characterData[1].CharacterModelid, saved.fightType);
            Assert.Equal(75, saved.faceSave[1]);
            Assert.Equal(17, saved.clothSave[0]["top"]);

            // Listed with its card (the photo blended into the 16x16 template).
            Transform presets = pinch.transform.Find("Right/ColorList/Grid");
            TestGame.Click(Item(presets, "Mine"));
            Assert.Equal(16, pinch.transform.Find("Right/Cloth/Texture").GetComponent<UITexture>().MainTexture.width);

            // Outfits: a second one is added, then the first removed and the rest renumbered; the
            // last one stays.
            Transform outfits = pinch.transform.Find("Right/Cloth/ClothList/Grid");
            Assert.Equal(new[] { "msg4121" }, Captions(outfits));
            WaitTips();
            TestGame.Click(pinch, "Right/save/BtnSave4");
            Assert.Equal("msg420", Tip());
            Assert.Equal(new[] { "msg4121", "msg4122" }, Captions(outfits));
            TestGame.Click(Item(outfits, "msg4121"));
            TestGame.Click(pinch, "Right/save/BtnSave6");
            ChooseYes();
            Assert.Equal(new[] { "msg4121" }, Captions(outfits));
            Assert.Single(new PlayerSave("Mine").clothSave);
            WaitTips();
            TestGame.Click(Item(outfits, "msg4121"));
            TestGame.Click(pinch, "Right/save/BtnSave6");
            Assert.Equal("msg427", Tip());

            // Loading a built-in preset puts a new avatar with default sliders; loading this one with
            // its outfit brings its face back.
            TestGame.Click(pinch, "Right/BtnLoad");
            Transform before = Avatar();
            TestGame.Click(Item(presets, "Claudia"));
            TestGame.Click(pinch, "Right/load/BtnLoad1");
            Assert.True(before == null);
            Assert.Equal(1f, Avatar().Find("Hips/Spine/Chest/Neck/Head/FaceRoot/Jaw").localScale.x, 3);
            TestGame.Click(Item(presets, "Mine"));
            TestGame.Click(Item(outfits, "msg4121"));
            TestGame.Click(pinch, "Right/load/BtnLoad3");
            Assert.Equal(1.05f, Avatar().Find("Hips/Spine/Chest/Neck/Head/FaceRoot/Jaw").localScale.x, 3);
            Assert.NotNull(Avatar().Find("shirtMesh"));

            // Deleted after a yes (its outfit chosen): gone from the list and from disk, pictures too.
            TestGame.Click(pinch, "Right/BtnSave");
            TestGame.Click(Item(outfits, "msg4121"));
            TestGame.Click(pinch, "Right/save/BtnSave3");
            ChooseYes();
            Assert.DoesNotContain("Mine", Captions(presets));
            Assert.False(File.Exists(PlayerSave.rolepath + "Mine.txt"));
            Assert.False(File.Exists(PlayerSave.rolepath + "Mine0.png"));
            // None is chosen now, nor its outfit: a second delete asks for a preset, an outfit
            // overwrite for an outfit, and no nameless preset is written.
            WaitTips();
            TestGame.Click(pinch, "Right/save/BtnSave3");
            Assert.Equal("msg417", Tip());
            WaitTips();
            TestGame.Click(pinch, "Right/save/BtnSave5");
            Assert.Equal("msg418", Tip());
            Assert.False(File.Exists(PlayerSave.rolepath + ".txt"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ShopTriesOnRecoloursAndBuysWithGold()
        {
            BWUIStoreView store = OpenShop(1000);
            Transform model = GameObject.Find("modelTrans").transform.Find("Modelbody(Clone)");
            Transform left = store.transform.Find("Left/SelectList/Grid");
            Transform items = store.transform.Find("Right/PinchList/Grid");
            Assert.Equal("rphuiname7", Captions(left)[0]);
            Assert.False(Shown(store, "Down/BtnYes"));

            // Tops for sale: only the locked jacket; it is tried on at once, the shirt taken off.
            TestGame.Click(Item(left, "rphuiname8"));
            Assert.Equal(new[] { "Cloth7" }, Captions(items));
            Assert.Equal("500", Item(items, "Cloth7").transform.Find("price").GetComponent<UILabel>().text);
            Assert.NotNull(model.Find("jacketMesh"));
            Assert.Null(model.Find("shirtMesh"));
            TestGame.Click(Item(items, "Cloth7"));
            Assert.True(Shown(store, "Down/BtnYes"));
            store.transform.Find("Right/Palette/Hue").GetComponent<UISlider>().value = 0.3f;
            Assert.NotEqual(Color.white, model.Find("jacketMesh").GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color1"));

            TestGame.Click(store, "Down/BtnYes");
            Assert.Equal("msg500", GameObject.Find("TipsContainer/ChoiceBox/ContentLabel").GetComponent<UILabel>().text);
            ChooseYes();
            Assert.Equal(500, Singleton<ServerData>.Instance.playerData.PlayerGold);
            Assert.Equal(500, PlayerSave.loadInt("PlayerGold"));
            Assert.Equal("1,7", PlayerSave.loadSetting("GotCloth"));
            Assert.Equal(0, Singleton<ServerData>.Instance.ClothItemData[7].locked);
            Assert.Equal("500", BWUI.Instance.transform.Find("Container/Gold/Label").GetComponent<UILabel>().text);
            Assert.Empty(Captions(items));
            Assert.Equal("msg501", Tip());

            // Leaving removes the model.
            TestGame.Click(store, "Container/BackButton");
            Assert.Null(GameObject.Find("modelTrans").transform.Find("Modelbody(Clone)"));
            Assert.IsType<BWUIMain>(Views.NowShowView);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ShopRefusesWhenTheGoldIsShort()
        {
            BWUIStoreView store = OpenShop(100);
            TestGame.Click(Item(store.transform.Find("Left/SelectList/Grid"), "rphuiname8"));
            TestGame.Click(Item(store.transform.Find("Right/PinchList/Grid"), "Cloth7"));
            TestGame.Click(store, "Down/BtnYes");
            Assert.Equal("msg499", Tip());
            Assert.Null(GameObject.Find("TipsContainer/ChoiceBox"));
            Assert.Equal(100, Singleton<ServerData>.Instance.playerData.PlayerGold);
            Assert.Equal(1, Singleton<ServerData>.Instance.ClothItemData[7].locked);
            Assert.Empty(Engine.Errors);
        }
    }
}
