/*
 * Lists Steam lobbies as room buttons. Start initializes the Steam API, registers the lobby list
 * call result and requests the list. Update pumps Steam callbacks every frame, which is what
 * delivers OnLobbyMatchList. That handler copies each lobby's owner, member count, member limit
 * and metadata into m_Lobbies. DisplayList then rebuilds one SingleRoomButton per lobby from its
 * name and map data, and starts a coroutine that loads the owner's avatar into that button.
 */
using System.Collections;
using UnityEngine;

public class RoomList : MonoBehaviour
{
	private struct Lobby
	{
		public Steamworks.CSteamID m_SteamID;

		public Steamworks.CSteamID m_Owner;

		public LobbyMembers[] m_Members;

		public int m_MemberLimit;

		public LobbyMetaData[] m_Data;
	}

	private struct LobbyMembers
	{
		public Steamworks.CSteamID m_SteamID;

		public LobbyMetaData[] m_Data;
	}

	private struct LobbyMetaData
	{
		public string m_Key;

		public string m_Value;
	}

	private Steamworks.CallResult<Steamworks.LobbyMatchList_t> m_LobbyMatchListCallResult;

	private SingleRoomButton[] m_items;

	private Lobby[] m_Lobbies;

	public SingleRoomButton item_prefab;

	public Transform container;

	public GameObject noRoom;

	private uint width;

	private uint height;

	private Texture2D downloadedAvatar;

	private void Start()
	{
		Steamworks.SteamAPI.Init();
		Prepare();
		Refresh();
	}

	public void Prepare()
	{
		m_LobbyMatchListCallResult = Steamworks.CallResult<Steamworks.LobbyMatchList_t>.Create(OnLobbyMatchList);
	}

	private void Update()
	{
		Steamworks.SteamAPI.RunCallbacks();
	}

	public void Refresh()
	{
		m_LobbyMatchListCallResult.Set(Steamworks.SteamMatchmaking.RequestLobbyList());
	}

	/// <summary>
	/// The container is cleared first on every outcome; on an I/O failure only the reason is
	/// logged, and noRoom keeps its earlier state.
	/// </summary>
	private void OnLobbyMatchList(Steamworks.LobbyMatchList_t pCallback, bool bIOFailure)
	{
		UITools.DestroyChildren(container);
		if (bIOFailure)
		{
			Steamworks.ESteamAPICallFailure aPICallFailureReason = Steamworks.SteamUtils.GetAPICallFailureReason(m_LobbyMatchListCallResult.Handle);
			Debug.LogError("OnLobbyMatchList encountered an IOFailure due to: " + aPICallFailureReason);
		}
		else if (pCallback.m_nLobbiesMatching == 0)
		{
			noRoom.SetActive(true);
		}
		else
		{
			noRoom.SetActive(false);
			// m_Lobbies is replaced rather than extended, so each refresh shows only the latest
			// matches.
			m_Lobbies = new Lobby[pCallback.m_nLobbiesMatching];
			for (int i = 0; i < (int)pCallback.m_nLobbiesMatching; i++)
			{
				UpdateLobbyInfo(Steamworks.SteamMatchmaking.GetLobbyByIndex(i), ref m_Lobbies[i]);
			}
			DisplayList();
		}
	}

	/// <summary>
	/// Fills one Lobby in place through ref; m_Members gets one empty slot per current member.
	/// </summary>
	private static void UpdateLobbyInfo(Steamworks.CSteamID steamIDLobby, ref Lobby outLobby)
	{
		outLobby.m_SteamID = steamIDLobby;
		outLobby.m_Owner = Steamworks.SteamMatchmaking.GetLobbyOwner(steamIDLobby);
		outLobby.m_Members = new LobbyMembers[Steamworks.SteamMatchmaking.GetNumLobbyMembers(steamIDLobby)];
		outLobby.m_MemberLimit = Steamworks.SteamMatchmaking.GetLobbyMemberLimit(steamIDLobby);
		int lobbyDataCount = Steamworks.SteamMatchmaking.GetLobbyDataCount(steamIDLobby);
		outLobby.m_Data = new LobbyMetaData[lobbyDataCount];
		for (int i = 0; i < lobbyDataCount; i++)
		{
			// A failed read is logged, that slot keeps a null key and value, and the loop goes on.
			if (!Steamworks.SteamMatchmaking.GetLobbyDataByIndex(steamIDLobby, i, out outLobby.m_Data[i].m_Key, 255, out outLobby.m_Data[i].m_Value, 8192))
			{
				Debug.LogError("SteamMatchmaking.GetLobbyDataByIndex returned false.");
			}
		}
	}

	public void DisplayList()
	{
		// Buttons from the previous list are destroyed before new ones are made.
		if (m_items != null && m_items.Length > 0)
		{
			SingleRoomButton[] items = m_items;
			foreach (SingleRoomButton singleRoomButton in items)
			{
				UnityEngine.Object.Destroy(singleRoomButton.gameObject);
			}
		}
		int num = m_Lobbies.Length;
		m_items = new SingleRoomButton[num];
		for (int j = 0; j < num; j++)
		{
			m_items[j] = UnityEngine.Object.Instantiate(item_prefab);
			m_items[j].gameObject.SetActive(true);
			// Parenting the button and then resetting its local position and scale puts it
			// relative to the container; UIGrid lays out the rows afterwards.
			m_items[j].transform.parent = container;
			m_items[j].transform.localPosition = new Vector3(0f, 0f, 0f);
			m_items[j].transform.localScale = new Vector3(1f, 1f, 1f);
			m_items[j].Name.text = Steamworks.SteamMatchmaking.GetLobbyData(m_Lobbies[j].m_SteamID, "name");
			m_items[j].Map.spriteName = Steamworks.SteamMatchmaking.GetLobbyData(m_Lobbies[j].m_SteamID, "map");
			m_items[j].server_id = m_Lobbies[j].m_SteamID;
			StartCoroutine(_FetchAcatar(m_Lobbies[j].m_Owner, m_items[j].Icon));
		}
		container.parent.GetComponent<UIScrollView>().ResetPosition();
		container.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// Polls the large avatar each frame while Steam returns -1, meaning it is still loading;
	/// width, height and downloadedAvatar are fields shared by every running copy, and each copy
	/// writes and uses them in one step with no yield between.
	/// </summary>
	private IEnumerator _FetchAcatar(Steamworks.CSteamID id, UITexture ui)
	{
		int icon = Steamworks.SteamFriends.GetLargeFriendAvatar(id);
		while (icon == -1)
		{
			yield return null;
			icon = Steamworks.SteamFriends.GetLargeFriendAvatar(id);
		}
		if (icon > 0)
		{
			Steamworks.SteamUtils.GetImageSize(icon, out width, out height);
			if (width > 0 && height > 0)
			{
				byte[] array = new byte[4 * (int)width * (int)height];
				Steamworks.SteamUtils.GetImageRGBA(icon, array, 4 * (int)width * (int)height);
				downloadedAvatar = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false);
				downloadedAvatar.LoadRawTextureData(array);
				downloadedAvatar.Apply();
				ui.MainTexture = downloadedAvatar;
			}
		}
	}
}
