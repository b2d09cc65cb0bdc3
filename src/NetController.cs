/*
 * Ties one networked object to one of the two fighters. It carries that fighter's commands,
 * position, hits, HP and action starts between machines through numbered rpcCall slots, and its
 * Recive methods apply incoming values to the local ActionManager and PlayerEntity. Start picks
 * the fighter: the host's own object drives Player1 and the client's own object drives Player2,
 * while the other copy of each is marked remote. The command and safe-state methods use isRemote
 * as a gate, so sends return early on the remote copy and receives return early on the local copy.
 */
using UnityEngine;
using System.Collections;
using SteamMultiplayer.Core;
using M_Vector3 = SteamMultiplayer.Core.Lib.M_Vector3;

public class NetController : SteamNetworkBehaviour {

    CommandController playermaster;
	ActionManager actionManager;
    PlayerEntity entity;
    public bool isRemote;

    /// <summary>
    /// True when this machine's ID is the first entry in the player list.
    /// </summary>
    public bool isHost
    {
        get
        {
            return NetworkControl.SelfID == NetworkControl.PlayerList[0];
        }
    }

	// Use this for initialization
	void Start () {
        // The four cases map as follows: host and local spawn give Player1 (local), host and
        // remote spawn give Player2 (remote), client and local spawn give Player2 (local), and
        // client and remote spawn give Player1 (remote).
        if (isHost && identity.IsLocalSpawned)
        {
            playermaster = FightSceneController.Instance.player1Go.GetComponent<CommandController>();
			actionManager = FightSceneController.Instance.player1Go.GetComponent<ActionManager>();
            entity = FightSceneController.Instance.player1Go.GetComponent<PlayerEntity>();
            actionManager.RegistActionsNet(this);
            FightSceneController.Instance.player1NetController = this;
            isRemote = false;
        }
        else if (isHost && !identity.IsLocalSpawned)
        {
            playermaster = FightSceneController.Instance.player2Go.GetComponent<CommandController>();
			actionManager = FightSceneController.Instance.player2Go.GetComponent<ActionManager>();
            entity = FightSceneController.Instance.player2Go.GetComponent<PlayerEntity>();
            actionManager.RegistActionsNet(this);
            FightSceneController.Instance.player2NetController = this;
            isRemote = true;
        }
        else if (!isHost && identity.IsLocalSpawned)
        {
            playermaster = FightSceneController.Instance.player2Go.GetComponent<CommandController>();
			actionManager = FightSceneController.Instance.player2Go.GetComponent<ActionManager>();
            entity = FightSceneController.Instance.player2Go.GetComponent<PlayerEntity>();
            actionManager.RegistActionsNet(this);
            FightSceneController.Instance.player2NetController = this;
            isRemote = false; 
        }
        else if (!isHost && !identity.IsLocalSpawned)
        {
            playermaster = FightSceneController.Instance.player1Go.GetComponent<CommandController>();
			actionManager = FightSceneController.Instance.player1Go.GetComponent<ActionManager>();
            entity = FightSceneController.Instance.player1Go.GetComponent<PlayerEntity>();
            actionManager.RegistActionsNet(this);
            FightSceneController.Instance.player1NetController = this;
            isRemote = true;
        }
        // The four branches cover every combination of isHost and IsLocalSpawned, so playermaster
        // and actionManager are always set by this point.
        playermaster.pnetController = this;
		actionManager.ActionOnChangeAction +=  OnActionChange ; // 在ACTION管理中触发“ChangeAction” 
    }

    public void acceptCmd(int cmd)
    {
        rpcCall(0, cmd); //client->master
    }

    public void ChangeCmd(int id) //net->master2
    {
        CommandType o = (CommandType)id;
        // Casts the received int back to CommandType and hands it to this fighter's
        // CommandController.
        playermaster.ReciveCommand(o);
    }

	public void OnActionChange (ActionBase mCurrentAction, ActionBase mBeforeAction) 
	{
		if(!isRemote)
		{
            // The local copy sends its position when it enters or leaves Idle. The null check
            // covers the first change, which has no previous action.
            if (mCurrentAction.stateType == StateType.Idle||(mBeforeAction!=null&&mBeforeAction.stateType==StateType.Idle))
            {
                SendSyncPosition();
            }
        }
		if(isRemote)
		{
            // The remote copy sends its position when it enters any one of these four states.
            if (mCurrentAction.stateType == StateType.TripDown || mCurrentAction.stateType == StateType.FallDown
                || mCurrentAction.stateType == StateType.HitDown || mCurrentAction.stateType == StateType.Downing)
            {
                SendSyncPosition();
            }
        }

	}

