// Stand-in for Steamworks.NET's SteamManager sample component, with the game's added playerName and steamID.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    private static SteamManager instance;
    private static bool initialized;

    public static string playerName;

    public static CSteamID steamID;

    public static bool Initialized
    {
        get { return instance != null && initialized; }
    }

    // One per process: a second one destroys itself.
    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        initialized = SteamAPI.Init();
        if (initialized)
        {
            playerName = SteamFriends.GetPersonaName();
            steamID = SteamUser.GetSteamID();
        }
    }

    private void OnDestroy()
    {
        if (instance != this)
        {
            return;
        }
        instance = null;
        if (initialized)
        {
            SteamAPI.Shutdown();
            initialized = false;
        }
    }

    private void Update()
    {
        if (initialized)
        {
            SteamAPI.RunCallbacks();
        }
    }
}
