using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ObjectPoolTemplate
{
    public GameObject prefab;//预制
    public float destoryTime;//摧毁时间
    //缓冲池大小
    public int catchNumber;
}

//Pool计时
class ObjectPoolTimer
{
    public int index;//标记
    public GameObject go;
    public float timer;//寿命
    /// <summary>
    /// time is the remaining life, reduced by Time.deltaTime on each TimerCount call.
    /// </summary>
    public ObjectPoolTimer(int index, GameObject go, float time)
    {
        this.index = index; 
        this.go = go; 
        this.timer = time;
    }
    /// <summary>
    /// Call once per frame. Returns true once the life reaches zero or below, and keeps returning
    /// true after that.
    /// </summary>
    public bool TimerCount()
    {
        timer -= Time.deltaTime;//减去运行时间
        if (timer <= 0)
            return true;
        return false;
    }
}

/// <summary>
/// 对象池: keeps effect objects per pool id and hands them out again instead of instantiating.
/// The common effects (ObjectType ids) come from objectPoolTemplates, whose index is the pool id;
/// effects register their own prefabs with AdvanceCreate. An object lives until Destroy returns it,
/// or until its template's destoryTime runs out when that time is above zero.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public static ObjectPool Instance;

    //常驻特效模板，下标即池编号
    public ObjectPoolTemplate[] objectPoolTemplates = new ObjectPoolTemplate[0];

    private Dictionary<int, ObjectPoolTemplate> templateDic = new Dictionary<int, ObjectPoolTemplate>();
    //空闲物体
    private Dictionary<int, List<GameObject>> freeDic = new Dictionary<int, List<GameObject>>();
    //池创建的全部物体
    private Dictionary<int, List<GameObject>> allDic = new Dictionary<int, List<GameObject>>();
    private List<ObjectPoolTimer> timerList = new List<ObjectPoolTimer>();
    //等到本帧末尾才激活的物体
    private List<GameObject> delayList = new List<GameObject>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Registers every template that has a prefab; pools that already exist are kept.
    /// </summary>
    public void InitPool()
    {
        for (int i = 0; i < objectPoolTemplates.Length; i++)
        {
            ObjectPoolTemplate template = objectPoolTemplates[i];
            if (template != null)
            {
                AdvanceCreate(i, template.prefab, template.destoryTime, template.catchNumber);
            }
        }
    }

    /// <summary>
    /// Destroys every pooled object and forgets every pool, including the templates' ones; InitPool
    /// builds those again.
    /// </summary>
    public void ClearAllList()
    {
        foreach (List<GameObject> list in allDic.Values)
        {
            foreach (GameObject go in list)
            {
                if (go != null)
                {
                    Object.Destroy(go);
                }
            }
        }
        templateDic.Clear();
        freeDic.Clear();
        allDic.Clear();
        timerList.Clear();
        delayList.Clear();
    }

    /// <summary>
    /// Makes a pool for id and fills it with catchNumber inactive objects. An id that already has a
    /// pool, or a null prefab, changes nothing.
    /// </summary>
    public void AdvanceCreate(int id, GameObject prefab, float destroyTime, int catchNumber)
    {
        if (prefab == null || templateDic.ContainsKey(id))
        {
            return;
        }
        ObjectPoolTemplate template = new ObjectPoolTemplate();
        template.prefab = prefab;
        template.destoryTime = destroyTime;
        template.catchNumber = catchNumber;
        templateDic.Add(id, template);
        freeDic.Add(id, new List<GameObject>());
        allDic.Add(id, new List<GameObject>());
        for (int i = 0; i < catchNumber; i++)
        {
            GameObject go = NewObject(id, template);
            go.SetActive(false);
            freeDic[id].Add(go);
        }
    }

    public GameObject Create(int id, Vector3 position, Quaternion rotation)
    {
        return Create(id, position, rotation, false);
    }

    /// <summary>
    /// Takes a free object of the pool (or a new one) and places it. With isDelayCreate it is
    /// switched on only at the end of the frame, after the caller has moved it, so it does not show
    /// for a frame where it was created. An id with no pool gives null.
    /// </summary>
    public GameObject Create(int id, Vector3 position, Quaternion rotation, bool isDelayCreate)
    {
        ObjectPoolTemplate template;
        if (!templateDic.TryGetValue(id, out template))
        {
            Debug.LogError("ObjectPool has no object " + id);
            return null;
        }
        GameObject go = null;
        List<GameObject> freeList = freeDic[id];
        while (go == null && freeList.Count > 0)
        {
            // Objects destroyed with their last parent are dropped.
            go = freeList[freeList.Count - 1];
            freeList.RemoveAt(freeList.Count - 1);
        }
        if (go == null)
        {
            go = NewObject(id, template);
            go.SetActive(false);
        }
        Transform trans = go.transform;
        trans.position = position;
        trans.rotation = rotation;
        if (isDelayCreate)
        {
            delayList.Add(go);
        }
        else
        {
            go.SetActive(true);
        }
        if (template.destoryTime > 0)
        {
            timerList.Add(new ObjectPoolTimer(id, go, template.destoryTime));
        }
        return go;
    }

    /// <summary>
    /// Create with a rotation of euler angles taken relative to trans, so the effect turns with
    /// the player it shows on.
    /// </summary>
    public GameObject CreateDefend(int id, Vector3 position, Vector3 euler, Transform trans, bool isDelayCreate)
    {
        return Create(id, position, trans.rotation * Quaternion.Euler(euler), isDelayCreate);
    }

    /// <summary>
    /// Returns go to its pool: switched off and put back under the pool. An object of no pool is
    /// destroyed.
    /// </summary>
    public void Destroy(int id, GameObject go)
    {
        for (int i = timerList.Count - 1; i >= 0; i--)
        {
            if (timerList[i].go == go)
            {
                timerList.RemoveAt(i);
            }
        }
        delayList.Remove(go);
        // An object already destroyed with its last parent only loses its timer.
        if (go == null)
        {
            return;
        }
        List<GameObject> freeList;
        if (!freeDic.TryGetValue(id, out freeList))
        {
            Object.Destroy(go);
            return;
        }
        go.SetActive(false);
        go.transform.SetParent(transform);
        if (!freeList.Contains(go))
        {
            freeList.Add(go);
        }
    }

    void Update()
    {
        // Counted backwards, since Destroy removes the finished timer from the list.
        for (int i = timerList.Count - 1; i >= 0; i--)
        {
            if (i < timerList.Count && timerList[i].TimerCount())
            {
                Destroy(timerList[i].index, timerList[i].go);
            }
        }
    }

    void LateUpdate()
    {
        for (int i = 0; i < delayList.Count; i++)
        {
            if (delayList[i] != null)
            {
                delayList[i].SetActive(true);
            }
        }
        delayList.Clear();
    }

    private GameObject NewObject(int id, ObjectPoolTemplate template)
    {
        GameObject go = Object.Instantiate(template.prefab);
        go.transform.SetParent(transform);
        allDic[id].Add(go);
        return go;
    }
}
