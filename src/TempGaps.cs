// TEMPORARY placeholders (to be replaced)
namespace SteamMultiplayer.Core { public class Identity : UnityEngine.MonoBehaviour { } }
namespace SteamMultiplayer.Core.PropertyAttributes { class _P { } }
namespace SteamMultiplayer.Lobby { class _P { } }
namespace SteamMultiplayer.Structures { class _P { } }
