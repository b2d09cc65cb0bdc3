/*
 * Drives a knocked-up fighter through a ballistic flight. OnBeHit reads distance, height, time and
 * type, then FloatStart derives gravity and launch speed. UpdateAction integrates the motion each
 * frame, and OnFallToGround fires the FloatEnd trigger on landing; the Downing state follows the
 * rise clip. For type 3, reaching the border starts one wall bounce, which reuses the same
 * integration with fixed constants and a short pause.
 */
using UnityEngine;

/// <summary>
/// 飘行类：
///飘浮没有落地的过程：
///ground 和 in air 在被战斗状态变化 条件上设置成bool值也可以
///speed  通过监听状态变量的值改变，用于控制速度
///</summary>
public class Float : ActionFightBase
{
    /// <summary>
    /// Fixed height, time and distance for the wall bounce, in place of the hit data.
    /// </summary>
    static float floatWallHeight = 4; //撞墙时的参数
    static float floatWallTime = 0.55f;
    static float floatWallDistance = 4;

    /// <summary>
    /// Shake ids read from the hit data and played on landing and on wall contact.
    /// </summary>
    int fallDownShakeID;//摔到地后振动：
    int hitWallShakeID; //撞墙后振动：
    bool isPlayedFallDownShake; //摔到地后振动标记
    //受击参数：
    float floatDistance;  //飘走的水平距离
    float floatHeight;    //飘起的高度
    float floatTime;      // 起飞的时间
    /// <summary>
    /// 1 and 3 start clip 0 and 2 starts clip 1. Only 1 scales clip speed to the flight, and only 3
    /// can bounce off the wall.
    /// </summary>
    int floatType;   //飘行类型

    //计算过后的参数：
    float verticalSpeed;//垂直方向移动距离
    float horizontalSpeed; //水平方向摔远距离
    float g;        //重力 2H/(t.t)
    /// <summary>
    /// Rise time plus fall time from the start height, used to stretch clip 0 for type 1.
    /// </summary>
    float floatWholeTime; //整个运动的时间

    //撞墙后反弹：
    bool isHitedWall;
    bool isHitedWallPausing;

    #region Override:Inherit
    /// <summary>
    /// 开始动作
    /// </summary>
    public override void StartAction()
    {
        base.StartAction();

        //清空
        fallDownShakeID = 0;
        hitWallShakeID = 0;
        isPlayedFallDownShake = false;
        verticalSpeed = 0;
        horizontalSpeed = 0;
        g = 0;
        floatWholeTime = 0;
        isHitedWall = false;
        isHitedWallPausing = false;
        // Clears a trigger left from an earlier landing so it cannot end this flight at once.
        animator.ResetTrigger("FloatEnd");
    }

    /// <summary>
    /// 被击者自身:在飘行中无法格挡
    /// </summary>
    public override void OnBeHit(FileData hitInfoData, FileData singleHitData, HitResult hitResult)
    {
        base.OnBeHit(hitInfoData, singleHitData, hitResult);

        fallDownShakeID = hitInfoData.GetInt(29);
        hitWallShakeID = hitInfoData.GetInt(30);

        floatDistance = singleHitData.GetFloat(3);
        floatHeight = singleHitData.GetFloat(4);
        floatTime = singleHitData.GetFloat(5);
        floatType = singleHitData.GetInt(6);

        //起始起落动作：
        if (floatType == 1 || floatType == 3)
        {
            PlayAction(0);
        }
        else if (floatType == 2)
        {
            PlayAction(1);
        }
        // Other floatType values leave the current clip playing but still fly.
        FloatStart();
    }
    #endregion

    //起飞逻辑
    void FloatStart()
    {
        //计算自由落体开始，以最虑境界的计算初步
        g = 2 * floatHeight / ((floatTime / 2) * (floatTime / 2));
        // g = 2H/(T/2)² and v = √(2Hg) make the peak height H reached at T/2. Example: H 2, T 1
        // gives g 16, v 8, peak at 0.5.
        verticalSpeed = Mathf.Sqrt(2 * floatHeight * g);

        //水平方向速度：水平距离 / 时间
        horizontalSpeed = floatDistance / floatTime;

        //精确计算运动总时间：
        float max = floatHeight + playerTrans.position.y; //在这个高处已经降落的最大高度
        // Fall time from the peak, which is H above the start height. Example above from y 0:
        // √(4/16) = 0.5, so the whole flight is 1.0.
        float t1 = Mathf.Sqrt(2 * max / g);  //在这个高度下落的时间

        //（上升的时间 + 下落的时间）
        floatWholeTime = (floatTime / 2) + t1;
    }

