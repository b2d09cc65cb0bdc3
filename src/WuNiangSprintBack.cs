/*
 * During a backward sprint, a received B command arms a jump, and at a skill-effect event an armed
 * sprint switches to Skill7; each start disarms it.
 */
using UnityEngine;

public class WuNiangSprintBack : SprintBackward {

	private bool isCanJump;

	public override void StartAction () {
		base.StartAction ();
		isCanJump = false;
	}

	public override void ReciveCommand (CommandType type) {
		base.ReciveCommand (type);
		if (type == CommandType.B) {
			isCanJump = true;
		}
	}

	public override void OnCreateSkillEffect (int effectID) {
		if (isCanJump) {
			actionManager.ChangeActionByType (StateType.Skill7, ChangeActionType.Local, false);
		}
	}
}
