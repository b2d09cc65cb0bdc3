/*
 * Drives the lobby screens by switching between the lobby list, the create-room panel and the room
 * panel, and passes button presses on to NetworkLobbyManager. Init subscribes three handlers to
 * network events. When a lobby is just joined, the room panel opens. Once NetworkControl reports
 * the join, the tips turn off. Leaving hides the player slots, clears the shared player list and
 * shows the list again. The create buttons pick the lobby type and move controller focus to the
 * next button.
 */
using Steamworks;
using System.Collections.Generic;
using SteamMultiplayer.Lobby;
using SteamMultiplayer.Core;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class LobbyUIManager : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the latest instance so that other scripts can reach the panels.
    /// </summary>
    public static LobbyUIManager instance;


    public GameObject lobby_list;                     //大厅选项界面
    public GameObject lobby_Create;                        //创建房间界面 
    public GameObject btn_Invite;                          //单机 邀请玩家
    public GameObject btn_Create;                          //多人 创建房间  
    public LobbyRooms lobby_room;       //小房间玩家信息隔离数据
    //小房间隔离功能
    [System.Serializable]
    public struct LobbyRooms
    {
        public GameObject lobby_room;                          //小房间界面
        public List<PlayerNamePrefab> Player_List;        //玩家预设体相关信息
    }
    void Awake()
    {
        instance = this;                        //单例
    }
    // Use this for initialization
    public void Start()
    {
        Init();
    }
    //绑定一些基本事件
    public void Init()
    {
        // Runs from Start rather than Awake, so the NetworkLobbyManager and NetworkControl
        // singletons must already exist; each further call registers every handler again.
        NetworkLobbyManager.instance.events.lobby_just_joined.AddListener(LobbyConnecting);
        NetworkLobbyManager.instance.events.lobby_leaved.AddListener(LobbyLeaved);       //释放Lobby数据的函数
        NetworkControl.instance.events.JoinedLobby.AddListener(LobbyJoined);
    }
    //创建完小房间后的函数
    void LobbyConnecting()
    {
        lobby_room.lobby_room.SetActive(true);                //开启小房间
        BWUIVSNet.instance.changeTips(true);
        lobby_list.SetActive(false);                          //关闭大厅
    }
    //初始化玩家界面
    void LobbyJoined()
    {
        BWUIVSNet.instance.changeTips(false);
    }
    //释放小房间数据
    void LobbyLeaved()
    {
        // Slots are only hidden, not destroyed, so they can be shown again later; empty list
        // entries are skipped.
        foreach (PlayerNamePrefab item in lobby_room.Player_List)
        {
            //检测人物列表
            if (item != null)
                item.gameObject.SetActive(false);               //关闭人物界面           
        }
        //释放玩家列表的数据
        NetworkControl.PlayerList.Clear();
        lobby_room.lobby_room.SetActive(false);                //关闭小房间
        lobby_list.SetActive(true);                           //开启大厅
    }
    //离开大厅的按钮
    public void LeaveLobby()
    {
        NetworkLobbyManager.instance.LeaveLobby();

        BWUIVSNet.instance.RefreshUI();
    }
    public void CheckLeave()
    {
        // A zero lobby id means no lobby is held, so in that case nothing is left.
        if (NetworkLobbyManager.instance.lobby.m_SteamID != 0)
        {
            NetworkLobbyManager.instance.LeaveLobby();
        }
    }
    //开始游戏
    public void OnPlayGame()
    {
        NetworkLobbyManager.instance.PlayButtonDowm();
    }
    //邀请按钮
    public void OnInviteFriends()
    {
        NetworkLobbyManager.instance.Invite();
    }
    // 多人游戏创建房间的简易UI
    public void CreateRoom()
    {
        lobby_Create.SetActive(true);
        lobby_list.SetActive(false);
        // Moves the controller highlight so that the create panel can be navigated at once.
        UICamera.selectedObject = btn_Create;                  //将遥控器高亮对象挪到创建房间按钮
    }

    //创建公共的多人房间
    public void CreatePublic()
    {
        // Both create methods pass 2 and the player's Steam persona name followed by "'s Room";
        // only the lobby type differs.
        NetworkLobbyManager.instance.CreateLobby(2, ELobbyType.k_ELobbyTypePublic, SteamFriends.GetPersonaName() + "'s Room");
        lobby_Create.SetActive(false);
        UICamera.selectedObject = btn_Invite;                  //将遥控器高亮对象挪到邀请按钮
    }
    //创建朋友的多人房间
    public void CreateFriend()
    {
        NetworkLobbyManager.instance.CreateLobby(2, ELobbyType.k_ELobbyTypeFriendsOnly, SteamFriends.GetPersonaName() + "'s Room");
        lobby_Create.SetActive(false);
        UICamera.selectedObject = btn_Invite;                  //将遥控器高亮对象挪到邀请按钮
    }
    public void CancelCreate()
    {
        lobby_Create.SetActive(false);
        lobby_list.SetActive(true);
    }

}
