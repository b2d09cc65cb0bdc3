using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// The start: runs scene "Enter", logs in as a click on the login button would, and follows the
    /// scene loads until "Main" is loaded.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dataPath = Setup.Prepare(Environment.GetEnvironmentVariable("GAME_DATA_PATH"));
            Console.WriteLine("data folder: " + dataPath);
            Setup.Style(Environment.GetEnvironmentVariable("GAME_BODY_STYLE"));
            Console.WriteLine("body style: " + ServerData.style);
            // The local Steam account's stats (gold, exp...) are kept beside the saves, unless
            // STEAM_STANDIN_DATA names another folder.
            Steamworks.SteamStandIn.DataFolder = Steamworks.SteamStandIn.DataFolder ?? System.IO.Path.Combine(dataPath, "Steam");
            SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene loaded: " + scene.name);
            Scenes.RegisterAll();
            SceneManager.LoadScene("Enter");
            Engine.Run(3);
            Console.WriteLine("tables loaded: " + FileReader.Instance.GetFileAllDataByName("CharacterInfo").GetFileDataDic().Count + " fighters, "
                + FileReader.Instance.GetFileAllDataByName("MapData").GetFileDataDic().Count + " maps");

            GameObject.Find("Login/Camera/Panel/LoginPanel/LoginButton").SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            Console.WriteLine("player: " + Singleton<ServerData>.Instance.playerData.PlayerName);
            if (!Engine.RunUntil(() => Application.loadedLevelName == "Main", 600))
            {
                Console.WriteLine("scene Main was not reached");
                return 1;
            }
            Console.WriteLine("main menu: gold " + BWUI.Instance.transform.Find("Container/Gold/Label").GetComponent<UILabel>().text
                + ", tickets " + BWUI.Instance.transform.Find("Container/Ticket/Label").GetComponent<UILabel>().text
                + (BWUI.Instance.transform.Find("helpRoot").gameObject.activeSelf ? ", first run: tutorial choice offered" : ""));
            return Engine.Errors.Count == 0 ? 0 : 1;
        }
    }
}
