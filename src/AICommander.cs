/*
 * Drives the second player as an AI by picking recorded commands. Start loads a dictionary of
 * CmdRecord lists for player 2's fight type and then waits for both fighters to spawn. Each time
 * renewTime runs out, Update first scores how the last command went (DetectLastCmd) and then
 * chooses the next one (DecideCmd). Candidates are the records for the AI's current state whose
 * distance matches the enemy's; they are weighted by the situation and passed to GetRandomObj, and
 * the winner goes to the AI's ActionManager and sets the next wait. DetectLastCmd edits the same
 * CmdRecord objects held in cmdSave, so adjusted weights last for the rest of the session.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// One recorded command and the situation it applies to. cmdNum is its base selection weight, which
/// DetectLastCmd raises or lowers.
/// </summary>
public class CmdRecord
{
    public CommandType cmd;
    public StateType preState;
    public ActionMoveType enemyAction;
    public ActionPosType enemyPose;
    public int enemyDistance = 3;
    public int cmdNum = 1;
}

public class AICommander : MonoBehaviour
{
    ActionManager aiAM;
    ActionManager enemyAM;
    GameObject AIPlayer;
    GameObject enemy;
    public static AICommander Instance;

    private bool canAI = false;
    private bool startAI = false;
    /// <summary>
    /// Keyed by the AI's StateType cast to int. Key 1 is the fallback list used when the current
    /// state has no entry.
    /// </summary>
    private Dictionary<int, List<CmdRecord>> cmdSave = new Dictionary<int, List<CmdRecord>>();

    /// <summary>
    /// Seconds until the next decision. It counts down in Update, and RandomDecideCmd resets it.
    /// </summary>
    private float renewTime = 0.3f;

    private StateType currentState;

    private List<CmdRecord> cmdList;
    private List<RandomObj> actlist = new List<RandomObj>();

    private int cmdID;
    private bool canDetect = false;

    IEnumerator Start()
    {
        Instance = this;
        string name = PlayerSave.P2Save.fightType + "AI";
        cmdSave = AIrecord.LoadDic(name);
        if (cmdSave.Count != 0)
        {
            // The AI only runs when the loaded file holds at least one list.
            canAI = true;
        }
        // Waits one frame at a time until player 2 exists. Player 1 is read at the same moment.
        while (FightSceneController.Instance.player2Go == null)
        {
            yield return 1;
        }
        AIPlayer = FightSceneController.Instance.player2Go;
        enemy = FightSceneController.Instance.player1Go;
        aiAM = AIPlayer.GetComponent<ActionManager>();
        enemyAM = enemy.GetComponent<ActionManager>();
    }

    void Update()
    {
        if (!canAI || !startAI) return;
        renewTime -= Time.deltaTime;
        if (renewTime <= 0)
        {
            // Scoring must come before DecideCmd because it uses cmdList and cmdID from the
            // previous pick, and DecideCmd overwrites both.
            DetectLastCmd();
            DecideCmd();
        }
    }

    public void StartAI(bool isstart)
    {
        startAI = isstart;
    }

    private void DecideCmd()
    {
        actlist = new List<RandomObj>();
        currentState = aiAM.currentAction.stateType;
        int dis = AIrecord.Instance.GetEnemyDistance();

        if (cmdSave.ContainsKey((int)currentState))
        {
            cmdList = cmdSave[(int)currentState];
            for (int i = 0; i < cmdList.Count; i++)
            {
                if (cmdList[i].enemyDistance == dis)
                {
                    // Weight starts at the record's cmdNum plus the command's enum value. For
                    // example, cmdNum 50 with a matching enemy action and pose gets 50 + (int)cmd
                    // + 300.
                    RandomObj obj = new RandomObj(i, cmdList[i].cmdNum);
                    obj.Weight += (int)cmdList[i].cmd;
                    //在距离远的时候提高前进概率
                    if (dis >= 3)
                    {
                        if (cmdList[i].cmd == CommandType.F || cmdList[i].cmd == CommandType.UF)
                        {
                            obj.Weight += 200;
                        }
                    }
                    //怒气值处于满状态的时候且选择的是动作指令，提高怒气攻击概率
                    if (aiAM.currentAction.entity.CheckAnger() && cmdList[i].cmd == CommandType.S)
                    {
                        obj.Weight += 200;
                    }
                    if (cmdList[i].enemyAction == enemyAM.currentAction.moveType)
                    {
                        obj.Weight += 200;
                    }
                    //双方动作姿态（空中 站立 下蹲）
                    if (cmdList[i].enemyPose == enemyAM.GetCurrentActionPosType())
                    {
                        obj.Weight += 100;
                    }
                    actlist.Add(obj);
                }
            }
            RandomDecideCmd(cmdList, actlist);
        }
        else {
            // When there is no list for the current state, records are filtered by distance only
            // and weighted by cmdNum alone.
            cmdList = cmdSave[1];
            for (int i = 0; i < cmdList.Count; i++)
            {
                if (cmdList[i].enemyDistance == dis)
                {
                    RandomObj obj = new RandomObj(i, cmdList[i].cmdNum);
                    actlist.Add(obj);
                }
            }
            RandomDecideCmd(cmdList, actlist);
        }

        // If no record matched the distance, RandomDecideCmd leaves renewTime at or below zero, so
        // this retries after 0.2 s.
        if (renewTime <= 0)
        {
            renewTime = 0.2f;
        }

    }

    private void RandomDecideCmd(List<CmdRecord> cmdList, List<RandomObj> actlist)
    {
        if (actlist.Count > 0)
        {
            RandomObj aiCmd = GetRandomObj<RandomObj>(actlist)[0];
            aiAM.ReciveCommand(cmdList[aiCmd.ID].cmd, ChangeActionType.Command);
            cmdID = aiCmd.ID;
            // Marks the pick so the next tick scores it exactly once.
            canDetect = true;
            // Commands below 9 wait longer. With difficult 2, that is 0.2*4/2 = 0.4 s, against
            // 0.1*3/2 = 0.15 s otherwise; a higher difficulty shortens both.
            if ((int)cmdList[aiCmd.ID].cmd < 9)
            {
                renewTime = 0.2f * (4f / PlayerSave.difficult);
            }
            else
            {
                renewTime = 0.1f * (3f / PlayerSave.difficult);
            }
        }
    }


    private void DetectLastCmd()
    {
        if (!canDetect) return;
        // Being hit costs 10 weight, with a floor of 1; defending adds 300 and hitting the enemy
        // adds 100. Only the first matching case counts.
        if (aiAM.currentAction.moveType == ActionMoveType.BeAttack)
        {
            cmdList[cmdID].cmdNum -= 10;
            if (cmdList[cmdID].cmdNum <= 0)
            {
                cmdList[cmdID].cmdNum =1;
            }
        }
        else if (aiAM.currentAction.moveType == ActionMoveType.Defend)
        {
            cmdList[cmdID].cmdNum += 300;
        }
        else if (enemyAM.currentAction.moveType == ActionMoveType.BeAttack)
        {
            cmdList[cmdID].cmdNum += 100;
        }
        canDetect = false;
    }

    /// <summary>
    /// Each entry scores weight+1 plus a random integer in [0, totalWeight), and the highest score
    /// wins. For weights 0 and 9 the total is 11, so the scores range over 1..11 and 10..20: the
    /// heavier entry has a head start but can still lose. One item is returned, and callers must
    /// pass a non-empty list, which RandomDecideCmd checks.
    /// </summary>
    public static List<T> GetRandomObj<T>(List<T> list) where T : RandomObj
    {
        int totalWeight = 0;
        for (int index = 0; index < list.Count; index++)
        {
            totalWeight += list[index].Weight + 1;
        }
        List<KeyValuePair<int, int>> range = new List<KeyValuePair<int, int>>();
        for (int index = 0; index < list.Count; index++)
        {
            int val = list[index].Weight + 1 + UnityEngine.Random.Range(0, totalWeight);
            range.Add(new KeyValuePair<int, int>(index, val));
        }
        // 降序
        range.Sort(delegate (KeyValuePair<int, int> kvp1, KeyValuePair<int, int> kvp2)
        {
            // Tied scores may come out in either order, since List.Sort is not stable.
            return kvp2.Value - kvp1.Value;
        });
        List<T> resultList = new List<T>();
        T obj = list[range[0].Key];
        resultList.Add(obj);
        return resultList;
    }


}
