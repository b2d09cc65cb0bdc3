using SteamMultiplayer.Framework;
using UnityEngine;

namespace SteamMultiplayer.Core
{
    /// <summary>
    /// Marks an object that exists on both peers. Packages name their target by ID and SpawnID.
    /// IsLocalSpawned is true on the peer that spawned the object, which drives it; the other peer
    /// holds a copy that follows.
    /// </summary>
    public class Identity : MonoBehaviour
    {
        public int ID;

        /// <summary>
        /// The spawn id of the object, the same on both peers.
        /// </summary>
        public int SpawnID;

        public bool IsLocalSpawned;

        /// <summary>
        /// Set by SteamRPC.Awake on the same object; RPC packages are delivered through it.
        /// </summary>
        [HideInInspector]
        public SteamRPC rpc;
    }
}
