using System;
using System.Collections.Generic;
using SteamMultiplayer.Structures;
using Steamworks;
using UnityEngine;

namespace SteamMultiplayer.Core
{
    /// <summary>
    /// Sends and receives the packages between the peers of a lobby, and keeps the players and
    /// the objects spawned online.
    /// </summary>
    public class NetworkControl : MonoBehaviour
    {
        public static NetworkControl instance;

        /// <summary>
        /// The Steam id of this peer.
        /// </summary>
        public static CSteamID SelfID;

        /// <summary>
        /// The players of the lobby; the first one is the host.
        /// </summary>
        public static List<CSteamID> PlayerList = new List<CSteamID>();

        public NetworkEvents events = new NetworkEvents();

        /// <summary>
        /// The objects spawned online on this peer, by either side.
        /// </summary>
        public List<Identity> OnlineObjects = new List<Identity>();

        public int PlayerCount
        {
            get { return PlayerList.Count; }
        }

        /// <summary>
        /// The value of an RPC package: the index of the method in the target's SteamRPC list and
        /// its arguments, in the method's parameter order.
        /// </summary>
        [Serializable]
        public class RPCInfo
        {
            public int funcIndex;
            public object[] values;

            public RPCInfo(int funcIndex, object[] values)
            {
                this.funcIndex = funcIndex;
                this.values = values;
            }
        }

        private void Awake()
        {
            instance = this;
            SelfID = SteamUser.GetSteamID();
        }

        /// <summary>
        /// Sends the package to the other players of the lobby, and to this peer as well when
        /// sendToSelf is true.
        /// </summary>
        public static void SendPackets(P2PPackage package, EP2PSend sendType, bool sendToSelf)
        {
            throw new NotImplementedException("NetworkControl.SendPackets: sending packages comes in a later step");
        }

        /// <summary>
        /// Sends a fight scene command with its value to every player, this peer included.
        /// </summary>
        public void ServerCmd(cmdCode code, int value)
        {
            throw new NotImplementedException("NetworkControl.ServerCmd: fight scene commands come in a later step");
        }

        /// <summary>
        /// Makes a copy of the prefab on every peer; the copy on this peer is local.
        /// </summary>
        public Identity Spawn(Identity prefab, Vector3 position, Quaternion rotation)
        {
            throw new NotImplementedException("NetworkControl.Spawn: spawning online comes in a later step");
        }
    }
}
