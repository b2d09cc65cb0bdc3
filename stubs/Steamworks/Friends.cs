// Stand-in for Steamworks.NET (Steam sign-in, stats, matchmaking and P2P): SteamUser, SteamFriends and SteamUtils.
using System.Collections.Generic;

namespace Steamworks
{
    /// <summary>
    /// User identity, names and avatars come from the test's user records; an avatar handle is made
    /// on first request, so unlike Steam, GetLargeFriendAvatar never returns -1 to signal an image
    /// still loading.
    /// </summary>
    public static class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            return SteamStandIn.CurrentUser;
        }
    }

    public static class SteamFriends
    {
        private const uint MediumAvatarSize = 64;
        private const uint LargeAvatarSize = 184;

        // Avatar image handle per user and size.
        private static readonly Dictionary<string, int> avatars = new Dictionary<string, int>();

        public static string GetPersonaName()
        {
            return SteamStandIn.Current.name;
        }

        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            UserRecord user = SteamStandIn.User(steamIDFriend);
            return user != null ? user.name : "[unknown]";
        }

        // There is no overlay to pick friends in: nothing is shown.
        public static void ActivateGameOverlayInviteDialog(CSteamID steamIDLobby)
        {
        }

        public static int GetMediumFriendAvatar(CSteamID steamIDFriend)
        {
            return Avatar(steamIDFriend, MediumAvatarSize);
        }

        public static int GetLargeFriendAvatar(CSteamID steamIDFriend)
        {
            return Avatar(steamIDFriend, LargeAvatarSize);
        }

        // 0 for an unknown user (no avatar), else a handle for SteamUtils.
        private static int Avatar(CSteamID id, uint size)
        {
            if (SteamStandIn.User(id) == null)
            {
                return 0;
            }
            string key = id.m_SteamID + "/" + size;
            int handle;
            if (!avatars.TryGetValue(key, out handle))
            {
                handle = SteamUtils.AddImage(size, size);
                avatars[key] = handle;
            }
            return handle;
        }
    }

    public static class SteamUtils
    {
        // Image handle -> { width, height }. Avatars are art: every image is a blank grey square.
        private static readonly Dictionary<int, uint[]> images = new Dictionary<int, uint[]>();

        internal static int AddImage(uint width, uint height)
        {
            int handle = images.Count + 1;
            images[handle] = new uint[] { width, height };
            return handle;
        }

        public static AppId_t GetAppID()
        {
            return new AppId_t(SteamStandIn.AppId);
        }

        public static ESteamAPICallFailure GetAPICallFailureReason(SteamAPICall_t hSteamAPICall)
        {
            return Dispatcher.IsPending(hSteamAPICall) ? ESteamAPICallFailure.k_ESteamAPICallFailureNone : ESteamAPICallFailure.k_ESteamAPICallFailureInvalidHandle;
        }

        public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
        {
            uint[] size;
            if (!images.TryGetValue(iImage, out size))
            {
                pnWidth = 0;
                pnHeight = 0;
                return false;
            }
            pnWidth = size[0];
            pnHeight = size[1];
            return true;
        }

        public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
        {
            uint[] size;
            if (!images.TryGetValue(iImage, out size) || pubDest == null)
            {
                return false;
            }
            int length = (int)(4 * size[0] * size[1]);
            if (nDestBufferSize < length || pubDest.Length < length)
            {
                return false;
            }
            for (int i = 0; i < length; i += 4)
            {
                pubDest[i] = 128;
                pubDest[i + 1] = 128;
                pubDest[i + 2] = 128;
                pubDest[i + 3] = 255;
            }
            return true;
        }
    }
}
