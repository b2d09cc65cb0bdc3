/*
 * Keeps up to two light-ball effects on the weapon's left and right points for other skills to
 * consume. InitAction registers this instance by player tag, OnCreateEffect refills any empty slot
 * from pool 407, and UseLightBall returns one ball to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZengFu : NormalSkill {
    public GameObject zengFuPrefab;

    /// <summary>
    /// One entry per player tag; a later InitAction with the same tag replaces the earlier one.
    /// </summary>
    public static Dictionary<string, ZengFu> InstanceDic = new Dictionary<string, ZengFu>();

    private Transform lightBall1;
    private Transform lightBall2;

    private GameObject zengFuEffect1;
    private GameObject zengFuEffect2;

    public override void InitAction(){
        base.InitAction();

        InstanceDic[playerTrans.tag] = this;
        ObjectPool.Instance.AdvanceCreate(407, zengFuPrefab, 0, 2);
        lightBall1 = FFTools.FindTransform(animator.transform, "weapon_LPoint");
        lightBall2 = FFTools.FindTransform(animator.transform, "weapon_RPoint");
    }

    public override void OnCreateEffect(int effectID){
        base.OnCreateEffect(effectID);

        // A pooled effect that has gone inactive counts as used, so its slot is refilled.
        if (zengFuEffect1 == null || !zengFuEffect1.activeSelf) {
            zengFuEffect1 = ObjectPool.Instance.Create(407, Vector3.zero, Quaternion.identity, false);
            zengFuEffect1.transform.SetParent(lightBall1);
            zengFuEffect1.transform.localPosition = Vector3.zero;
        }

        if (zengFuEffect2 == null || !zengFuEffect2.activeSelf) {
            zengFuEffect2 = ObjectPool.Instance.Create(407, Vector3.zero, Quaternion.identity, false);
            zengFuEffect2.transform.SetParent(lightBall2);
            zengFuEffect2.transform.localPosition = Vector3.zero;
        }
    }

    public bool UseLightBall(out Transform leiQiuTransform){
        // The left ball is spent before the right; with neither active, it returns false and a
        // null transform.
        if (zengFuEffect1 != null && zengFuEffect1.activeSelf) {
            ObjectPool.Instance.Destroy(407, zengFuEffect1);
            leiQiuTransform = lightBall1;
            return true;
        } else if (zengFuEffect2 != null && zengFuEffect2.activeSelf) {
            ObjectPool.Instance.Destroy(407, zengFuEffect2);
            leiQiuTransform = lightBall2;
            return true;
        }

        leiQiuTransform = null;
        return false;
    }
}
