using System.Collections.Generic;
using SteamMultiplayer.Core;
using SteamMultiplayer.Framework;
using SteamMultiplayer.Lobby;
using Steamworks;
using Xunit;
using UnityEngine;
using static Game.Tests.NetRival;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    /// <summary>
    /// Online versus (J13): this process is one player; the other player ("Rival") is a second user
    /// of the Steam stand-in, acting through the Steam API and the game's package format.
    /// </summary>
    public class NetTests
    {
        /// <summary>
        /// Player 1 takes the first fighter and confirms (keyboard U, as the pad's enter), then
        /// double-clicks the map tile at index; returns the map's scene name.
        /// </summary>
        private static string PickFighterAndMap(BWUIVSNet view, int index)
        {
            Press(KeyCode.U);
            Press(KeyCode.U);
            GameObject tile = view.transform.Find("MapList/Grid").GetChild(index).gameObject;
            string map = tile.GetComponent<UIJoySelect>().info;
            tile.SendMessage("OnDoubleClick", SendMessageOptions.DontRequireReceiver);
            Engine.Step();
            return map;
        }

        private static CSteamID RivalMakesLobby(string map)
        {
            return AsRival(() =>
            {
                SteamMatchmaking.CreateLobby(ELobbyType.k_ELobbyTypePublic, 2);
                SteamMatchmaking.RequestLobbyList();
                CSteamID lobby = SteamMatchmaking.GetLobbyByIndex(0);
                SteamMatchmaking.SetLobbyData(lobby, "name", "Rival's Room");
                SteamMatchmaking.SetLobbyData(lobby, "map", map);
                return lobby;
            });
        }

        [Fact]
        public void HostMakesARoomTheRivalJoinsAndBothGetTheFightersAndMap()
        {
            BWUIVSNet view = OpenNetView();
            Assert.Equal(FightType.NetAgainst, ScenesMansger.FightType);
            Assert.NotNull(NetworkLobbyManager.instance);
            string map = PickFighterAndMap(view, 2);
            string fighter = PlayerSave.P1Save.name;
            Assert.Equal(map, ScenesMansger.LoadSceneName);
            Assert.True(Shown(view, "LobbyManager/LobbyList"));

            LobbyUIManager lobbyUI = LobbyUIManager.instance;
            lobbyUI.CreateRoom();
            lobbyUI.CreatePublic();
            Engine.Run(2);
            CSteamID lobby = NetworkLobbyManager.instance.lobby;
            Assert.NotEqual(0UL, lobby.m_SteamID);
            Assert.True(NetworkLobbyManager.instance.isHost);
            Assert.True(Shown(view, "LobbyManager/LobbyRoom"));
            Assert.False(Shown(view, "LobbyManager/LobbyList"));
            Assert.True(Shown(view, "MatchingLabel"));
            Assert.Equal("Player", view.transform.Find("LobbyManager/LobbyRoom/Players/Player1/Name").GetComponent<UILabel>().text);

            // The rival lists the room with its name and map, and joins.
            Assert.Equal(lobby, AsRival(() => { SteamMatchmaking.RequestLobbyList(); return SteamMatchmaking.GetLobbyByIndex(0); }));
            Assert.Equal("Player's Room", SteamMatchmaking.GetLobbyData(lobby, "name"));
            Assert.Equal(map, SteamMatchmaking.GetLobbyData(lobby, "map"));
            AsRival(() => SteamMatchmaking.JoinLobby(lobby));
            Engine.Run(2);
            Assert.Equal(new[] { NetworkControl.SelfID, Rival }, NetworkControl.PlayerList);
            Assert.Equal("Rival", view.transform.Find("LobbyManager/LobbyRoom/Players/Player2/Name").GetComponent<UILabel>().text);
            Assert.False(Shown(view, "MatchingLabel"));
            P2PPackage role = Assert.Single(RivalReads());
            Assert.Equal(P2PPackageType.Custom, role.type);
            Assert.StartsWith(fighter + "@", (string)role.value);

            // The rival's fighter arrives; play starts the match on both sides.
            RivalSends(new P2PPackage(PlayerSave.GetRoleString("Freya"), P2PPackageType.Custom));
            lobbyUI.OnPlayGame();
            P2PPackage start = Assert.Single(RivalReads());
            Assert.Equal(P2PPackageType.LoadScene, start.type);
            Assert.Equal(new object[] { map, PlayerSave.GetRoleString(fighter), PlayerSave.GetRoleString("Freya") }, (object[])start.value);
            Assert.Equal(fighter, PlayerSave.P1Save.name);
            Assert.Equal("Freya", PlayerSave.P2Save.name);
            Assert.Equal(PlayerType.NetMain, Data.nativeData[1].PlayerType);
            Assert.Equal(PlayerType.NetMirror, Data.nativeData[2].PlayerType);
            Assert.Equal("Rival", Data.nativeData[2].PlayerName);
            Assert.Equal(0UL, AsRival(() => { SteamMatchmaking.RequestLobbyList(); return SteamMatchmaking.GetLobbyByIndex(0).m_SteamID; }));

            // The VS panel, then the map loads; the network object lasts into it.
            Assert.True(Engine.RunUntil(() => BWUILoadingView.sceneName == map, 600));
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == map, 600));
            Assert.NotNull(NetworkLobbyManager.instance);
            Assert.Equal(lobby, NetworkLobbyManager.instance.lobby);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void GuestFindsTheRoomTakesItsMapAndFollowsTheHost()
        {
            BWUIVSNet view = OpenNetView();
            string hostMap = Data.MapData[3].SceneID;
            CSteamID lobby = RivalMakesLobby(hostMap);
            PickFighterAndMap(view, 0);
            string fighter = PlayerSave.P1Save.name;

            // The room list (started with the lobby panel) shows the rival's room.
            Transform rooms = view.transform.Find("LobbyManager/LobbyList/Rooms/Grid");
            SingleRoomButton row = Assert.Single(rooms.GetComponentsInChildren<SingleRoomButton>());
            Assert.Equal("Rival's Room", row.Name.text);
            Assert.Equal(hostMap, row.Map.spriteName);
            Assert.False(Shown(view, "LobbyManager/LobbyList/NoRoom"));

            row.Join();
            Engine.Run(2);
            Assert.Equal(lobby, NetworkLobbyManager.instance.lobby);
            Assert.False(NetworkLobbyManager.instance.isHost);
            Assert.Equal(hostMap, ScenesMansger.LoadSceneName);
            Assert.True(Shown(view, "LobbyManager/LobbyRoom"));
            Assert.False(Shown(view, "MatchingLabel"));
            Assert.Equal(P2PPackageType.Custom, Assert.Single(RivalReads()).type);

            // Play is the host's: the guest's press sends nothing. The host's start arrives.
            RivalSends(new P2PPackage(PlayerSave.GetRoleString("Freya"), P2PPackageType.Custom));
            LobbyUIManager.instance.OnPlayGame();
            Assert.Empty(RivalReads());
            RivalSends(new P2PPackage(new object[] { hostMap, PlayerSave.GetRoleString("Freya"), PlayerSave.GetRoleString(fighter) }, P2PPackageType.LoadScene));
            Assert.Equal("Freya", PlayerSave.P1Save.name);
            Assert.Equal(fighter, PlayerSave.P2Save.name);
            Assert.Equal(PlayerType.NetMirror, Data.nativeData[1].PlayerType);
            Assert.Equal("Rival", Data.nativeData[1].PlayerName);
            Assert.Equal(PlayerType.NetMain, Data.nativeData[2].PlayerType);
            Assert.True(Engine.RunUntil(() => BWUILoadingView.sceneName == hostMap, 600));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void LeavingTheRoomReturnsToTheListAndTheOtherSideSeesItGo()
        {
            BWUIVSNet view = OpenNetView();
            CSteamID lobby = RivalMakesLobby(Data.MapData[1].SceneID);
            PickFighterAndMap(view, 0);
            view.transform.Find("LobbyManager/LobbyList/Rooms/Grid").GetComponentInChildren<SingleRoomButton>().Join();
            Engine.Run(2);
            Assert.Equal(2, AsRival(() => SteamMatchmaking.GetNumLobbyMembers(lobby)));

            LobbyUIManager.instance.LeaveLobby();
            Engine.Step();
            Assert.Equal(0UL, NetworkLobbyManager.instance.lobby.m_SteamID);
            Assert.Empty(NetworkControl.PlayerList);
            Assert.False(Shown(view, "LobbyManager"));
            Assert.True(Shown(view, "Left/ARCRoleList/Grid"));
            Assert.False(Shown(view, "LobbyManager/LobbyRoom/Players/Player1"));
            Assert.Equal(1, AsRival(() => SteamMatchmaking.GetNumLobbyMembers(lobby)));

            // A full room cannot be entered: the guest stays out.
            CSteamID third = SteamStandIn.AddUser("Third");
            SteamStandIn.CurrentUser = third;
            SteamMatchmaking.JoinLobby(lobby);
            SteamStandIn.CurrentUser = NetworkControl.SelfID;
            NetworkLobbyManager.instance.JoinLobby(lobby);
            Engine.Run(2);
            Assert.Equal(0UL, NetworkLobbyManager.instance.lobby.m_SteamID);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// The lasting network object alone, hosting a lobby the rival has joined, as in a fight.
        /// </summary>
        private static void HostWithRival()
        {
            TestGame.Fresh();
            AddRival();
            Host.Scenes.RegisterAll();
            SteamAPI.Init();
            PlayerSave.P1Save = new PlayerSave("Claudia");
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>(Host.NetScene.NetManager));
            NetworkLobbyManager.instance.CreateLobby(2, ELobbyType.k_ELobbyTypePublic, "Room");
            Engine.Run(2);
            AsRival(() => SteamMatchmaking.JoinLobby(NetworkLobbyManager.instance.lobby));
            Engine.Run(2);
            Assert.Equal(2, NetworkControl.instance.PlayerCount);
            RivalReads();
        }

        [Fact]
        public void FightCommandsReachBothPeersAndDriveTheNetClock()
        {
            HostWithRival();
            ScenesMansger.FightType = FightType.NetAgainst;

            // Load states: this side's goes to both, the rival's arrives.
            NetworkControl.instance.ServerCmd(cmdCode.player1State, 2);
            Assert.Equal(2, NetworkLobbyManager.instance.p1State);
            P2PPackage sent = Assert.Single(RivalReads());
            Assert.Equal(P2PPackageType.FightSceneCmd, sent.type);
            Assert.Equal(new object[] { (int)cmdCode.player1State, 2 }, (object[])sent.value);
            RivalSendsCmd(cmdCode.player2State, 3);
            Assert.Equal(3, NetworkLobbyManager.instance.p2State);

            // The clock: started, paused by either side, resumed; ready begins the round.
            GameObject hud = new GameObject("Hud");
            hud.SetActive(false);
            BackgroundContainer.Instance = hud.AddComponent<BackgroundContainer>();
            RivalSendsCmd(cmdCode.startTime, 0);
            Assert.True(BackgroundContainer.Instance.netStart);
            RivalSendsCmd(cmdCode.pauseTime, 2);
            Assert.False(BackgroundContainer.Instance.netStart);
            RivalSendsCmd(cmdCode.resume, 2);
            Assert.True(BackgroundContainer.Instance.netStart);
            int begun = 0;
            EventManager.AddEventListener(InGameEvent.RoundBegin, () => begun++);
            RivalSendsCmd(cmdCode.ready, 0);
            Assert.Equal(1, begun);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SpawnedObjectsFollowTheirOwnerAndTakeCalls()
        {
            HostWithRival();
            GameObject prefab = Engine.NewPrefab("Mover", typeof(Identity), typeof(SynTransform), typeof(SteamRPC), typeof(UIJoySelect));
            Identity kind = prefab.GetComponent<Identity>();
            kind.ID = 7;
            UIJoySelect joy = prefab.GetComponent<UIJoySelect>();
            joy.positionpic = new UISprite[0];
            joy.selectP = new[] { Host.Scenes.Child(prefab, "Marker") };
            prefab.GetComponent<SteamRPC>().entries.Add(new SteamRPC.Entry { target = joy, method_name = "setpicEnter" });
            NetworkControl.instance.prefabs.Add(kind);

            // The rival's spawn makes a copy here that follows the positions it sends.
            Vector3 at = new Vector3(1f, 2f, 3f);
            RivalSends(Bound(new P2PPackage(new object[] { new Lib.M_Vector3(at), new Lib.M_Quaternion(Quaternion.identity) }, P2PPackageType.Instantiate), 7, 33));
            Identity copy = Assert.Single(NetworkControl.instance.OnlineObjects);
            Assert.False(copy.IsLocalSpawned);
            Assert.Equal(33, copy.SpawnID);
            Assert.Equal(at, copy.transform.position);
            RivalSends(new P2PPackage(new Lib.M_Vector3(new Vector3(4f, 0f, 0f)), P2PPackageType.SyncTransform, copy));
            Engine.Step();
            Assert.Equal(new Vector3(4f, 0f, 0f), copy.transform.position);

            // An RPC keeps its int and bool; one for an object this side lacks is dropped.
            RivalSends(new P2PPackage(new NetworkControl.RPCInfo(0, new object[] { 0, true }), P2PPackageType.RPC, copy));
            Assert.True(copy.transform.Find("Marker").gameObject.activeSelf);
            RivalSends(Bound(new P2PPackage(new NetworkControl.RPCInfo(0, new object[] { 0, false }), P2PPackageType.RPC), 7, 34));
            Assert.True(copy.transform.Find("Marker").gameObject.activeSelf);

            // This side's spawn is local: the rival is told, then gets its positions.
            Identity mine = NetworkControl.instance.Spawn(kind, new Vector3(-2f, 0f, 0f), Quaternion.identity);
            Assert.True(mine.IsLocalSpawned);
            Assert.NotEqual(copy.SpawnID, mine.SpawnID);
            Engine.Run(2);
            List<P2PPackage> got = RivalReads();
            Assert.Equal(P2PPackageType.Instantiate, got[0].type);
            Assert.Equal(mine.SpawnID, got[0].ObjectSpawnID);
            Assert.Equal(-2f, ((Lib.M_Vector3)((object[])got[0].value)[0]).x);
            Assert.Contains(got, p => p.type == P2PPackageType.SyncTransform && p.ObjectSpawnID == mine.SpawnID);
            Assert.Empty(Engine.Errors);
        }
    }
}
