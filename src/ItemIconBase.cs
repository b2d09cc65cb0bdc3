/*
 * Generic list icon that holds a data item of type T and passes it to ActionClick and ActionPress
 * from its OnClick and OnPress handlers. Any exception thrown by a subscriber is caught and
 * dropped.
 */
using UnityEngine;
using System;



/// <summary>
/// Icon的引用；赋值；响应事件；
/// 继承于BWUIBase，加上事件的管理
/// </summary>
public class ItemIconBase<T> : BWUIBase
{

    protected T template;

    public T Template
    {
        get { return template; }
    }

    public event Action<T, GameObject> ActionClick;
    public event Action<bool, T, ItemIconBase<T>> ActionPress;

    public virtual void RefreshUI(T mTemplate)
    {
        // The handlers pass whatever item was stored here last.
        template = mTemplate;
        base.RefreshUI();

    }


    protected virtual void OnClick()
    {
        try
        {
            if (null != ActionClick)
            {
                ActionClick(this.template, this.gameObject);
            }
        }
        catch (Exception)
        {
        }
    }

    protected virtual void OnPress(bool isPress)
    {

        try
        {
            if (null != ActionPress)
            {
                ActionPress(isPress, this.template, this);
            }
        }
        catch (Exception)
        {
        }
    }

  
}
