using System.Collections.Generic;
using SteamMultiplayer.Core;
using SteamMultiplayer.Lobby;
using Steamworks;
using Xunit;
using UnityEngine;
using static Game.Tests.NetRival;
using static Game.Tests.TestFight;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    /// <summary>
    /// Online versus inside the fight: this process is one peer; the other ("Rival") is a
    /// second Steam user answering with the game's packages: the load states, its network player,
    /// the calls on the fighter it drives.
    /// </summary>
    public class NetFightTests
    {
        private static bool host;

        /// <summary>
        /// Every package the rival got, oldest first (filled by Read).
        /// </summary>
        private static readonly List<P2PPackage> got = new List<P2PPackage>();

        private static NetworkLobbyManager Lobby
        {
            get { return NetworkLobbyManager.instance; }
        }

        /// <summary>
        /// The spawn ids of the network players: a peer's first spawn is 16 plus its place in the
        /// player list (the host's 0).
        /// </summary>
        private static int OwnSpawn
        {
            get { return host ? 16 : 17; }
        }

        private static int RivalSpawn
        {
            get { return host ? 17 : 16; }
        }

        private static int OwnState
        {
            get { return host ? Lobby.p1State : Lobby.p2State; }
        }

        /// <summary>
        /// A call of NetController's RPC list on the network player with the given spawn id.
        /// </summary>
        private static void RivalCalls(int spawnID, int func, params object[] values)
        {
            RivalSends(Bound(new P2PPackage(new NetworkControl.RPCInfo(func, values), P2PPackageType.RPC), 1, spawnID));
        }

        private static void Read()
        {
            got.AddRange(RivalReads());
        }

        /// <summary>
        /// The values of the fight commands of this kind the rival got.
        /// </summary>
        private static List<int> Cmds(cmdCode code)
        {
            Read();
            List<int> values = new List<int>();
            foreach (P2PPackage package in got)
            {
                object[] cmd = package.value as object[];
                if (package.type == P2PPackageType.FightSceneCmd && (int)cmd[0] == (int)code)
                {
                    values.Add((int)cmd[1]);
                }
            }
            return values;
        }

        /// <summary>
        /// The arguments of each call of the RPC list entry func on the network player spawnID the
        /// rival got.
        /// </summary>
        private static List<object[]> Calls(int spawnID, int func)
        {
            Read();
            List<object[]> calls = new List<object[]>();
            foreach (P2PPackage package in got)
            {
                NetworkControl.RPCInfo info = package.value as NetworkControl.RPCInfo;
                if (package.type == P2PPackageType.RPC && package.ObjectSpawnID == spawnID && info.funcIndex == func)
                {
                    calls.Add(info.values);
                }
            }
            return calls;
        }

        /// <summary>
        /// A start to the main menu and its online versus view, where this peer picks its fighter
        /// and "street" by keys and clicks into a lobby with the rival (made by this peer when
        /// asHost, else by the rival), the match as the host's play starts it (the host's Yukina is
        /// player 1, the guest's fighter player 2: the rival's Claudia, or this peer's Sugar), then
        /// the map with the rival loading as well;
        /// returns once the opening banners are over.
        /// </summary>
        private static void StartNetFight(bool asHost)
        {
            BWUIVSNet view = OpenNetView();
            host = asHost;
            got.Clear();
            if (host)
            {
                PickFighterAndMap(view, 0);
                Click(view, "LobbyManager/LobbyList/ButtonCreate");
                Click(view, "LobbyManager/LobbyCreate/ButtonPublic");
                Engine.Run(2);
                AsRival(() => SteamMatchmaking.JoinLobby(Lobby.lobby));
                Engine.Run(2);
                RivalSends(new P2PPackage(PlayerSave.GetRoleString("Claudia"), P2PPackageType.Custom));
                Click(view, "LobbyManager/LobbyRoom/ButtonPlay");
            }
            else
            {
                PickFighterAndMap(view, 0, 1);
                RivalMakesLobby("street");
                Click(view, "LobbyManager/LobbyList/ButtonReflesh");
                Engine.Run(2);
                ClickFirstRoom(view);
                RivalSends(new P2PPackage(new object[] { "street", PlayerSave.GetRoleString("Yukina"), PlayerSave.GetRoleString("Sugar") }, P2PPackageType.LoadScene));
            }
            Assert.Equal(host, Lobby.isHost);
            RivalLoads();
        }

        /// <summary>
        /// The map's loading on both sides, the rival answering in the game's order: its load
        /// states 2 and 3 once this side's are in, its network player between them, and (as the
        /// host) ready and the clock's start. This side spawns its network player only after the
        /// rival's 2, and the host sends ready only after the rival's 3.
        /// </summary>
        private static void RivalLoads()
        {
            Read();
            got.Clear();
            cmdCode rivalState = host ? cmdCode.player2State : cmdCode.player1State;
            Assert.True(Engine.RunUntil(() => OwnState == 2, 600));
            Engine.Run(60);
            Read();
            Assert.DoesNotContain(got, p => p.type == P2PPackageType.Instantiate);
            RivalSendsCmd(rivalState, 2);
            RivalSends(Bound(new P2PPackage(new object[] { new Lib.M_Vector3(Vector3.zero), new Lib.M_Quaternion(Quaternion.identity) }, P2PPackageType.Instantiate), 1, RivalSpawn));
            Assert.True(Engine.RunUntil(() => OwnState == 3, 1500));
            Assert.Empty(Cmds(cmdCode.ready));
            RivalSendsCmd(rivalState, 3);
            if (!host)
            {
                RivalSendsCmd(cmdCode.ready, 0);
            }
            Assert.True(Engine.RunUntil(() => GameContainer.Instance.isFightBeginOver, 1500));
            if (!host)
            {
                RivalSendsCmd(cmdCode.startTime, 0);
            }
            Engine.Step();
        }

        [Fact]
        public void HostFightIsSyncedByCallsAndRunsTheNetClock()
        {
            StartNetFight(true);
            // Both fighters are bound to a network player: the host's own drives player 1, the
            // rival's copy follows its calls for player 2.
            Assert.Equal(new[] { 2, 3 }, Cmds(cmdCode.player1State));
            Assert.Contains(got, p => p.type == P2PPackageType.Instantiate && p.Object_identity == 1 && p.ObjectSpawnID == OwnSpawn);
            Assert.Single(Cmds(cmdCode.ready));
            Assert.Single(Cmds(cmdCode.startTime));
            Assert.False(Fight.player1NetController.isRemote);
            Assert.True(Fight.player1NetController.identity.IsLocalSpawned);
            Assert.True(Fight.player2NetController.isRemote);
            Assert.Equal(RivalSpawn, Fight.player2NetController.identity.SpawnID);

            // The net clock: the host counts the seconds and sends each; both HUDs show it.
            Engine.Run(125);
            Assert.Equal(new[] { 59, 58 }, Cmds(cmdCode.timeDot));
            Assert.Equal("58", Clock);

            // Player 1 walks in and punches: the action goes out on the host's network player, the
            // hit and the life lost on the rival's, and both apply here as they do there.
            Hold(100, KeyCode.D);
            Hold(1, KeyCode.U);
            Assert.True(Engine.RunUntil(() => P2.hp < P2.maxHp, 30));
            Assert.Contains(Calls(OwnSpawn, 4), call => (int)call[0] == (int)StateType.IdlePunch);
            object[] hp = Assert.Single(Calls(RivalSpawn, 3));
            Assert.Equal(P2.maxHp - P2.hp, (int)hp[0]);
            object[] hit = Assert.Single(Calls(RivalSpawn, 2));
            Assert.Equal(StateType.IdleBeHit, (StateType)(int)hit[1]);
            Assert.Equal(StateType.IdleBeHit, State(P2));
            Assert.Equal(1, P1.combo);

            // The rival's fighter acts on its calls: a punch, then its hit and the life it took.
            Assert.True(Engine.RunUntil(() => State(P2) == StateType.Idle && State(P1) == StateType.Idle, 120));
            RivalCalls(RivalSpawn, 4, (int)StateType.IdlePunch, new Lib.M_Vector3(P2.transform.position), false, 0, 0f, P2.transform.localEulerAngles.y, 0f);
            Assert.Equal(StateType.IdlePunch, State(P2));
            object[] back = (object[])hit.Clone();
            back[0] = new Lib.M_Vector3(P1.transform.position);
            RivalCalls(OwnSpawn, 2, back);
            RivalCalls(OwnSpawn, 3, 30, true);
            Assert.Equal(StateType.IdleBeHit, State(P1));
            Assert.Equal(P1.maxHp - 30, P1.hp);
            Assert.Equal(1, P2.combo);
            // A call for a network player this side lacks is dropped.
            RivalCalls(40, 3, 30, true);
            Assert.Equal(P1.maxHp - 30, P1.hp);
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        [Fact]
        public void GuestDrivesPlayerTwoAndShowsTheHostsClock()
        {
            StartNetFight(false);
            Assert.Equal(new[] { 2, 3 }, Cmds(cmdCode.player2State));
            Assert.Empty(Cmds(cmdCode.ready));
            Assert.True(Fight.player1NetController.isRemote);
            Assert.False(Fight.player2NetController.isRemote);
            Assert.Equal(OwnSpawn, Fight.player2NetController.identity.SpawnID);

            // The guest's keys (player 1's) drive player 2, its own fighter.
            Hold(1, KeyCode.U);
            Assert.True(Engine.RunUntil(() => State(P2) == StateType.IdlePunch, 10));
            Assert.Equal(StateType.Idle, State(P1));
            Assert.Contains(Calls(OwnSpawn, 4), call => (int)call[0] == (int)StateType.IdlePunch);

            // The guest sends no clock; it shows the host's, and the host's zero ends the round.
            Engine.Run(125);
            Assert.Empty(Cmds(cmdCode.timeDot));
            Assert.Equal("60", Clock);
            RivalSendsCmd(cmdCode.timeDot, 42);
            Assert.Equal("42", Clock);
            Assert.False(BackgroundContainer.Instance.isTimeOver);
            RivalSendsCmd(cmdCode.timeDot, 0);
            Assert.True(BackgroundContainer.Instance.isTimeOver);
            Assert.Equal("00", Clock);
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        [Fact]
        public void PauseStopsTheClockOnBothSidesButNotTheFight()
        {
            StartNetFight(true);
            TestGame.Click(BackgroundContainer.Instance.transform.Find("BackgroundContainer/PauseButton").gameObject);
            Assert.Equal(new[] { 1 }, Cmds(cmdCode.pauseTime));
            Assert.True(BackgroundContainer.Instance.fightMenuContainer.activeSelf);
            Assert.Equal(1f, Time.timeScale);
            Engine.Run(125);
            Assert.Empty(Cmds(cmdCode.timeDot));
            Assert.Equal("60", Clock);

            // Abandon asks first; No leaves the match as it was (its time-out notice below).
            Click(BackgroundContainer.Instance.fightMenuContainer.transform.Find("MaunContainer/AbandonButton").gameObject);
            TestGame.Click(GameObject.Find("TipsContainer/ChoiceBox").transform, "CancelButton");

            Click(BackgroundContainer.Instance.fightMenuContainer.transform.Find("MaunContainer/ContinueButton").gameObject);
            Assert.Equal(new[] { 1 }, Cmds(cmdCode.resume));
            Engine.Run(62);
            Assert.Equal(new[] { 59 }, Cmds(cmdCode.timeDot));

            // The rival's pause stops this side's clock too, until it resumes.
            RivalSendsCmd(cmdCode.pauseTime, 2);
            Engine.Run(125);
            Assert.Equal(new[] { 59 }, Cmds(cmdCode.timeDot));
            RivalSendsCmd(cmdCode.resume, 2);
            Engine.Run(62);
            Assert.Equal(new[] { 59, 58 }, Cmds(cmdCode.timeDot));
            RivalSendsCmd(cmdCode.timeDot, 0);
            Assert.True(Engine.RunUntil(() => GameContainer.Instance.transform.Find("TimeOverLabel").gameObject.activeSelf, 60));
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        /// <summary>
        /// Waits for the result screen, then clicks its again button.
        /// </summary>
        private static void Again()
        {
            GameObject panel = GameOverTests.Result("PVPFightButtonPanel");
            Assert.True(Engine.RunUntil(() => panel.activeInHierarchy, 900));
            Click(panel.transform.Find("AgainFightButton").gameObject);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void RivalWhoLeavesMidFightLeavesTheWinAndNoRematch(bool asHost)
        {
            StartNetFight(asHost);
            PlayerRole own = Role(host ? PlayerSave.P1Save : PlayerSave.P2Save);
            PlayerRole other = Role(host ? PlayerSave.P2Save : PlayerSave.P1Save);
            int ownExp = own.Exp;
            int otherExp = other.Exp;
            AsRival(() => { SteamMatchmaking.LeaveLobby(Lobby.lobby); return 0; });
            Engine.Step();
            Assert.True(ScenesMansger.IsGameOver);
            Assert.True(ScenesMansger.IsNetWin);
            Assert.Equal(StateType.WinBig, State(host ? P1 : P2));
            Assert.NotEqual(StateType.WinBig, State(host ? P2 : P1));
            Assert.Equal(0UL, Lobby.lobby.m_SteamID);
            Assert.False(GameContainer.Instance.backgroundContainer.activeSelf);
            Assert.Equal(Localization.Get("msg266"), GameObject.Find("TipsContainer/MessageBox/ContentLabel").GetComponent<UILabel>().text);

            // Again on the result screen: the rival is gone, so the press only says so. The win's
            // experience went to this player's own fighter.
            Again();
            Assert.Equal(ownExp + 10, own.Exp);
            Assert.Equal(otherExp, other.Exp);
            Assert.Equal(Localization.Get("menu199"), CreatorTests.Tip());
            Engine.Run(5);
            Assert.Equal("street", Application.loadedLevelName);
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        private static PlayerRole Role(PlayerSave fighter)
        {
            return Data.playerData.PlayerRoles.GetPlayerRoles()[Data.GetCharacterId(fighter.fightType)];
        }

        /// <summary>
        /// This side's fighter, by player 1's keys, walks up to the rival's and throws it (J) each
        /// time it stands, until the rival's fighter is knocked out.
        /// </summary>
        private static void KnockOutRival()
        {
            GameOverTests.KnockOut(host ? 2 : 1, host ? KeyCode.D : KeyCode.A, KeyCode.J);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void KnockOutsWaitForTheRivalRoundTwoForBothLoadsAndARematchForBothSides(bool asHost)
        {
            StartNetFight(asHost);
            cmdCode own = host ? cmdCode.player1State : cmdCode.player2State;
            cmdCode rivals = host ? cmdCode.player2State : cmdCode.player1State;
            KnockOutRival();
            Assert.True(Engine.RunUntil(() => OwnState == 4, 900));
            // The host's clock at 0 after the knock-out counts no second round.
            RivalSendsCmd(cmdCode.timeDot, 0);
            Engine.Run(300);
            Assert.Equal(1, host ? Singleton<RoundData>.Instance.p1WinCount : Singleton<RoundData>.Instance.p2WinCount);
            Assert.Equal("street", Application.loadedLevelName);
            Assert.Equal(2, NetworkControl.instance.OnlineObjects.Count);

            // The rival is done too: the network players go, and the round reloads.
            RivalSendsCmd(rivals, 4);
            Assert.Empty(NetworkControl.instance.OnlineObjects);
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Loading", 600));

            // Round 2 begins once both sides have loaded again; its knock-out wins the match once
            // the rival is done.
            RivalLoads();
            Assert.Equal(1, Singleton<RoundData>.Instance.fightCount);
            Assert.Equal(2, NetworkControl.instance.OnlineObjects.Count);
            KnockOutRival();
            Assert.True(Engine.RunUntil(() => OwnState == 4, 900));
            RivalSendsCmd(rivals, 4);
            Assert.True(Engine.RunUntil(() => Cmds(own).Contains(5), 600));
            Assert.True(ScenesMansger.IsGameOver);
            Assert.True(ScenesMansger.IsNetWin);
            Assert.Equal(StateType.WinBig, State(host ? P1 : P2));

            // Again: this side's state 1 goes out; the map reloads once the rival's 1 is in too
            // (the host's rival is ready first, the guest's later).
            if (host)
            {
                RivalSendsCmd(rivals, 1);
                Again();
                Assert.Equal("Loading", Application.loadedLevelName);
            }
            else
            {
                Again();
                Assert.Equal(Localization.Get("menu198"), CreatorTests.Tip());
                Engine.Run(60);
                Assert.Equal("street", Application.loadedLevelName);
                RivalSendsCmd(rivals, 1);
            }
            Assert.Equal(1, Cmds(own)[Cmds(own).Count - 1]);
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Loading", 60));
            Assert.False(ScenesMansger.IsGameOver);
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }
    }
}
