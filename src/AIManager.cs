/*
 * Drives the second fighter from a chosen AIType each frame and checks training steps in
 * combo-teaching and guide fights. Update dispatches on the static AiType once the fight intro is
 * over and the AI is alive, and most cases push one command per frame into the enemy
 * ActionManager. PracticeHitData loads the entry at the static index into the required hit ids,
 * state ids, AiType and timeout. PracticeHitInfo checks the player's hits, IsNotAttackPractice
 * checks the player's state sequence, and PractivceNError restarts from entry 1 on timeout.
 * Success raises OnPracticeEnd and moves on; failure raises OnPracticeError and reloads entry 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
/// <summary>
/// AI行为
/// </summary>

public class AIManager : MonoBehaviour
{
    /// <summary>
    /// ai 的类型
    /// </summary>
    public static AIType AiType = AIType.None;
    /// <summary>
    /// AI 的数据配置，用于快捷界面的ai选择
    /// </summary>
    private static AISeting aiSeting = new AISeting(0,0,0,0,0,0,0,false);

    /// <summary>
    /// Hit ids the current training entry accepts, split from its HitInfoId on ';'. It stays null
    /// until PracticeHitData first runs, and PracticeHitInfo ignores every hit while it is null.
    /// </summary>
    private static string[] needHitInfoIds = null;
    /// <summary>
    /// State type ids, as decimal strings, that the player must pass through in order.
    /// IsNotAttackPractice walks them with stateIndex and sets this to null once the whole list has
    /// matched.
    /// </summary>
    private static string[] needStateTypeIds = null;
    /// <summary>
    /// Key of the current entry in pracInfo, counting from 1. Failures reset it to 1, and successes
    /// raise it while index + 1 still fits within pracInfo.Count.
    /// </summary>
    public static int index = 1;
    /// <summary>
    /// Seconds allowed after the last progress mark (stateTime) before PractivceNError fails the
    /// step. ModeId 2 sets 1.5 and ModeId 3 sets 5; other modes keep the last value. Like the other
    /// static fields, it outlives this component.
    /// </summary>
    private static  float timeDifference = 5;
    /// <summary>
    /// Set by PracticeHitData; until then PractivceNError never times out.
    /// </summary>
    private static bool isPractice = false;

    /// <summary>
    /// 训练列表数据
    /// </summary>
    public static Dictionary<int, PracticeInfo> pracInfo = new Dictionary<int, PracticeInfo>();

    /// <summary>
    /// 快捷界面获取AI的状态
    /// </summary>
    public static AISeting GetAiSeting {
        get
        {
            return aiSeting;
        }

        set
        {
            aiSeting = value;
        }
    }

    /// <summary>
    /// 训练模式是否会消耗魔力
    /// </summary>
    private static bool minusPower = false;
    /// <summary>
    /// Read by isNeedPower: a "nlman" entry passes only while this is true, and "0" or "P" entries
    /// only while it is false. PracticeHitData clears it for any entry other than "nlman" and
    /// leaves it unchanged for "nlman" entries, so it must already be true for those to pass.
    /// </summary>
    public static bool MinusPower {
        get
        {
            return minusPower;
        }

        set
        {
            minusPower = value;
        }
    }

    /// <summary>
    /// playerAction belongs to player1Go and AIAction to player2Go, the fighter this component
    /// steers; both are set in Start.
    /// </summary>
    ActionManager playerAction = null;
    ActionManager AIAction = null;

    GameObject player;
    GameObject enemy;

    private PlayerEntity playerEntity = null;

    public static AIManager Instance;

    /// <summary>
    /// Set by AIDead; once true, Update issues no more commands.
    /// </summary>
    public bool aiIsDead = false;

    /// <summary>
    /// Last player state seen by IsNotAttackPractice, so that it reacts only when the state
    /// changes.
    /// </summary>
    private StateType playerStateType;

    /// <summary>
    /// Position in needStateTypeIds of the next state the player must show.
    /// </summary>
    private int stateIndex;

    /// <summary>
    /// PracticeNumId of the current entry. PracticeHitInfo treats 1 as a single-hit step and any
    /// other value as a combo step.
    /// </summary>
    private int practiceCount;
    private int allPracCount;

    /// <summary>
    /// Ids listed here are skipped by PracticeHitInfo; a failed hit check clears it.
    /// </summary>
    private string[] hitInfoIds=null;

    /// <summary>
    /// Time of the last timed attack command. It is shared by waiteForAttack (2 second spacing) and
    /// AIAttackTest (1 second spacing).
    /// </summary>
    float lastTime;
    /// <summary>
    /// Which way AIForwJump jumps next: false sends UF, true sends UB.
    /// </summary>
    bool jumpfor;
    /// <summary>
    /// Time of the last training progress or reset; PractivceNError measures the timeout from it.
    /// </summary>
    public float stateTime;
    /// <summary>
    /// Handle of the running AIAttackUseA coroutine, null when none runs, so Update starts at most
    /// one.
    /// </summary>
    private Coroutine attackRoutine;

    private void OnDisable()
    {
        if (attackRoutine != null)
        {
            // A stopped coroutine never reaches its own cleanup line, so the handle is cleared
            // here; otherwise Update would never start a new one.
            StopCoroutine(attackRoutine);
            attackRoutine = null;
        }
    }

    private void Awake()
    {
        // Both handlers are static event subscriptions; AIDead removes its own subscription on the
        // first death.
        EventManager.AddEventListener<string>((int)GameEvents.OnPlayerDie, AIDead);
        EventManager.AddEventListener<string, int, bool>((int)GameEvents.OnPlayerAttack, PracticeHitInfo);

        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // FightSceneController.Instance and both fighter objects must exist before this Start
        // runs. player1Go is read as the player and player2Go as the AI.
        player = FightSceneController.Instance.player1Go;
        enemy = FightSceneController.Instance.player2Go;

        playerAction = player.GetComponent<ActionManager>();
        AIAction = enemy.GetComponent<ActionManager>();
        // playerEntity is the player1Go entity, and it is what TestModeAIEnergy and TestModeAIFury
        // change.
        playerEntity = player.GetComponent<PlayerEntity>();
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing runs before the fight intro ends or after the AI dies. FightAI issues no
        // commands here.
        if (GameContainer.Instance.isFightBeginOver && !aiIsDead)
        {
            switch (AiType)
            {
                case AIType.None:
                    // None keeps the AI idle every frame.
                    AIAction.ReciveCommand(CommandType.Idle, ChangeActionType.Command);
                    break;
                case AIType.FightAI:
                    break;
                case AIType.TestMode:
                    TestModeAI();
                    break;
                case AIType.AIIdleDefens:
                    AIIdleDefens();
                    // In ComboTeaching and Guide fights, most cases also run the timeout check.
                    // None, FightAI, TestMode, StatePractice and the two beattack cases do not.
                    if (ScenesMansger.FightType == FightType.ComboTeaching || ScenesMansger.FightType == FightType.Guide)
                    {
                        PractivceNError();
                    }
                    break;
                case AIType.AIsquatDefense:
                    AIAction.ReciveCommand(CommandType.DB, ChangeActionType.Command);
                    if (ScenesMansger.FightType == FightType.ComboTeaching || ScenesMansger.FightType == FightType.Guide)
                    {
                        PractivceNError();
                    }
                    break;
                case AIType.AIBeattackDefens:
                    AIBeattackDefens();
                    break;
                case AIType.AIBeattackAttack:
                    AIBeattackAttack();
                    break;
                case AIType.AIJump:
                    AIJump();
                    if (ScenesMansger.FightType == FightType.ComboTeaching || ScenesMansger.FightType == FightType.Guide)
                    {
                        PractivceNError();
                    }
                    break;
                case AIType.AIForwJump:
                    AIForwJump();
                    if (ScenesMansger.FightType == FightType.ComboTeaching || ScenesMansger.FightType == FightType.Guide)
                    {
                        PractivceNError();
                    }
                    break;
                case AIType.AIAttack:
                    // The coroutine sends P once a second for as long as AiType stays AIAttack.
                    if (attackRoutine == null)
                    {
                        attackRoutine = StartCoroutine(AIAttackUseA());
                    }
                    if (ScenesMansger.FightType == FightType.ComboTeaching || ScenesMansger.FightType == FightType.Guide)
                    {
                        PractivceNError();
                    }
                    break;
                case AIType.MovePractice:
                    // These cases check the player's state sequence each frame, in addition to the
                    // AI's own action.
                    IsNotAttackPractice(playerAction.currentAction.stateType);
                    if (ScenesMansger.FightType == FightType.ComboTeaching || ScenesMansger.FightType == FightType.Guide)
                    {
                        PractivceNError();
                    }
                    break;
                case AIType.PIdleDefens:
                    // PIdleDefens attacks standing with P, and PDownDefens with D then K; both
                    // close the distance first.
                    AIAttackTest(false);
                    IsNotAttackPractice(playerAction.currentAction.stateType);
                    if (ScenesMansger.FightType == FightType.ComboTeaching || ScenesMansger.FightType == FightType.Guide)
                    {
                        PractivceNError();
                    }
                    break;
                case AIType.PDownDefens:
                    AIAttackTest(true);
                    IsNotAttackPractice(playerAction.currentAction.stateType);
                    if (ScenesMansger.FightType == FightType.ComboTeaching || ScenesMansger.FightType == FightType.Guide)
                    {
                        PractivceNError();
                    }
                    break;
                case AIType.AIJumpPState:
                    AIJump();
                    IsNotAttackPractice(playerAction.currentAction.stateType);
                    if (ScenesMansger.FightType == FightType.ComboTeaching || ScenesMansger.FightType == FightType.Guide)
                    {
                        PractivceNError();
                    }
                    break;
                case AIType.AIDefensState:
                    AIAction.ReciveCommand(CommandType.DB, ChangeActionType.Command);
                    IsNotAttackPractice(playerAction.currentAction.stateType);
                    if (ScenesMansger.FightType == FightType.ComboTeaching || ScenesMansger.FightType == FightType.Guide)
                    {
                        PractivceNError();
                    }
                    break;
                case AIType.StatePractice:
                    IsNotAttackPractice(playerAction.currentAction.stateType);
                    break;
            }
        }
    }

    private void AIDead(string tag)
    {
        aiIsDead = true;
        EventManager.RemoveEventListener<string>((int)GameEvents.OnPlayerDie, AIDead);
    }

    /// <summary>
    /// Buckets the horizontal gap between the fighters: under 1.8 gives 1, from 1.8 up to 3.6 gives
    /// 2, and anything else gives 3. The first test already takes every gap below 1.8. Example:
    /// fighters at x = 0 and x = 2.5 give 2.
    /// </summary>
    int GetEnemyDistance()
    {
        float playerV3 = player.transform.position.x;
        float enemyV3 = enemy.transform.position.x;

        float dis = Mathf.Abs(playerV3 - enemyV3);

        if (dis < 1.8f)
        {
            return 1;
        }
        else if (dis >= 1.6f && dis < 3.6f)
        {
            return 2;
        }
        else
        {
            return 3;
        }
    }
    /// <summary>
    /// TestMode测试模式的AI设定
    /// </summary>
    void TestModeAI()
    {
        // An all-zero setting flagged as default sends None and skips all setting handling. The
        // starting setting has the flag false, so with all zeros the else branch runs. Defense
        // then gives None or Idle, behavior gives Idle, and quick-stand and attack give None.
        if (GetAiSeting!=null&&GetAiSeting.IsDefault)
        {
            AIAction.ReciveCommand(CommandType.None, ChangeActionType.Command);
        }
        else
        {
            // Runs before the behavior, quick-stand and attack switches, which may send further
            // commands in the same frame.
            TestModeAIDefense(GetAiSeting.AiDefense);

            //不在防御动作时，处理行为设定
            if (AIAction.currentAction.moveType != ActionMoveType.Defend)
            {
                switch (GetAiSeting.AiBehavior)
                {
                    case 0:
                        AIAction.ReciveCommand(CommandType.Idle, ChangeActionType.Command);
                        break;
                    case 1:
                        AIAction.ReciveCommand(CommandType.D, ChangeActionType.Command);
                        break;
                    case 2:
                        AIJump();
                        break;
                }
            }
            // With quick-stand 1, the AI sends B while it lies in HitDown. With 2, the shared
            // setting is overwritten with 1 or 2, since Range's upper bound is excluded. A 2 draws
            // again next frame, so the mode settles at 1 once a 1 is drawn.
            switch (GetAiSeting.AiQuickIdle)
            {
                case 0:
                    AIAction.ReciveCommand(CommandType.None, ChangeActionType.Command);
                    break;
                case 1:
                    if (AIAction.currentAction.stateType == StateType.HitDown)
                    {
                        AIAction.ReciveCommand(CommandType.B, ChangeActionType.Command);
                    }
                    break;
                case 2:
                    GetAiSeting.AiQuickIdle = UnityEngine.Random.Range(1, 3);
                    break;
            }
            // With attack 1, waiteForAttack strikes when the fighters are close; 0 sends None and
            // other values send nothing.
            switch (GetAiSeting.AiAttack)
            {
                case 0:
                    AIAction.ReciveCommand(CommandType.None, ChangeActionType.Command);
                    break;
                case 1:
                    waiteForAttack();
                    break;
            }
        }

    }

    /// <summary>
    /// 测试模式防守方法
    /// </summary>
    /// <param name="value"></param>
    void TestModeAIDefense(int value)
    {
        // Only reacts while the player is in an Attack move. Value 1 sends B only while
        // BackgroundContainer reports beattack, 2 sends DB, and 0 or unknown values send None.
        // When the player is not attacking, the AI is set to Idle.
        if (playerAction.currentAction.moveType == ActionMoveType.Attack)
        {
            switch (value)
            {
                case 0:
                    AIAction.ReciveCommand(CommandType.None, ChangeActionType.Command);
                    break;
                case 1:
                    if (BackgroundContainer.Instance.beattack)
                    {
                        AIAction.ReciveCommand(CommandType.B, ChangeActionType.Command);
                    }
                    break;
                case 2:
                    AIAction.ReciveCommand(CommandType.DB, ChangeActionType.Command);
                    break;
                default:
                    AIAction.ReciveCommand(CommandType.None, ChangeActionType.Command);
                    break;
            }
        }
        else
        {
            AIAction.ReciveCommand(CommandType.Idle, ChangeActionType.Command);
        }
    }

    void waiteForAttack()
    {
        // Strikes only at distance bucket 1 and at most every 2 seconds. Range(1, 3) returns 1 or
        // 2, picking P or K with equal chance.
        if (GetEnemyDistance() < 2 && Time.time - lastTime > 2f)
        {
            switch (Random.Range(1, 3))
            {
                case 1:
                    AIAction.ReciveCommand(CommandType.P, ChangeActionType.Command);
                    break;
                case 2:
                    AIAction.ReciveCommand(CommandType.K, ChangeActionType.Command);
                    break;
                default:
                    break;
            }
            lastTime = Time.time;
        }
    }

    /// <summary>
    /// TestMode 测试模式 AI能量初始化
    /// </summary>
    /// <param name="value"></param>
    public void TestModeAIEnergy(int value)
    {
        // Value 0 empties energy, 1 fills it without setting isFullEnergy, and 2 fills it and sets
        // the flag; other values change nothing. The change lands on the player1Go entity cached
        // in Start.
        switch (value)
        {
            case 0:
                playerEntity.energy = 0;
                playerEntity.isFullEnergy = false;
                playerEntity.RefreshEnergyUI();
                break;
            case 1:
                playerEntity.energy = playerEntity.maxEnergy;
                playerEntity.isFullEnergy = false;
                playerEntity.RefreshEnergyUI();
                break;
            case 2:
                playerEntity.energy = playerEntity.maxEnergy;
                playerEntity.isFullEnergy = true;
                playerEntity.RefreshEnergyUI();
                break;
        }
    }
    /// <summary>
    /// TestMode 测试模式 AI怒气初始化
    /// </summary>
    /// <param name="value"></param>
    public void TestModeAIFury(int value)
    {
        // Same three levels as TestModeAIEnergy, applied to anger and isFullAnger.
        switch (value)
        {
            case 0:
                playerEntity.anger = 0;
                playerEntity.isFullAnger = false;
                playerEntity.RefreshAngerUI();
                break;
            case 1:
                playerEntity.anger = playerEntity.maxAnger;
                playerEntity.isFullAnger = false;
                playerEntity.RefreshAngerUI();
                break;
            case 2:
                playerEntity.anger = playerEntity.maxAnger;
                playerEntity.isFullAnger = true;
                playerEntity.RefreshAngerUI();
                break;
        }
    }

    /// <summary>
    /// 训练模式ai(打人)
    /// </summary>
    /// <param name="down"></param>
    void AIAttackTest(bool down)
    {
        // Walks forward with F while the gap is in bucket 3; otherwise attacks at most once a
        // second. It sends a standing P when down is false, and D followed by K when it is true,
        // since isJump is always true here.
        bool isJump = true;
        if (GetEnemyDistance() > 2)
        {
            AIAction.ReciveCommand(CommandType.F, ChangeActionType.Command);
        }
        else if (Time.time - lastTime > 1f)
        {
            if (!down)
            {
                AIAction.ReciveCommand(CommandType.P, ChangeActionType.Command);
            }
            else if (down == isJump)
            {
                AIAction.ReciveCommand(CommandType.D, ChangeActionType.Command);
                AIAction.ReciveCommand(CommandType.K, ChangeActionType.Command);
            }
            lastTime = Time.time;
        }
    }

    IEnumerator AIAttackUseA()
    {
        // Waits first, so the first P comes one second after the start. The loop ends within a
        // second of AiType changing and clears the handle so Update can start it again.
        while (AiType == AIType.AIAttack)
        {
            yield return new WaitForSeconds(1f);
            AIAction.ReciveCommand(CommandType.P, ChangeActionType.Command);
        }
        attackRoutine = null;
    }

    /// <summary>
    /// 打击模式AI思想
    /// </summary>
    void AIIdleDefens()
    {
        // Sends B whenever the player is in an Attack move, and Idle otherwise.
        if (playerAction.currentAction.moveType == ActionMoveType.Attack)
        {
            AIAction.ReciveCommand(CommandType.B, ChangeActionType.Command);
        }
        else
        {
            AIAction.ReciveCommand(CommandType.Idle, ChangeActionType.Command);
        }
    }

    void AIJump()
    {
        // No new U is sent until the AI is back in Idle.
        if (AIAction.currentAction.stateType == StateType.Idle)
        {
            AIAction.ReciveCommand(CommandType.U, ChangeActionType.Command);
        }
    }

    void AIForwJump()
    {
        // Alternates a forward jump and a backward jump, each sent when the AI returns to Idle.
        // jumpfor records the last direction.
        if (AIAction.currentAction.stateType == StateType.Idle && jumpfor == false)
        {
            AIAction.ReciveCommand(CommandType.UF, ChangeActionType.Command);
            jumpfor = true;
        }
        else if (AIAction.currentAction.stateType == StateType.Idle && jumpfor == true)
        {
            AIAction.ReciveCommand(CommandType.UB, ChangeActionType.Command);
            jumpfor = false;
        }
    }


    void AIBeattackDefens()
    {
        // Reacts only while BackgroundContainer flags beattack; AIBeattackAttack below answers the
        // same flag with P instead of B.
        if (BackgroundContainer.Instance.beattack)
        {
            AIAction.ReciveCommand(CommandType.B, ChangeActionType.Command);
        }
    }

    void AIBeattackAttack()
    {
        if (BackgroundContainer.Instance.beattack)
        {
            AIAction.ReciveCommand(CommandType.P, ChangeActionType.Command);
        }
    }


   

    /// <summary>
    /// 设置玩家向使用的技能参数
    /// </summary>
    /// <param name="playerTag">玩家标签</param>
    /// <param name="hitInfoId">玩家命中动作Id</param>
    /// <param name="isCombo">是否为连击</param>
    public void PracticeHitInfo(string playerTag, int hitInfoId,bool isCombo)
    {
        // Hit checks apply only in Guide and ComboTeaching fights, and only once PracticeHitData
        // has loaded needHitInfoIds.
        if (ScenesMansger.FightType != FightType.Guide&& ScenesMansger.FightType != FightType.ComboTeaching)
        {
            return;
        }
        if (needHitInfoIds == null)
        {
            return;
        }

        // Ids listed in hitInfoIds are skipped; a failed check clears the list.
        if (hitInfoIds != null && hitInfoIds.Contains(hitInfoId.ToString()))
        {
            return;
        }


        // In a single-hit step, any listed id passes. Example: HitInfoId "12;15" accepts a hit
        // with id 15 even without a combo.
        if (practiceCount == 1)
        {
            if (needHitInfoIds.Contains(hitInfoId.ToString()) )
            {
                Debug.Log("第一段攻击成功 id  = " + hitInfoId.ToString() + " practiceCount = " + practiceCount);
                // The event carries the finished index. The next entry loads only if index + 1
                // fits within the entry count, so with 3 entries index goes 1, 2, 3 and then stays
                // at 3. Resetting stateTime restarts the timeout.
                EventManager.TriggerEvent<int>((int)GameEvents.OnPracticeEnd, index);
                if (index + 1 <= allPracCount)
                {
                    index++;
                    PracticeHitData(pracInfo, ScenesMansger.FightType);
                }
                stateTime = Time.time;
            }
            else
            {
                Debug.Log("攻击失败 id  = " + hitInfoId.ToString() + " practiceCount = " + practiceCount);
                // Any other id fails the step: it raises the error event, restarts from entry 1
                // and starts a fresh timeout.
                EventManager.TriggerEvent((int)GameEvents.OnPracticeError);
                index = 1;
                PracticeHitData(pracInfo, ScenesMansger.FightType);
                stateTime = Time.time;

                hitInfoIds = null;
            }
        }
        else
        {

            Debug.Log("多段攻击 是否包含id = " + needHitInfoIds.Contains(hitInfoId.ToString()) + " 是不是连击 = " + isCombo+ " 是否需要能量 = "+ isNeedPower(pracInfo[index].SkillComboNeed));
            // In a combo step, the id must be listed, the hit must be flagged as a combo, and the
            // entry's SkillComboNeed must agree with MinusPower through isNeedPower.
            if (needHitInfoIds.Contains(hitInfoId.ToString()) && isCombo && isNeedPower(pracInfo[index].SkillComboNeed))
            {
                EventManager.TriggerEvent<int>((int)GameEvents.OnPracticeEnd, index);
                Debug.Log("多段攻击成功 id  = " + hitInfoId.ToString() + " practiceCount = " + practiceCount);
                if (index + 1 <= allPracCount)
                {
                    index++;
                    PracticeHitData(pracInfo, ScenesMansger.FightType);
                }
                stateTime = Time.time;
            }
            else
            {
                Debug.Log("多段攻击失败 id  = " + hitInfoId.ToString() + " practiceCount = " + practiceCount);
                EventManager.TriggerEvent((int)GameEvents.OnPracticeError);
                index = 1;
                PracticeHitData(pracInfo, ScenesMansger.FightType);
                stateTime = Time.time;

                hitInfoIds = null;
            }
        }
    }

    void PractivceNError()
    {
        // Without training data there is no timeout.
        if (pracInfo.Count == 0)
        {
            return;
        }
        // No timeout applies while the previous entry was a StatePractice step.
        if (pracInfo.ContainsKey(index-1))
        {
            if (pracInfo[index - 1].NeedAIType == AIType.StatePractice)
            {
                return;
            }
        }
        // Fails once more than timeDifference seconds pass without progress. For example, with
        // ModeId 2, a player who does nothing for 1.6 seconds after the last mark is sent back to
        // entry 1.
        if (isPractice && Time.time - stateTime > timeDifference)
        {
            EventManager.TriggerEvent((int)GameEvents.OnPracticeError);
            index = 1;
            stateTime = Time.time;
            PracticeHitData(pracInfo, ScenesMansger.FightType);
        }
    }


    /// <summary>
    /// 训练模式数据获取信息
    /// </summary>
    public void PracticeHitData(Dictionary<int, PracticeInfo> info, FightType type)
    {
        // Loads entry index from info into the shared fields; info must hold that key, or the
        // indexer throws KeyNotFoundException. allPracCount is info.Count, so advancing works only
        // when the keys run from 1 to Count.
        allPracCount = info.Count;
        pracInfo = info;
        isPractice = true;

        if (!pracInfo[index].SkillComboNeed.Equals("nlman"))
        {
            MinusPower = false;
        }
        practiceCount = pracInfo[index].PracticeNumId;
        // Both id lists are split on ';', so "3;7" becomes ["3", "7"]; an empty string still
        // yields one empty entry.
        needHitInfoIds = pracInfo[index].HitInfoId.Split(new char[] { ';' });
        needStateTypeIds = pracInfo[index].StateTypeId.Split(new char[] { ';' });
        // Changing AiType here changes what Update does from the next frame on.
        AiType = pracInfo[index].NeedAIType;
        if (pracInfo[index].ModeId == 2)
        {
            timeDifference = 1.5f;
        }
        else if(pracInfo[index].ModeId == 3)
        {
            timeDifference = 5f;
        }
    }

    /// <summary>
    /// Returns true for "nlman" with MinusPower on, or for "0" or "P" with it off. Any other string
    /// gives false, so combo and state checks fail.
    /// </summary>
    private bool isNeedPower(string name)
    {
        Debug.Log("name == "+name+" MinusPower = "+ MinusPower);
        if (name.Equals("nlman")&& MinusPower==true)
        {
            return true;
        }
        else if (name.Equals("0") && MinusPower == false)
        {
            return true;
        }
        else if (name.Equals("P") && MinusPower == false)
        {
            return true;
        }
        return false;
    }

    private void IsNotAttackPractice(StateType type)
    {
        // Acts only when the player's state changes, so a state held over many frames counts once.
        if (playerStateType != type)
        {
            playerStateType = type;
            // Standing between moves is no move.
            if (needStateTypeIds==null || type == StateType.Idle)
            {
                return;
            }
            // States still listed for the previous entry are ignored, so the tail of a finished
            // step does not fail the next one.
            if (pracInfo.ContainsKey(index - 1))
            {
                if (pracInfo[index - 1].StateTypeId.Split(new char[] { ';' }).Contains(((int)type).ToString()))
                {
                    return;
                }
            }
            Debug.Log("type = " + ((int)type) + " need = " + needStateTypeIds[stateIndex]);
            // Each change must equal the next required id and pass isNeedPower. A match moves
            // stateIndex on and restarts the timeout; anything else fails the step and reloads
            // entry 1 with stateIndex 0. Example: "3;5" needs state 3, then state 5.
            if ( stateIndex+1 <= needStateTypeIds.Length)
            {
                if (((int)type).ToString().Equals(needStateTypeIds[stateIndex]) && isNeedPower(pracInfo[index].SkillComboNeed))
                {
                    stateIndex++;
                    stateTime = Time.time;
                }
                else
                {
                    EventManager.TriggerEvent((int)GameEvents.OnPracticeError); 
                    Debug.Log("训练失败");
                    index = 1;
                    stateIndex = 0;
                    PracticeHitData(pracInfo, ScenesMansger.FightType);
                    stateTime = Time.time;
                }
            }
            // Once every id has matched, the step ends. The list is cleared so later changes are
            // ignored until the next entry loads, the AI goes to None, and the next entry loads if
            // there is one.
            if (stateIndex>=needStateTypeIds.Length)
            {
                needStateTypeIds = null;
                stateIndex = 0;
                EventManager.TriggerEvent<int>((int)GameEvents.OnPracticeEnd, index);
                Debug.Log("训练成功");
                AiType = AIType.None;

                if (index + 1 <= allPracCount)
                {
                    index++;
                    PracticeHitData(pracInfo, ScenesMansger.FightType);
                }
                stateTime = Time.time;
            }
        }
    }
}
