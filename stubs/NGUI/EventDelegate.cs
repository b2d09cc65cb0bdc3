// Stand-in for NGUI (UI toolkit): event delegate lists (onClick, onChange, onFinished).
using System.Collections.Generic;

// Copied with the object that holds it (Instantiate points a copy's callback at the copied target).
[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    private void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
        }
    }

    public override bool Equals(object obj)
    {
        if (obj is Callback callback)
        {
            return mCallback != null && mCallback.Equals(callback);
        }
        if (obj is EventDelegate other)
        {
            return mCallback != null && mCallback.Equals(other.mCallback);
        }
        return false;
    }

    public override int GetHashCode()
    {
        return mCallback != null ? mCallback.GetHashCode() : 0;
    }

    // Runs every delegate listed when the call starts; changes made by a callback apply next time.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    // A callback already in the list is not added twice.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        foreach (EventDelegate del in list)
        {
            if (del != null && del.Equals(callback))
            {
                return del;
            }
        }
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return false;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].Equals(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
