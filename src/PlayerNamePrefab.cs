/*
 * Holds the icon texture and name label for one lobby player slot.
 */
using SteamMultiplayer.Core;
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public class PlayerNamePrefab : MonoBehaviour
{
    public UITexture Icon;
    public UILabel Name;
}
