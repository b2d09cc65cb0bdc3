// Stand-in for Steamworks.NET (Steam sign-in, stats, matchmaking and P2P): SteamAPI and callback delivery.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        private static bool initialized;

        public static bool Init()
        {
            initialized = true;
            return true;
        }

        public static void Shutdown()
        {
            initialized = false;
        }

        // Delivers the callbacks and call results queued before this call; ones queued while
        // delivering wait for the next call, as with Steam.
        public static void RunCallbacks()
        {
            if (initialized)
            {
                Dispatcher.Run();
            }
        }
    }

    // Queue of results posted by the API calls, delivered on SteamAPI.RunCallbacks.
    internal static class Dispatcher
    {
        private static readonly Queue<Action> queue = new Queue<Action>();
        private static readonly HashSet<ulong> pendingCalls = new HashSet<ulong>();
        private static ulong lastCall;

        // Broadcast to the Callback<T> registered by the given user.
        public static void Post<T>(CSteamID user, T data)
        {
            queue.Enqueue(() => Callback<T>.Dispatch(user, data));
        }

        // A new API call whose result goes to the CallResult<T> set on it.
        public static SteamAPICall_t Call<T>(T data)
        {
            SteamAPICall_t call = new SteamAPICall_t(++lastCall);
            pendingCalls.Add(call.m_SteamAPICall);
            queue.Enqueue(() =>
            {
                pendingCalls.Remove(call.m_SteamAPICall);
                CallResult<T>.Dispatch(call, data);
            });
            return call;
        }

        // Drops the undelivered results; call handles keep counting, so an old CallResult never
        // matches a new call.
        public static void Clear()
        {
            queue.Clear();
            pendingCalls.Clear();
        }

        public static bool IsPending(SteamAPICall_t call)
        {
            return pendingCalls.Contains(call.m_SteamAPICall);
        }

        public static void Run()
        {
            for (int n = queue.Count; n > 0; n--)
            {
                queue.Dequeue()();
            }
        }
    }

    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        private static readonly List<Callback<T>> registered = new List<Callback<T>>();

        private readonly DispatchDelegate func;
        private readonly CSteamID owner;

        private Callback(DispatchDelegate func)
        {
            this.func = func;
            owner = SteamStandIn.CurrentUser;
            registered.Add(this);
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T>(func);
        }

        // No more calls to this callback.
        public void Dispose()
        {
            registered.Remove(this);
        }

        internal static void Dispatch(CSteamID user, T data)
        {
            foreach (Callback<T> callback in registered.ToArray())
            {
                if (callback.owner == user)
                {
                    callback.func(data);
                }
            }
        }
    }

    public sealed class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        private static readonly List<CallResult<T>> active = new List<CallResult<T>>();

        private APIDispatchDelegate func;
        private SteamAPICall_t handle;

        public SteamAPICall_t Handle
        {
            get { return handle; }
        }

        private CallResult(APIDispatchDelegate func)
        {
            this.func = func;
        }

        public static CallResult<T> Create(APIDispatchDelegate func = null)
        {
            return new CallResult<T>(func);
        }

        // Waits for the result of hAPICall; a call set before is dropped.
        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null)
            {
                this.func = func;
            }
            handle = hAPICall;
            if (!active.Contains(this))
            {
                active.Add(this);
            }
        }

        internal static void Dispatch(SteamAPICall_t call, T data)
        {
            foreach (CallResult<T> result in active.ToArray())
            {
                if (result.handle.m_SteamAPICall == call.m_SteamAPICall)
                {
                    // Cleared first, so the handler may Set a new call.
                    result.handle = SteamAPICall_t.Invalid;
                    active.Remove(result);
                    if (result.func != null)
                    {
                        result.func(data, false);
                    }
                }
            }
        }
    }
}
