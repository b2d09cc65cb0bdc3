/*
 * A basic skill that picks its opening animation and watches a set of finish states. When one
 * ends, it hands over to FallDown in the air or to changeToStateWhenFinish.
 */
using UnityEngine;
using System.Collections.Generic;

public class NormalSkill : ActionSkillBase {
    public int nearAttackNameIndex = -1;
    public StateType changeToStateWhenFinish = StateType.Idle;
    public List<string> finishStateNameList;

    List<int> finishStateNameHashList = new List<int>();

    public override void InitAction(){
        base.InitAction();

        // With no names configured, the hash of action 0 is the only finish state. Configured
        // names get the Base Layer. prefix so they match full path hashes.
        finishStateNameHashList.Clear();
        if (finishStateNameList.Count == 0) {
            finishStateNameHashList.Add(GetActionNameHash(0));
        } else {
            for (int i = 0; i < finishStateNameList.Count; i++) {
                finishStateNameHashList.Add(Animator.StringToHash("Base Layer." + finishStateNameList[i]));
            }
        }
    }

    public override void StartAction(){
        base.StartAction();

        // A stored SafeStateNameHash resumes that animator state at the stored NormalizedTime,
        // unless it is already current, and skips choosing an action.
        if (actionManager.hash.ContainsKey("SafeStateNameHash")) {
            if (curStateInfo.fullPathHash != (int)actionManager.hash["SafeStateNameHash"]) {
                animator.Play((int)actionManager.hash["SafeStateNameHash"], 0, (float)actionManager.hash["NormalizedTime"]);
            }
            return;
        }

        float distance = animator.GetFloat(ActionManager.distanceFromTwoPlayerID);
        // Example: nearAttackNameIndex 1 with distance 1.5 plays action 1; at distance 3, or with
        // index -1, it plays action 0.
        if (nearAttackNameIndex > -1 && distance <= 2) {
            PlayAction(nearAttackNameIndex);
        } else {
            PlayAction(0);
        }
    }

    public override void UpdateAction() {
        base.UpdateAction();

        for (int i = 0; i < finishStateNameHashList.Count; i++){
            if (CheckIsStateOver(finishStateNameHashList[i], 1)) {
                OnNormalSkillOver();
            }
        }
    }

    protected virtual void OnNormalSkillOver() {
        if (playerTrans.position.y > StaticValues.lessHighForJump && actionManager.CheckIsHaveAction(StateType.FallDown)) {
            actionManager.ChangeActionByType(StateType.FallDown, ChangeActionType.Local);
        } else {
            actionManager.ChangeActionByType(changeToStateWhenFinish, ChangeActionType.Local);
        }
    }
}
