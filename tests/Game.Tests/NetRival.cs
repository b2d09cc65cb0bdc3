using System;
using System.Collections.Generic;
using SteamMultiplayer.Core;
using Steamworks;
using Xunit;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// The other player of online versus ("Rival"): a second user of the Steam stand-in, acting
    /// through the Steam API and the game's package format.
    /// </summary>
    public static class NetRival
    {
        public static CSteamID Rival { get; private set; }

        /// <summary>
        /// A start to the main menu and its online versus view, as the player clicks them, with the
        /// rival added.
        /// </summary>
        public static BWUIVSNet OpenNetView()
        {
            BWUIVSNet view = TestGame.OpenFromMenu<BWUIVSNet>("vsButton", "VS/NetvsButton");
            AddRival();
            return view;
        }

        /// <summary>
        /// Player 1 steps right (D) over the given number of fighters from the first, takes that
        /// fighter and confirms (keyboard U, as the pad's enter), then double-clicks the map tile at
        /// index; returns the map's scene name.
        /// </summary>
        public static string PickFighterAndMap(BWUIVSNet view, int index, int fighter = 0)
        {
            for (int i = 0; i < fighter; i++)
            {
                TestGame.Press(KeyCode.D);
            }
            TestGame.Press(KeyCode.U);
            TestGame.Press(KeyCode.U);
            GameObject tile = view.transform.Find("MapList/Grid").GetChild(index).gameObject;
            string map = tile.GetComponent<UIJoySelect>().info;
            tile.SendMessage("OnDoubleClick", SendMessageOptions.DontRequireReceiver);
            Engine.Step();
            return map;
        }

        public static CSteamID RivalMakesLobby(string map)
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

        /// <summary>
        /// A click on the first room of the lobby list, and the frames the join takes.
        /// </summary>
        public static void ClickFirstRoom(BWUIVSNet view)
        {
            TestGame.Click(view.transform.Find("LobbyManager/LobbyList/Rooms/Grid").GetComponentInChildren<SingleRoomButton>().gameObject);
            Engine.Run(2);
        }

        public static void AddRival()
        {
            Rival = SteamStandIn.AddUser("Rival");
        }

        public static T AsRival<T>(Func<T> act)
        {
            CSteamID self = SteamStandIn.CurrentUser;
            SteamStandIn.CurrentUser = Rival;
            try
            {
                return act();
            }
            finally
            {
                SteamStandIn.CurrentUser = self;
            }
        }

        /// <summary>
        /// The rival's package arrives and is handled in the next frame.
        /// </summary>
        public static void RivalSends(P2PPackage package)
        {
            byte[] data = PackageSerializer.Write(package);
            Assert.True(AsRival(() => SteamNetworking.SendP2PPacket(NetworkControl.SelfID, data, (uint)data.Length, EP2PSend.k_EP2PSendReliable)));
            Engine.Step();
        }

        public static void RivalSendsCmd(cmdCode code, int value)
        {
            RivalSends(new P2PPackage(new object[] { (int)code, value }, P2PPackageType.FightSceneCmd));
        }

        /// <summary>
        /// The package, bound to the object of the given prefab id and spawn id.
        /// </summary>
        public static P2PPackage Bound(P2PPackage package, int id, int spawnID)
        {
            package.Object_identity = id;
            package.ObjectSpawnID = spawnID;
            return package;
        }

        /// <summary>
        /// The packages that reached the rival since its last read, oldest first.
        /// </summary>
        public static List<P2PPackage> RivalReads()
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
    }
}
