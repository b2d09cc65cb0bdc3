/*
 * Wraps one value sent between peers together with its package type and, when it belongs to a
 * networked object, that object's identity and spawn ids.
 */
using System;
using SteamMultiplayer.Core.PropertyAttributes;
using SteamMultiplayer.Lobby;
using UnityEngine;
using Steamworks;

namespace SteamMultiplayer.Core
{
    [System.Serializable]
    public struct P2PPackage
    {
        /// <summary>
        /// Payload of any type; its meaning depends on type.
        /// </summary>
        public object value;

        /// <summary>
        /// The network identity id.
        /// </summary>
        public int Object_identity;

        /// <summary>
        /// The type of the value
        /// </summary>
        public P2PPackageType type;

        /// <summary>
        /// The spawn id for the target object.
        /// </summary>
        public int ObjectSpawnID;

        public P2PPackage(object v, P2PPackageType type, Identity identity)
        {
            this.type = type;
            value = v;

            // Without an identity both ids become -1, the same result as the two-argument
            // constructor, so -1 marks a package bound to no object.
            if (identity != null)
            {
                Object_identity = identity.ID;
                ObjectSpawnID = identity.SpawnID;
            }
            else
            {
                Object_identity = -1;
                ObjectSpawnID = -1;
            }
            
        }
        public P2PPackage(object v, P2PPackageType type)
        {
            this.type = type;
            value = v;
            Object_identity = -1;
            ObjectSpawnID = -1;

        }

    }
}
