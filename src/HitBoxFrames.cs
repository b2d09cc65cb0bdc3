/*
 * Holds the hit boxes of one timed window of an effect. Reset builds one Effect-type box per child
 * transform, and HitBoxManager asks on each update whether its timer lies inside the window so it
 * can pick the current one.
 */
using System.Collections.Generic;
using UnityEngine;

public class HitBoxFrames : MonoBehaviour
{
    public float frameBeginTime;
    public float frameEndTime;

    public List<HitBox> hitBoxList = new List<HitBox>();

    public void Reset()
    {
        hitBoxList.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform childT = transform.GetChild(i);
            HitBox _hit = new HitBox();
            _hit.bodyPartType = BodyPartType.Effect;
            _hit.boneTransform = childT;
            _hit.hitBoxManager = GetComponentInParent<HitBoxManager>();
            _hit.ResetHitBox();
            hitBoxList.Add(_hit);
        }
    }

    public bool UpdateFrame(float timer)
    {
        if (CheckTime(timer) == true)
        {
            return true;
        }
        else
        {
            return false;
        }   
    }

    public void OnDrawGizmozFrame(float timer)
    {
        if (CheckTime(timer) == false)
        {
            return;
        }
        foreach (HitBox item in hitBoxList)
        {
            item.DrawGizmos(Color.green);
        }
    }

    private bool CheckTime(float timer)
    {
        // When both ends are zero the window is always open. Otherwise the window is half-open:
        // begin 0.2 and end 0.5 accepts 0.2 and everything up to just under 0.5.
        if (frameBeginTime == 0 && frameEndTime == 0)
        {
            return true;
        }
        if (timer >= frameBeginTime && timer < frameEndTime)//与HitBoxManager判定开始时间完全一样
        {
            return true;
        }
        return false;
    }
}
