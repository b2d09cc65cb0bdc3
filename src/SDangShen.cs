/*
 * Counter skill. The first successful block in a use hides and pauses the player. A coroutine then
 * moves them behind the opponent and recomputes the camera and player borders. After a second wait
 * it shows the player, turns them and resumes them. Pool entries 413 and 414 hold the begin and
 * end effects.
 */
using UnityEngine;
using System.Collections;

public class SDangShen : NormalSkill
{
    public GameObject beginEffectPrefab;
    public GameObject endEffectPrefab;

    public float shanXianDistance;
    public float effectTime;

    private bool playedBeginEffect;

    public override void InitAction()
    {
        base.InitAction();
        ObjectPool.Instance.AdvanceCreate(413, beginEffectPrefab, 1.5f, 2);
        ObjectPool.Instance.AdvanceCreate(414, endEffectPrefab, 1.5f, 2);
    }

    public override void StartAction()
    {
        base.StartAction();
        // Reset on each use so the teleport runs at most once per use.
        playedBeginEffect = false;
    }

    public override void OnBlockSuccess()
    {
        if (!playedBeginEffect)
        {
            ObjectPool.Instance.Create(413, playerTrans.position, playerTrans.rotation);
            playedBeginEffect = true;
            gameObject.SendMessage("OnCreateSkillEffectMessage", 417, SendMessageOptions.DontRequireReceiver);
            entity.HideModel();
            actionManager.Pause();
            actionManager.StartCoroutine(ShanXian());
        }
    }

    private IEnumerator ShanXian()
    {
        // Hit and throw immunity last through both waits, 2 × effectTime in all.
        __isCantHit = true;
        __isCantThrow = true;
        yield return new WaitForSeconds(effectTime);
        // Places the player shanXianDistance behind the opponent's facing, keeping only x: a
        // target at x 3 facing +x with distance 2 gives x 1.
        Vector3 pos = targetTrans.position + targetTrans.forward * -1 * shanXianDistance;
        pos.y = 0;
        pos.z = 0;
        playerTrans.position = pos;
        CameraController.Instance.CalculateBorder();
        PositionController.Instance.ComputePlayerBorder();
        ObjectPool.Instance.Create(414, playerTrans.position, playerTrans.rotation);
        yield return new WaitForSeconds(effectTime);
        __isCantHit = false;
        __isCantThrow = false;
        ChangeDirection();
        entity.ShowModel();
        // Resumes the paused manager, passing effectTime to Begin.
        actionManager.Begin(effectTime);
    }
}
