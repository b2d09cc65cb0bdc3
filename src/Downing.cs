/*
 * Handles a fighter lying on the ground. The fighter can be hit but not thrown while lying in clip
 * 0. A command with value 0 to 8 starts the rise in clip 1, during which the fighter cannot be hit
 * or thrown, and Idle follows once it ends.
 */
using UnityEngine;

/// <summary>
/// 倒地类
/// </summary>
public class Downing : ActionFightBase
{
    /// <summary>
    /// 开始进行该行为
    /// </summary>
    public override void StartAction()
    {
        base.StartAction();

        CrossFadeAction(0, 0.05f);
    }

    /// <summary>
    /// 重写改变方向
    /// </summary>
    protected override void ChangeDirection()
    {
        //不需要
    }

    /// <summary>
    /// 每次接收指令时调用
    /// </summary>
    /// <param name="type"></param>
    public override void ReciveCommand(CommandType type)
    {
        base.ReciveCommand(type);

        //前几种指令才能起来
        if (type >= 0 && (int)type <= 8)
        {
            //倒地的情况下
            if (CheckIsActionEqualCurState(0) && curStateInfo.normalizedTime >= 0.1f)
            {
                PlayAction(1);
            }
        }
    }

    /// <summary>
    /// 每帧更新行为
    /// </summary>
    public override void UpdateAction()
    {
        base.UpdateAction();

        //倒地时可投掷
        if (CheckIsActionEqualCurState(0))
        {
            // Lying: can be hit but not thrown.
            __isCantHit = false;
            __isCantThrow = true;
        }

        //起身时无敌
        if (CheckIsActionEqualCurState(1))
        {
            __isCantHit = true;
            __isCantThrow = true;
        }

        if (CheckIsActionOver(1))
        {
            actionManager.ChangeActionByType(StateType.Idle);
        }
    }

}
