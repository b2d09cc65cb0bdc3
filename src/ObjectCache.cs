/*
 * Loads prefabs, animator controllers and textures from Resources by path and keeps each result in
 * a static dictionary for its type. Repeated requests for the same path return the stored object
 * without loading it again. The three caches are separate and are never cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ObjectCache
{
    static Dictionary<string, GameObject> PrefabCache = new Dictionary<string, GameObject>();
    static Dictionary<string, RuntimeAnimatorController> AnimatorCache = new Dictionary<string, RuntimeAnimatorController>();
    static Dictionary<string, Texture2D> textureCache = new Dictionary<string, Texture2D>();

    public static GameObject getPrefab(string prefabName)
    {
        GameObject gameObject = null;
        if (PrefabCache.ContainsKey(prefabName))
        {
            gameObject = PrefabCache[prefabName];
        }
        else
        {
            gameObject = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
            // A failed load gives null, and that null is cached as well, so later calls for the
            // same path return null without trying Resources again.
            PrefabCache.Add(prefabName, gameObject);
        }
        return gameObject;
    }

    public static RuntimeAnimatorController getAnimator(string prefabName)
    {
        RuntimeAnimatorController gameObject = null;
        if (AnimatorCache.ContainsKey(prefabName))
        {
            gameObject = AnimatorCache[prefabName];
        }
        else
        {
            gameObject = Resources.Load(prefabName, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
            AnimatorCache.Add(prefabName, gameObject);
        }
        return gameObject;
    }

    public static Texture2D getTexture(string prefabName)
    {
        Texture2D gameObject = null;
        if (textureCache.ContainsKey(prefabName))
        {
            gameObject = textureCache[prefabName];
        }
        else
        {
            gameObject = Resources.Load(prefabName, typeof(Texture2D)) as Texture2D;
            textureCache.Add(prefabName, gameObject);
        }
        return gameObject;
    }

}
