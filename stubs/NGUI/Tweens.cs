// Stand-in for NGUI (UI toolkit): tweens. Run in Update on unscaled time (NGUI's default), linear.
using System.Collections.Generic;
using UnityEngine;

// After delay, the factor moves from 0 to 1 (or back) over duration seconds; each frame the value
// is set. When time is up the final value is set, the tween disables itself and runs onFinished.
public abstract class UITweener : MonoBehaviour
{
    private float mFactor;
    private float mDirection = 1f;
    private bool mStarted;
    private float mDelayLeft;

    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    private void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
        DoUpdate(0f);
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        OnUpdate(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    protected virtual void Start()
    {
        DoUpdate(0f);
    }

    protected virtual void Update()
    {
        DoUpdate(Time.unscaledDeltaTime);
    }

    protected virtual void OnDisable()
    {
        mStarted = false;
    }

    private void DoUpdate(float delta)
    {
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
            delta = 0f;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f)
            {
                return;
            }
            delta = -mDelayLeft;
            mDelayLeft = 0f;
        }
        float perSecond = duration > 0f ? 1f / duration : 1000f;
        // NGUI passes the factor through an easing method and an animation curve before setting
        // the value; this stub sets the raw factor, so every tween moves linearly.
        mFactor += perSecond * mDirection * delta;
        // NGUI tweens also have Loop and PingPong styles that wrap or reverse the factor at this
        // point; this stub has no style field and always stops here, as NGUI's Once style does.
        if (duration == 0f || mFactor > 1f || mFactor < 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            OnUpdate(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            OnUpdate(mFactor, false);
        }
    }
}

// Alpha of the UIRect (widget or panel) on this object, or else of the first one below it.
public class TweenAlpha : UITweener
{
    private UIRect mRect;

    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (mRect == null)
        {
            mRect = GetComponent<UIRect>();
            if (mRect == null)
            {
                mRect = GetComponentInChildren<UIRect>();
            }
        }
        if (mRect != null)
        {
            mRect.alpha = from * (1f - factor) + to * factor;
        }
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.width = Mathf.RoundToInt(from * (1f - factor) + to * factor);
        }
    }
}

public class TweenHeight : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.height = Mathf.RoundToInt(from * (1f - factor) + to * factor);
        }
    }
}

// World position, rotation and scale from one transform to another; with no from, the start is
// where this object stood when the tween first ran.
public class TweenTransform : UITweener
{
    private bool mCached;
    private Vector3 mPos;
    private Quaternion mRot;
    private Vector3 mScale;

    public Transform from;
    public Transform to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (to == null)
        {
            return;
        }
        if (!mCached)
        {
            mCached = true;
            mPos = transform.position;
            mRot = transform.rotation;
            mScale = transform.localScale;
        }
        Vector3 startPos = from != null ? from.position : mPos;
        Quaternion startRot = from != null ? from.rotation : mRot;
        Vector3 startScale = from != null ? from.localScale : mScale;
        transform.position = startPos * (1f - factor) + to.position * factor;
        transform.rotation = Quaternion.Lerp(startRot, to.rotation, factor);
        transform.localScale = startScale * (1f - factor) + to.localScale * factor;
    }
}
