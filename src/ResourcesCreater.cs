/*
 * Instantiates and activates one object per prefab path through ObjectCache, then destroys itself.
 * Unlike GlobalCreater, it does this on every load and marks nothing DontDestroyOnLoad.
 */
using UnityEngine;

/// <summary>
/// 在某个场景用全局资源
/// </summary>
public class ResourcesCreater : MonoBehaviour
{
    public string[] resourcesPathAndName;

    void Awake()
    {
        for (int i = 0; i < resourcesPathAndName.Length; i++)
        {
            GameObject go = (GameObject)(Instantiate(ObjectCache.getPrefab(resourcesPathAndName[i])));
            go.SetActive(true);
        }
        Destroy(gameObject);
    }
}
