// Stand-in for Steamworks.NET (Steam sign-in, stats, matchmaking and P2P): P2P packets, queued per user in this process.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamNetworking
    {
        // Queues a copy of the data in the remote user's inbox; every packet arrives, in order. The
        // first packet from a user the remote has no session with also gives it P2PSessionRequest_t.
        public static bool SendP2PPacket(CSteamID steamIDRemote, byte[] pubData, uint cubData, EP2PSend eP2PSendType, int nChannel = 0)
        {
            UserRecord sender = SteamStandIn.Current;
            UserRecord remote = SteamStandIn.User(steamIDRemote);
            if (remote == null || pubData == null || cubData > pubData.Length)
            {
                return false;
            }
            sender.p2pSessions.Add(remote.id.m_SteamID);
            if (!remote.p2pSessions.Contains(sender.id.m_SteamID) && remote.p2pRequested.Add(sender.id.m_SteamID))
            {
                Dispatcher.Post(remote.id, new P2PSessionRequest_t { m_steamIDRemote = sender.id });
            }
            byte[] data = new byte[cubData];
            Array.Copy(pubData, data, (int)cubData);
            remote.Inbox(nChannel).Enqueue(new P2PPacket { sender = sender.id, data = data });
            return true;
        }

        public static bool IsP2PPacketAvailable(out uint pcubMsgSize, int nChannel = 0)
        {
            Queue<P2PPacket> inbox = SteamStandIn.Current.Inbox(nChannel);
            pcubMsgSize = inbox.Count > 0 ? (uint)inbox.Peek().data.Length : 0;
            return inbox.Count > 0;
        }

        // False when the inbox is empty or the buffer is too small (the packet then stays queued).
        public static bool ReadP2PPacket(byte[] pubDest, uint cubDest, out uint pcubMsgSize, out CSteamID psteamIDRemote, int nChannel = 0)
        {
            Queue<P2PPacket> inbox = SteamStandIn.Current.Inbox(nChannel);
            pcubMsgSize = 0;
            psteamIDRemote = new CSteamID(0);
            if (inbox.Count == 0)
            {
                return false;
            }
            P2PPacket packet = inbox.Peek();
            pcubMsgSize = (uint)packet.data.Length;
            if (pubDest == null || cubDest < packet.data.Length || pubDest.Length < packet.data.Length)
            {
                return false;
            }
            inbox.Dequeue();
            Array.Copy(packet.data, pubDest, packet.data.Length);
            psteamIDRemote = packet.sender;
            return true;
        }

        public static bool AcceptP2PSessionWithUser(CSteamID steamIDRemote)
        {
            UserRecord user = SteamStandIn.Current;
            user.p2pRequested.Remove(steamIDRemote.m_SteamID);
            user.p2pSessions.Add(steamIDRemote.m_SteamID);
            return true;
        }
    }
}
