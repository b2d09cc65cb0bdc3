/*
 * An AirSkill that remembers whether a hit this use came back as Hited. When the skill finishes,
 * it chains into Skill4 on a hit or takes the normal finish otherwise.
 */
using UnityEngine;

public class WuNiangSKongShunSha : AirSkill {

	private bool isHitedPlayer;

	public override void StartAction() {
		base.StartAction();
		isHitedPlayer = false;
	}

	protected override void OnHitTargetPlayer (HitResult hitResult) {
		base.OnHitTargetPlayer (hitResult);
		if (hitResult.hitResultType == HitResultType.Hited) {
			isHitedPlayer = true;
		}
	}

	protected override void OnNormalSkillOver () {
		if (isHitedPlayer) {
			actionManager.ChangeActionByType (StateType.Skill4, ChangeActionType.Local, false);
		} else {
			base.OnNormalSkillOver ();
		}
	}
}
