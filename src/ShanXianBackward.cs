/*
 * Dash action. When the start clip finishes the player is hidden, and a coroutine moves them
 * shanXianDistance along their own forward axis and recomputes the borders. It then shows the
 * player and sets the ShanXian trigger. When animator state 1 finishes, the player goes to
 * FallDown if above StaticValues.lessHighForJump, otherwise to Idle.
 */
using System.Collections;
using UnityEngine;

public class ShanXianBackward : ActionFightBase
{
    public float shanXianDistance;
    public float effectTime;

    private bool playedBeginEffect;

    public override void StartAction()
    {
        base.StartAction();
        playedBeginEffect = false;
		// Clears any ShanXian trigger left set from an earlier use; the coroutine sets it again.
		animator.ResetTrigger("ShanXian");
        PlayAction(0, 0);
    }

    public override void UpdateAction()
    {
        base.UpdateAction();

        // normalizedTime reaches 1 at the end of the clip's first pass; playedBeginEffect makes
        // the hide and coroutine start only once.
        if (CheckIsActionEqualCurState(0) && (curStateInfo.normalizedTime >= 1))
        {
            if (!playedBeginEffect)
            {
                ObjectPool.Instance.Create(413, playerTrans.position, playerTrans.rotation);
                playedBeginEffect = true;
                entity.HideModel();
                actionManager.StartCoroutine(ShanXian());
            }
        }

        if (CheckIsActionOver(1, 1))
        {
            if (playerTrans.position.y > StaticValues.lessHighForJump)
            {
                actionManager.ChangeActionByType(StateType.FallDown, ChangeActionType.Local);
            }
            else
            {
                actionManager.ChangeActionByType(StateType.Idle, ChangeActionType.Local);
            }
        }
    }

    private IEnumerator ShanXian()
    {
        // The player can be neither hit nor thrown through both waits.
        __isCantHit = true;
        __isCantThrow = true;
        yield return new WaitForSeconds(effectTime);
        // Translate works in local space, so the move follows the player's facing.
        playerTrans.Translate(Vector3.forward * shanXianDistance);
        CameraController.Instance.CalculateBorder();
        PositionController.Instance.ComputePlayerBorder();
        ObjectPool.Instance.Create(414, playerTrans.position, playerTrans.rotation);
        yield return new WaitForSeconds(effectTime);
        __isCantHit = false;
        __isCantThrow = false;
        entity.ShowModel();
		animator.SetTrigger("ShanXian");
    }
}
