/*
 * Owns named TimerInfo objects and ticks them from its Update each frame, removing each one once
 * its UpdateTimer reports it finished. Names are unique keys: creating a duplicate is logged and
 * ignored, and start, stop and remove act by name. Handlers run inside Update and may create or
 * remove other timers, since Update walks a snapshot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class TimerManager : MonoBehaviour
{
    private Dictionary<string, TimerInfo> timerInfoDic = new Dictionary<string, TimerInfo>();

    public void CreateTimer(string timerName, Action handler, float timerDelay, float repeatRate = 0, int repeatCount = 0, bool delayCreate = false)
    {
        if (delayCreate)
        {
            // The name check and the creation happen one frame later, so CheckIsHaveTimer reports
            // false until then and a duplicate is caught only at that point.
            StartCoroutine(DelayCreateCoroution(timerName, handler, timerDelay, repeatRate, repeatCount));
            return;
        }

        if (timerInfoDic.ContainsKey(timerName))
        {
            Debug.LogError("Same Timer Already exist");
            return;
        }

        TimerInfo info = new TimerInfo();
        info.timerName = timerName;
        info.timerHandler = handler;
        info.timerDelay = timerDelay;
        info.repeatRate = repeatRate;
        // The defaults, repeatRate 0 and repeatCount 0, give a one-shot timer that fires once
        // after timerDelay.
        info.repeatCount = repeatCount;

        timerInfoDic.Add(info.timerName, info);
    }

    IEnumerator DelayCreateCoroution(string timerName, Action handler, float timerDelay, float repeatRate = 0, int repeatCount = 0)
    {
        yield return null;

        CreateTimer(timerName, handler,timerDelay, repeatRate, repeatCount, false);
    }

    public bool CheckIsHaveTimer(string timerName)
    {
        return timerInfoDic.ContainsKey(timerName);
    }

    public void StopAllTimer()
    {
        foreach (var item in timerInfoDic.Values)
        {
            item.Stop();
        }
    }

    public void StartAllTimer()
    {
        foreach (var item in timerInfoDic.Values)
        {
            item.Start();
        }
    }

    public void StopTimer(string timerName)
    {
        // Unlike StartTimer and RemoveTimer, this ignores an unknown name without logging.
        if (!timerInfoDic.ContainsKey(timerName))
        {
            return;
        }
        timerInfoDic[timerName].Stop();
    }

    public void StartTimer(string timerName)
    {
        if (!timerInfoDic.ContainsKey(timerName))
        {
            Debug.LogError("Have No Timer Named : " + timerName + "  to Start");
            return;
        }

        timerInfoDic[timerName].Start();
    }

    public void RemoveTimer(string timerName)
    {
        if (!timerInfoDic.ContainsKey(timerName))
        {
            Debug.LogError("Have No Timer Named : " + timerName + "  to Remove");
            return;
        }

        // IsUpdating is true only while this timer's handler runs inside Update's loop, and
        // such a timer is not removed while its own update is still in progress.
        if (timerInfoDic[timerName].IsUpdating)
        {
            Debug.LogError("This timer is updating, Can't be remove");
            return;
        }

        timerInfoDic.Remove(timerName);
    }

    public void Update()
    {
        List<string> nameList = null;


        // Iterating a copy lets handlers add or remove timers without invalidating the enumerator.
        foreach (TimerInfo item in new List<TimerInfo>(timerInfoDic.Values))
        {
            TimerInfo current;
            // Skips a timer that an earlier handler in this frame removed, or replaced under the
            // same name.
            if (!timerInfoDic.TryGetValue(item.timerName, out current) || current != item)
            {
                continue;
            }

            if (item.UpdateTimer())
            {
                if (nameList == null)
                {
                    nameList = new List<string>();
                }

                nameList.Add(item.timerName);
            }

        }

        if (nameList != null)
        {
            for (int i = 0; i < nameList.Count; i++)
            {
                // Removal waits until after the loop; a finished timer cannot remove itself from
                // its own handler, because IsUpdating blocks that.
                timerInfoDic.Remove(nameList[i]);
            }
        }
    }
}
