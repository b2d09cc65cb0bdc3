/*
 * Lets NGUI widgets be navigated by directional commands for several players at once. Every
 * enabled instance registers in the static list. A direction picks an explicit neighbor, or else
 * searches that list for the nearest instance on the same Layer in that direction, and hands it to
 * the player object through setTarget. Each player's index selects which positionpic (highlight)
 * and selectP (entered marker) entry is shown, and callbacks report select, enter and escape along
 * with the info string. Mouse clicks act as player 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIJoySelect : MonoBehaviour {
    public delegate void StrDelegate(int selectID, string state);
    /// <summary>
    /// Clears player 0's highlight on every registered instance before showing it here, so only one
    /// item looks mouse-selected.
    /// </summary>
    protected void OnClick()
    {
        foreach (var joy in list)
        {
          joy.setpics(0, false);
        }
        setpics(0, true);
        if (onSelect != null)
            onSelect(0, info);
    }
    protected void OnDoubleClick() {
		entered (0);
	}
    public static List<UIJoySelect> list = new List<UIJoySelect>();
    /// <summary>
    /// Set to the most recently enabled instance whose Layer is -1.
    /// </summary>
    public static UIJoySelect last;
    /// <summary>
    /// Returns the existing component or adds one, so callers can attach callbacks to any
    /// GameObject.
    /// </summary>
    public static UIJoySelect Get(GameObject go)
    {
        UIJoySelect joy = go.GetComponent<UIJoySelect>();

        if (joy == null) joy = go.AddComponent<UIJoySelect>();
        return joy;
    }
    void OnEnable()
    {
        list.Add(this);
        if (Layer==-1)
        {
            last = this;
        }
        // Markers start hidden whenever the item is enabled; a player must select it again to show
        // them.
        foreach (UISprite pic in positionpic)
        {
            if (pic)
            {
                pic.enabled = false;
            }
        }
        foreach (GameObject pic in selectP)
        {
            if (pic)
            {
                pic.SetActive(false);
            }
        }
    }
    void OnDisable()
    {
        list.Remove(this);
        foreach (UISprite pic in positionpic)
        {
            if (pic)
            {
                pic.enabled = false;
            }
        }
        foreach (GameObject pic in selectP)
        {
            if (pic)
            {
                pic.SetActive(false);
            }
        }
    }
    /// <summary>
    /// An explicit neighbor is used only while it is active; otherwise the nearest one is searched
    /// for.
    /// </summary>
    protected GameObject GetLeft()
    {
        if (NGUITools.GetActive(onLeft))
        {
            return onLeft;
        }
        return Get(Vector3.left, true);
    }
    protected GameObject GetRight()
    {
        if (NGUITools.GetActive(onRight))
        {
            return onRight;
        }
        return Get(Vector3.right, true);
    }
    protected GameObject GetUp()
    {
        if (NGUITools.GetActive(onUp))
        {
            return onUp;
        }
        return Get(Vector3.up, false);
    }
    protected GameObject GetDown()
    {
        if (NGUITools.GetActive(onDown))
        {
            return onDown;
        }
        return Get(Vector3.down, false);
    }
    /// <summary>
    /// Keeps candidates within about 45 degrees of the direction (dot of at least 0.707), then
    /// doubles the sideways local offset so that items in line win. Example, moving right: an
    /// offset of (100, 30) scores 100² + 60² = 13600, which beats (80, 50) at 80² + 100² = 16400.
    /// </summary>
    GameObject Get(Vector3 myDir, bool horizontal)
    {
        Transform trans = transform;
        // Converting the local direction to world space makes rotated panels navigate along their
        // own axes.
        myDir = trans.TransformDirection(myDir);
        Vector3 ContentC = GetCenter(gameObject);
        float closest = float.MaxValue;
        GameObject target = null;

        for (int i = 0; i < list.Count; ++i)
        {
            UIJoySelect joy = list[i];

            if (joy == this || joy.Layer != Layer)
                continue;
            Vector3 dist = GetCenter(joy.gameObject) - ContentC;
            float dot = Vector3.Dot(myDir, dist.normalized);
            if (dot < 0.707f)
                continue;
            dist = trans.InverseTransformDirection(dist);

            if (horizontal)
            {
                dist.y *= 2f;
            }
            else
            {
                dist.x *= 2f;
            }

            float sqr = dist.sqrMagnitude;
            // Ties go to the later list entry, because only a strictly larger value is skipped.
            if (sqr > closest)
                continue;

            target = joy.gameObject;
            closest = sqr;
        }
        return target;
    }
    Vector3 GetCenter(GameObject go)
    {
        return go.transform.position;
    }

    public int Layer;
    public UISprite[] positionpic;
    public GameObject[] selectP;
    public GameObject onUp, onDown, onLeft, onRight;//null则自动
    [HideInInspector]
    public string info;
    public StrDelegate onSelect;//选中回调
    public StrDelegate onEnter;//进入回调
    public StrDelegate onEsc;//退出回调

    /// <summary>
    /// Enter and Esc act on this item. A direction only moves the player's target, so this item's
    /// markers for that player are hidden after the move.
    /// </summary>
    public void OnUICom(UICommand cmd, PlayerJoy master)
    {
        if (!NGUITools.GetActive(this))
            return;
        GameObject select=null;
        switch(cmd)
        {
            case UICommand.Left:
                select=GetLeft();
                break;
            case UICommand.Right:
                select=GetRight();
                break;
            case UICommand.Up:
                select=GetUp();
                break;
            case UICommand.Down:
                select=GetDown();
                break;
            case UICommand.Enter:
                entered(master.ID);
                break;
            case UICommand.Esc:
                setpicEnter(master.ID,false);
                setpics(master.ID,false);
                if (onEsc != null)
                    onEsc(master.ID, info);
                break;
        }
        if (select != null)
        {
            UIJoySelect joy = select.GetComponent<UIJoySelect>();
            master.setTarget(joy);
            setpicEnter(master.ID, false);
            setpics(master.ID, false);
        }
    }
    /// <summary>
    /// Same as the PlayerJoy overload except that Esc first calls master.backLayer. This overload
    /// is virtual so subclasses can change how this player type is handled.
    /// </summary>
    public virtual void OnUICom(UICommand cmd, SteamPlayerJoy master)
    {
        if (!NGUITools.GetActive(this))
            return;
        GameObject select = null;
        switch (cmd)
        {
            case UICommand.Left:
                select = GetLeft();
                break;
            case UICommand.Right:
                select = GetRight();
                break;
            case UICommand.Up:
                select = GetUp();
                break;
            case UICommand.Down:
                select = GetDown();
                break;
            case UICommand.Enter:
                entered(master.ID);
                break;
            case UICommand.Esc:
                master.backLayer();
                setpicEnter(master.ID, false);
                setpics(master.ID, false);
                if (onEsc != null)
                    onEsc(master.ID, info);
                break;
        }
        if (select != null)
        {
            UIJoySelect joy = select.GetComponent<UIJoySelect>();
            master.setTarget(joy);
            setpicEnter(master.ID, false);
            setpics(master.ID, false);
        }
    }
    /// <summary>
    /// Runs onEnter before showing the entered marker, while selected shows the highlight before
    /// calling onSelect.
    /// </summary>
    protected void entered(int masterid) {
		if (onEnter != null)
			onEnter (masterid, info);
		setpicEnter (masterid, true);
	}
	public void selected(int masterid) {
		setpics (masterid, true);
		if (onSelect != null)
			onSelect(masterid,info);
	}
	public void setpicEnter(int masterid,bool show) {
		// An index past the array end, or an empty slot, is skipped, so items with fewer markers
		// than players still work.
		if (selectP.Length>masterid&&selectP [masterid] != null) {
			selectP [masterid].SetActive (show);
        }
	}
	public void setpics(int masterid, bool show) {
        if (positionpic.Length>masterid && positionpic[masterid] != null)
        {
            positionpic[masterid].enabled=show;
        }
	}
}
