/*
 * Holds the hit boxes of a fighter or an effect and tests them against the opposing fighter. Reset
 * fills a manager tagged Player1 or Player2 with eleven body boxes, one box per weapon, and later
 * any assist boxes loaded from data; an effect manager instead owns HitBoxFrames windows, and each
 * BWUpdate advances its timer to choose the current window. Start or RegistEffectToList links each
 * manager to its own and the opposing fighter's manager, and effects join their owner's effect
 * list, which the opponent's CheckHitEffect walks. The Check methods return [own box, other box]
 * pairs that CalculateHitPositionAndRotation turns into a hit point and facing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HitBoxManager : PlayerComponent<Player>
{
    /// <summary>
    /// Set by Reset from the tag: Player1 or Player2 gives Player, and any other tag gives Effect.
    /// </summary>
    public HitBoxManagerType type;
    /// <summary>
    /// When true, BWUpdate restarts the timer at zero once it has passed the end of the last window
    /// in hitBoxFramesList.
    /// </summary>
    public bool isLoopFrames;
    public float timer;//计时器，依靠这个timer来控制此时攻击用的HitBoxFrames
    public List<HitBox> hitBoxList = new List<HitBox>();//身体的hitboxList
    /// <summary>
    /// Effect windows in the order Reset found them. The first is current after Initialize, and the
    /// last decides when a looping effect restarts.
    /// </summary>
    public List<HitBoxFrames> hitBoxFramesList = new List<HitBoxFrames>();

    private List<HitBoxManager> effectHitBoxManagerList = new List<HitBoxManager>();//特效的manager列表只在Player中出现
    /// <summary>
    /// Fighters set these two in Start and effects in RegistEffectToList; while the other reference
    /// is null, CheckHitPlayer and CheckHitEffect return empty results.
    /// </summary>
    private HitBoxManager selfPlayerManager;
    private HitBoxManager otherPlayerManager;
    /// <summary>
    /// The window whose boxes an effect tests with. It is null between windows, and then the Check
    /// methods find nothing for this effect.
    /// </summary>
    private HitBoxFrames currentHitBoxFrames;
    private PlayerEntity entity;

    private List<HitBox> assistHitBoxList = new List<HitBox>();//辅助判定的hitboxList

    /// <summary>
    /// Scratch values holding the last assist-box row read by AddAssistHitBox.
    /// </summary>
    private float radius;
    private float posX;
    private float posY;

    /// <summary>
    /// 计算格挡位置的判定文件
    /// </summary>
    private List<int> blockPositionList;
    /// <summary>
    /// Body part values, stored as ints, that count as a block when an opposing box touches them; a
    /// null list means no part blocks.
    /// </summary>
    public List<int> BlockPositionList
    {
        get
        {
            return blockPositionList;
        }
        set
        {
            blockPositionList = value;
        }
    }
    /// <summary>
    /// Runs as Unity's editor Reset callback and rebuilds both lists from the tag and the child
    /// hierarchy.
    /// </summary>
    private void Reset()
    {
        hitBoxList.Clear();
        hitBoxFramesList.Clear();
        if (this.tag == "Player1" || this.tag == "Player2")
        {
            type = HitBoxManagerType.Player;
        }
        else
        {
            type = HitBoxManagerType.Effect;
        }
        if (type == HitBoxManagerType.Player)
        {
            // Creates one box for each BodyPartType value from 1 through 11, with no bone assigned
            // here.
            for (int i = 1; i < 12; i++)
            {
                HitBox _hit = new HitBox();
                _hit.bodyPartType = (BodyPartType)i;
                _hit.hitBoxManager = this;
                _hit.ResetHitBox();
                hitBoxList.Add(_hit);
            }
            // Passing true includes inactive children, so a weapon that is hidden when Reset runs
            // still gets a box.
            HitBoxWeapon[] weaponArray = gameObject.GetComponentsInChildren<HitBoxWeapon>(true);
            for (int i = 0; i < weaponArray.Length; i++)
            {
                HitBox _hit = new HitBox();
                _hit.bodyPartType = BodyPartType.Weapon;
                _hit.hitBoxManager = this;
                _hit.boneTransform = weaponArray[i].transform;
                _hit.ResetHitBox();
                hitBoxList.Add(_hit);
            }
        }
        //如果当前为播放特效端，查找特效物体下的HitboxFrames脚本 ，由于特效为复杂关系，这部分输出采取一整个特效一个Manager存储判定信息;否则由新判定里面处理
        else if(type == HitBoxManagerType.Effect)
        {
            // Without the inactive flag only active HitBoxFrames are collected. Their order here
            // sets which window is first and which is last.
            HitBoxFrames[] hitBoxFramesArray = transform.GetComponentsInChildren<HitBoxFrames>();
            foreach (HitBoxFrames item in hitBoxFramesArray)
            {
                hitBoxFramesList.Add(item);
            }
        }
    }
    /// <summary>
    /// Puts an effect on its first window before any update runs; an empty list leaves
    /// currentHitBoxFrames null.
    /// </summary>
    protected override void Initialize()
    {
        if (hitBoxFramesList.Count > 0)
        {
           currentHitBoxFrames = hitBoxFramesList[0];
        }
        base.Initialize();
    }
    public override void RegisterCompoent(Player mBelongToPlayer)
    {
        base.RegisterCompoent(mBelongToPlayer);
    }
    // Use this for initialization
    public void Start()
    {
        //1代币玩家是自身，2代币玩家是另一个玩家
        if (this.tag == "Player1")
        {
            // Fighters resolve their own and the opposing manager through FightSceneController.
            // Effect tags match neither branch and leave both null until RegistEffectToList runs.
            selfPlayerManager = FightSceneController.Instance.player1Go.GetComponent<HitBoxManager>();
            otherPlayerManager = FightSceneController.Instance.player2Go.GetComponent<HitBoxManager>();
        }
        else if (this.tag == "Player2")
        {
            selfPlayerManager = FightSceneController.Instance.player2Go.GetComponent<HitBoxManager>();
            otherPlayerManager = FightSceneController.Instance.player1Go.GetComponent<HitBoxManager>();
        }
    }

    /// <summary>
    /// 每个特效开始初始化时间，防止对象池物品每次Timer延续
    /// </summary>
    private void OnEnable()
    {
        timer = 0;
    }

    /// <summary>
    /// 特效换主方
    /// </summary>
    public void ChangeOwner()
    {
        // Moves this effect from its owner's effect list to the opponent's, then swaps the two
        // references. Afterwards its boxes test against the former owner, and the former owner's
        // CheckHitEffect no longer sees it. Both references must already be set.
        selfPlayerManager.effectHitBoxManagerList.Remove(this);
        otherPlayerManager.effectHitBoxManagerList.Add(this);
        HitBoxManager _managerTemp = selfPlayerManager;
        selfPlayerManager = otherPlayerManager;
        otherPlayerManager = _managerTemp;
    }

    /// <summary>
    /// 添加额外判定盒子
    /// </summary>
    public void AddAssistHitBox(List<int> assistHitBoxIDList, string playerName)
    {
        //清除当前的额外判定
        ClearAssistHitBox();

		Vector3 _hitPos;
        for (int i = 0; i < assistHitBoxIDList.Count; i++)
        {
            int _assistHitBoxID = assistHitBoxIDList[i];
            // Each ID selects a row of the table named AssistHitBox_ plus the player name, and a
            // missing row is skipped.
            FileData _assistHitBoxFileData = FileReader.Instance.GetFileDataByNameAndID("AssistHitBox_" + playerName, _assistHitBoxID);
            if (_assistHitBoxFileData == null)
            {
                continue;
            }
            radius = _assistHitBoxFileData.GetFloat(1);
            posX = _assistHitBoxFileData.GetFloat(2);
            posY = _assistHitBoxFileData.GetFloat(3);
            HitBox _hit = new HitBox();
            _hit.bodyPartType = BodyPartType.AssistHitBox;
            _hit.hitBoxManager = this;
            _hit.ResetHitBox();
            // A new empty child object carries the box, so the box follows this fighter's
            // transform.
            GameObject _hitGo = new GameObject();
            _hitGo.transform.parent = transform;

			// The row's X goes on the local Z axis and local X is fixed at -0.15: radius 0.3, X
			// 0.5, Y 1.2 gives a box of radius 0.3 at local (-0.15, 1.2, 0.5).
			_hitPos = new Vector3(-0.15f, posY, posX);
			_hitGo.transform.localPosition = _hitPos;

			_hit.boneTransform = _hitGo.transform;
            _hit.radius = radius;
            assistHitBoxList.Add(_hit);
        }

    }

    /// <summary>
    /// 清除额外判定盒子
    /// </summary>
    public void ClearAssistHitBox()
    {
        // AddAssistHitBox calls this first, so the list only ever holds the boxes from the latest
        // call.
        foreach (HitBox item in assistHitBoxList)
        {
            item.DestoryAssistGameObject();
        }
        assistHitBoxList.Clear();
    }

    /// <summary>
    /// 得到在判定中标志为bodyType的Transform,为后面测试添加判定粒子使用
    /// </summary>
    /// <param name="bodyPartType"></param>
    /// <returns></returns>
    public Transform GetBodyTransformByPartType(BodyPartType bodyPartType)
    {
        // Returns the bone of the first box with that part, or null when no box has it.
        for (int i = 0; i < hitBoxList.Count; i++)
        {
            if (hitBoxList[i].bodyPartType == bodyPartType)
            {
                return hitBoxList[i].boneTransform;
            }
        }
        return null;
    }

    /// <summary>
    /// 得到在判定中标志为武器ID的的Transform,为后面测试添加武器拖尾粒子使用
    /// </summary>
    /// <param name="weaponID"></param>
    /// <returns></returns>
    public Transform GetWeaponTransformByWeaponID(int weaponID)
    {
        for (int i = 0; i < hitBoxList.Count; i++)
        {
            // Only Weapon boxes are checked, and their bones carry HitBoxWeapon because Reset
            // built them from those components. The first box with a matching weaponID wins.
            if (hitBoxList[i].bodyPartType == BodyPartType.Weapon && hitBoxList[i].boneTransform.GetComponent<HitBoxWeapon>().weaponID == weaponID)
            {
                return hitBoxList[i].boneTransform;
            }
        }
        return null;
    }

    /// <summary>
    /// 向角色注册自身特效HitBoxManager列表
    /// </summary>
    public void RegistEffectToList()
    {
        // Must run for each effect instance before it can hit or be hit. It sets both manager
        // references by tag and adds this effect to the owner's list, which OnDisable undoes; any
        // other tag only logs an error.
        if (this.tag == "Player1Effect")
        {
            selfPlayerManager = FightSceneController.Instance.player1Go.GetComponent<HitBoxManager>();
            otherPlayerManager = FightSceneController.Instance.player2Go.GetComponent<HitBoxManager>();
        }
        else if (this.tag == "Player2Effect")
        {
            selfPlayerManager = FightSceneController.Instance.player2Go.GetComponent<HitBoxManager>();
            otherPlayerManager = FightSceneController.Instance.player1Go.GetComponent<HitBoxManager>();
        }
        else
        {
            Debug.LogError("Effect tag not Player1Effect or Player2Effect");
        }
        if (this.tag == "Player1Effect" || this.tag == "Player2Effect")
        {
            selfPlayerManager.effectHitBoxManagerList.Add(this);
        }
    }
    /// <summary>
    /// 特效消失，当特效消除移除HitBoxList列表，重要作用
    /// </summary>
    private void OnDisable()
    {
        // Paired with RegistEffectToList. Only effect tags ever join an effect list, so only they
        // leave one.
        if (this.tag == "Player1Effect" || this.tag == "Player2Effect")
        {
            selfPlayerManager.effectHitBoxManagerList.Remove(this);
        }
    }
    
    public override void BWUpdate()
    {
		// A timeScale of 0 freezes the timer and the window selection along with it.
		if (Time.timeScale == 0)
		{
			return;
		}
		
        base.BWUpdate();
        timer += Time.deltaTime;
        // The frames whose window holds the timer are current (none between windows); a looping
        // effect starts again from the first once the timer has passed the last window.
        currentHitBoxFrames = null;
        // Example with windows [0,0.2) and [0.2,0.5) and isLoopFrames on: at timer 0.51 neither
        // window holds the timer and the last has ended, so the timer goes to 0 and the first
        // window becomes current. A window with both times zero is always in, and where windows
        // overlap the later one in the list wins.
        foreach (HitBoxFrames item in hitBoxFramesList)
        {
            if (item)
            {
                bool inTimer = item.UpdateFrame(timer);
                if (inTimer)
                {
                    currentHitBoxFrames = item;
                }
                else
                {
                    int _index = hitBoxFramesList.IndexOf(item);
                    //如果是Loop类型并且lastIndex为最后
                    if (isLoopFrames == true && _index == hitBoxFramesList.Count - 1 && timer >= item.frameEndTime)
                    {
                        timer = 0;
                        currentHitBoxFrames = hitBoxFramesList[0];
                    }
                }
            }
        }
    }

    /// <summary>
    /// A window draws only while the timer is inside it. Body and weapon boxes draw green, and
    /// assist boxes draw cyan.
    /// </summary>
    private void OnDrawGizmos()
    {
        foreach (HitBoxFrames item in hitBoxFramesList)
        {
            item.OnDrawGizmozFrame(timer);
        }
        foreach (HitBox item in hitBoxList)
        {
            item.DrawGizmos(Color.green);
        }
        foreach (HitBox item in assistHitBoxList)
        {
            item.DrawGizmos(Color.cyan);
        }
    }

    /// <summary>
    /// 己方判定列表是否击打到时间列表
    /// </summary>
    /// <param name="hitPositionList"></param>
    /// <param name="hitedBoxList"></param>
    public void CheckHitPlayer(List<int> hitPositionList,out List<HitBox[]> hitedBoxList,out bool isBlock)
    {
        // Results are rebuilt on every call. Each pair is [this side's box, opposing fighter's
        // box], the order CalculateHitPositionAndRotation relies on.
        hitedBoxList = new List<HitBox[]>();
        isBlock = false;
        if (otherPlayerManager == null)
        {
            return;
        }
        List<HitBox> otherHitBoxList = otherPlayerManager.hitBoxList;
        if (this.tag == "Player1" || tag == "Player2")//玩家判断对方玩家
        {
            //额外判定盒子检测
            for (int i = 0; i < assistHitBoxList.Count; i++)
            {
                // Assist boxes skip the hitPositionList filter and are tested against every
                // opposing box.
                for (int j = 0; j < otherHitBoxList.Count; j++)
                {
                    if (assistHitBoxList[i].IsHitWith(otherHitBoxList[j]))//碰撞检测
                    {

						if(otherHitBoxList[j].bodyBeHitType != BodyBeHitType.UnHit)//可受击
						{
							hitedBoxList.Add(new HitBox[] { assistHitBoxList[i], otherHitBoxList[j] });
                        }

                        //检测格挡位置
                        if (otherPlayerManager.BlockPositionList != null && otherPlayerManager.BlockPositionList.Contains((int)otherHitBoxList[j].bodyPartType))
                        {
                            // isBlock depends only on the touched part, so it is set even when
                            // that part is UnHit and no pair was recorded.
                            isBlock = true;
                        }
                    }

                }
            }
            for (int i = 0; i < hitBoxList.Count; i++)//己方
            {
                // hitPositionList holds BodyPartType values as ints, and only own boxes whose part
                // is listed can hit.
                if (hitPositionList.Contains((int)hitBoxList[i].bodyPartType))//取出能攻击到对方的有效判定片
                {
                    for (int j = 0; j < otherHitBoxList.Count; j++)
                    {
                        if (hitBoxList[i].IsHitWith(otherHitBoxList[j]))//碰撞检测
                        {
                            if (otherHitBoxList[j].bodyBeHitType != BodyBeHitType.UnHit)//可受击
                            {
                                hitedBoxList.Add(new HitBox[] { hitBoxList[i], otherHitBoxList[j] });
                            }

                            //检测格挡位置
                            if (hitBoxList[i].bodyPartType != BodyPartType.Effect && otherPlayerManager.BlockPositionList != null && otherPlayerManager.BlockPositionList.Contains((int)otherHitBoxList[j].bodyPartType))
                            {
                                isBlock = true;
                            }
                        }

                    }
                }
            }
        }
        else if (tag == "Player1Effect" || tag == "Player2Effect")//特效判断对方玩家
        {
            // Effects test the current window only. HitBoxFrames.Reset built those boxes with part
            // type Effect, so hitPositionList must include that value for any box to count;
            // isBlock stays false here.
            if (currentHitBoxFrames == null)
            {
                return;
            }
            List<HitBox> currentHitBoxList = currentHitBoxFrames.hitBoxList;
            for (int i = 0; i < currentHitBoxList.Count; i++)
            {
                if (hitPositionList.Contains((int)currentHitBoxList[i].bodyPartType))//取出能攻击到对方的有效判定片
                {
                    for (int j = 0; j < otherHitBoxList.Count; j++)
                    {
                        if (currentHitBoxList[i].IsHitWith(otherHitBoxList[j]))//碰撞检测
                        {
                            if (otherHitBoxList[j].bodyBeHitType != BodyBeHitType.UnHit)//可受击
                            {
                                hitedBoxList.Add(new HitBox[] { currentHitBoxList[i], otherHitBoxList[j] });
                            }
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// 己方判定列表是否击打到对方特效
    /// </summary>
    /// <param name="hitPositionList"></param>
    /// <param name="hitedBoxList"></param>
    public void CheckHitEffect(List<int> hitPositionList, out List<HitBox[]> hitedBoxList)
    {
        // Tests against each of the opponent's registered effects that has a current window. Only
        // effect boxes whose bodyBeHitType is Effect count, and each pair is [own box, effect
        // box].
        hitedBoxList = new List<HitBox[]>();
        if (otherPlayerManager == null)
        {
            return;
        }

        for (int k = 0; k < otherPlayerManager.effectHitBoxManagerList.Count; k++)//主要是对特效的判定，先判断当前特效上是否存在对馆内
        {

            if (otherPlayerManager.effectHitBoxManagerList[k].currentHitBoxFrames == null)
            {
                continue;
            }

            List<HitBox> effectHitBoxList = otherPlayerManager.effectHitBoxManagerList[k].currentHitBoxFrames.hitBoxList;
            // This local shadows the field: fighters use their body boxes, and effects use the
            // boxes of their current window.
            List<HitBox> hitBoxList;
            if (tag == "Player1" || tag == "Player2")//玩家判断对方玩家
            {
                hitBoxList = this.hitBoxList;
                // Assist boxes again bypass hitPositionList.
                for (int i = 0; i < assistHitBoxList.Count; i++)
                {
                    for (int j = 0; j < effectHitBoxList.Count; j++)
                    {
                        if (effectHitBoxList[j].bodyBeHitType == BodyBeHitType.Effect && assistHitBoxList[i].IsHitWith(effectHitBoxList[j]))//碰撞检测
                        {
                            hitedBoxList.Add(new HitBox[] { assistHitBoxList[i], effectHitBoxList[j] });
                        }

                    }
                }
                for (int i = 0; i < hitBoxList.Count; i++)//己方
                {
                    if (hitPositionList.Contains((int)hitBoxList[i].bodyPartType))//取出能攻击到对方的有效判定片
                    {
                        for (int j = 0; j < effectHitBoxList.Count; j++)
                        {
                            if (hitBoxList[i].IsHitWith(effectHitBoxList[j]) && effectHitBoxList[j].bodyBeHitType == BodyBeHitType.Effect)//碰撞检测
                            {
                                hitedBoxList.Add(new HitBox[] { hitBoxList[i], effectHitBoxList[j] });
                            }

                        }
                    }
                }
            }
            else if (tag == "Player1Effect" || tag == "Player2Effect")//特效判断对方玩家
            {
                // An effect with no window of its own returns here with an empty list, before it
                // checks any further opposing effect.
                if (currentHitBoxFrames == null)
                {
                    return;
                }
                hitBoxList = currentHitBoxFrames.hitBoxList;
                // Effect boxes are not filtered by hitPositionList.
                for (int i = 0; i < hitBoxList.Count; i++)
                {
                    for (int j = 0; j < effectHitBoxList.Count; j++)
                    {
                        if (effectHitBoxList[j].bodyBeHitType == BodyBeHitType.Effect && hitBoxList[i].IsHitWith(effectHitBoxList[j]))//碰撞检测
                        {
                            hitedBoxList.Add(new HitBox[] { hitBoxList[i], effectHitBoxList[j] });
                        }

                    }
                }
            }

        }
    }

    /// <summary>
    /// 计算被攻击之后的位置与Rotation位置
    /// </summary>
    /// <param name="hitBoxes"></param>
    /// <param name="position"></param>
    /// <param name="rotation"></param>
    public static void CalculateHitPositionAndRotation(HitBox[] hitBoxes,out Vector3 position,out Quaternion rotation)
    {
        // hitBoxes[0] is the attacking box and hitBoxes[1] the box that was hit, as the Check
        // methods order them. The rotation faces from the hit box's centre toward the attacker's
        // centre.
        Vector3 _centrePos1 = hitBoxes[0].CentrePos;
        Vector3 _centrePos2 = hitBoxes[1].CentrePos;
        Vector3 _hitDir = (_centrePos1 - _centrePos2).normalized;//判定方向
        rotation = Quaternion.LookRotation(_hitDir);
        float distance = Vector3.Distance(_centrePos2, _centrePos1);
        // With a distance of 2 between centres: radius 3 returns the attacker's centre, radius 1.5
        // the midpoint, and radius 0.5 the point a quarter of the way from the hit centre, which
        // is 0.5 units from it.
        if (hitBoxes[0].radius > distance)
        {
            position = _centrePos1;
        }
        else if(hitBoxes[0].radius > distance / 2)
        {
            position = Vector3.Lerp(_centrePos2,_centrePos1,0.5f);
        }
        else
        {
            position = Vector3.Lerp(_centrePos2, _centrePos1, hitBoxes[0].radius / distance);
        }
    }

}
