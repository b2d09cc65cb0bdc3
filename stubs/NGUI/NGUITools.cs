// Stand-in for NGUI (UI toolkit): NGUITools helpers and Localization.
using UnityEngine;

public static class NGUITools
{
    // Instantiates the prefab under parent with a zero local position, no rotation, unit scale and
    // the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            PlaceUnder(go, parent);
        }
        return go;
    }

    // Puts child under parent with a zero local position, no rotation, unit scale and the
    // parent's layer.
    private static void PlaceUnder(GameObject child, GameObject parent)
    {
        Transform t = child.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        child.layer = parent.layer;
    }

    // A GameObject is deactivated and unparented at once, so its parent's child count drops now;
    // the object itself goes at the end of the frame.
    public static void Destroy(Object obj)
    {
        if (obj == null)
        {
            return;
        }
        GameObject go = obj as GameObject;
        if (go == null && obj is Transform)
        {
            go = ((Transform)obj).gameObject;
        }
        if (go != null)
        {
            go.SetActive(false);
            go.transform.parent = null;
            Object.Destroy(go);
        }
        else
        {
            Object.Destroy(obj);
        }
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    public static bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    public static GameObject GetRoot(GameObject go)
    {
        return go.transform.root.gameObject;
    }

    // A new child "Sprite" of go, drawn above the widgets already under go.
    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        GameObject child = new GameObject("Sprite");
        PlaceUnder(child, go);
        int depth = -1;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
        {
            if (w.depth > depth)
            {
                depth = w.depth;
            }
        }
        UISprite sprite = child.AddComponent<UISprite>();
        sprite.depth = depth + 1;
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    // Both ends included.
    public static int RandomRange(int min, int max)
    {
        if (min == max)
        {
            return min;
        }
        return Random.Range(min, max + 1);
    }
}

// No text file is written, so every key has no text and, as in NGUI, Get returns the key.
public static class Localization
{
    public static string Get(string key)
    {
        return key;
    }
}
