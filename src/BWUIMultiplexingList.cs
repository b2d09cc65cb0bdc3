using System;
using System.Collections.Generic;
/// <summary>
/// 一种多路复用的类
/// </summary>
/// <typeparam name="T">多路复用的类型的Icon，用于单击事件处理和显示管理</typeparam>
/// <typeparam name="K">用于多路复用的数据列表中的数据类型</typeparam>
public class BWUIMultiplexingList<T, K> : BWUIBase where T : ItemIconBase<K>
{
    public delegate void DelNeedInstantiate(object mSender, out T needInstantiateItem, K dataSource);

    private T selectItem;
    protected List<T> list = new List<T>();

    /// <summary>
    /// 被选择的项
    /// </summary>
    public T SelectItem
    {
        get
        {
            return selectItem;
        }

        set
        {
            // Fires the event only on an actual change; reselecting the same icon raises nothing.
            if (selectItem != value)
            {
                selectItem = value;
                if (ActionOnSelectItemChange != null)
                {
                    ActionOnSelectItemChange(selectItem);
                }
            }
        }
    }


    /// <summary>
    /// 当选择了一个项目时触发
    /// </summary>
    public event Action<T> ActionOnSelectItemChange;


    /// <summary>
    /// 刷新列表
    /// </summary>
    /// <param name="mData">数据列表</param>
    public virtual void RefreshList(IEnumerable<K> mData)
    {
        // Hide every icon first, so icons beyond the new data count stay hidden after a shorter
        // refresh.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                list[i].gameObject.SetActive(false);
            }
        }

        int ind = 0;
        foreach (var item in mData)
        {
            // Icons already created are reused in order: the first list.Count data items go to
            // existing icons, and only the overflow asks for new ones.
            if (list.Count > ind && list[ind] != null)
            {
                //多路复用的项
                if (ActionOnNeedMultiplexing != null)
                {
                    ActionOnNeedMultiplexing(this, list[ind], item);
                }
                list[ind].gameObject.SetActive(true);
            }
            else
            {
                //需要实例化的项
                T t = default(T);
                if (ActionOnNeedInstantiate != null)
                {
                    ActionOnNeedInstantiate(this, out t, item);
                    if (t != null)
                    {
                        t.ActionClick += OnItemClick;
                    }
                }
                // A null result is still added, so list index stays aligned with data position; a
                // later refresh that reaches this slot asks for a new icon again.
                if (list.Count > ind)
                {
                    list[ind] = t;
                }
                else
                {
                    list.Add(t);
                }
            }
            ind++;
        }
        RefreshUI();
    }


    protected void OnItemClick(K mData, UnityEngine.GameObject mSender)
    {
        // The clicked object must carry a T component, otherwise the selection becomes null.
        SelectItem = mSender.GetComponent<T>();
    }


    /// <summary>
    /// 需要多路复用时触发的回调
    /// </summary>
    public event Action<object, T, K> ActionOnNeedMultiplexing;
    /// <summary>
    /// 需要实例化时触发的回调
    /// </summary>
    public event DelNeedInstantiate ActionOnNeedInstantiate;
}
