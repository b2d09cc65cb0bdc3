namespace SteamMultiplayer.Core.PropertyAttributes
{
    /// <summary>
    /// P2PPackage.cs and SteamNetworkBehaviour.cs import this namespace but use none of its types.
    /// This type only keeps the namespace, so those imports bind.
    /// </summary>
    internal static class Placeholder
    {
    }
}
