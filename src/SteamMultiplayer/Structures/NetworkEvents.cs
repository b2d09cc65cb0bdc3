using UnityEngine.Events;

namespace SteamMultiplayer.Structures
{
    /// <summary>
    /// Events of NetworkControl.
    /// </summary>
    [System.Serializable]
    public class NetworkEvents
    {
        /// <summary>
        /// Raised when a player has joined the lobby this peer is in.
        /// </summary>
        public UnityEvent JoinedLobby = new UnityEvent();
    }

    /// <summary>
    /// Events of NetworkLobbyManager.
    /// </summary>
    [System.Serializable]
    public class LobbyEvents
    {
        /// <summary>
        /// Raised when this peer has entered a lobby, made by itself or by another.
        /// </summary>
        public UnityEvent lobby_just_joined = new UnityEvent();

        /// <summary>
        /// Raised when this peer has left its lobby.
        /// </summary>
        public UnityEvent lobby_leaved = new UnityEvent();
    }
}
