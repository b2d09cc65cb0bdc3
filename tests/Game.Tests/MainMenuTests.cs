using System.IO;
using Xunit;
using UnityEngine;

namespace Game.Tests
{
    public class MainMenuTests
    {
        private static void StartToMain()
        {
            Host.Scenes.RegisterAll();
            UnityEngine.SceneManagement.SceneManager.LoadScene("Enter");
            Engine.Run(3);
            GameObject.Find("Login/Camera/Panel/LoginPanel/LoginButton").SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main", 60));
            Engine.Run(2);
        }

        [Fact]
        public void Explore()
        {
            TestGame.Fresh();
            TestGame.ClearSaves();
            StartToMain();
            foreach (string e in Engine.Errors) System.Console.WriteLine("ERR " + e);
            System.Console.WriteLine("help active " + GameObject.Find("BWUI/helpRoot"));
            System.Console.WriteLine("main " + SingletonBase<BWUIManager>.Instants.NowShowView);
            Assert.Empty(Engine.Errors);
        }
    }
}
