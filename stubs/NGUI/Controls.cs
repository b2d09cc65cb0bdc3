// Stand-in for NGUI (UI toolkit): buttons, toggles, sliders, inputs, popup lists, event listener.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public void SetState(State state, bool instant)
    {
    }
}

// Clicked through the OnClick message (GameObject.SendMessage("OnClick")).
public class UIButton : UIButtonColor
{
    private bool mIsEnabled = true;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set
        {
            mIsEnabled = value;
            SetState(value ? State.Normal : State.Disabled, true);
        }
    }

    protected virtual void OnClick()
    {
        if (isEnabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

// A click flips the value. onChange runs on each change and once at Start for the starting value.
// Toggles of one group (not 0) are radio buttons: switching one on switches the others off, and a
// click on the one that is on leaves it on.
public class UIToggle : MonoBehaviour
{
    private static readonly List<UIToggle> groupMembers = new List<UIToggle>();
    private bool mIsActive;
    private bool mStarted;

    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public bool value
    {
        get { return mIsActive; }
        set { Set(value); }
    }

    public void Set(bool state)
    {
        if (mIsActive == state)
        {
            return;
        }
        mIsActive = state;
        if (state && group != 0)
        {
            foreach (UIToggle other in groupMembers.ToArray())
            {
                if (other != this && other.group == group)
                {
                    other.Set(false);
                }
            }
        }
        if (mStarted)
        {
            EventDelegate.Execute(onChange);
        }
    }

    protected virtual void Start()
    {
        mStarted = true;
        EventDelegate.Execute(onChange);
    }

    private void OnEnable()
    {
        groupMembers.Add(this);
    }

    private void OnDisable()
    {
        groupMembers.Remove(this);
    }

    protected virtual void OnClick()
    {
        if (enabled && !(value && group != 0))
        {
            value = !value;
        }
    }
}

public class UISlider : MonoBehaviour
{
    private float mValue = 1f;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue)
            {
                return;
            }
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }
}

// The typed text; the label shows it.
public class UIInput : MonoBehaviour
{
    private string mValue = string.Empty;

    public UILabel label;

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? string.Empty;
            if (v == mValue)
            {
                return;
            }
            mValue = v;
            if (label != null)
            {
                label.text = v;
            }
        }
    }
}

// onChange runs on each change of the chosen item, and once at Start (the first item is chosen
// if none is).
public class UIPopupList : MonoBehaviour
{
    private readonly List<string> mItems = new List<string>();
    private string mSelected;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    public string value
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value)
            {
                return;
            }
            mSelected = value;
            if (value != null)
            {
                EventDelegate.Execute(onChange);
            }
        }
    }

    public void AddItem(string text)
    {
        mItems.Add(text);
    }

    public void Clear()
    {
        mItems.Clear();
    }

    protected virtual void Start()
    {
        if (string.IsNullOrEmpty(mSelected))
        {
            if (mItems.Count > 0)
            {
                value = mItems[0];
            }
        }
        else
        {
            EventDelegate.Execute(onChange);
        }
    }
}

// Forwards the input messages of its GameObject to delegates.
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onHover;
    public BoolDelegate onPress;
    public BoolDelegate onSelect;
    public VectorDelegate onDrag;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    private void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    private void OnHover(bool isOver)
    {
        if (onHover != null)
        {
            onHover(gameObject, isOver);
        }
    }

    private void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    private void OnSelect(bool selected)
    {
        if (onSelect != null)
        {
            onSelect(gameObject, selected);
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if (onDrag != null)
        {
            onDrag(gameObject, delta);
        }
    }
}

// Pad/keyboard navigation links between widgets: only looked up by the game.
public class UIKeyNavigation : MonoBehaviour
{
}

// Key shortcut of a button: while enabled, pressing its key clicks the object it sits on.
public class UIKeyBinding : MonoBehaviour
{
    public KeyCode keyCode = KeyCode.None;

    private void Update()
    {
        if (Input.GetKeyDown(keyCode))
        {
            gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }
}

// The UI event camera: keeps the selected object and tells it OnSelect(true/false).
public class UICamera : MonoBehaviour
{
    private static readonly List<UICamera> enabledCameras = new List<UICamera>();
    private static GameObject mSelected;

    // The hit of the last pointer ray, set by a test.
    public static RaycastHit lastHit;

    public static Camera MainCamera
    {
        get
        {
            foreach (UICamera uiCamera in enabledCameras)
            {
                Camera cam = uiCamera.GetComponent<Camera>();
                if (cam != null)
                {
                    return cam;
                }
            }
            return null;
        }
    }

    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value)
            {
                return;
            }
            GameObject old = mSelected;
            mSelected = value;
            if (old != null)
            {
                old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
            }
            if (value != null)
            {
                value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private void OnEnable()
    {
        enabledCameras.Add(this);
    }

    private void OnDisable()
    {
        enabledCameras.Remove(this);
    }
}
