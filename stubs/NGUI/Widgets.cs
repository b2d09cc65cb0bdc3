// Stand-in for NGUI (UI toolkit): widgets and panels. They store their values; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    private Color mColor = Color.white;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set
        {
            Color c = mColor;
            c.a = value;
            mColor = c;
        }
    }

    public int width { get; set; } = 100;

    public int height { get; set; } = 100;

    public int depth { get; set; }
}

public class UILabel : UIWidget
{
    public string text { get; set; } = string.Empty;

    // The label is read as one line of evenly wide characters across its width (centre pivot);
    // the [url=...]...[/url] link under the point is returned, or null.
    public string GetUrlAtPosition(Vector3 worldPos)
    {
        if (string.IsNullOrEmpty(text) || width <= 0)
        {
            return null;
        }
        List<string> urls = new List<string>();
        List<int> owners = new List<int>();
        string url = null;
        int i = 0;
        while (i < text.Length)
        {
            if (text[i] == '[')
            {
                int close = text.IndexOf(']', i);
                if (close > i)
                {
                    string tag = text.Substring(i + 1, close - i - 1);
                    if (tag.StartsWith("url="))
                    {
                        url = tag.Substring(4);
                        i = close + 1;
                        continue;
                    }
                    if (tag == "/url")
                    {
                        url = null;
                        i = close + 1;
                        continue;
                    }
                }
            }
            urls.Add(url);
            i++;
        }
        if (urls.Count == 0)
        {
            return null;
        }
        Vector3 local = transform.InverseTransformPoint(worldPos);
        float x = local.x + width * 0.5f;
        if (x < 0f || x >= width)
        {
            return null;
        }
        int index = Mathf.Clamp((int)(x / width * urls.Count), 0, urls.Count - 1);
        return urls[index];
    }
}

public class UISprite : UIWidget
{
    private float mFillAmount = 1f;

    public string spriteName { get; set; }

    public UIAtlas atlas { get; set; }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public class UITexture : UIWidget
{
    public Texture MainTexture { get; set; }
}

// Sprite atlas: only passed around by the game.
public class UIAtlas : MonoBehaviour
{
}

public class UIPanel : UIRect
{
    private float mAlpha = 1f;

    // Clip region as set up in the scene: centre x, centre y, size x, size y.
    public Vector4 baseClipRegion;

    // Moved by the scroll view so the visible window stays put while its content moves.
    internal Vector2 clipOffset;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public Vector4 finalClipRegion
    {
        get
        {
            return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y,
                baseClipRegion.z, baseClipRegion.w);
        }
    }
}