    public void SendSyncPosition()
    {
		// Slot 1 carries the fighter's current position as an M_Vector3.
		rpcCall(1,new M_Vector3(actionManager.belongToPlayer.Position));
    }

    public void SyncPosition(M_Vector3 value)
    {
        // Moves the fighter over several frames in a coroutine rather than snapping it in place.
        StartCoroutine(smmothmove(Lib.To_Vector3(value)));
    }

    IEnumerator smmothmove(Vector3 pos)
    {
        // Runs five frames of Lerp with t = 0.2, 0.4, 0.6, 0.8 and 1.0, so the last step lands
        // exactly on the target. Going from 0 to 10, the position reads 2, 5.2, 8.08, 9.616 and 10
        // if nothing else moves it; the loop stops early if the ActionManager is destroyed.
        int step = 1;
        while (actionManager && step <= 5)
        {
			actionManager.belongToPlayer.Position = Vector3.Lerp(actionManager.belongToPlayer.Position, pos, step * 0.2f);
            step++;
            yield return 0;
        }
    }

	/// <summary>
	/// 发送控制表达式评判
	/// </summary>
	/// <param name="hitResult">对方击打ACTION结果</param>
	/// <param name="hitResultNet">对方击打ACTION结果的网络需要同步信息</param>
	public void SendBeAttack(HitResult hitResult,HitResultNet hitResultNet)
	{
		// Slot 2 sends 21 values in the same order and types as ReciveBeAttack's parameters, with
		// enums as ints and the rotation as Euler angles. Adding a field means changing both
		// methods in step.
		rpcCall(2,
                new M_Vector3 (hitResultNet.beHitPos),
                (int)hitResult.changeToStateType,
                hitResultNet.hitInfoID,
                hitResultNet.singleHitID,
                (int)hitResult.hitResultType,
                 hitResultNet.combo,
                hitResultNet.targetEnergy,
                hitResultNet.selfEnergy,
			    new M_Vector3(hitResult.hitPosition),                                                            
				new M_Vector3(hitResult.hitRotation.eulerAngles),
				hitResult.isEffect,
				(int)hitResult.bodyPartType,
				(int)hitResult.bodyBeHitType,
				hitResult.isBlock,
				(int)hitResult.hitPosType,
				(int)hitResult.attackSkillType,
				(int)hitResult.attackStateType,
				hitResult.blockType,
				hitResult.blockShakeTimeForAttacker,
				hitResult.isCombo,
		        hitResult.isCounter);
	}

	/// <summary>
	/// 受到表达式评判
	/// </summary>
	/// <param name="behitpos">击打发出者的位置</param>
	/// <param name="statetype">被点评判 需返还结果</param>
	/// <param name="hitinfoid">击打ACTIONid</param>
	/// <param name="singlehitid">被击峰id</param>
	/// <param name="hitresulttype">击打模式</param>
	/// <param name="targetenergy">受击收集能量</param>
	/// <param name="selfenergy">击打收集能量</param>
	/// <param name="hitpos">击打坐标点</param>
	/// <param name="eulerangle">转向</param>
	/// <param name="iseffect">是否丢弃</param>
	/// <param name="bodypart">受击部位模式</param>
	/// <param name="bodybehittype">受击模式</param>
	/// <param name="isblock">格挡面</param>
	/// <param name="hitPosType">受击停顿面</param>
	/// <param name="attackSkillType">击打技能模式以及停顿时间ttl</param>
	/// <param name="attackStateType"></param>
	/// <param name="blockType">格挡静止ttl</param>
	/// <param name="ShakeTime">格挡静止受击方ttl</param>
	/// <param name="iscombo">combo合法 长按检测相关</param>
	/// <param name="iscounter">反击</param>
	public void ReciveBeAttack(M_Vector3 behitpos,int statetype,
                                int hitinfoid,int singlehitid,int hitresulttype,int combo,
		                        int targetenergy,int selfenergy,
                                M_Vector3 hitpos, M_Vector3 eulerangle,
                                bool iseffect, int bodypart, int bodybehittype, bool isblock, int hitPosType, int attackSkillType, int attackStateType,
                                int blockType, float ShakeTime,
                                bool iscombo, bool iscounter)
    {
        HitResultNet hitResultNet = new HitResultNet();
        // Snaps the fighter to the sender's position before the hit result is rebuilt and applied.
        actionManager.belongToPlayer.Position = Lib.To_Vector3(behitpos);
        hitResultNet.hitInfoID = hitinfoid;
        hitResultNet.singleHitID = singlehitid;
        hitResultNet.combo = combo;
        hitResultNet.targetEnergy = targetenergy;
        hitResultNet.selfEnergy = selfenergy;

        HitResult hitResult = new HitResult();
        hitResult.hitPosition = Lib.To_Vector3(hitpos);
        // Rebuilds the rotation from the Euler angles that SendBeAttack took from hitRotation.
        hitResult.hitRotation = Quaternion.Euler(Lib.To_Vector3(eulerangle));
        hitResult.isEffect = iseffect;
        hitResult.bodyPartType = (BodyPartType)bodypart;
        hitResult.bodyBeHitType = (BodyBeHitType)bodybehittype;
        hitResult.isBlock = isblock;
        hitResult.hitPosType = (ActionPosType)hitPosType;
		hitResult.attackSkillType = (AttackSkillType)attackSkillType;
		hitResult.attackStateType = (StateType)attackStateType;
		hitResult.blockType = blockType;
		hitResult.blockShakeTimeForAttacker = ShakeTime;
		hitResult.hitResultType = (HitResultType)hitresulttype;
        hitResult.changeToStateType = (StateType)statetype;
		hitResult.isCombo = iscombo;
        hitResult.isCounter = iscounter;

		actionManager.NetChangeToBeHit (hitResult,hitResultNet);
    }

