/*
 * Nudges the enclosing NGUI scroll view by a small step when this item is clicked or
 * joystick-selected while it lies near an edge of the panel's clip region.
 */
using UnityEngine;

public class ScrollItemFit : MonoBehaviour
{
    public float delta = -0.01f;
    private float height = 250;
    private UIScrollView ScrollView;
    void Start()
    {
        // The search starts at the parent, so a scroll view on this object itself is not found.
        ScrollView = transform.parent.GetComponentInParent<UIScrollView>();
    }
    public void OnJoySelect()
    {
        if (ScrollView == null)
            return;
        OnClick();
    }
    void OnClick()
    {
        Vector4 cr = ScrollView.panel.finalClipRegion;
        Vector3 r = ScrollView.transform.InverseTransformPoint(transform.position);
        if (ScrollView.canMoveVertically)
        {
            // Example: clip y 0, w 400 and a margin of 250 give thresholds of -150 and 150, so an
            // item at y -200 scrolls by delta / scrollWheelFactor.
            if (r.y < (cr.y - cr.w + height))
            {
                ScrollView.Scroll(delta / ScrollView.scrollWheelFactor);
            }
            if (r.y > (cr.y + cr.w - height))
            {
                ScrollView.Scroll(-delta / ScrollView.scrollWheelFactor);
            }
        }
        if (ScrollView.canMoveHorizontally)
        {
            if (r.x < (cr.x - cr.z + height))
            {
                ScrollView.Scroll(delta / ScrollView.scrollWheelFactor);
            }
            if (r.x > (cr.x + cr.z - height))
            {
                ScrollView.Scroll(-delta / ScrollView.scrollWheelFactor);
            }
        }
    }
}
