/*
 * A named timer ticked each frame by TimerManager.Update: after timerDelay seconds it calls its
 * handler, then every repeatRate seconds, until it has fired repeatCount times, and at least once;
 * UpdateTimer returns true when it is done.
 */
using UnityEngine;
using System;

public class TimerInfo
{
    public string timerName;
    public float timerDelay;

    public Delegate timerHandler;

    private bool isStopping;

    private float timerDelayCount;


    public float repeatRate;
    public int repeatCount;

    private float repeatRateTimer;
    private int repeatCountTimer;

    private bool isUpdating;

    public bool IsUpdating
    {
        get
        {
            return isUpdating;
        }
    }

    public void Stop()
    {
        isStopping = true;
    }

    public void Start()
    {
        isStopping = false;
    }

    public bool UpdateTimer()
    {
        if (isStopping)
        {
            return false;
        }

        // Stop pauses this accumulation, so stopped time does not count toward the delay.
        timerDelayCount += Time.deltaTime;

        if (timerDelayCount >= timerDelay)
        {
            if (UpdateRepeat())
            {
                isUpdating = true;
                Action func = timerHandler as Action;
                func();
                isUpdating = false;
            }

            if (repeatCountTimer >= repeatCount)
            {
                return true;
            }
        }

        return false;
    }

    private bool UpdateRepeat()
    {
        // Zero means ready: fire and restart the countdown. A repeatRate of 1 counts down about a
        // second, clamps to 0 and fires on the next frame; a repeatRate of 0 fires every frame.
        if (repeatRateTimer == 0)
        {
            repeatRateTimer = repeatRate;
            repeatCountTimer++;
            return true;
        }

        repeatRateTimer -= Time.deltaTime;

        if (repeatRateTimer < 0)
        {
            repeatRateTimer = 0;
        }

        return false;
    }
}
