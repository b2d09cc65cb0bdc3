/*
 * One hit stage of a HitInfoEffect: the hit data id, flags saying whether this stage has already
 * hit a player or an effect, and the wait before the next stage.
 */
using UnityEngine;

[System.Serializable]
public class EffectHitInfo
{
    public int hitInfoID;
    public float intervalTime;
    float intervalTimeCounter;

    [HideInInspector]
    public bool isCanNotHitPlayer;
    [HideInInspector]
    public bool isCanNotHitEffects;

    public void ResetEffectHitInfo()
    {
        isCanNotHitPlayer = false;
        isCanNotHitEffects = false;
        intervalTimeCounter = 0;
    }

    //这个intervalTimeCounter在两方hitInfos都结束的前提下使用
    public bool UpdateIntervalTime()
    {
        // The counter is kept in milliseconds, so intervalTime is in milliseconds too: 200 means
        // about 0.2 s of frames before it returns true.
        intervalTimeCounter += Time.deltaTime * 1000;
        if (intervalTimeCounter >= intervalTime)
        {
            return true;
        }
        return false;
    }

}
