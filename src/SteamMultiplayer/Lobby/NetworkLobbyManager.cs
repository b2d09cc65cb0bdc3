using System;
using SteamMultiplayer.Core;
using SteamMultiplayer.Structures;
using Steamworks;
using UnityEngine;

namespace SteamMultiplayer.Lobby
{
    /// <summary>
    /// Makes, joins and leaves the Steam lobby, and keeps the load state of both players. It lives
    /// on the NetManager object, which is kept across scene loads until delManage.
    /// </summary>
    public class NetworkLobbyManager : MonoBehaviour
    {
        public static NetworkLobbyManager instance;

        /// <summary>
        /// The current lobby; a SteamID of 0 means none.
        /// </summary>
        public CSteamID lobby;

        /// <summary>
        /// The load states that player 1 (the host) and player 2 reported last.
        /// </summary>
        public int p1State;
        public int p2State;

        public LobbyEvents events = new LobbyEvents();

        /// <summary>
        /// The first player of the list is the host, as in NetController.
        /// </summary>
        public bool isHost
        {
            get { return NetworkControl.PlayerList.Count > 0 && NetworkControl.PlayerList[0] == NetworkControl.SelfID; }
        }

        private void Awake()
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void CreateLobby(int maxMembers, ELobbyType lobbyType, string lobbyName)
        {
            throw new NotImplementedException("NetworkLobbyManager.CreateLobby: lobbies come in a later step");
        }

        public void JoinLobby(CSteamID lobbyID)
        {
            throw new NotImplementedException("NetworkLobbyManager.JoinLobby: lobbies come in a later step");
        }

        public void LeaveLobby()
        {
            throw new NotImplementedException("NetworkLobbyManager.LeaveLobby: lobbies come in a later step");
        }

        /// <summary>
        /// The play button of the lobby room.
        /// </summary>
        public void PlayButtonDowm()
        {
            throw new NotImplementedException("NetworkLobbyManager.PlayButtonDowm: starting the match comes in a later step");
        }

        /// <summary>
        /// Opens Steam's dialog to invite friends into the current lobby.
        /// </summary>
        public void Invite()
        {
            SteamFriends.ActivateGameOverlayInviteDialog(lobby);
        }

        /// <summary>
        /// Destroys the NetManager object; the next online menu makes a new one.
        /// </summary>
        public void delManage()
        {
            Destroy(gameObject);
        }
    }
}
