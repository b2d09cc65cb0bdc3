/*
 * Groups animation events by clip and registers them. PlayerAnimEventManager also runs in edit
 * mode. When the editor opens it with no lists, Awake seeds four lists with one event each so the
 * inspector has entries to fill. Start registers only in play mode. Registration flows from the
 * manager to each PlayerAnimEventList, which stamps its own clip onto every event before calling
 * that event's RegisterEvent, so a list with no clip registers nothing.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class PlayerAnimEventList
{
    public AnimationClip myClip;
    public List<PlayerAnimEvent> listEvent = new List<PlayerAnimEvent>();

    public PlayerAnimEventList()
    {
    }

    /// <summary>
    /// Builds mNum events, each named "ZdoCollision" with value 1; an mNum of zero or less leaves
    /// the list empty.
    /// </summary>
    public PlayerAnimEventList(int mNum)
    {
        for (int i = 0; i < mNum; i++)
        {
            listEvent.Add(new PlayerAnimEvent("ZdoCollision", 1));
        }
    }

    /// <summary>
    /// The list's clip is copied onto each event before it registers, so any clip set on an event
    /// itself is overwritten; null entries are skipped.
    /// </summary>
    public virtual void RegisterEvent(PlayerAnimEventManager mPlayerAnimEventManager)
    {
        if (myClip != null)
        {
            for (int i = 0; i < listEvent.Count; i++)
            {
                if (listEvent[i] != null)
                {
                    listEvent[i].myClip = myClip;
                    listEvent[i].RegisterEvent(mPlayerAnimEventManager);
                }
            }
        }
    }

    /// <summary>
    /// Same traversal as the manager overload, but each event receives a frame number instead of
    /// the manager.
    /// </summary>
    public virtual void RegisterEvent(float frameNumber)
    {
        if (myClip != null)
        {
            for (int i = 0; i < listEvent.Count; i++)
            {
                if (listEvent[i] != null)
                {
                    listEvent[i].myClip = myClip;
                    listEvent[i].RegisterEvent(frameNumber);
                }
            }
        }
    }

    /// <summary>
    /// 将时间转化为帧数 注册动画的Event
    /// 需要指定动画剪辑
    /// </summary>
    public virtual void RegisterEventForSeconds()
    {
        if (myClip != null)
        {
            for (int i = 0; i < listEvent.Count; i++)
            {
                if (listEvent[i] != null)
                {
                    listEvent[i].myClip = myClip;
                    listEvent[i].RegisterEventForSeconds();
                }
            }
        }
    }
}
/// <summary>
/// 动画管理类，管理角色动画事件
/// </summary>
[ExecuteInEditMode]
public class PlayerAnimEventManager : MonoBehaviour
{
    public int frameNumber = 30;//帧数
    public List<PlayerAnimEventList> listClips = new List<PlayerAnimEventList>();

    private void Awake()
    {
        if (!Application.isPlaying)
        {
            if (listClips.Count == 0)
            {
                listClips.Add(new PlayerAnimEventList(1));
                listClips.Add(new PlayerAnimEventList(1));
                listClips.Add(new PlayerAnimEventList(1));
                listClips.Add(new PlayerAnimEventList(1));
            }
        }
    }

    void Start()
    {
        if (!Application.isPlaying)
        {
            return;
        }
        RegisterAllEvent();
    }

    /// <summary>
    /// 注册所有动画
    /// </summary>
    public void RegisterAllEvent()
    {
        // Null slots in listClips are skipped, and lists register in inspector order.
        for (int i = 0; i < listClips.Count; i++)
        {
            if (listClips[i] != null)
            {
                listClips[i].RegisterEvent(this);
            }
        }
    }
}
