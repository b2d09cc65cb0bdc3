// Stand-in for NGUI (UI toolkit): grid layout, scroll view and centring on a child.
using System.Collections.Generic;
using UnityEngine;

// Lays its children out in cells from the top left, in child order: at Start, on Reposition, and
// on the next Update after repositionNow is set.
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;
    public bool repositionNow;

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            list.Add(transform.GetChild(i));
        }
        return list;
    }

    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            int place = maxPerLine > 0 ? i % maxPerLine : i;
            Vector3 pos = list[i].localPosition;
            list[i].localPosition = new Vector3(place * cellWidth, -line * cellHeight, pos.z);
        }
    }

    protected virtual void Start()
    {
        Reposition();
    }

    protected virtual void Update()
    {
        if (repositionNow)
        {
            Reposition();
        }
    }
}

// Scrolling moves this object and shifts its panel's clip region back by the same amount, so the
// visible window stays in place while the content moves.
[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
    }

    private Vector3 mMoved;

    public Movement movement = Movement.Horizontal;
    public float scrollWheelFactor = 0.25f;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    public bool canMoveHorizontally
    {
        get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
    }

    public bool canMoveVertically
    {
        get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
    }

    // A negative delta brings content from the bottom (or right) edge into view.
    public void Scroll(float delta)
    {
        float amount = delta * scrollWheelFactor;
        Vector3 relative = Vector3.zero;
        if (canMoveHorizontally)
        {
            relative.x = -amount;
        }
        if (canMoveVertically)
        {
            relative.y = -amount;
        }
        MoveRelative(relative);
    }

    // Back to the starting position.
    public void ResetPosition()
    {
        MoveRelative(-mMoved);
    }

    internal void MoveRelative(Vector3 relative)
    {
        mMoved += relative;
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p != null)
        {
            p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
        }
    }
}

// Put on the grid under a scroll view: centres the scroll view's panel on a child.
public class UICenterOnChild : MonoBehaviour
{
    public void CenterOn(Transform target)
    {
        UIScrollView scrollView = GetComponentInParent<UIScrollView>();
        if (target == null || scrollView == null || scrollView.panel == null)
        {
            return;
        }
        Vector4 clip = scrollView.panel.finalClipRegion;
        Vector3 local = scrollView.transform.InverseTransformPoint(target.position);
        Vector3 offset = Vector3.zero;
        if (scrollView.canMoveHorizontally)
        {
            offset.x = local.x - clip.x;
        }
        if (scrollView.canMoveVertically)
        {
            offset.y = local.y - clip.y;
        }
        scrollView.MoveRelative(-offset);
    }
}
