using System.Collections.Generic;
using SteamMultiplayer.Framework;
using SteamMultiplayer.Lobby;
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

        /// <summary>
        /// The prefabs Spawn may be given, set on the NetManager prefab. A copy spawned by another
        /// peer is made from the one whose ID the package names.
        /// </summary>
        public List<Identity> prefabs = new List<Identity>();

        private int spawnCount;
        private Callback<P2PSessionRequest_t> sessionRequest;

        private void Awake()
        {
            instance = this;
            SelfID = SteamUser.GetSteamID();
            sessionRequest = Callback<P2PSessionRequest_t>.Create(OnSessionRequest);
        }

        private void OnDestroy()
        {
            sessionRequest.Dispose();
        }

        /// <summary>
        /// Sessions are accepted from the players of the lobby only.
        /// </summary>
        private void OnSessionRequest(P2PSessionRequest_t request)
        {
            if (PlayerList.Contains(request.m_steamIDRemote))
            {
                SteamNetworking.AcceptP2PSessionWithUser(request.m_steamIDRemote);
            }
        }

        /// <summary>
        /// The packages that came in are handled in the order they were sent.
        /// </summary>
        private void Update()
        {
            uint size;
            while (SteamNetworking.IsP2PPacketAvailable(out size))
            {
                byte[] data = new byte[size];
                CSteamID sender;
                if (!SteamNetworking.ReadP2PPacket(data, size, out size, out sender))
                {
                    break;
                }
                Receive(data);
            }
        }

        /// <summary>
        /// Sends the package to the other players of the lobby, and to this peer as well when
        /// sendToSelf is true; this peer handles its copy at once.
        /// </summary>
        public static void SendPackets(P2PPackage package, EP2PSend sendType, bool sendToSelf)
        {
            byte[] data = PackageSerializer.Write(package);
            foreach (CSteamID player in PlayerList)
            {
                if (player != SelfID)
                {
                    SteamNetworking.SendP2PPacket(player, data, (uint)data.Length, sendType);
                }
            }
            if (sendToSelf)
            {
                instance.Receive(data);
            }
        }

        private void Receive(byte[] data)
        {
            P2PPackage package = PackageSerializer.Read(data);
            object[] values = package.value as object[];
            switch (package.type)
            {
                case P2PPackageType.RPC:
                    Identity target = Find(package);
                    if (target != null)
                    {
                        RPCInfo info = (RPCInfo)package.value;
                        target.rpc.Call(info.funcIndex, info.values);
                    }
                    break;
                case P2PPackageType.SyncTransform:
                    Identity moved = Find(package);
                    if (moved != null)
                    {
                        moved.GetComponent<SynTransform>().Receive(Lib.To_Vector3((Lib.M_Vector3)package.value));
                    }
                    break;
                case P2PPackageType.Instantiate:
                    SpawnCopy(package.Object_identity, package.ObjectSpawnID, Lib.To_Vector3((Lib.M_Vector3)values[0]), Lib.To_Quaternion((Lib.M_Quaternion)values[1]));
                    break;
                case P2PPackageType.FightSceneCmd:
                    DoServerCmd((cmdCode)(int)values[0], (int)values[1]);
                    break;
                case P2PPackageType.Custom:
                    NetworkLobbyManager.instance.OtherRole((string)package.value);
                    break;
                case P2PPackageType.LoadScene:
                    NetworkLobbyManager.instance.StartMatch((string)values[0], (string)values[1], (string)values[2]);
                    break;
            }
        }

        /// <summary>
        /// The online object a package is bound to, or null when this peer has none of that id.
        /// </summary>
        private Identity Find(P2PPackage package)
        {
            foreach (Identity identity in OnlineObjects)
            {
                if (identity != null && identity.ID == package.Object_identity && identity.SpawnID == package.ObjectSpawnID)
                {
                    return identity;
                }
            }
            return null;
        }

        /// <summary>
        /// Sends a fight scene command with its value to every player, this peer included.
        /// </summary>
        public void ServerCmd(cmdCode code, int value)
        {
            SendPackets(new P2PPackage(new object[] { (int)code, value }, P2PPackageType.FightSceneCmd), EP2PSend.k_EP2PSendReliable, true);
        }

        /// <summary>
        /// What each peer does with a fight scene command: the load states, the clock shown (the
        /// host counts it), the clock started, paused and resumed on both peers at once, and the
        /// round begun.
        /// </summary>
        private void DoServerCmd(cmdCode code, int value)
        {
            switch (code)
            {
                case cmdCode.player1State:
                    NetworkLobbyManager.instance.p1State = value;
                    break;
                case cmdCode.player2State:
                    NetworkLobbyManager.instance.p2State = value;
                    break;
                case cmdCode.timeDot:
                    FightSceneController.Instance.FightTime(value);
                    break;
                case cmdCode.startTime:
                case cmdCode.resume:
                    BackgroundContainer.Instance.netStart = true;
                    break;
                case cmdCode.pauseTime:
                    BackgroundContainer.Instance.netStart = false;
                    break;
                case cmdCode.ready:
                    EventManager.TriggerEvent(InGameEvent.RoundBegin);
                    break;
            }
        }

        /// <summary>
        /// Makes a copy of the prefab on every peer; the copy on this peer is local. The spawn id
        /// carries this peer's place in the player list, so the ids of two peers never meet.
        /// </summary>
        public Identity Spawn(Identity prefab, Vector3 position, Quaternion rotation)
        {
            spawnCount++;
            Identity copy = SpawnCopy(prefab.ID, spawnCount * 16 + PlayerList.IndexOf(SelfID), position, rotation);
            copy.IsLocalSpawned = true;
            object[] place = new object[] { new Lib.M_Vector3(position), new Lib.M_Quaternion(rotation) };
            SendPackets(new P2PPackage(place, P2PPackageType.Instantiate, copy), EP2PSend.k_EP2PSendReliable, false);
            return copy;
        }

        private Identity SpawnCopy(int id, int spawnID, Vector3 position, Quaternion rotation)
        {
            Identity copy = Instantiate(prefabs.Find(p => p.ID == id), position, rotation);
            copy.SpawnID = spawnID;
            copy.IsLocalSpawned = false;
            OnlineObjects.Add(copy);
            return copy;
        }
    }
}
