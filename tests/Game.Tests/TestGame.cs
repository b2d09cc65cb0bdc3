using System.IO;
using Xunit;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// One data folder for the whole run (PlayerSave keeps its paths from the first use); each test
    /// starts from an empty engine.
    /// </summary>
    public static class TestGame
    {
        public static readonly string DataPath = Host.Setup.Prepare(null);

        public static void Fresh()
        {
            Engine.Reset();
            Engine.LogToConsole = false;
            Host.Setup.Prepare(DataPath);
            GlobalCreater.isCreated = false;
            AudioManager.audioDic.Clear();
        }

        /// <summary>
        /// Removes the saves and empties PlayerSave's settings cache, so the next start is a first launch.
        /// </summary>
        public static void ClearSaves()
        {
            string saves = Path.Combine(DataPath, "PlayerSave");
            if (Directory.Exists(saves))
            {
                Directory.Delete(saves, true);
            }
            PlayerSave.playerSetting.Clear();
        }
    }
}
