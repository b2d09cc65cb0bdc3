/*
 * Routes events keyed by an integer id to listeners that take up to four generic arguments. Each
 * id holds one combined delegate in a static dictionary. The AddEventListener overloads check that
 * a new handler has the same delegate type as those already stored, then combine it in. The
 * RemoveEventListener overloads take a handler out and drop the id once none is left. The
 * TriggerEvent overloads call the stored handlers one by one, logging a handler's exception and
 * going on. Three static events for the friend, apply and black lists are raised directly and live
 * outside the dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventManager
{
    /// <summary>
    /// One multicast delegate per event id; its runtime type is set by the first handler added and
    /// is enforced on every later add or remove.
    /// </summary>
    private static Dictionary<int, Delegate> ListenerDic = new Dictionary<int, Delegate>();
    #region 添加清空全部事件方法
    /// <summary>
    /// Drops every id's handlers at once, but leaves the three static events further down
    /// untouched.
    /// </summary>
    public static void ClearAllListener()
    {
        ListenerDic.Clear();
    }
    #endregion
    #region 触发事件方法

    /// <summary>
    /// Only handlers stored as a plain Action match here; the generic overloads below must be
    /// called with the same type arguments the handlers were added with.
    /// </summary>
    public static void TriggerEvent(int eventID)
    {
        Delegate del;
        // An id with no listeners is not an error; the trigger simply does nothing.
        if (ListenerDic.TryGetValue(eventID, out del))
        {
            // The invocation list is a snapshot, so a handler added or removed by another handler
            // during this call only takes effect on the next trigger.
            Delegate[] arrayDelegate = del.GetInvocationList();
            for (int i = 0; i < arrayDelegate.Length; i++)
            {
                // Every entry of one id shares a type, so a failed cast means the trigger's type
                // arguments differ from the registered ones; it then fails on the first entry and
                // no handler runs at all.
                Action action = arrayDelegate[i] as Action;
                if (action == null)
                {
                    Debug.LogError("Event Listener is Null");
                    return;
                }
                // Each handler runs in its own try block, so one throwing handler is logged and
                // the handlers after it are still called.
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogError("TriggerEvent Error:" + e);
                }
            }
        }
    }

    /// <summary>
    /// Same steps as the no-argument trigger; for example handlers added as Action&lt;int&gt; must
    /// be triggered as TriggerEvent&lt;int&gt;, since a TriggerEvent&lt;long&gt; call would fail
    /// the cast and only log.
    /// </summary>
    public static void TriggerEvent<T>(int eventID, T arg1)
    {
        Delegate del;
        if (ListenerDic.TryGetValue(eventID, out del))
        {
            Delegate[] arrayDelegate = del.GetInvocationList();
            for (int i = 0; i < arrayDelegate.Length; i++)
            {
                Action<T> action = arrayDelegate[i] as Action<T>;
                if (action == null)
                {
                    Debug.LogError("Event Listener is Null");
                    return;
                }
                try
                {
                    action(arg1);
                }
                catch (Exception e)
                {
                    Debug.LogError("TriggerEvent Error:" + e);
                }
            }
        }
    }

    public static void TriggerEvent<T, U>(int eventID, T arg1, U arg2)
    {
        Delegate del;
        if (ListenerDic.TryGetValue(eventID, out del))
        {
            Delegate[] arrayDelegate = del.GetInvocationList();
            for (int i = 0; i < arrayDelegate.Length; i++)
            {
                Action<T, U> action = arrayDelegate[i] as Action<T, U>;
                if (action == null)
                {
                    Debug.LogError("Event Listener is Null");
                    return;
                }
                try
                {
                    action(arg1, arg2);
                }
                catch (Exception e)
                {
                    Debug.LogError("TriggerEvent Error:" + e);
                }
            }
        }
    }

    public static void TriggerEvent<T, U, V>(int eventID, T arg1, U arg2, V arg3)
    {
        Delegate del;
        if (ListenerDic.TryGetValue(eventID, out del))
        {
            Delegate[] arrayDelegate = del.GetInvocationList();
            for (int i = 0; i < arrayDelegate.Length; i++)
            {
                Action<T, U, V> action = arrayDelegate[i] as Action<T, U, V>;
                if (action == null)
                {
                    Debug.LogError("Event Listener is Null");
                    return;
                }
                try
                {
                    action(arg1, arg2, arg3);
                }
                catch (Exception e)
                {
                    Debug.LogError("TriggerEvent Error:" + e);
                }
            }
        }
    }

    public static void TriggerEvent<T, U, V, W>(int eventID, T arg1, U arg2, V arg3, W arg4)
    {
        Delegate del;
        if (ListenerDic.TryGetValue(eventID, out del))
        {
            Delegate[] arrayDelegate = del.GetInvocationList();
            for (int i = 0; i < arrayDelegate.Length; i++)
            {
                Action<T, U, V, W> action = arrayDelegate[i] as Action<T, U, V, W>;
                if (action == null)
                {
                    Debug.LogError("Event Listener is Null");
                    return;
                }
                try
                {
                    action(arg1, arg2, arg3, arg4);
                }
                catch (Exception e)
                {
                    Debug.LogError("TriggerEvent Error:" + e);
                }
            }
        }
    }
    #endregion
    #region 添加监听方法
    /// <summary>
    /// Adding the same handler twice stores it twice, so it runs twice per trigger and needs two
    /// removes.
    /// </summary>
    public static void AddEventListener(int eventID, Action handler)
    {
        OnListenerAdding(eventID, handler);
        // OnListenerAdding has just ensured the key exists, so the indexer cannot throw; on a new
        // id the stored value is null and Delegate.Combine(null, handler) returns the handler
        // itself.
        ListenerDic[eventID] = (Action)Delegate.Combine((Action)ListenerDic[eventID], handler);
    }

    public static void AddEventListener<T>(int eventID, Action<T> handler)
    {
        OnListenerAdding(eventID, handler);
        ListenerDic[eventID] = (Action<T>)Delegate.Combine((Action<T>)ListenerDic[eventID], handler);
    }

    public static void AddEventListener<T, U>(int eventID, Action<T, U> handler)
    {
        OnListenerAdding(eventID, handler);
        ListenerDic[eventID] = (Action<T, U>)Delegate.Combine((Action<T, U>)ListenerDic[eventID], handler);
    }

    public static void AddEventListener<T, U, V>(int eventID, Action<T, U, V> handler)
    {
        OnListenerAdding(eventID, handler);
        ListenerDic[eventID] = (Action<T, U, V>)Delegate.Combine((Action<T, U, V>)ListenerDic[eventID], handler);
    }

    public static void AddEventListener<T, U, V, W>(int eventID, Action<T, U, V, W> handler)
    {
        OnListenerAdding(eventID, handler);
        ListenerDic[eventID] = (Action<T, U, V, W>)Delegate.Combine((Action<T, U, V, W>)ListenerDic[eventID], handler);
    }

    /// <summary>
    /// Must run before the combine in each add: it creates a null entry for a new id and throws
    /// when the id already holds handlers of another delegate type, leaving the dictionary
    /// unchanged.
    /// </summary>
    private static void OnListenerAdding(int eventID, Delegate listener)
    {
        if (!ListenerDic.ContainsKey(eventID))
        {
            ListenerDic.Add(eventID, null);
        }

        Delegate d = ListenerDic[eventID];
        // A null entry accepts any type, so the first handler added to an id fixes that id's
        // signature.
        if ((d != null) && (d.GetType() != listener.GetType()))
        {
            throw new Exception(string.Format("Try to add not correct event {0}. Current type is {1}, adding type is {2}.", eventID, d.GetType().Name, listener.GetType().Name));
        }
    }
    #endregion
    #region 移除监听方法
    /// <summary>
    /// Removing from an unknown id is silently ignored.
    /// </summary>
    public static void RemoveEventListener(int eventID, Action handler)
    {
        if (OnListenerRemoving(eventID, handler))
        {
            // Delegate.Remove takes out the last occurrence of handler and returns null once the
            // list is empty; that null is what OnListenerRemoved looks for.
            ListenerDic[eventID] = (Action)Delegate.Remove((Action)ListenerDic[eventID], handler);
            OnListenerRemoved(eventID);
        }
    }

    public static void RemoveEventListener<T>(int eventID, Action<T> handler)
    {
        if (OnListenerRemoving(eventID, handler))
        {
            ListenerDic[eventID] = (Action<T>)Delegate.Remove((Action<T>)ListenerDic[eventID], handler);
            OnListenerRemoved(eventID);
        }
    }

    public static void RemoveEventListener<T, U>(int eventID, Action<T, U> handler)
    {
        if (OnListenerRemoving(eventID, handler))
        {
            ListenerDic[eventID] = (Action<T, U>)Delegate.Remove((Action<T, U>)ListenerDic[eventID], handler);
            OnListenerRemoved(eventID);
        }
    }

    public static void RemoveEventListener<T, U, V>(int eventID, Action<T, U, V> handler)
    {
        if (OnListenerRemoving(eventID, handler))
        {
            ListenerDic[eventID] = (Action<T, U, V>)Delegate.Remove((Action<T, U, V>)ListenerDic[eventID], handler);
            OnListenerRemoved(eventID);
        }
    }

    public static void RemoveEventListener<T, U, V, W>(int eventID, Action<T, U, V, W> handler)
    {
        if (OnListenerRemoving(eventID, handler))
        {
            ListenerDic[eventID] = (Action<T, U, V, W>)Delegate.Remove((Action<T, U, V, W>)ListenerDic[eventID], handler);
            OnListenerRemoved(eventID);
        }
    }

    /// <summary>
    /// Returns false when the id has no entry, so the caller skips the remove; throws on a
    /// signature mismatch just like the add check.
    /// </summary>
    private static bool OnListenerRemoving(int eventID, Delegate listener)
    {
        if (!ListenerDic.ContainsKey(eventID))
        {
            return false;
        }

        Delegate d = ListenerDic[eventID];

        if ((d != null) && (d.GetType() != listener.GetType()))
        {
            throw new Exception(string.Format("Remove listener {0}\" failed, Current type is {1}, adding type is {2}.", eventID, d.GetType(), listener.GetType()));
        }
        return true;
    }

    /// <summary>
    /// Deleting an id whose list became null lets a later add to that id register a different
    /// signature.
    /// </summary>
    private static void OnListenerRemoved(int eventID)
    {
        if (ListenerDic.ContainsKey(eventID) && ListenerDic[eventID] == null)
        {
            ListenerDic.Remove(eventID);
        }
    }

    #endregion

    /// <summary>
    /// Raised only through OnRefreshFriendList, which checks for subscribers first; the same holds
    /// for the apply and black list events below.
    /// </summary>
    public static event Action ActionRefreshFriendList;
    public static void OnRefreshFriendList()
    {
        if (ActionRefreshFriendList != null)
            ActionRefreshFriendList();
    }

    public static event Action ActionRefreshApplyList;
    public static void OnRefreshApplyList()
    {
        if (ActionRefreshApplyList != null)
            ActionRefreshApplyList();
    }

    public static event Action ActionRefreshBlackList;
    public static void OnRefreshBlackList()
    {
        if (ActionRefreshBlackList != null)
            ActionRefreshBlackList();
    }

    /// <summary>
    /// Ids of the mail views; the values are EventCode numbers.
    /// </summary>
    public static class Event
    {
        public const int OnDeleteEmail = (int)EventCode.OnDeleteEmail;
    }

    /// <summary>
    /// Ids of the shop; the values are EventCode numbers.
    /// </summary>
    public static class EventType
    {
        /// <summary> no arguments: gold changed, heard as EventID.PlayerInfoChange </summary>
        public const int goldchange = (int)EventCode.UpdatePlayerInfo;
    }
}