    //撞墙后的反弹状态：
    void HitWallStart()
    {
        //计算自由落体开始，以最虑境界的计算初步
        g = 2 * floatWallHeight / ((floatWallTime / 2) * (floatWallTime / 2));
        // With H 4 and T 0.55, g ≈ 105.8 and v ≈ 29.1. The negative horizontal speed turns
        // Vector3.back into forward motion, away from the wall.
        verticalSpeed = Mathf.Sqrt(2 * floatWallHeight * g);

        //水平方向速度：水平距离 / 时间
        horizontalSpeed = -(floatWallDistance / floatWallTime);

        //精确计算运动总时间：
        float max = floatWallHeight + playerTrans.position.y; //在这个高处已经降落的最大高度
        float t1 = Mathf.Sqrt(2 * max / g);  //在这个高度下落的时间

        //（上升的时间 + 下落的时间）
        floatWholeTime = (floatWallTime / 2) + t1;

        //暂停方法：
        isHitedWallPausing = true;
        // Holds the fighter for 0.1 on the timer. UpdateAction skips motion and runs the animator
        // at 0.01 until HitedWallPausingEnd.
        actionManager.TimerMgr.CreateTimer("HitWallPausing", HitedWallPausingEnd, 0.1f);

        //创建特效：
        ObjectPool.Instance.Create(19, playerTrans.position + Vector3.up * 2 + playerTrans.forward * -1,
          Quaternion.Inverse(playerTrans.rotation));
        actionManager.OnShakeCamera(hitWallShakeID);

        // Restarts clip 0 for the bounce.
        PlayAction(0);
    }
    void HitedWallPausingEnd()
    {
        isHitedWallPausing = false;
        animator.speed = 1;
    }

    //检测是否撞墙：
    void CheckIsHitedWall()
    {
        // Only type 3 bounces, at most once per flight, and only at the border before landing.
        if (floatType != 3) return;

        if (isHitedWall) return;

        if (actionManager.isBorder && !animator.GetBool("FloatEnd"))
        {
            isHitedWall = true;
            HitWallStart();
        }
    }

    /// <summary>
    /// 每帧更新行为
    /// </summary>
    public override void UpdateAction()
    {
        base.UpdateAction();

        CheckIsHitedWall();

        if (isHitedWallPausing)
        {
            animator.speed = 0.01f;
            // Returns before integrating, so the fighter hangs in place during the pause.
            return;
        }

        else if (Time.timeScale == 0 || verticalSpeed == 0)
        {
            //被暂停时，停止计算
            return;
        }

        //垂直方向运动：
        playerTrans.Translate(Vector3.up * verticalSpeed * Time.deltaTime);

        //离地后开始水平方向运动：
        if (playerTrans.position.y > 0)
        {
            // Translate works in local space, so "back" follows the fighter's own facing.
            playerTrans.Translate(Vector3.back * horizontalSpeed * Time.deltaTime);
        }

        //计算速率得到下一次的竖直方向的运用
        verticalSpeed -= g * Time.deltaTime;

        //飘行类型1时根据运动时间调整速度
        if (floatType == 1)
        {
            //如果是倒下状态则根据时间来设置速度
            if (CheckIsActionEqualCurState(0))
            {
                //1 f = length * speed
                //speed = 1/length

                //两个速度区间的数值
                float curLength = curStateInfo.length;
                // Makes clip 0 last the whole flight. Example: length 0.8 and flight 1.0 give
                // speed 0.8.
                animator.speed = curLength / floatWholeTime;
            }
            else
            {
                animator.speed = 1;
            }
        }

        if (playerTrans.position.y < 0)
        {
            // Called on every frame below ground. It snaps to zero height each time, and the shake
            // plays only once.
            OnFallToGround();
        }
        if (animator.GetBool("FloatEnd"))
        {
            //起立不能攻击
            if (CheckIsActionEqualCurState(2) || CheckIsActionEqualCurState(3))
            {
                __isCantHit = true;
                __isCantThrow = true;
            }
        }

        // After the ground bool is set, the end of either rise clip (2 or 3) leads to Downing.
        if (animator.GetBool("IsGround"))
        {
            //任意一个动作结束了进入倒地
            if (CheckIsActionOver(2) || CheckIsActionOver(3))
            {
                //下一个目标动作是倒地
                actionManager.ChangeActionByType(StateType.Downing);
            }
        }
    }

    /// <summary>
    /// 落地时调用：
    /// </summary>
    void OnFallToGround()
    {
        Vector3 curPos = playerTrans.position;
        curPos.y = 0;
        playerTrans.position = curPos;
        animator.SetTrigger("FloatEnd");
        if (!isPlayedFallDownShake)
        {
            isPlayedFallDownShake = true;
            actionManager.OnShakeCamera(fallDownShakeID);
        }
    }

    /// <summary>
    /// 创建特效
    /// </summary>
    /// <param name="effectID"></param>
    public override void OnCreateEffect(int effectID)
    {
        base.OnCreateEffect(effectID);

        // Spawns the requested pooled effect at the fighter's position and rotation.
        ObjectPool.Instance.Create(effectID, playerTrans.position, playerTrans.rotation);
    }
}
