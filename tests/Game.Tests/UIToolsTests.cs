using System;
using System.IO;
using Xunit;
using UnityEngine;

namespace Game.Tests
{
    public class UIToolsTests
    {
        [Fact]
        public void PlayTimeCountsFromTheSavedStartTime()
        {
            TestGame.Fresh();
            TestGame.ClearSaves();
            Directory.CreateDirectory(PlayerSave.savepath);

            // First run: the start time is stamped now as Unix seconds that int.Parse takes.
            Assert.StartsWith("0:00:0", new PlayerInfo().PlayerTime);
            long stamp = long.Parse(PlayerSave.loadSetting("Startime"));
            int.Parse(stamp.ToString());
            Assert.InRange((DateTime.Now - UITools.ConvertLongToDateTime(stamp)).TotalSeconds, 0, 2);

            PlayerSave.saveSetting("Startime", (stamp - 3725).ToString());
            Assert.StartsWith("1:02:0", new PlayerInfo().PlayerTime);

            DateTime day = new DateTime(2021, 3, 4, 5, 6, 7, DateTimeKind.Local);
            Assert.Equal(day, UITools.ConvertLongToDateTime(UITools.ConvertDateTimeToLong(day)));
            Assert.Empty(Engine.Errors);
        }
    }
}
