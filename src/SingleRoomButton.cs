/*
 * Holds one lobby row's widgets and lobby ID; Join passes that ID to
 * NetworkLobbyManager.JoinLobby.
 */
using SteamMultiplayer.Lobby;
using UnityEngine;

public class SingleRoomButton : MonoBehaviour
{
	public UILabel Name;

	public UITexture Icon;

	public UISprite Map;

	public Steamworks.CSteamID server_id;

	public void Join()
	{
		NetworkLobbyManager.instance.JoinLobby(server_id);
	}
}
