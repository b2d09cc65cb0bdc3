/*
 * Records the player's fight commands together with the situation each was issued in, and stores
 * them in a text file named after the fight type. Start loads the earlier records for that fight
 * type, then waits until both fighters exist and caches their action managers. recordCmd sorts
 * each command into a move path or an attack path, and both end in addAttackCmd. That method takes
 * a snapshot of the player state, enemy action, enemy pose and distance band, then either raises
 * the count of a matching record or appends a new one. completedRecord writes the grouped records
 * back in the line format that LoadDic parses.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AIrecord : MonoBehaviour

{
    //记录指令
    private Dictionary<int, List<CmdRecord>> cmdSave = new Dictionary<int, List<CmdRecord>>();
    //主角the Player动作管理器》》来判定指令
    private ActionManager playerAM;

    //敌人的动作管理器，》》判断敌人行为用
    private ActionManager enemyAM;

    private GameObject player;
    private GameObject enemy;
    public static AIrecord Instance;
    /// <summary>
    /// Holds the last recorded move command only; attack commands never update it, so the move
    /// filter compares against the previous move even when attacks came in between.
    /// </summary>
    private CommandType precmd;
    IEnumerator Start()

    {
        Instance = this;
        string name = PlayerSave.P1Save.fightType + "AI";
        cmdSave = LoadDic(name);
        // Waits one frame at a time until the second fighter exists. addAttackCmd reads playerAM
        // and enemyAM, so recording only works after this loop ends and the fields below are
        // filled.
        while (FightSceneController.Instance.player2Go == null)
        {
            yield return 1;
        }
        player = FightSceneController.Instance.player1Go;
        enemy = FightSceneController.Instance.player2Go;
        playerAM = player.GetComponent<ActionManager>();

        enemyAM = enemy.GetComponent<ActionManager>();
    }

    public void recordCmd(CommandType newcmd)
    {
        // Commands whose value is zero or below are dropped without a record.
        if (newcmd > 0)
        {
            // Commands from AtkJ through AtkD, and every command at or above ComA, count as
            // attacks; everything else between them is handled as movement.
            if ((newcmd >= CommandType.AtkJ && newcmd <= CommandType.AtkD) || newcmd >= CommandType.ComA)
            {
                addAttackCmd(newcmd);
            }
            else
            {
                addMoveCmd(newcmd);
            }
        }
    }

    //记录移动的窗体，只有指令变化时记录
    private void addMoveCmd(CommandType newcmd)
    {
        // A repeated move is skipped. For example, Right, an attack, then Right again records
        // Right only once, because the attack left precmd unchanged.
        if(precmd == newcmd)
        {
            return;
        }
        else
        {
            precmd = newcmd;
            addAttackCmd(newcmd);
        }
       
    }
    //记录攻击的窗体，只要指令产生就记录
    private void addAttackCmd(CommandType newcmd)
    {
        CmdRecord newrecord = new CmdRecord();
        newrecord.cmd = newcmd;
        newrecord.preState = playerAM.currentAction.stateType;
        newrecord.enemyAction = enemyAM.currentAction.moveType;
        newrecord.enemyPose = enemyAM.GetCurrentActionPosType();
        newrecord.enemyDistance = GetEnemyDistance();
        // Creates the list for this player state the first time a command arrives from that state.
        if (!cmdSave.ContainsKey((int)newrecord.preState))
        {
            cmdSave[(int)newrecord.preState] = new List<CmdRecord>();
        }
        // When an equal record already exists, its count is raised instead of adding a duplicate
        // entry.
        if(!addsameCmd(newrecord,cmdSave[(int)newrecord.preState]))
        {
            cmdSave[(int)newrecord.preState].Add(newrecord);
        }
        
    }
    private bool addsameCmd(CmdRecord newrecord,List<CmdRecord> cmdTemp)
    {
        foreach (var record in cmdTemp)
        {
            // preState is not compared because every record in this list already shares it; the
            // counter of a newly added record starts at whatever CmdRecord sets.
            if (newrecord.cmd == record.cmd && newrecord.enemyAction == record.enemyAction && newrecord.enemyPose == record.enemyPose && newrecord.enemyDistance == record.enemyDistance)
            {             
                 record.cmdNum++;
                 return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Uses only the horizontal (x) gap between the fighters and returns a band. For example, 0 and
    /// 2.5 give a gap of 2.5 and band 2; a gap of exactly 1.8 falls in band 2, and exactly 3.6
    /// falls in band 3.
    /// </summary>
    public int GetEnemyDistance()
    {
        float x1 = player.transform.position.x;
        float x2 = enemy.transform.position.x;

        float dist = Mathf.Abs(x1 - x2);
        if (dist < 1.8)
            return 1;  //close
        else if (dist >= 1.8 && dist < 3.6)
            return 2;  //near
        else
            return 3; //far     

    }

    public void completedRecord()
    {
        string name = PlayerSave.P1Save.fightType + "AI";
        SaveDic(cmdSave, name);
    }

    private void SaveDic(Dictionary<int, List<CmdRecord>> cmdSave,string name)
    {
        string AIdata = string.Empty;
        foreach (var item in cmdSave.Values)
        {
            foreach (var record in item)
            {
                // One line per record, with six semicolon-separated integers in the order
                // preState, cmd, enemyAction, enemyPose, enemyDistance, cmdNum; LoadDic reads them
                // back by these same positions.
                AIdata += (int)record.preState + ";" + (int)record.cmd + ";" + (int)record.enemyAction + ";" + (int)record.enemyPose + ";" + record.enemyDistance + ";" + record.cmdNum + "\r\n";
            }
        } 
        // The existing file is replaced entirely, so an empty dictionary leaves behind an empty
        // file.
        if (File.Exists(PlayerSave.savepath + name + ".txt"))
        {
            File.Delete(PlayerSave.savepath + name + ".txt");
        }
        StreamWriter sw = File.CreateText(PlayerSave.savepath + name + ".txt");
        sw.Write(AIdata);
        sw.Close();
        sw.Dispose();
    }

  
    public static Dictionary<int, List<CmdRecord>> LoadDic(string name)
    {
        Dictionary<int, List<CmdRecord>> cmdSave = new Dictionary<int, List<CmdRecord>>();
        string AIdata = string.Empty;
        if (File.Exists(PlayerSave.savepath + name + ".txt"))
        {
            AIdata = System.IO.File.ReadAllText(PlayerSave.savepath + name + ".txt");
        }
        else
        {
            Debug.LogWarning("Not find files!");
            // A missing file yields an empty dictionary, so a first fight starts with no records.
            return cmdSave;
        }
        if (AIdata != string.Empty)
        {
            // Blank lines are dropped by RemoveEmptyEntries, so a trailing line break adds no
            // record.
            string[] values = AIdata.Split(new string[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < values.Length; i++)
            {
                // Each line must hold at least six integer fields; int.Parse throws on anything
                // else, which aborts the whole load.
                string[] str = values[i].Split(";".ToCharArray());
                CmdRecord newrecord = new CmdRecord();
                newrecord.preState = (StateType)int.Parse(str[0]);
                newrecord.cmd = (CommandType)int.Parse(str[1]);
                newrecord.enemyAction = (ActionMoveType)int.Parse(str[2]);
                newrecord.enemyPose = (ActionPosType)int.Parse(str[3]);
                newrecord.enemyDistance = int.Parse(str[4]);
                newrecord.cmdNum = int.Parse(str[5]);
                if (!cmdSave.ContainsKey((int)newrecord.preState))
                {
                    cmdSave[(int)newrecord.preState] = new List<CmdRecord>();
                }
                // Records are regrouped by their saved preState, rebuilding the same keying that
                // addAttackCmd uses.
                cmdSave[(int)newrecord.preState].Add(newrecord);
            }
        }
        return cmdSave;
    }
}
