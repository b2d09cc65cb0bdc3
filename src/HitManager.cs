/*
 * Runs the attack side of a fighting-game action. Each frame UpdateAction sets the stage type and
 * animator speed from stage data, switches block positions on or off, sends a network sync once
 * per hit-condition state, advances charging, fires timeline event triggers that open and close
 * hit windows, and checks for a hit. A window opens when HitEventBegin loads a hit info row into
 * curHitInfoData. UpdateHit then queries the hitbox manager, builds a HitResult, passes it to the
 * target's ChangeToBeHit and reads hitResultType back, where a nonzero value counts as a hit.
 * curHitInfoData and isHited are shared by these steps and are cleared by HitEventOver, by
 * OnActionOver and by a state that has no trigger data.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Result object handed to the target's ChangeToBeHit; this class fills position, rotation, body
/// part, block flag, position type and the attacker's skill and state types, then reads
/// hitResultType afterwards, where 0 means no hit.
/// </summary>
public class HitResult
{
	public Vector3 hitPosition;
	public Quaternion hitRotation;
	public bool isEffect;
	public BodyPartType bodyPartType;
	public BodyBeHitType bodyBeHitType;
	public bool isBlock;
	public ActionPosType hitPosType;
	public AttackSkillType attackSkillType;
	public StateType attackStateType;
	public int blockType;
	public float blockShakeTimeForAttacker;
	public HitResultType hitResultType;
    public FileData hitInfoData; // 整个hitInfo表都传过去
    public FileData singleHitData; // 传入单个HitID时
	public StateType changeToStateType;
	public bool isCombo;  //攻击是否为连招的情形
	public bool isCounter;  //攻击是否为反击的情形
}

/// <summary>
/// Links a hit info ID and an optional hit position type to an animator bool; a matching hit that
/// is not Defended sets the bool, and the first frame spent in changeToState sends one network
/// sync, which isSendedSafe records until the next StartAction.
/// </summary>
[System.Serializable]
public class HitConditionChanger
{
	public int hitInfoID;
	public ActionPosType hitedPosType;
	public string boolName;
	public string changeToState;
	private int changeToStateHash;
	private bool isSendedSafe;

	public int ChangeToStateHash
	{
		get 
		{
			// Zero marks the hash as not yet computed; the "Base Layer." prefix makes it
			// comparable with the animator's fullPathHash.
			if(changeToStateHash == 0)
			{
				changeToStateHash = Animator.StringToHash("Base Layer." + changeToState);
			}
			return changeToStateHash;
		}
	}

	public bool IsSendedSafe
	{
		get
		{
			return this.isSendedSafe;
		}
		set
		{
			this.isSendedSafe = value;
		}
	}

	/// <summary>
	/// Called for every changer at the start of each action, so bools and sent flags never carry
	/// over from the last action.
	/// </summary>
	public void ResetHitConditionChanger(Animator animator)
	{
		this.isSendedSafe = false;
		animator.SetBool(boolName,false);
	}
}

/// <summary>
/// Turns time spent in the charge state into a level: 0 below 0.8 s, 1 from 0.8 s up to 1.6 s, 2
/// from 1.6 s on.
/// </summary>
[System.Serializable]
public class ChargeInfo
{
    public string chargeStateName;

	[HideInInspector]
	public int chargeLevel;
	[HideInInspector]
	public float timer;

	private int chargeLevelBefore;
    private int chargeStateHash;

	/// <summary>
	/// Static, so every charge info shares the same 0.8 s step.
	/// </summary>
	private static float chargeLevelUpTime = 0.8f;

    public void ResetInfo()
    {
        chargeLevel = 0;
        timer = 0;
		chargeLevelBefore = 0;
    }

    public int ChargeStateHash
	{
		get {
			if (chargeStateHash == 0)
			{
				chargeStateHash = Animator.StringToHash("Base Layer." + chargeStateName);
			}
			return chargeStateHash;
        }
	}

	/// <summary>
	/// The level comes from the timer before this frame's deltaTime is added, so a change reports
	/// one call late: timer 0.79 with delta 0.02 gives level 0 and timer 0.81, and the next call
	/// gives level 1 and returns true.
	/// </summary>
	public bool UpdateCharge()
	{
		bool result = false;
		if(timer < chargeLevelUpTime)
		{
			chargeLevel = 0;
		}else if(timer >= chargeLevelUpTime && timer < (chargeLevelUpTime*2))
		{
			chargeLevel = 1;
		}else 
		{
			chargeLevel = 2;
		}
		// chargeLevelBefore keeps the last reported level, so each change returns true on only one
		// call.
		if(chargeLevel != chargeLevelBefore)
		{
			result = true;
			chargeLevelBefore = chargeLevel;
		}
        timer += Time.deltaTime;
		return result;

    }

	/// <summary>
	/// Forces a level by moving the timer to that level's threshold, so the following UpdateCharge
	/// computes the same level and reports no change; level 0 resets and returns false, and values
	/// other than 0, 1 and 2 change nothing and return false.
	/// </summary>
	public bool SetChargeLevel(int level)//返回值为是否成功上调
	{
		bool result = false;
		if(level == 0)
		{
			ResetInfo();
		}else if(level == 1)
		{
			if(this.chargeLevel != level)
			{
				result = true;
			}
            timer = ChargeInfo.chargeLevelUpTime;
			this.chargeLevel = 1;
			chargeLevelBefore = chargeLevel;
        }else if(level == 2)
		{
			if(this.chargeLevel != level)
			{
				result = true;
			}
            timer = ChargeInfo.chargeLevelUpTime * 2;
				this.chargeLevel = 2;
			chargeLevelBefore = chargeLevel;
        }
		return result;
    }
}

/// <summary>
/// A group of effect IDs whose combined live count may not reach effectLimitNumber while the action
/// is started.
/// </summary>
[System.Serializable]
public class EffectLimit
{
	public List<int> effectLimitIDList;
	public int effectLimitNumber;
	
}

public class ActionAttackBase : ActionFightBase
{
	//攻击技能的类型
	public AttackSkillType attackSkillType;
	
	//action内部的具体阶段
	public ActionStageType actionStageType;
	//可被打断进的连招列表
	public List<StateType> canCutToStateList;
	//当Cast时增加的能量
	public int addEnergyWhenCast;

    //HitConditionChanger
    public List<HitConditionChanger> hitConditionChangerList;

    public ChargeInfo chargeInfo;

    public List<EffectLimit> effectLimitList;

    protected bool __isCastedEffect;//这个bool用来表示是否已经制造了Effect，以便能判定IsAttacking，但实际上是否移动hitbox由hitinfotable决定

	[HideInInspector]
	public List<int> blockSideList;

	/// <summary>
	/// Non-null while a hit window is open; the row it holds decides hit positions, hit type and
	/// assist boxes.
	/// </summary>
	private FileData curHitInfoData;
	/// <summary>
	/// True once the target was hit in the current window, which stops UpdateHit from hitting again
	/// until a new window opens.
	/// </summary>
	private bool isHited;

	FileData currentActionStageData;

	/// <summary>
	/// One flag per trigger time of the current event trigger data, set once that time has passed;
	/// listAttachedHash is the state hash the flags were built for.
	/// </summary>
	List<bool> eventTriggerFlagList = new List<bool>();
	int listAttachedHash;

	List<int> hitPositionList = new List<int>();

    /// <summary>
    /// Hook called once per window when the target reports any nonzero result, Defended included.
    /// </summary>
    protected virtual void OnHitTargetPlayer(HitResult hitResult)
    {

    }

    void ResetHitConditionChanger()
    {
        for (int i = 0; i < hitConditionChangerList.Count; i++)
        {
            hitConditionChangerList[i].ResetHitConditionChanger(animator);
        }
    }

    /// <summary>
    /// Adds the effect limit to the base checks, so an attack is refused while too many of its
    /// limited effects are alive.
    /// </summary>
    public override bool CheckIsCanDoAction(CommandType type)
    {
        if (!base.CheckIsCanDoAction(type))
        {
            return false;
        }

        if (!CheckEffectLimit())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sums live counts across a group's IDs and refuses as soon as the running sum reaches the
    /// limit: IDs [5, 6] with limit 2 and one live effect of each fail after the second ID; a limit
    /// of 0 fails at the first ID even with none alive.
    /// </summary>
    bool CheckEffectLimit()
    {
        for (int i = 0; i < effectLimitList.Count; i++)
        {
            EffectLimit effectLimit = effectLimitList[i];
            int effectCurrentNumber = 0;
            for (int j = 0; j < effectLimit.effectLimitIDList.Count; j++)
            {
                EffectManager effectManager = GetComponent<EffectManager>();
                effectCurrentNumber += effectManager.GetEffectNumber(effectLimit.effectLimitIDList[j]);
                if (effectCurrentNumber >= effectLimit.effectLimitNumber)
                {
                    return false;
                }
            }
        }
        return true;
    }

    //开始ACTION时的一些工作
    public override void StartAction()
    {
        base.StartAction();

        this.curHitInfoData = null;
        this.isHited = false;
		this.blockSideList = null;
        this.__isCastedEffect = false;
        this.chargeInfo.ResetInfo();
		this.entity.AddEnergy(this.addEnergyWhenCast,false);

        ResetHitConditionChanger();

    }

    //决定是否能进入连招列表
    public override bool CheckIsCanCutToForList(ActionBase cutToAction)
	{
		if (cutToAction == null)
		{
			return false;
		}
		if (!IsAttacking() || !IsHited())
		{
			return false;
		}
		if (canCutToStateList.Contains(cutToAction.stateType))
		{
			return true;
		}
		return false;
	}

    //判断能量和气槽是否达到基础要求CheckEnergyAndAnger
    //true说明达到要求
    public override bool CheckEnergyAndAnger(bool isCut, AttackSkillType cutFromSkillType)
    {
        if (!isCut)
        {
            if (this.attackSkillType == AttackSkillType.S)
            {
                return this.entity.CheckEnergy(1);
            }
            else if (this.attackSkillType == AttackSkillType.SuperS)
            {
                return this.entity.CheckAnger();
            }
        }
        else
        {
            if (this.attackSkillType == AttackSkillType.Skill)
            {
                if (cutFromSkillType == AttackSkillType.Skill)
                {
                    return this.entity.CheckEnergy(1);
                }
            }
            else if (this.attackSkillType == AttackSkillType.S)
            {
                if (cutFromSkillType == AttackSkillType.Skill || cutFromSkillType == AttackSkillType.S)
                {
                    return this.entity.CheckEnergy(2);
                }
                else
                {
                    return this.entity.CheckEnergy(1);
                }
            }
            else if (this.attackSkillType == AttackSkillType.SuperS)
            {
                if (cutFromSkillType == AttackSkillType.Skill)
                {
                    return this.entity.CheckEnergy(1) && this.entity.CheckAnger();
                }
                else
                {
                    return this.entity.CheckAnger();
                }
            }
        }
        return true;
    }

    //CheckEnergyAndAnger为真时，减少能量和气槽。这里要做返回值告知Client端
    public override bool UseEnergyAndAnger(bool isCut, AttackSkillType cutFromSkillType, out float leftAnger)
    {
        leftAnger = 0;
        if (!isCut)
        {
            if (this.attackSkillType == AttackSkillType.S)
            {
                return this.entity.UseEnergy(1, false);
            }
            else if (this.attackSkillType == AttackSkillType.SuperS)
            {
                return (leftAnger = this.entity.UseAnger()) >= 0;
            }
        }
        else
        {
			Debug.Log(" attackSkillType = "+this.attackSkillType+" cutFromSkillType = "+cutFromSkillType);
            if (this.attackSkillType == AttackSkillType.Skill)
            {
                if (cutFromSkillType == AttackSkillType.Skill)
                {
                    return this.entity.UseEnergy(1, true);
                }
            }
            else if (this.attackSkillType == AttackSkillType.S)
            {
                if (cutFromSkillType == AttackSkillType.Skill || cutFromSkillType == AttackSkillType.S)
                {
                    return this.entity.UseEnergy(2, true);
                }
                else
                {
                    return this.entity.UseEnergy(1, false);
                }
            }
            else if (this.attackSkillType == AttackSkillType.SuperS)
            {
                if (cutFromSkillType == AttackSkillType.Skill)
                {
                    if (this.entity.UseEnergy(1, true))
                    {
                        return (leftAnger = this.entity.UseAnger()) >= 0;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return (leftAnger = this.entity.UseAnger()) >= 0;
                }
            }
        }
        return false;
    }

	//和动画事件相关的
	public void HitEventBegin(int hitID)
	{
		this.curHitInfoData = FileReader.Instance.GetFileDataByNameAndID("HitInfos_"+this.entity.playerName, hitID);
		if (this.curHitInfoData == null)
		{
			Debug.LogError("在表里找不到这个HitInfoID");
			return;
		}
		if(this.curHitInfoData.GetString(1).IndexOf("MAX")!=-1)
		{
			if(netController != null && netController.isRemote == true)//远程玩家就不处理了
			{
				return;
			}
            Debug.Log("------------------------开始放大招了:" + this.curHitInfoData.GetString(1));
            if (this.netController != null)
            {
                this.netController.SendHitConditionSafe(this.stateType, this.curStateInfo.fullPathHash, this.curStateInfo.normalizedTime, playerTrans.position, playerTrans.eulerAngles);
            }
		}
		this.isHited = false;
		//创建额外的接下来碰撞盒
		List<int> hitBoxTypeList = this.curHitInfoData.GetIntList(21);
		// Column 21 lists the assist hit box types to add for this window; HitEventOver and
		// OnActionOver clear them.
		this.hitboxManager.AddAssistHitBox(hitBoxTypeList, this.entity.playerName);
	}
	//和动画事件相关的
	public void HitEventOver()
	{
		this.hitboxManager.ClearAssistHitBox();
		this.curHitInfoData = null;
		this.isHited = false;
	}

/// <summary>
/// 注：
/// 
/// 1、在HitEventBegin的时候，创建owner的额外Shape，切按当前的AttackMomment计算一遍
/// 2、在UpdateHit的时候，如果是Defend就消除（客户端需要类型）已经靠动画实现了，
///       如果是Hit
///           就破坏被击打的defend/block类型shape
///           
///           如果是攻击服务端再按当前攻击另外一个矩阵计算一遍，然后破坏，（客户端需要类型）
///
///            如果是被击打，（客户端需要类型）
///
///3、在HitEventOver时就将创建的额外碰撞块消除
/// </summary>
	//和动画事件update相关的 => 客户端部分
	public override bool IsAttacking()
	{
		return (this.curHitInfoData != null)||this.__isCastedEffect;
	}

	public override bool IsHited()
	{
		return this.isHited||this.__isCastedEffect;
	}

	/// <summary>
	/// Stage data is updated before block data because the block step reads currentActionStageData;
	/// event triggers may open a window and check it at once, and the final UpdateHit(true) keeps
	/// checking an open window on later frames.
	/// </summary>
	public override void UpdateAction()
	{
		base.UpdateAction();

		this.UpdateActionStageTypeAndSpeed();//根据TimeLine上的信息更新stage type和speed
        
		this.UpdateBlockByActionStageData();//根据TimeLine上的信息更新防御点
        
		this.UpdateSendHitConditionChangerSafe();
		
		this.UpdateCharge();
		
		this.UpdateEventTrigger();

        this.UpdateHit(true);
	}

	/// <summary>
	/// Clears the window and assist boxes; a SuperS also sets LeftAnger to 0.
	/// </summary>
	public override void OnActionOver()
	{
		base.OnActionOver();

		this.hitboxManager.ClearAssistHitBox();
		this.curHitInfoData = null;
		this.isHited = false;
        if (attackSkillType == AttackSkillType.SuperS)
        {
			actionManager.LeftAnger = 0f;//气槽<0使用reset
        }

    }

	/// <summary>
	/// Charging only advances while the animator is in the charge state; each level change is sent
	/// to every component on the object.
	/// </summary>
	void UpdateCharge()
	{
        if (this.curStateInfo.fullPathHash == this.chargeInfo.ChargeStateHash && this.chargeInfo.UpdateCharge())
        {
            this.gameObject.SendMessage("OnChargeLevelUpMessage", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void SetChargeLevel(int level)
    {
        if (this.chargeInfo.SetChargeLevel(level))
        {
            this.gameObject.SendMessage("OnChargeLevelUpMessage", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// When IsLeftForward holds, builds a new list with left and right positions swapped
    /// (Left/Right, LeftFront/RightFront, LeftAfter/RightAfter, LeftUp/RightUp) and other IDs kept;
    /// otherwise the same list instance is returned.
    /// </summary>
    List<int> hitPositionMirror(List<int> pList)//左右镜像，返回镜像容器
    {
        if (IsLeftForward() == true)
        {
            List<int> rptList = new List<int>();
            foreach (int pos in pList)
            {
                int mirrorPos;
                if (pos == (int)(HitPositionIDType.Left))
                {
                    mirrorPos = (int)HitPositionIDType.Right;
                }
                else if (pos == (int)HitPositionIDType.Right)
                {
                    mirrorPos = (int)HitPositionIDType.Left;
                }
                else if (pos == (int)HitPositionIDType.RightFront)
                {
                    mirrorPos = (int)HitPositionIDType.LeftFront;
                }
                else if (pos == (int)HitPositionIDType.LeftFront)
                {
                    mirrorPos = (int)HitPositionIDType.RightFront;
                }
                else if (pos == (int)HitPositionIDType.RightAfter)
                {
                    mirrorPos = (int)HitPositionIDType.LeftAfter;
                }
                else if (pos == (int)HitPositionIDType.LeftAfter)
                {
                    mirrorPos = (int)HitPositionIDType.RightAfter;
                }
                else if (pos == (int)HitPositionIDType.RightUp)
                {
                    mirrorPos = (int)HitPositionIDType.LeftUp;
                }
                else if (pos == (int)HitPositionIDType.LeftUp)
                {
                    mirrorPos = (int)HitPositionIDType.RightUp;
                }
                else { mirrorPos = pos; }
                rptList.Add(mirrorPos);
            }
            return rptList;
        }
        else
        {
            return pList;
        }
        
    }

	//判定是否被击中，如是发送被击中信息，被击中方返回击中信息 -> 客户端部分
	void UpdateHit(bool letOtherPlayerCheck)
    {
        if (this.curHitInfoData == null || this.isHited)
        {
            return;
        }
        
        // Column 3 holds the hit positions, mirrored to the facing side; column 0 goes to
        // ChangeToBeHit, and column 2 chooses between a hitbox check and a direct hit.
        this.hitPositionList = hitPositionMirror(this.curHitInfoData.GetIntList(3));

        int bodyPartTypeInt = this.curHitInfoData.GetInt(0);
        HitType hitType = (HitType)this.curHitInfoData.GetInt(2);
        HitResult hitResult = new HitResult();
        hitResult.attackSkillType = this.attackSkillType;
        hitResult.attackStateType = this.stateType;
        if (hitType == HitType.UseHitBox)
        {
            List<HitBox[]> hitBoxPairList;

            // Column 34 equal to 1 also checks effects, and the first effect found has OnBeSpring
            // called on its component.
            int effectType = this.curHitInfoData.GetInt(34);

            if (effectType == 1)
            {
                this.hitboxManager.CheckHitEffect(this.hitPositionList, out hitBoxPairList);
                if(hitBoxPairList.Count!=0)
                hitBoxPairList[0][1].hitBoxManager.GetComponent<EffectBase>().OnBeSpring();
            }

            bool isBlock;
            this.hitboxManager.CheckHitPlayer(this.hitPositionList, out hitBoxPairList, out isBlock);
            // No overlapping boxes leaves isHited false, so the same window is checked again next
            // frame.
            if(hitBoxPairList.Count == 0)
            {
                return;
            }

			//生成HitInfoData
			FileData hitInfoData = this.curHitInfoData.Clone() as FileData;

            //让对方的状态机开始判定自己是否被命中,true表示由自己去通知对方
			if(letOtherPlayerCheck)
            	((Component)this.targetActionManager.currentAction).SendMessage("UpdateHit", false, SendMessageOptions.DontRequireReceiver);

			//计算出hitResult,之后调用对方
			hitResult = CalculateHitResultByHitedBoxList(hitInfoData, hitBoxPairList, IsLeftForward());
            hitResult.attackSkillType = this.attackSkillType;
            hitResult.attackStateType = this.stateType;
            hitResult.isBlock = isBlock;
            hitResult.hitPosType = this.targetActionManager.currentAction.GetActionPosType();
			this.targetActionManager.ChangeToBeHit(this.entity.playerName, bodyPartTypeInt, hitResult);
			//如果命中，则被命中者会update自己的hitResult到hitResult,(int)hitResult.HitResultType不为0
            if ((int)hitResult.hitResultType != 0)
            {
                this.isHited = true;
                this.OnHitTargetPlayer(hitResult);
                if (hitResult.hitResultType != HitResultType.Defended)
                {
                    this.OnHitConditionChanger(hitInfoData, hitResult);
                }
            }

        }
        else if (hitType == HitType.UseHitType)
        {//没有用HitBox判定的，判定方法不同
            // Without a hitbox check the result carries only the skill and state types set above.
            this.targetActionManager.ChangeToBeHit(this.entity.playerName, bodyPartTypeInt, hitResult);
            if ((int)hitResult.hitResultType != 0)
            {
                this.isHited = true;
                this.OnHitTargetPlayer(hitResult);
                if (hitResult.hitResultType != HitResultType.Defended)
                {
                    this.OnHitConditionChanger(this.curHitInfoData, hitResult);
                }
            }
        }

    }

    /// <summary>
    /// Sets every changer whose ID matches column 0 of the hit info; a None position type matches
    /// any position the target is in.
    /// </summary>
    void OnHitConditionChanger(FileData hitInfo, HitResult hitResult)
    {
        int hitID = hitInfo.GetInt(0);
        for (int i = 0; i < this.hitConditionChangerList.Count; i++)
        {
            HitConditionChanger item = this.hitConditionChangerList[i];
            if (item.hitInfoID != hitID)
            {
                continue;
            }
            if (item.hitedPosType != ActionPosType.None
                && item.hitedPosType != hitResult.hitPosType)
            {
                continue;
            }
            this.animator.SetBool(item.boolName, true);
        }
    }

    //对于Trigger的判定做了修改
    void UpdateSendHitConditionChangerSafe()
    {
		if(this.netController == null)
		{
			return;
		}
        for (int i = 0; i < this.hitConditionChangerList.Count; i++)
        {
            if (!this.hitConditionChangerList[i].IsSendedSafe && this.curStateInfo.fullPathHash == this.hitConditionChangerList[i].ChangeToStateHash)
            {
                this.netController.SendHitConditionSafe(this.stateType, this.curStateInfo.fullPathHash, this.curStateInfo.normalizedTime, playerTrans.position, playerTrans.eulerAngles);
                this.hitConditionChangerList[i].IsSendedSafe = true;
            }
        }
    }

    /// <summary>
    /// hitedBoxesList must not be empty; the rotation from the first pair is overwritten by the
    /// direction between the two players: level players give an angle to up of 90, reset to 0, so
    /// the rotation is Euler(0, ±90, 0), while an angle of 60 gives a pitch of -60.
    /// </summary>
    public static HitResult CalculateHitResultByHitedBoxList(FileData hitInfoData, List<HitBox[]> hitedBoxesList, bool isLeftForward)
    {
        HitResult hitResult = new HitResult();
        //根据亮boxes所在的位置来计算中性点
        HitBoxManager.CalculateHitPositionAndRotation(hitedBoxesList[0], out hitResult.hitPosition, out hitResult.hitRotation);
        if (isLeftForward)
        {
            Vector3 hitDir = (FightSceneController.Instance.player1Go.transform.position - FightSceneController.Instance.player2Go.transform.position);
            hitDir = hitDir.normalized;
            float directTiltAngle = Vector3.Angle(Vector3.up, hitDir);
            if (directTiltAngle == 90)
            {
                directTiltAngle = 0;
            }
            hitResult.hitRotation = Quaternion.Euler(-directTiltAngle, -90, 0);
        }
        else
        {
            Vector3 hitDir = (FightSceneController.Instance.player2Go.transform.position - FightSceneController.Instance.player1Go.transform.position);
            hitDir = hitDir.normalized;
            float directTiltAngle = Vector3.Angle(Vector3.up, hitDir);
            if (directTiltAngle == 90)
            {
                directTiltAngle = 0;
            }

            hitResult.hitRotation = Quaternion.Euler(-directTiltAngle, 90, 0);
        }
        // The body part comes from the first element of the first pair, the be-hit type from its
        // second element.
        hitResult.isEffect = (hitedBoxesList[0][0].bodyPartType == BodyPartType.Effect);
        hitResult.bodyPartType = hitedBoxesList[0][0].bodyPartType;
        hitResult.bodyBeHitType = hitedBoxesList[0][1].bodyBeHitType;

        return hitResult;
    }

    //通过动画事件触发Shot
    public override void OnCreateSkillEffect(int effectID)
    {
        base.OnCreateSkillEffect(effectID);
        this.__isCastedEffect = true;
    }

    
    /// <summary>
    /// Trigger data is looked up by state hash; column 0 is its ID, column 2 normalized trigger
    /// times, column 3 kinds (1 opens a window, 2 closes it), column 4 default hit IDs, and column
    /// 5 hit IDs per charge level.
    /// </summary>
    void UpdateEventTrigger()
    {
        if (!this.actionManager.EventTriggerDataDic.ContainsKey(this.curStateInfo.fullPathHash))
        {
            this.actionManager.currentEventTriggerData = null;
            this.curHitInfoData = null;
            this.isHited = false;
        }
        else
        {

            // Flags are rebuilt only when the trigger data's ID changes, so flags already set
            // survive while the same data stays current.
            bool isNewListAssign = true;
            if (this.actionManager.currentEventTriggerData != null)
            {

                if (this.actionManager.currentEventTriggerData.GetInt(0) == this.actionManager.EventTriggerDataDic[this.curStateInfo.fullPathHash].GetInt(0))
                {
                    isNewListAssign = false;
                }
                else
                {
                    this.actionManager.currentEventTriggerData = this.actionManager.EventTriggerDataDic[this.curStateInfo.fullPathHash];
                }
            }
            else
            {
                this.actionManager.currentEventTriggerData = this.actionManager.EventTriggerDataDic[this.curStateInfo.fullPathHash];
            }

            if (isNewListAssign)
            {
                this.eventTriggerFlagList.Clear();
                List<float> normalizedTimeList = this.actionManager.currentEventTriggerData.GetFloatList(2);
                for (int i = 0; i < normalizedTimeList.Count; ++i)
                {
                    this.eventTriggerFlagList.Add(false);
                }
                this.listAttachedHash = this.curStateInfo.fullPathHash;
            }

            // Data with an unchanged ID under a different state hash keeps flags built for another
            // state, so nothing fires in this state.
            if (this.listAttachedHash != this.curStateInfo.fullPathHash)
            {
                return;
            }
			
            // Indexing errors from columns of unequal length are logged, and the rest of this
            // frame's triggers are skipped.
            try
            {
                for (int i = 0; i < this.eventTriggerFlagList.Count; i++)
                {
                    // Each flag fires once when normalizedTime reaches its time and clears when
                    // the time falls back below it, as when the state is entered again.
                    if (!this.eventTriggerFlagList[i])
                    {
                        if (this.curStateInfo.normalizedTime >= this.actionManager.currentEventTriggerData.GetFloatList(2)[i])
                        {
                            this.eventTriggerFlagList[i] = true;
                            if (this.actionManager.currentEventTriggerData.GetIntList(3)[i] == 1)
                            {
                                List<List<int>> intLists = this.actionManager.currentEventTriggerData.GetInt2DList(5);
                                // Column 5 is used only if it has one list per trigger time with
                                // an entry for the charge level: times [0.2, 0.5] and column 5
                                // [[10, 11, 12], [20]] at level 2 open hit 12 first, then fall
                                // back to column 4 for the second trigger.
                                if(intLists.Count == this.actionManager.currentEventTriggerData.GetFloatList(2).Count && intLists[i].Count > this.chargeInfo.chargeLevel)
                                {
                                    this.HitEventBegin(intLists[i][this.chargeInfo.chargeLevel]);
									this.UpdateHit(true);
                                }else
                                {
                                    this.HitEventBegin(this.actionManager.currentEventTriggerData.GetIntList(4)[i]);
									this.UpdateHit(true);
                                }
                            }
                            else if (this.actionManager.currentEventTriggerData.GetIntList(3)[i] == 2)
                            {
                                this.HitEventOver();
                            }
                        }
                    }
                    else
                    {
                        if (this.curStateInfo.normalizedTime < this.actionManager.currentEventTriggerData.GetFloatList(2)[i])
                        {
                            this.eventTriggerFlagList[i] = false;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    //SetStageTypeAndSpeed
    void UpdateActionStageTypeAndSpeed()
    {
        //增加判定来修改Bug
        if (this.animator.GetCurrentAnimatorClipInfo(0).Length == 0)
	    {
		    return;
	    }
        if (!this.actionManager.ActionStageDataDic.ContainsKey(this.curStateInfo.fullPathHash))
        {
            this.currentActionStageData = null;
            this.actionStageType = ActionStageType.None;
            this.animator.speed = 1;
        }
        else
        {
            this.currentActionStageData = this.actionManager.ActionStageDataDic[this.curStateInfo.fullPathHash];
            // Column 2 holds the stage boundaries as normalized times, column 4 the stage types
            // and column 3 the stage durations in ms; columns 3 and 4 need one entry more than
            // column 2, and with at most one boundary the speed is reset while the stage type is
            // left unchanged.
            List<float> stageList = this.currentActionStageData.GetFloatList(2);
            List<int> stageTypeList = this.currentActionStageData.GetIntList(4);
            List<float> stageTimeList = this.currentActionStageData.GetFloatList(3);
            if (stageList.Count <= 1)
            {
                this.animator.speed = 1;
                return;
            }
            if (stageList.Count != stageTypeList.Count - 1)
            {
                Debug.LogError("StageList 或 stageTypeList 的数值个数错误");
                return;
            }
            if (stageList.Count != stageTimeList.Count - 1)
            {
                Debug.LogError("StageList 或 stageTimeList 的数值个数错误");
                return;
            }

            // Speed is the clip time of the current segment over its wanted duration: a 1 s clip
            // with boundaries [0.3, 0.6] and durations [150, 600, 400] plays at 0.3 / 0.15 = 2
            // before 0.3, and at 0.4 / 0.4 = 1 after 0.6.
            float normalizedTime = this.curStateInfo.normalizedTime;
            float currentAnimationLength = this.animator.GetCurrentAnimatorClipInfo(0)[0].clip.length;

            for (int i = 0; i < stageList.Count; i++)
            {
                if (i == 0 && normalizedTime < stageList[0])
                {
                    this.actionStageType = (ActionStageType)(stageTypeList[0]);
                    float animationTime = currentAnimationLength * stageList[0];
                    this.animator.speed = animationTime / (stageTimeList[0] * 0.001f);
                    break;
                }else if (i < stageList.Count - 1 && normalizedTime >= stageList[i] && normalizedTime < stageList[i + 1])
                {
                    this.actionStageType = (ActionStageType)(stageTypeList[i + 1]);
                    float animationTime = currentAnimationLength * (stageList[i + 1] - stageList[i]);
                    this.animator.speed = animationTime / (stageTimeList[i + 1] * 0.001f);
                    break;
                }
                else if (i == stageList.Count - 1 && normalizedTime >= stageList[i])
                {
                    this.actionStageType = (ActionStageType)(stageTypeList[i + 1]);
                    float animationTime = currentAnimationLength * (1 - stageList[i]);
                    this.animator.speed = animationTime / (stageTimeList[i + 1] * 0.001f);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Column 5 holds [start, end) block windows in normalized time; while the time is inside any
    /// window, the mirrored positions from column 6 and the sides from column 7 are active,
    /// otherwise both are cleared.
    /// </summary>
    void UpdateBlockByActionStageData()
    {
        if (this.currentActionStageData == null)
        {
            this.hitboxManager.BlockPositionList = null;
            this.blockSideList = null;
            return;
        }
        List<List<float>> blockTimeList = this.currentActionStageData.GetFloat2DList(5);
        // A first window with fewer than two entries returns here, so any block positions already
        // set remain in place.
        if (blockTimeList[0].Count <= 1)//默认值[0，0]
        {
            return;
        }
        bool hasValidBlockTime = false;
        for (int i = 0; i < blockTimeList.Count; i++)
        {
            if (this.curStateInfo.normalizedTime >= blockTimeList[i][0]
                && this.curStateInfo.normalizedTime < blockTimeList[i][1])
            {
                hasValidBlockTime = true;
            }
        }
        if (hasValidBlockTime)
        {
            this.hitboxManager.BlockPositionList = this.currentActionStageData.GetIntList(6);
            this.hitboxManager.BlockPositionList = hitPositionMirror(this.hitboxManager.BlockPositionList);
            this.blockSideList = this.currentActionStageData.GetIntList(7);
        }
        else
        {
            this.hitboxManager.BlockPositionList = null;
            this.blockSideList = null;
        }
    }

	//得到当前正在做的动作的关键性，（Attack，Defend）
	public override ActionStageType GetActionStageType()
	{
		return actionStageType;
	}
	public override AttackSkillType GetAttackSkillType()
	{
		return attackSkillType;
	}
    /// <summary>
    /// Level of the ongoing charge, from 0 to 2.
    /// </summary>
    public override int ChargeLevel
    {
        get
        {
            return this.chargeInfo.chargeLevel;
        }
    }
}
