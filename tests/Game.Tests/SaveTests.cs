using System.Collections.Generic;
using System.IO;
using Xunit;
using UnityEngine;

namespace Game.Tests
{
    public class SaveTests
    {
        private static readonly string[] Presets =
        {
            "Yukina", "Claudia", "Una", "Rosita", "Freya", "Lisa Chan", "Sugar", "ilham", "Yulia", "Wu May",
        };

        private static string SettingsFile
        {
            get { return PlayerSave.savepath + "PlayerSetting.txt"; }
        }

        [Fact]
        public void SettingsAreKeyValueLinesWithDefaults()
        {
            TestGame.Fresh();
            TestGame.ClearSaves();
            Directory.CreateDirectory(PlayerSave.savepath);

            Assert.Equal("none", PlayerSave.loadSetting("PlayerName", "none"));
            Assert.Equal(7, PlayerSave.loadInt("PlayerGold", 7));
            PlayerSave.saveSetting("PlayerName", "Ann");
            PlayerSave.saveSetting("PlayerGold", 250);
            Assert.Equal("Ann", PlayerSave.loadSetting("PlayerName"));
            Assert.Equal(250, PlayerSave.loadInt("PlayerGold"));
            Assert.Equal("PlayerName;Ann\r\nPlayerGold;250\r\n", File.ReadAllText(SettingsFile));

            // A later start reads the file (the cache starts empty in a new process).
            File.WriteAllText(SettingsFile, "PlayerName;Bob\r\nPlayerGold;9\r\n");
            PlayerSave.playerSetting.Clear();
            Assert.Equal("Bob", PlayerSave.loadSetting("PlayerName"));
            Assert.Equal(9, PlayerSave.loadInt("PlayerGold"));
        }

        [Fact]
        public void PresetSavedIsListedLoadedBackAndDeleted()
        {
            TestGame.Fresh();
            Directory.CreateDirectory(PlayerSave.rolepath);
            PlayerSave.deletData("TestPreset");

            // As the creator names a new preset: from defaults, sysType "None", then saveData.
            PlayerSave preset = new PlayerSave("TestPreset");
            preset.sysType = "None";
            preset.fightType = "Claudia";
            preset.faceSave[12] = 3;
            preset.bodySave[0] = 2;
            preset.clothSave[1] = new Dictionary<string, int> { { "top", 7 } };
            preset.styleSave["hair"] = 15;
            preset.colorSave[1] = new Color(1f, 0.5f, 0f, 1f);
            preset.clothcolorSave[1] = new Dictionary<int, Color> { { 2, new Color(0f, 0f, 1f, 1f) } };
            preset.saveData();

            PlayerSave.ReadAllFiles();
            PlayerSave loaded = PlayerSave.AllFileSaved["TestPreset"];
            Assert.Equal("Claudia", loaded.fightType);
            Assert.Equal(3, loaded.faceSave[12]);
            Assert.Equal(2, loaded.bodySave[0]);
            Assert.Equal(7, loaded.clothSave[1]["top"]);
            Assert.Equal(15, loaded.styleSave["hair"]);
            Assert.Equal("FF8000FF", PlayerSave.ColorToHex(loaded.colorSave[1]));
            Assert.Equal(new Color(0f, 0f, 1f, 1f), loaded.clothcolorSave[1][2]);
            Assert.Empty(loaded.clothcolorSave[0]);

            PlayerSave.deletData("TestPreset");
            PlayerSave.ReadAllFiles();
            Assert.False(PlayerSave.AllFileSaved.ContainsKey("TestPreset"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void FirstLaunchCopiesThePresetsAndALaterOneCopiesNothing()
        {
            TestGame.Fresh();
            TestGame.ClearSaves();
            new GameObject("ProFiles").AddComponent<ProFiles>();
            Engine.Step();

            Assert.Equal(10, Directory.GetFiles(PlayerSave.savepath, "*AI.txt").Length);
            foreach (string name in Presets)
            {
                Assert.True(File.Exists(PlayerSave.rolepath + name + ".txt"), name);
                Assert.True(File.Exists(PlayerSave.rolepath + name + "2.png"), name);
            }
            string shipped = Path.Combine(TestGame.DataPath, "StreamingAssets", "role", "Claudia.txt");
            Assert.Equal(File.ReadAllText(shipped), File.ReadAllText(PlayerSave.rolepath + "Claudia.txt"));
            PlayerSave.ReadAllFiles();
            Assert.Equal("sys", PlayerSave.AllFileSaved["Wu May"].sysType);

            File.Delete(PlayerSave.rolepath + "Claudia.txt");
            File.Delete(PlayerSave.savepath + "ZuiQuanAI.txt");
            PlayerSave.saveSetting("isFirst", 1);
            new GameObject("ProFiles").AddComponent<ProFiles>();
            Engine.Step();
            Assert.False(File.Exists(PlayerSave.rolepath + "Claudia.txt"));
            Assert.False(File.Exists(PlayerSave.savepath + "ZuiQuanAI.txt"));
            Assert.Empty(Engine.Errors);
        }
    }
}
