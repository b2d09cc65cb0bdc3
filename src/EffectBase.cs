/*
 * Pooled moving effect: Awake pre-registers its hit and destroy companion effects with the object
 * pool once per instance, and InitEffect resets its per-use state each time the pool hands it out.
 * Update moves it along its local forward axis after moveDelay seconds, backwards once it has been
 * sprung, and returns it to the pool when it leaves the camera view, leaves a fixed world area or
 * outlives destroyTime. Subclasses call WhenHitedEffect and WhenHitedPlayer to test their hit
 * boxes. DestorySelf returns the object to the pool, drops it from its EffectManager's list and
 * spawns the destroy effect, in that order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(HitBoxManager))]
public abstract class EffectBase : MonoBehaviour
{
    /// <summary>
    /// Seconds to wait after InitEffect before moving; UpdateMoveDelay counts it.
    /// </summary>
    public float moveDelay;
    public AssistEffectInfo assistEffectInfo;
    /// <summary>
    /// When set, CheckBorderToDestory removes the effect once it is offset-far outside the camera
    /// view. With xBorderOffset 1 and a left view edge at x = -10, the effect goes only when x &lt;
    /// -11.
    /// </summary>
    public bool isUseBorderDestory;
    public float xBorderOffset;
    public float yBorderOffset;
    //自身信息
    private HitBoxManager hitBoxManager;
    /// <summary>
    /// Gates both movement and the border checks in Update; StopMove, SetIsCanMove and subclasses
    /// change it.
    /// </summary>
    protected bool isCanMove;

    public float moveSpeed = 1f;

    //填入两个玩家的信息
    [HideInInspector]
    public ActionManager selfActionManager;
    [HideInInspector]
    public ActionManager targetActionManager;

    [HideInInspector]
    public string playerName;
    [HideInInspector]
    public int effectID = -1;
    [HideInInspector]
    public EffectManager manager;
    [HideInInspector]
    public float destroyTime;
    /// <summary>
    /// Set by the first OnBeSpring to reverse the movement direction; InitEffect clears it for the
    /// next use.
    /// </summary>
    bool isBeSping;

    float destroyTimer = 0;
    float moveDelayTimer = 0;

    /// <summary>
    /// Runs once per pooled instance, so the companion effects are handed to the pool once and not
    /// on every reuse.
    /// </summary>
    void Awake()
    {
        if (assistEffectInfo.hitEffectID != -1 && ObjectPool.Instance)
        {
            ObjectPool.Instance.AdvanceCreate(assistEffectInfo.hitEffectID, assistEffectInfo.hitEffectPrefab, assistEffectInfo.hitEffectDestoryTime, assistEffectInfo.hitEffectCatchNumber);
        }
        if (assistEffectInfo.desEffectID != -1 && ObjectPool.Instance)
        {
            ObjectPool.Instance.AdvanceCreate(assistEffectInfo.desEffectID, assistEffectInfo.desEffectPrefab, assistEffectInfo.desEffectDestoryTime, assistEffectInfo.desEffectCatchNumber);
        }
    }

    //初始化特效(因为做了对象池，awake和new只调用一次，所以需要一个初始化的方法，避免变量重设)
    public virtual void InitEffect()
    {
        // Must run after every take from the pool; the owner fields set by
        // EffectManager.CreateSkillEffect are assigned before this call.
        hitBoxManager = GetComponent<HitBoxManager>();
        hitBoxManager.RegistEffectToList();
        hitBoxManager.BWUpdate();

        isCanMove = true;
        isBeSping = false;

        moveDelayTimer = 0;
        destroyTimer = 0;
    }

    public virtual void WhenEffectHitEffect()
    {

    }

    public virtual void OnBeSpring()
    {
        if (isBeSping)
        {
            return;
        }
        // The flag is set before the swap so a second spring cannot swap the owners back.
        isBeSping = true;
        ChangeOwner();
    }

    /// <summary>
    /// Swaps attacker and target so the effect now belongs to the other player, and tells the hit
    /// box manager to follow.
    /// </summary>
    private void ChangeOwner()
    {
        ActionManager temp = selfActionManager;
        selfActionManager = targetActionManager;
        targetActionManager = temp;
        hitBoxManager.ChangeOwner();
    }

    protected virtual void Update()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (isCanMove)
        {
            // Translate uses local space, so the effect travels along its own forward axis.
            if (UpdateMoveDelay())
            {
                if (!isBeSping)
                {
                    transform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);
                }
                else
                {
                    transform.Translate(Vector3.forward * moveSpeed * Time.deltaTime * -1);
                }
            }
            // Border checks run only while moving, so a paused effect is never removed for being
            // off screen.
            CheckBorderToDestory();
            CheckSideToDestory();
        }
        // The lifetime timer runs even while movement is stopped.
        UpdateDestroyTime();
    }

    //检查moveDelay是否到了
    bool UpdateMoveDelay()
    {
        // The frame in which the timer reaches moveDelay still returns false; movement starts on
        // the next frame. With moveDelay 0.5 at 60 fps that is about 31 frames.
        if (moveDelayTimer >= moveDelay)
        {
            return true;
        }
        moveDelayTimer += Time.deltaTime;
        return false;
    }

    //检查自身销毁时间是否到了
    void UpdateDestroyTime()
    {
        // A destroyTime of 0 means the effect has no lifetime limit.
        if (destroyTime != 0)
        {
            destroyTimer += Time.deltaTime;
            if (destroyTimer >= destroyTime)
            {
                DestorySelf();
            }
        }
    }

    protected bool WhenHitedEffect(out List<HitBox[]> hitedList)
    {
        hitedList = null;
        if (hitBoxManager != null)
        {
            List<int> temp = new List<int>();
            temp.Add(12);
            hitBoxManager.CheckHitEffect(temp, out hitedList);
        }
        if (hitedList != null && hitedList.Count != 0)
        {
            // Index 1 of the first hit pair is taken as the other effect's box, and that effect is
            // told it was hit.
            hitedList[0][1].hitBoxManager.GetComponent<EffectBase>().WhenEffectHitEffect();
            return true;
        }
        return false;
    }

    protected bool WhenHitedPlayer(out List<HitBox[]> hitedList, out bool isBlock)
    {
        hitedList = null;
        isBlock = false;
        List<int> temp = new List<int>();
        temp.Add(12);
        if (hitBoxManager != null)
        {
            // isBlock is passed on unchanged to the caller.
            hitBoxManager.CheckHitPlayer(temp, out hitedList, out isBlock);
        }
        if (hitedList != null && hitedList.Count != 0)
        {            
            return true;
        }
        return false;
    }

    /// <summary>
    /// Must be started with StartCoroutine; it sets isCanMove back to true after the wait even if
    /// something else changed it meanwhile.
    /// </summary>
    protected IEnumerator StopMove(float shakeTime)
    {
        isCanMove = false;
        yield return new WaitForSeconds(shakeTime);
        isCanMove = true;
    }

    protected void DestorySelf()
    {
        if (ObjectPool.Instance == null)
        {
            return;
        }
        // An inactive object is already back in the pool; returning here stops a second pool
        // return and a duplicate destroy effect.
        if (!gameObject.activeSelf)
        {
            return;
        }
        ObjectPool.Instance.Destroy(effectID, gameObject);
        if (manager)
        {
            manager.RemoveEffect(effectID, gameObject);
        }
        OnCreateDestroyEffect();
    }

    protected virtual void OnCreateDestroyEffect()
    {
        if (assistEffectInfo.desEffectID != -1)
        {
            // The destroy effect takes this effect's final position and rotation.
            ObjectPool.Instance.Create(assistEffectInfo.desEffectID, transform.position, transform.rotation, false);
        }
    }

    void CheckBorderToDestory()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (!isUseBorderDestory)
        {
            return;
        }

        // The viewport z is the distance from the camera, so the view corners are taken on the z =
        // 0 plane, giving its world rectangle.
        Vector3 mini = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, -Camera.main.transform.position.z));
        Vector3 max = Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f, -Camera.main.transform.position.z));
        if (transform.position.x + xBorderOffset < mini.x ||
            transform.position.x - xBorderOffset > max.x ||
            transform.position.y + yBorderOffset < mini.y ||
            transform.position.y - yBorderOffset > max.y)
        {
            DestorySelf();
        }
    }

    private void CheckSideToDestory()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        // Fixed world bounds, x in -30..30 and y in -3..10, apply whether or not
        // isUseBorderDestory is set.
        if (transform.position.x > 30 ||
            transform.position.x < -30 ||
            transform.position.y > 10 ||
            transform.position.y < -3)
        {
            DestorySelf();
        }
    }

    public void SetIsCanMove(bool isCanMove)
    {
        // EffectManager uses this to pause and resume tracked effects.
        this.isCanMove = isCanMove;
    }
}
