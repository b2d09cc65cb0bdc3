/*
 * Checks a first launch from scene "Enter". With saves removed, Enter writes the AI file, the
 * login button fills the player data and moves to "Loading" aimed at "Main", and "Main" opens
 * within 60 frames with the audio manager present.
 */
using System.IO;
using Xunit;
using UnityEngine;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void LoginFromEnterLoadsMainThroughLoading()
        {
            TestGame.Fresh();
            TestGame.ClearSaves();
            Host.Scenes.RegisterAll();
            UnityEngine.SceneManagement.SceneManager.LoadScene("Enter");
            Engine.Run(3);
            Assert.Equal("Enter", Application.loadedLevelName);
            // ClearSaves removed the save folder, so this file exists only if Enter wrote it.
            Assert.True(File.Exists(Path.Combine(PlayerSave.savepath, "ZuiQuanAI.txt")));

            TestGame.Click(GameObject.Find("Login/Camera/Panel/LoginPanel/LoginButton"));
            Assert.NotNull(Singleton<ServerData>.Instance.playerData);
            Assert.Equal("Main", BWUILoadingView.sceneName);
            Assert.Equal("Loading", Application.loadedLevelName);
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main", 60));
            Assert.NotNull(AudioManager.Instance);
            Assert.Empty(Engine.Errors);
        }
    }
}
