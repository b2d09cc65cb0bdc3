/*
 * Keeps a transform's position in step across peers. The owning peer sends its position several
 * times a second, and other peers move to the last position passed to Receive.
 */
using SteamMultiplayer.Core;
using static SteamMultiplayer.Core.Lib;
using UnityEngine;

namespace SteamMultiplayer.Framework
{
    public class SynTransform : SteamMultiplayer.Core.SteamNetworkBehaviour
    {
        public int TimesPerSecond = 9;
        private float CurrentTime;
        private Vector3 TargetPosition;
        private void Update()
        {
            if (IsLocalObject)
            {
                CurrentTime -= Time.deltaTime;
                if (CurrentTime <= 0)
                {
                    // At 9 sends per second the timer resets to about 0.111 s; since it starts at
                    // 0, the first frame sends at once.
                    CurrentTime = (1f / TimesPerSecond);
                    NetworkControl.SendPackets(new P2PPackage(new M_Vector3(transform.position), P2PPackageType.SyncTransform, this.identity),
                        Steamworks.EP2PSend.k_EP2PSendUnreliable,
                        false);

                }//if
            }

            if (IsLocalObject == false)
            {
                // A Lerp factor of 1 returns TargetPosition, so the object jumps straight to the
                // latest received value.
                transform.position = Vector3.Lerp(transform.position, TargetPosition, 1);
            }//if
        }//func
        public void Receive(Vector3 data)
        {
            TargetPosition = data;

        }//func
    }//class
}
