using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The install's part: points the engine stand-in at the game's data and a save folder.
    /// </summary>
    public static class Setup
    {
        /// <summary>
        /// The folder holding Game.sln, found upwards from the working folder, the program's, or
        /// where this file was built from.
        /// </summary>
        public static string RepoRoot([CallerFilePath] string source = "")
        {
            return Above(Environment.CurrentDirectory) ?? Above(AppContext.BaseDirectory) ?? Above(Path.GetDirectoryName(source))
                ?? throw new DirectoryNotFoundException("Game.sln not found above " + AppContext.BaseDirectory);
        }

        private static string Above(string start)
        {
            DirectoryInfo dir = new DirectoryInfo(start);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Game.sln")))
            {
                dir = dir.Parent;
            }
            return dir == null ? null : dir.FullName;
        }

        /// <summary>
        /// Uses dataPath as Application.dataPath (a new temporary folder when null) and copies the
        /// game's StreamingAssets into it, as an installed game holds them.
        /// </summary>
        public static string Prepare(string dataPath)
        {
            if (string.IsNullOrEmpty(dataPath))
            {
                dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
            }
            string src = Path.Combine(RepoRoot(), "src");
            Engine.DataPath = dataPath;
            Engine.ResourcesPath = Path.Combine(src, "Resources");
            CopyTree(Path.Combine(src, "StreamingAssets"), Path.Combine(dataPath, "StreamingAssets"));
            return dataPath;
        }

        /// <summary>
        /// The body style of the edition being built: cartoon when the setting asks for it, else
        /// realistic. Set before scene "Enter", as ServerData's tables and PlayerSave's preset folder
        /// follow it.
        /// </summary>
        public static void Style(string setting)
        {
            ServerData.style = setting == "cartoon" ? BodyType.cartoon : BodyType.realistic;
        }

        private static void CopyTree(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            }
            foreach (string dir in Directory.GetDirectories(from))
            {
                CopyTree(dir, Path.Combine(to, Path.GetFileName(dir)));
            }
        }
    }
}
