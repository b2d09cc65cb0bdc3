using System;
using System.Collections.Generic;
using SteamMultiplayer.Core;
using SteamMultiplayer.Lobby;
using Steamworks;
using Xunit;
using Xunit.Abstractions;
using UnityEngine;

namespace Game.Tests
{
    public class NetFightTests
    {
        private readonly ITestOutputHelper output;
        public NetFightTests(ITestOutputHelper output) { this.output = output; }

        private static CSteamID rival;

        private static FightSceneController Fight
        {
            get { return FightSceneController.Instance; }
        }

        private static T AsRival<T>(Func<T> act)
        {
            CSteamID self = SteamStandIn.CurrentUser;
            SteamStandIn.CurrentUser = rival;
            try
            {
                return act();
            }
            finally
            {
                SteamStandIn.CurrentUser = self;
            }
        }

        private static void RivalSends(P2PPackage package)
        {
            byte[] data = PackageSerializer.Write(package);
            Assert.True(AsRival(() => SteamNetworking.SendP2PPacket(NetworkControl.SelfID, data, (uint)data.Length, EP2PSend.k_EP2PSendReliable)));
        }

        private static List<P2PPackage> RivalReads()
        {
            return AsRival(() =>
            {
                List<P2PPackage> read = new List<P2PPackage>();
                uint size;
                while (SteamNetworking.IsP2PPacketAvailable(out size))
                {
                    byte[] data = new byte[size];
                    CSteamID sender;
                    SteamNetworking.ReadP2PPacket(data, size, out size, out sender);
                    read.Add(PackageSerializer.Read(data));
                }
                return read;
            });
        }

        private static void StartNetFight()
        {
            TestGame.StartToMain(("isFirst", 1));
            rival = SteamStandIn.AddUser("Rival");
            PlayerSave.P1Save = new PlayerSave("Yukina");
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>(Host.NetScene.NetManager));
            NetworkLobbyManager.instance.CreateLobby(2, ELobbyType.k_ELobbyTypePublic, "Room");
            Engine.Run(2);
            AsRival(() => SteamMatchmaking.JoinLobby(NetworkLobbyManager.instance.lobby));
            Engine.Run(2);
            RivalReads();
            ServerData data = Singleton<ServerData>.Instance;
            ScenesMansger.FightType = FightType.NetAgainst;
            PlayerSave.P2Save = new PlayerSave("Claudia");
            data.nativeData[1] = new NativeData("Player", PlayerType.NetMain, PlayerSave.P1Save);
            data.nativeData[2] = new NativeData("Rival", PlayerType.NetMirror, PlayerSave.P2Save);
            data.setCurrentFightMode(0);
            BWUILoadingView.LoadingLevel("street");
        }

        [Fact]
        public void Explore()
        {
            StartNetFight();
            List<P2PPackage> got = new List<P2PPackage>();
            for (int i = 0; i < 1500; i++)
            {
                bool before = BackgroundContainer.Instance != null && BackgroundContainer.Instance.netStart;
                Engine.Step();
                bool after = BackgroundContainer.Instance != null && BackgroundContainer.Instance.netStart;
                if (before != after) output.WriteLine(Engine.FrameCount + " netStart " + after + " active " + BackgroundContainer.Instance.gameObject.activeInHierarchy);
                foreach (P2PPackage p in RivalReads())
                {
                    got.Add(p);
                    if (p.type == P2PPackageType.FightSceneCmd && (int)((object[])p.value)[0] == (int)cmdCode.player1State)
                    {
                        int st = (int)((object[])p.value)[1];
                        RivalSends(new P2PPackage(new object[] { (int)cmdCode.player2State, st }, P2PPackageType.FightSceneCmd));
                        if (st == 2)
                        {
                            P2PPackage spawn = new P2PPackage(new object[] { new Lib.M_Vector3(Vector3.zero), new Lib.M_Quaternion(Quaternion.identity) }, P2PPackageType.Instantiate);
                            spawn.Object_identity = 1;
                            spawn.ObjectSpawnID = 17;
                            RivalSends(spawn);
                        }
                    }
                    output.WriteLine(Engine.FrameCount + " " + Application.loadedLevelName + " " + p.type + " " + p.Object_identity + "/" + p.ObjectSpawnID + " " + Describe(p.value));
                }
            }
            output.WriteLine("begin " + GameContainer.Instance.isFightBeginOver + " p1nc " + (Fight.player1NetController != null) + " p2nc " + (Fight.player2NetController != null) + " netStart " + BackgroundContainer.Instance.netStart + " time " + Fight.timeInt);
            foreach (string e in Engine.Errors) output.WriteLine("ERR " + e);
        }

        private static string Describe(object v)
        {
            if (v is object[] a) return "[" + string.Join(", ", Array.ConvertAll(a, Describe)) + "]";
            if (v is NetworkControl.RPCInfo r) return "rpc" + r.funcIndex + Describe(r.values);
            return v == null ? "null" : v.ToString();
        }
    }
}
