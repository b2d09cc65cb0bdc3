/*
 * Base class for a fighter. RegisterCompoent collects its six sibling components and hands this
 * Player to each of them. Position, Euler angles and rotation are read through a transform cached
 * in Initialize and written through virtual Set methods. RegisterAnimEvent turns a list of
 * divisors into timed animation events on a clip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Player : BWUnit
{
    protected PlayerController playerController;
    protected ActionManager actionManager;
    protected CommandController commandController;
    protected HitBoxManager hitBoxManager;
    protected KeyInputController keyInputController;
    protected PlayerEntity playerEntity;

    protected Transform myTransform;

    protected Dictionary<AnimationClip, PlayerAnimEventList> listAnimEvent = new Dictionary<AnimationClip, PlayerAnimEventList>();

    public PlayerController PlayerController 
    { 
		get 
        { 
			return playerController;
		} 
	}
    public ActionManager ActionManager
    {
        get
        {
            return actionManager;
        }
    }
    public CommandController CommandController
    {
        get
        {
            return commandController;
        }
    }
    public HitBoxManager HitBoxManager
    {
        get
        {
            return hitBoxManager;
        }
    }
    public KeyInputController KeyInputController
    {
        get
        {
            return keyInputController;
        }
    }
    public PlayerEntity PlayerEntity
    {
        get
        {
            return playerEntity;
        }
    }
    protected override void Initialize()
    {
        // Position, EulerAngles and Rotation all use this cache, so they need Initialize to have
        // run first.
        myTransform = transform;
        base.Initialize();
    }

    public virtual void RegisterCompoent()
    {
        // Every lookup happens before any registration, so a component registering itself can
        // already read the others through this Player's properties, as KeyInputController does. A
        // missing component throws at its RegisterCompoent call.
        playerController = GetComponent<PlayerController>();
        actionManager = GetComponent<ActionManager>();
        commandController = GetComponent<CommandController>();
        hitBoxManager = GetComponent<HitBoxManager>();
        keyInputController = GetComponent<KeyInputController>();
        playerEntity = GetComponent<PlayerEntity>();

        playerController.RegisterCompoent(this);
        actionManager.RegisterCompoent(this);
        commandController.RegisterCompoent(this);
        hitBoxManager.RegisterCompoent(this);
        keyInputController.RegisterCompoent(this);
        playerEntity.RegisterCompoent(this);
    }

    public virtual void SetPosition(Vector3 mPos)
    {
        myTransform.position = mPos;
    }

    public Vector3 Position
    {
        get
        {
            return myTransform.position;
        }
        set
        {
            SetPosition(value);
        }
    }

    public virtual void SetEulerAngles(Vector3 mAngle)
    {
        myTransform.eulerAngles = mAngle;
    }

    public Vector3 EulerAngles
    {
        get
        {
            return myTransform.eulerAngles;
        }
        set
        {
            SetEulerAngles(value);
        }
    }

    public virtual void SetRotation(Quaternion mRotation)
    {
        myTransform.rotation = mRotation;
    }

    public Quaternion Rotation
    {
        get
        {
            return myTransform.rotation;
        }
        set
        {
            SetRotation(value);
        }
    }

    public virtual void RegisterAnimEvent(string mFunctionName,  AnimationClip mClip, IEnumerable<float> mFrameRate)
    {
        PlayerAnimEventList listEvent = new PlayerAnimEventList();
        listEvent.myClip = mClip;
        // Indexing replaces any earlier list for the same clip in the dictionary.
        listAnimEvent[mClip] = listEvent;

        PlayerAnimEvent mPlayerAnimEvent;
        foreach (float value in mFrameRate)
        {
            // Each value is truncated to an int and divides the clip length. A 2-second clip with
            // value 4 gives an event at 0.5 s, and 2.7 becomes 2, giving 1 s.
            int mCount = (int)value;
            mPlayerAnimEvent = new PlayerAnimEvent();
            mPlayerAnimEvent.eventTime = mClip.length / mCount;
            mPlayerAnimEvent.functionName = mFunctionName;
            listEvent.listEvent.Add(mPlayerAnimEvent);
        }

        listEvent.RegisterEventForSeconds();
    }
}

[Serializable]
public class PlayerAnimEvent
{
    protected AnimationEvent myEvent;

    /// <summary>
    /// HideInInspector only hides these fields in the inspector; as public fields of a Serializable
    /// class they are still serialized.
    /// </summary>
    [HideInInspector]
    public AnimationClip myClip;
	[HideInInspector]
	public float eventTime;

    public int eventFrame;
    public string functionName = string.Empty;
    public PlayerAnimEvent()
    {

    }
    public PlayerAnimEvent(string mName, int mFrame)
    {
        functionName = mName;
        eventFrame = mFrame;
    }

    public virtual void RegisterEvent(PlayerAnimEventManager mPlayerAnimEventManager)
    {
        RegisterEvent(mPlayerAnimEventManager.frameNumber);
    }

    public virtual void RegisterEvent(float frameNumber)
    {
        // With no clip set, nothing is added.
        if (myClip != null)
        {
            myEvent = new AnimationEvent();
            myEvent.functionName = functionName;

            // An int divided by a float keeps the fraction: frame 15 at 30 frames per second gives
            // 0.5 s.
            eventTime = eventFrame / frameNumber;
            myEvent.time = eventTime;

            myClip.AddEvent(myEvent);
        }
    }

    /// <summary>
    /// Takes the time in seconds directly instead of computing it from a frame index.
    /// </summary>
    public virtual void RegisterEventForSeconds(float mSeconds)
    {
        eventTime = mSeconds;
        RegisterEventForSeconds();
    }

    public virtual void RegisterEventForSeconds()
    {
        if (myClip != null)
        {
            // Each call creates a new AnimationEvent and adds it to the clip.
            myEvent = new AnimationEvent();
            myEvent.functionName = functionName;
            myEvent.time = eventTime;

            myClip.AddEvent(myEvent);
        }
    }
}
