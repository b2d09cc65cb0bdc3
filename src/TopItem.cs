/*
 * Holds one leaderboard entry. FetchAcatar is a coroutine that fills PlayerAvatar from the Steam
 * avatar of playerid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Steamworks;

/// <summary>
/// 排行榜
/// </summary>
public class TopItem
{
    public int Rank;
    public CSteamID playerid;
    public string Playername;
    public Texture2D PlayerAvatar;
    public int Value;
    public IEnumerator FetchAcatar()
    {
        int tempAvatarInt = SteamFriends.GetMediumFriendAvatar(playerid);
        // Steam returns -1 while the avatar is still loading, so this polls again after each
        // yielded frame until it arrives.
        while (tempAvatarInt == -1)
        {
            yield return null;
            tempAvatarInt = SteamFriends.GetMediumFriendAvatar(playerid);
        }
        uint width;
        uint height;
        // 0 means the player has no avatar, so the coroutine ends and PlayerAvatar stays null.
        if (tempAvatarInt > 0)
        {
            SteamUtils.GetImageSize(tempAvatarInt, out width, out height);
        }
        else
        {
            yield break;
        }
        if (width > 0 && height > 0)
        {
            // RGBA uses 4 bytes per pixel, so a 64×64 avatar needs 16,384 bytes.
            byte[] Image = new byte[4 * (int)width * (int)height];
            SteamUtils.GetImageRGBA(tempAvatarInt, Image, 4 * (int)width * (int)height);
            PlayerAvatar = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false);
            PlayerAvatar.LoadRawTextureData(Image);
            PlayerAvatar.Apply();
        }
    }
}
