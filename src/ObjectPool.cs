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
