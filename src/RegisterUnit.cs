/*
 * Unity's Update forwards to BWUpdate only after Register has run; Update is sealed, so subclasses
 * override BWUpdate instead.
 */
using UnityEngine;

/// <summary>
/// 允许注册的单元
/// </summary>
public class RegisterUnit : BWUnit
{
    bool isRegister;

    /// <summary>
    /// 注册单元
    /// </summary>
    public virtual void Register()
    {
        isRegister = true;
    }

    protected sealed override void Update()
    {
        if (!isRegister) { return; }
        BWUpdate();
    }

    public virtual void BWUpdate()
    {

    }
}
