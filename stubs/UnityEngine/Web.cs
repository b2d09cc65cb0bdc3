// Stand-in for the Unity engine (UnityEngine): WWW downloads (local file:// reads only; there is no
// network) and Ping.
using System;
using System.IO;
namespace UnityEngine
{
    // The read happens in the constructor, so isDone is true at once.
    public class WWW
    {
        public WWW(string url)
        {
            const string prefix = "file://";
            if (!url.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            try
            {
                bytes = File.ReadAllBytes(url.Substring(prefix.Length));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
            }
        }

        public bool isDone { get { return true; } }

        // Empty when the read failed (a missing file, or a URL that is not file://).
        public byte[] bytes { get; private set; } = new byte[0];
    }

    // Only the local machine answers: time is 0 ms for a loopback address, -1 for any other.
    public class Ping
    {
        public Ping(string address)
        {
            bool loopback = address == "localhost" || address == "127.0.0.1" || address == "::1";
            time = loopback ? 0 : -1;
        }

        public bool isDone { get { return true; } }
        public int time { get; private set; }
    }
}