    public void SendHp(int hp, bool canbeatDie)
    {
        rpcCall(3,hp,canbeatDie);
    }

    public void ReciveHp(int hp, bool canbeatDie)
    {
        entity.SubHp(hp, canbeatDie);
    }

    public void SendStartAction(StateType changeToStateType,Transform senderTrans,bool isCut,float leftAnger)
    {
        // Slot 4 sends the state, the sender's position, this fighter's energy and anger, and only
        // the Y Euler angle.
        rpcCall(4, (int)changeToStateType,new M_Vector3(senderTrans.position),isCut,entity.energy, entity.anger, senderTrans.localEulerAngles.y,leftAnger);
    }

    public void ReciveStartAction(int stateType,M_Vector3 senderpos, bool isCut, int energy, float anger, float netEularAngle, float leftAnger)
    {
        // While the current action is moving forward or backward, the position is left alone. The
        // action change comes last, after energy, anger, yaw and LeftAnger are set.
        if (actionManager.currentAction.stateType != StateType.MoveForward && actionManager.currentAction.stateType != StateType.MoveBackward)
        {
            actionManager.belongToPlayer.SetPosition(Lib.To_Vector3(senderpos));
        }
        entity.NetSetEnergy(energy);
        entity.NetSetAnger(anger);
        actionManager.NetSetEularAngle(netEularAngle);
        actionManager.LeftAnger = leftAnger;
        actionManager.localChangeActionByType((StateType)stateType, isCut);
    }

    public void SendCommand(CommandType commandType, ChangeActionType changeActionType)
    {
        // Only the local copy sends commands on slot 5, and ReciveCommand acts only on the remote
        // copy.
        if (isRemote)
        {
            return;
        }
        rpcCall(5,(int)commandType, (int)changeActionType);
    }

    public void ReciveCommand(int commandType, int changeActionType)
    {
        if (!isRemote)
        {
            return;
        }
        actionManager.ReciveCommandNet((CommandType)commandType, (ChangeActionType)changeActionType);
    }

    public void SendComboSafe(StateType stateType, int safeStateNameHash, float normalizedTime)
    {
        if (isRemote)
        {
            return;
        }
    }

    public void ReciveComboSafe(int stateType, int safeStateNameHash, float normalizedTime)
    {
        if (!isRemote)
        {
            return;
        }
        actionManager.NetReciveComboSafe((StateType)stateType, safeStateNameHash, normalizedTime);
    }

    public void SendHitConditionSafe(StateType stateType, int safeStateNameHash, float normalizedTime,Vector3 position, Vector3 mRotation)
    {
        if (isRemote)
        {
            return;
        }
        // Slot 7 carries the state, the state name hash, the normalized time, and the position and
        // rotation vectors.
        rpcCall(7,(int)stateType, safeStateNameHash, normalizedTime, new M_Vector3(position),new M_Vector3(mRotation));
    }

    public void ReciveHitConditionSafe(int stateType, int safeStateNameHash, float normalizedTime, M_Vector3 position, M_Vector3 rotation)
    {
        if (!isRemote)
        {
            return;
        }
        actionManager.NetReciveConditionSafe((StateType)stateType, safeStateNameHash, normalizedTime,Lib.To_Vector3(position), Lib.To_Vector3(rotation));
    }
}
