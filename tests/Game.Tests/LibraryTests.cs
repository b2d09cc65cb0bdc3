/*
 * Each test drives one library component through its public calls and checks the result, starting
 * from TestGame.Fresh(). Frames and time advance only through Engine.Step, Engine.Run and
 * Engine.Step(seconds), so every delayed effect (a level load, typed text, wheel physics,
 * self-removal, destruction) is checked only after an explicit step. Engine.Errors gathers logged
 * errors, and most tests end by requiring it to be empty or to hold an exact count. The bundle
 * tests also call NewBundles, because the load operations read the shared AssetBundleManager
 * dictionaries. ShowNext and Written click through the rich text demo and wait until the label has
 * finished typing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.PostProcessing;
using UnityEngine.Timeline;

namespace Game.Tests
{
    /// <summary>
    /// The parts no job calls (asset bundle loads, the rich text demo, the wheel and inventory
    /// samples, the timeline helper, the server profile reader, the table writer, the post effect
    /// material cache), each through its own code.
    /// </summary>
    public class LibraryTests
    {
        /// <summary>
        /// Empties the manager's loaded-bundle and download-error dictionaries, so a load operation
        /// finds a bundle or an error only after the test itself puts one in.
        /// </summary>
        private static void NewBundles()
        {
            AssetBundleManager.Instance.LoadedAssetBundles.Clear();
            AssetBundleManager.Instance.DownloadingErrors.Clear();
        }

        [Fact]
        public void AssetLoadWaitsForItsBundleAndEndsOnAnError()
        {
            TestGame.Fresh();
            NewBundles();
            Texture2D face = new Texture2D(2, 2) { name = "Yukina" };
            AssetBundleLoadAssetOperationFull load = new AssetBundleLoadAssetOperationFull("fighters", "Yukina");
            // Update returns true while the operation is still waiting; "fighters" is not loaded
            // yet, so there is no asset.
            Assert.True(load.Update());
            Assert.Null(load.GetAsset<Texture2D>());

            // Registering the bundle under the key the operation waits on lets the next Update
            // find it; the bundle also holds an AudioClip named Cry.
            AssetBundleManager.Instance.LoadedAssetBundles["fighters"] = new LoadedAssetBundle(new AssetBundle(new AudioClip { name = "Cry" }, face));
            Assert.False(load.Update());
            Assert.Same(face, load.GetAsset<Texture2D>());
            // Only the asset named Yukina was fetched, so asking for it as an AudioClip gives null
            // even though the bundle holds a clip.
            Assert.Null(load.GetAsset<AudioClip>());
            Assert.Empty(Engine.Errors);

            // A failed bundle ends the wait with its error logged.
            AssetBundleManager.Instance.DownloadingErrors["maps"] = "maps: download failed";
            AssetBundleLoadAssetOperationFull broken = new AssetBundleLoadAssetOperationFull("maps", "Arena");
            // A single Update is enough here: the recorded error for "maps" ends the wait,
            // although no bundle ever arrives.
            broken.Update();
            Assert.True(broken.IsDone());
            Assert.Null(broken.GetAsset<Texture2D>());
            Assert.Contains("maps: download failed", Engine.Errors);

            // An asset at hand is done at once.
            AssetBundleLoadAssetOperationSimulation simulated = new AssetBundleLoadAssetOperationSimulation(face);
            Assert.True(simulated.IsDone());
            Assert.Same(face, simulated.GetAsset<Texture2D>());
        }

        [Fact]
        public void LevelLoadStartsOnceWhenTheBundleIsThereAndCanAddAScene()
        {
            TestGame.Fresh();
            NewBundles();
            int arenaBuilds = 0;
            // The builder counts its runs, so the test can tell how many times the Arena scene was
            // actually loaded.
            Engine.RegisterScene("Arena", () =>
            {
                arenaBuilds++;
                new GameObject("ArenaFloor");
            });
            Engine.RegisterScene("Crowd", () => new GameObject("CrowdStand"));
            AssetBundleLoadLevelOperation arena = new AssetBundleLoadLevelOperation("arena-bundle", "Arena", false);
            // While "arena-bundle" is missing, Update keeps returning true, and a frame step
            // builds nothing.
            Assert.True(arena.Update());
            Engine.Step();
            Assert.False(arena.IsDone());
            Assert.Equal(0, arenaBuilds);

            AssetBundleManager.Instance.LoadedAssetBundles["arena-bundle"] = new LoadedAssetBundle(new AssetBundle());
            // Once the bundle is present, Update returns false; calling it twice still starts only
            // one load, as arenaBuilds shows below.
            Assert.False(arena.Update());
            Assert.False(arena.Update());
            Assert.False(arena.IsDone());
            // The scene is built on the next frame step, not inside Update, so IsDone turns true
            // only after this step.
            Engine.Step();
            Assert.True(arena.IsDone());
            Assert.Equal(1, arenaBuilds);
            Assert.Equal("Arena", Application.loadedLevelName);

            // The third argument true adds Crowd to the open scene: ArenaFloor survives, and Arena
            // is not rebuilt (arenaBuilds stays 1).
            AssetBundleLoadLevelOperation crowd = new AssetBundleLoadLevelOperation("arena-bundle", "Crowd", true);
            crowd.Update();
            Engine.Step();
            Assert.True(crowd.IsDone());
            Assert.NotNull(GameObject.Find("ArenaFloor"));
            Assert.NotNull(GameObject.Find("CrowdStand"));
            Assert.Equal(1, arenaBuilds);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// Clicks the demo's button and lets the label type the text out.
        /// </summary>
        private static string ShowNext(GameObject button)
        {
            // Each click advances the demo to its next string, which the sibling Label then types
            // out.
            button.SendMessage("OnClick", null);
            return Written(button.transform.parent.Find("Label").GetComponent<RichTextProcessing>());
        }

        private static string Written(RichTextProcessing text)
        {
            // The 1000-step cap stops a label that never finishes from hanging the test; the
            // assertion after the loop then fails instead.
            for (int i = 0; i < 1000 && text.IsWriting(); i++)
            {
                // Each step advances time by the component's own charInterval.
                Engine.Step(text.charInterval);
            }
            Assert.False(text.IsWriting());
            return text.GetComponent<UILabel>().text;
        }

        [Fact]
        public void DemoTextCyclesThroughItsStringsAndALinkClickRaisesTheLinkEvent()
        {
            TestGame.Fresh();
            GameObject panel = new GameObject("Panel");
            UILabel label = Host.Scenes.Child(panel, "Label").AddComponent<UILabel>();
            GameObject button = Host.Scenes.Child(panel, "Next");
            button.AddComponent<DemoScript>();

            // A click while the text is still typing is ignored.
            button.SendMessage("OnClick", null);
            RichTextProcessing text = label.GetComponent<RichTextProcessing>();
            Assert.True(text.IsWriting());
            // This click arrives while the first string is still typing and must not advance the
            // demo, so Written still returns the first string.
            button.SendMessage("OnClick", null);
            string first = Written(text);
            Assert.StartsWith("测试第一行测试", first);
            // The second string is url markup; the label keeps the raw tags as its text.
            Assert.Equal("[url=0]Google超链接[/url]", ShowNext(button));

            // The click handler goes on a child label that holds the same markup as the demo
            // label.
            GameObject link = Host.Scenes.Child(label.gameObject, "Link");
            link.AddComponent<UILabel>().text = label.text;
            link.AddComponent<RichTextClickEvent>();
            List<string> clicked = new List<string>();
            Action<RichTextProcessing.HyperlinksType, string> onLink = (type, value) => clicked.Add(type + " " + value);
            RichTextProcessing.EventOnClickHyperlinks += onLink;
            try
            {
                UICamera.lastHit = new RaycastHit { point = link.transform.position };
                link.SendMessage("OnClick", null);
            }
            finally
            {
                // The event is static, so the handler is removed in finally, even if the click
                // throws.
                RichTextProcessing.EventOnClickHyperlinks -= onLink;
            }
            Assert.Equal(new[] { "Url www.google.com" }, clicked);

            // After the sixth string the demo starts over.
            for (int i = 0; i < 4; i++)
            {
                // Strings one and two are already shown; these four calls reach the sixth, so the
                // next click wraps back to the first.
                ShowNext(button);
            }
            Assert.Equal(first, ShowNext(button));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void WheelSpinsWithTheArrowsAndItsBlurIsCapped()
        {
            TestGame.Fresh();
            GameObject wheel = new GameObject("Wheel");
            Rigidbody body = wheel.AddComponent<Rigidbody>();
            ExampleWheelController controller = wheel.AddComponent<ExampleWheelController>();
            // At an acceleration of 50, ten frames with Up held are enough to push the spin past
            // -1.
            controller.acceleration = 50f;
            controller.motionVectorRenderer = wheel.AddComponent<Renderer>();

            // Up wins when both arrows are held.
            Input.SetKey(KeyCode.UpArrow, true);
            Input.SetKey(KeyCode.DownArrow, true);
            Engine.Run(10);
            float spin = body.angularVelocity.x;
            // Holding Up drives angular velocity x negative; Down is ignored while Up is held.
            Assert.True(spin < -1f);
            Input.SetKey(KeyCode.UpArrow, false);
            Input.SetKey(KeyCode.DownArrow, false);
            Engine.Step();
            // _MotionAmount is the negated spin divided by 100, compared to four decimals; for
            // example, a spin of -5 gives 0.05.
            Assert.Equal(-spin / 100f, controller.motionVectorRenderer.material.GetFloat("_MotionAmount"), 4);

            Input.SetKey(KeyCode.UpArrow, true);
            Engine.Run(120);
            Assert.True(body.angularVelocity.x < -25f);
            // Past -25 the same formula would exceed 0.25 (a spin of -30 would give 0.3), so the
            // value is capped at 0.25.
            Assert.Equal(0.25f, controller.motionVectorRenderer.material.GetFloat("_MotionAmount"));
            Input.SetKey(KeyCode.UpArrow, false);
            Input.SetKey(KeyCode.DownArrow, true);
            Engine.Run(240);
            Assert.True(body.angularVelocity.x > 25f);
            // Holding Down reverses the spin past +25, and the cap holds on the negative side at
            // -0.25.
            Assert.Equal(-0.25f, controller.motionVectorRenderer.material.GetFloat("_MotionAmount"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void EquipItemsEquipsTheKnownIdsAndRemovesItself()
        {
            TestGame.Fresh();
            InvDatabase database = new GameObject("Items").AddComponent<InvDatabase>();
            // Item 1 has level range 5..5, so its level must be 5; item 2 can land anywhere in
            // 2..9.
            database.items.Add(new InvBaseItem { id = 1, minItemLevel = 5, maxItemLevel = 5 });
            database.items.Add(new InvBaseItem { id = 2, minItemLevel = 2, maxItemLevel = 9 });

            GameObject hero = new GameObject("Hero");
            EquipItems equip = hero.AddComponent<EquipItems>();
            // Id 77 is not in the database, so only two items are equipped, in the order of the
            // array.
            equip.itemIDs = new[] { 1, 77, 2 };
            GameObject idle = new GameObject("Idle");
            // With no itemIDs set, this component still removes itself and adds no InvEquipment.
            idle.AddComponent<EquipItems>();
            // One frame lets both EquipItems components run and then remove themselves.
            Engine.Step();

            List<InvGameItem> items = hero.GetComponent<InvEquipment>().equippedItems;
            Assert.Equal(2, items.Count);
            Assert.Equal(5, items[0].itemLevel);
            Assert.InRange(items[1].itemLevel, 2, 9);
            Assert.True(hero.GetComponent<EquipItems>() == null);
            Assert.True(idle.GetComponent<EquipItems>() == null);
            Assert.Null(idle.GetComponent<InvEquipment>());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TimelineUnitFindsTracksAndClipsAndPlaysAnEditedClip()
        {
            TestGame.Fresh();
            TimelineAsset asset = new TimelineAsset();
            PlayableTrack moves = asset.CreateTrack<PlayableTrack>(null, "Moves");
            TimelineClip first = moves.CreateClip<MoveObjPlayableAsset>();
            TimelineClip later = moves.CreateClip<MoveObjPlayableAsset>();
            // Both clips sit on the Moves track; the later one starts at 1.0, and both carry the
            // same default name.
            later.start = 1.0;
            asset.CreateTrack<PlayableTrack>(null, "Empty");
            // AddTimeline("intro") loads this registered resource, so it prefixes the name with
            // TimelineRes/.
            Engine.RegisterResource("TimelineRes/intro", asset);

            GameObject stage = new GameObject("Stage");
            PlayableDirector director = stage.AddComponent<PlayableDirector>();
            // AddTimeline reuses the PlayableDirector already on the stage rather than adding a
            // second one.
            TimelineUnit unit = TimelineHelper.AddTimeline(stage, "intro");
            Assert.Same(director, unit.director);
            Assert.Same(asset, director.playableAsset);
            Assert.Same(moves, unit.GetTrack<PlayableTrack>("Moves"));

            // Of two clips with one name, the first is kept.
            MoveObjPlayableAsset clip = unit.GetClip<MoveObjPlayableAsset>("Moves", "MoveObjPlayableAsset");
            Assert.Same(first.asset, clip);
            GameObject box = new GameObject("Box");
            clip.go = box;
            clip.pos = new Vector3(1f, 2f, 3f);
            // Right after Play, with no frame step, the first clip has already moved the box to
            // pos.
            unit.Play();
            Assert.Equal(new Vector3(1f, 2f, 3f), box.transform.position);
            Assert.Empty(Engine.Errors);

            // A clip name that is missing and a track with no clips each return null and log one
            // error, giving two errors in total.
            Assert.Null(unit.GetClip<MoveObjPlayableAsset>("Moves", "Jump"));
            Assert.Null(unit.GetClip<MoveObjPlayableAsset>("Empty", "MoveObjPlayableAsset"));
            Assert.Equal(2, Engine.Errors.Count);
        }

        [Fact]
        public void ServerProfileIsReadInTheOrderItWasWritten()
        {
            TestGame.Fresh();
            MemoryStream stream = new MemoryStream();
            // BinaryWriter puts a length prefix before each string; PlayerInfo must read the
            // fields back in exactly this order.
            using (BinaryWriter writer = new BinaryWriter(stream, System.Text.Encoding.UTF8))
            {
                writer.Write("76561");
                writer.Write("ユキナ");
                writer.Write(1200);
                writer.Write(350);
                // 2 is the number of role records that follow.
                writer.Write(2);
                foreach (int id in new[] { 3, 5 })
                {
                    writer.Write(id);
                    writer.Write(id + 1);
                    writer.Write(id * 10);
                    writer.Write(id == 5);
                    writer.Write(id * 2);
                    // Each role record is id, id+1, id*10, a bool true only for id 5, id*2, then
                    // its card count (2 for role 5, 0 for role 3); for id 5 that is 5, 6, 50,
                    // true, 10, 2.
                    writer.Write(id == 5 ? 2 : 0);
                }
                // The card ids come after all role records; role 5's count of 2 claims 41 and 42,
                // and role 3 gets none.
                writer.Write(41);
                writer.Write(42);
                // Then the actor id string and the ticket count.
                writer.Write("5");
                writer.Write(7);
            }

            PlayerInfo info = new PlayerInfo(stream.ToArray());
            Assert.Equal("76561", info.PlayerId);
            Assert.Equal("ユキナ", info.PlayerName);
            Assert.Equal(1200, info.PlayerExp);
            Assert.Equal(350, info.PlayerGold);
            Assert.Equal("5", info.ActorID);
            Assert.Equal(7, info.Ticket);
            PlayerRole role = info.PlayerRoles.GetNowRole();
            Assert.Equal(5, role.Roleid);
            Assert.Equal(6, role.Level);
            Assert.Equal(50, role.Exp);
            Assert.Equal(10, role.TrainNum);
            Assert.Equal(new object[] { 41, 42 }, role.Cards.ToArray());
            Assert.Empty(info.PlayerRoles.GetPlayerRoles()[3].Cards);
        }

        [Fact]
        public void FileWriterWritesEachColumnByItsTypeAndDropsWrongValues()
        {
            TestGame.Fresh();
            // The writer's state is static, so it is cleared before any headers are added.
            FileWriter.ClearAllData();
            // Values must then arrive in header order, one per column; each Add call is checked
            // against the type of the current column.
            FileWriter.AddHead("id", DataType.Int);
            FileWriter.AddHead("name", DataType.String);
            FileWriter.AddHead("hits", DataType.IntList);
            FileWriter.AddHead("speeds", DataType.FloatList);
            FileWriter.AddHead("tags", DataType.StringList);
            FileWriter.AddInt(1);
            FileWriter.AddString("Una");
            FileWriter.AddIntList(new List<int> { 4, 5 });
            FileWriter.AddFloatList(new List<float> { 2f, 3f });
            FileWriter.AddStringList(new List<string> { "a", "b" });
            // A value of the wrong type is dropped and the row goes on at the same column.
            FileWriter.AddString("2");
            Assert.Equal(new[] { "DataType Wrong" }, Engine.Errors);
            FileWriter.AddInt(2);
            FileWriter.AddString("Sugar");
            // An empty list writes an empty cell, which is why the saved row has two adjacent
            // tabs.
            FileWriter.AddIntList(new List<int>());
            FileWriter.AddFloatList(new List<float> { 1f });
            FileWriter.AddStringList(new List<string> { "c", "é" });

            string path = Path.Combine(TestGame.DataPath, "written.txt");
            // The saved file holds a row of names, a row of lowercase type names, then each row
            // tab-separated, with list items joined by commas (2f is written as 2).
            FileWriter.SaveFile(path);
            Assert.Equal("id\tname\thits\tspeeds\ttags\nint\tstring\tintlist\tfloatlist\tstringlist\n"
                + "1\tUna\t4,5\t2,3\ta,b\n2\tSugar\t\t1\tc,é\n", File.ReadAllText(path));
            Assert.Single(Engine.Errors);

            // Saving cleared the columns: a value now has none to go in.
            FileWriter.AddInt(3);
            // The second error, at index 1, comes from this AddInt after saving, since no header
            // columns remain.
            Assert.Equal("LineNumber Bigger Than HeadList", Engine.Errors[1]);
        }

        [Fact]
        public void MaterialFactoryKeepsOneMaterialPerShaderUntilDisposed()
        {
            TestGame.Fresh();
            MaterialFactory factory = new MaterialFactory();
            // The same shader name returns the cached material rather than a new one.
            Material bloom = factory.Get("Hidden/Post FX/Bloom");
            Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
            // The material's name is "PostFX - " plus the text after the last '/': "Hidden/Post
            // FX/Bloom" gives Bloom, and "Fog", with no slash, gives Fog.
            Assert.Equal("PostFX - Bloom", bloom.name);
            Assert.Equal("PostFX - Fog", factory.Get("Fog").name);

            // Dispose destroys the cached materials; after a frame step the destroyed material
            // compares equal to null.
            factory.Dispose();
            Engine.Step();
            Assert.True(bloom == null);
            // Dispose also emptied the cache, so the same name now creates a new, live material.
            Material again = factory.Get("Hidden/Post FX/Bloom");
            Assert.NotSame(bloom, again);
            Assert.False(again == null);
        }
    }
}
