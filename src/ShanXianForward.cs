/*
 * A forward blink. After state 0 finishes, the model is hidden and a coroutine makes the player
 * unhittable and unthrowable. The coroutine moves it shanXianDistance forward between two
 * effectTime waits, then shows it and fires the ShanXian trigger. When action 1 ends, the player
 * goes to FallDown or Idle by height.
 */
using UnityEngine;
using System.Collections;


public class ShanXianForward : ActionFightBase {
    public GameObject beginEffectPrefab;
    public GameObject endEffectPrefab;
    public float shanXianDistance;
    public float effectTime;

    private bool playedBeginEffect;

    public override void InitAction(){
        base.InitAction();

        ObjectPool.Instance.AdvanceCreate(413, beginEffectPrefab, 1.5f, 2);
        ObjectPool.Instance.AdvanceCreate(414, endEffectPrefab, 1.5f, 2);
    }

    public override void StartAction(){
        base.StartAction();

        playedBeginEffect = false;

        // Clears a trigger left from an earlier use so it cannot advance the animator early.
        animator.ResetTrigger("ShanXian");
        PlayAction(0);
    }

    public override void UpdateAction(){
        base.UpdateAction();

        if (CheckIsActionEqualCurState(0) && curStateInfo.normalizedTime >= 1 && !playedBeginEffect){
            ObjectPool.Instance.Create(413, playerTrans.position, playerTrans.rotation, false);
            // Keeps this block from repeating while normalizedTime stays at or past 1.
            playedBeginEffect = true;
            entity.HideModel();
            // Started on actionManager, so the coroutine's lifetime follows that component rather
            // than this action.
            actionManager.StartCoroutine(ShanXian());
        }

        if (CheckIsActionOver(1, 1)){
            if (playerTrans.position.y > StaticValues.lessHighForJump) {
                actionManager.ChangeActionByType(StateType.FallDown, ChangeActionType.Local);
            } else {
                actionManager.ChangeActionByType(StateType.Idle, ChangeActionType.Local);
            }
        }
    }

    IEnumerator ShanXian(){
        __isCantHit = true;
        __isCantThrow = true;

        yield return new WaitForSeconds(effectTime);

        playerTrans.Translate(Vector3.forward * shanXianDistance);
        // Borders are recomputed right after the position jump.
        CameraController.Instance.CalculateBorder();
        PositionController.Instance.ComputePlayerBorder();
        ObjectPool.Instance.Create(414, playerTrans.position, playerTrans.rotation, false);

        yield return new WaitForSeconds(effectTime);

        __isCantHit = false;
        __isCantThrow = false;
        entity.ShowModel();
        animator.SetTrigger("ShanXian");
    }
}
