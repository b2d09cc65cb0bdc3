/*
 * Base class for networked components. It caches the Identity component and reports whether the
 * object was spawned locally and whether this peer is the lobby host. rpcCall sends an RPC package
 * for this object.
 */
using SteamMultiplayer.Core.PropertyAttributes;
using SteamMultiplayer.Lobby;
using UnityEngine;
using Steamworks;

namespace SteamMultiplayer.Core
{
    [RequireComponent(typeof(Identity))]
    public class SteamNetworkBehaviour : MonoBehaviour
    {
        private Identity _identity;
        public void Awake()
        {
            _identity = GetComponent<Identity>();
        }
        public bool IsLocalObject
        {
            get => identity.IsLocalSpawned;

        }

        /// <summary>
        /// Indicates if the current instance is the Session Host
        /// </summary>
        public bool IsHost
        {
            get => NetworkLobbyManager.instance.isHost;

        }

        /// <summary>
        /// Same as base.GetComponent<Identity>();
        /// </summary>
        [HideInInspector]
        public Identity identity
        {
            get
            {
                // Fetches the component lazily if Awake has not cached it yet, then keeps it.
                return _identity ?? (_identity = GetComponent<Identity>());
            }
        }

        public void rpcCall(int funcIndex, params object[] values)
        {
            // Packs the index and arguments into an RPCInfo tagged with this object's ids and
            // sends it reliably.
            NetworkControl.SendPackets(new P2PPackage(new NetworkControl.RPCInfo(funcIndex, values), P2PPackageType.RPC, identity), EP2PSend.k_EP2PSendReliable, true);
        }

    }
}
