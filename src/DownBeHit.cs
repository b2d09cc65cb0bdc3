/*
 * Handles a fighter lying after a hit. Clip 0 plays first; after 0.7 seconds of scaled time the
 * code crossfades to clip 1, the fighter cannot be hit or thrown during it, and the state then
 * returns to Idle.
 */
using UnityEngine;

/// <summary>
/// 倒地被击类
/// </summary>
public class DownBeHit : ActionFightBase
{
    static float downTime = 0.7f;
    float downTimeCounter;

    bool getUpping;

    /// <summary>
    /// 开始进行该行为
    /// </summary>
    public override void StartAction()
    {
        base.StartAction();

        // On a restart the counter and getting-up flag are kept, so the wait and the rise carry
        // on.
        if (!actionManager.isRestart)
        {
            downTimeCounter = 0;
            getUpping = false;
        }

        if (!getUpping)
        {
            PlayAction(0);
            // Snaps the fighter to ground height and z = 0.
            playerTrans.position = new Vector3(playerTrans.position.x, 0, 0);
        }
    }

    /// <summary>
    /// 每帧更新行为
    /// </summary>
    public override void UpdateAction()
    {
        base.UpdateAction();

        downTimeCounter += Time.deltaTime;

        //人物无敌时间到后，让其起来
        if (downTimeCounter >= downTime && !getUpping)
        {
            // getUpping makes this crossfade happen only once.
            CrossFadeAction(1, 0.2f);
            getUpping = true;
        }

        //起身时无敌
        if (CheckIsActionEqualCurState(1))
        {
            __isCantHit = true;
            __isCantThrow = true;
        }

        if (CheckIsActionOver(1))
        {
            animator.applyRootMotion = false;
            actionManager.ChangeActionByType(StateType.Idle);
        }
    }
}
