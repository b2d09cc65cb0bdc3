/*
 * A two-member sync mode, where Safely is 0 and so is the default.
 */
namespace SteamMultiplayer.Framework
{
    public enum SyncMode
    {
        Safely,
        Quickly
    }
}
