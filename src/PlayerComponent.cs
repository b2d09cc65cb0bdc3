using UnityEngine;

/// <summary>
/// 角色组件，角色所有组件均继承此类
/// </summary>
public class PlayerComponent<T> : RegisterUnit
{
    public T belongToPlayer;
    /// <summary>
    /// 注册组件，不允许被覆写，仅继承注册
    /// </summary>
    public sealed override void Register()
    {
        base.Register();
    }

    /// <summary>
    /// 向外暴露注册组件方法，允许被继承
    /// </summary>
    /// <param name="mBelongToPlayer"></param>
    public virtual void RegisterCompoent(T mBelongToPlayer)
    {
        this.belongToPlayer = mBelongToPlayer;
        Register();
    }
}
