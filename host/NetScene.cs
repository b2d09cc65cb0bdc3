using System.Collections.Generic;
using SteamMultiplayer.Core;
using SteamMultiplayer.Framework;
using SteamMultiplayer.Lobby;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Online versus: the select view with its lobby panels (create, room list, room), a room list
    /// row, the NetManager the view makes on opening, and the network player it spawns in a fight.
    /// </summary>
    public static class NetScene
    {
        public const string NetView = "UI/UIViews/BWUIVSNet";
        public const string NetManager = "Prefabs/Network/NetManager";
        public const string NetPlayer = "Prefabs/Network/PlayerNetController";

        /// <summary>
        /// The RPC methods of NetController in the order of its rpcCall indexes.
        /// </summary>
        private static readonly string[] NetPlayerCalls =
        {
            "ChangeCmd", "SyncPosition", "ReciveBeAttack", "ReciveHp", "ReciveStartAction", "ReciveCommand", "ReciveComboSafe", "ReciveHitConditionSafe"
        };

        public static void RegisterPrefabs()
        {
            GameObject player = Player();
            Engine.RegisterResource(NetPlayer, player);
            Engine.RegisterResource(NetManager, Manager(player.GetComponent<Identity>()));
            Engine.RegisterResource(NetView, View());
        }

        /// <summary>
        /// The network player: its identity, the RPC list pointing at its NetController.
        /// </summary>
        private static GameObject Player()
        {
            GameObject root = Engine.NewPrefab("PlayerNetController", typeof(Identity), typeof(SteamRPC), typeof(NetController));
            root.GetComponent<Identity>().ID = 1;
            NetController target = root.GetComponent<NetController>();
            foreach (string call in NetPlayerCalls)
            {
                root.GetComponent<SteamRPC>().entries.Add(new SteamRPC.Entry { target = target, method_name = call });
            }
            return root;
        }

        /// <summary>
        /// The lasting network object: packages and lobby, with the prefabs it may spawn.
        /// </summary>
        private static GameObject Manager(Identity player)
        {
            GameObject root = Engine.NewPrefab("NetManager", typeof(NetworkControl), typeof(NetworkLobbyManager));
            root.GetComponent<NetworkControl>().prefabs.Add(player);
            return root;
        }

        /// <summary>
        /// The select view of online versus: the other select views' tree, the tips, and the lobby: list with refresh and create, the create panel, and the room with
        /// two player rows; the buttons call the lobby's handlers.
        /// </summary>
        private static GameObject View()
        {
            GameObject root = SelectScene.Select("BWUIVSNet", typeof(BWUIVSNet));
            Scenes.Child(root, "TipsContainer");

            GameObject lobby = Scenes.Child(root, "LobbyManager");
            GameObject list = Scenes.Child(lobby, "LobbyList");
            Scenes.Child(list, "Rooms").AddComponent<UIScrollView>();
            Scenes.Child(list, "Rooms/Grid").AddComponent<UIGrid>();
            RoomList rooms = list.AddComponent<RoomList>();
            rooms.container = list.transform.Find("Rooms/Grid");
            rooms.noRoom = Scenes.Child(list, "NoRoom");
            rooms.item_prefab = Row();

            LobbyUIManager ui = lobby.AddComponent<LobbyUIManager>();
            Scenes.Button(list, "ButtonReflesh", rooms.Refresh);
            Scenes.Button(list, "ButtonCreate", ui.CreateRoom);
            Scenes.Button(lobby, "LobbyCreate/ButtonPublic", ui.CreatePublic);
            Scenes.Button(lobby, "LobbyCreate/ButtonFriend", ui.CreateFriend);
            Scenes.Button(lobby, "LobbyCreate/ButtonCancel", ui.CancelCreate);
            Scenes.Button(lobby, "LobbyRoom/ButtonPlay", ui.OnPlayGame);
            Scenes.Button(lobby, "LobbyRoom/ButtonInvite", ui.OnInviteFriends);
            Scenes.Button(lobby, "LobbyRoom/ButtonLeave", ui.LeaveLobby);
            ui.lobby_list = list;
            ui.lobby_Create = lobby.transform.Find("LobbyCreate").gameObject;
            ui.btn_Create = lobby.transform.Find("LobbyCreate/ButtonPublic").gameObject;
            ui.btn_Invite = lobby.transform.Find("LobbyRoom/ButtonInvite").gameObject;
            ui.lobby_room.lobby_room = lobby.transform.Find("LobbyRoom").gameObject;
            ui.lobby_room.Player_List = new List<PlayerNamePrefab>();
            for (int i = 1; i <= 2; i++)
            {
                GameObject row = Scenes.Child(lobby, "LobbyRoom/Players/Player" + i);
                PlayerNamePrefab player = row.AddComponent<PlayerNamePrefab>();
                player.Icon = Scenes.Child(row, "Icon").AddComponent<UITexture>();
                player.Name = Scenes.Child(row, "Name").AddComponent<UILabel>();
                row.SetActive(false);
                ui.lobby_room.Player_List.Add(player);
            }
            ui.lobby_Create.SetActive(false);
            ui.lobby_room.lobby_room.SetActive(false);
            return root;
        }

        /// <summary>
        /// One room of the list: the room's name, the host's picture and the map; a click joins the room.
        /// </summary>
        private static SingleRoomButton Row()
        {
            GameObject root = Engine.NewPrefab("RoomItem");
            UIButton button = root.AddComponent<UIButton>();
            SingleRoomButton row = root.AddComponent<SingleRoomButton>();
            EventDelegate.Add(button.onClick, row.Join);
            row.Name = Scenes.Child(root, "Name").AddComponent<UILabel>();
            row.Icon = Scenes.Child(root, "Icon").AddComponent<UITexture>();
            row.Map = Scenes.Child(root, "Map").AddComponent<UISprite>();
            return row;
        }
    }
}
