/*
 * Turns key presses into commands, detects combos and forwards them to the ActionManager. Each
 * input is merged against a time-limited history. An accepted combo is sent at once; otherwise the
 * plain input is queued and sent about 0.05 s later from BWUpdate. BWUpdate also ages the history
 * so entries drop out after Command.timerMax.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CommandController : PlayerComponent<Player> {

	public NetController pnetController;

    private bool isSuccess;

	private List<Command> commandList = new List<Command>();
	private List<Command> delaycmdList = new List<Command>();
	private ActionManager actionManager;

    /// <summary>
    /// Set by B and cleared by F, U, D or Idle; other inputs leave it unchanged.
    /// </summary>
    private bool preBackCmd;

    public override void RegisterCompoent(Player mBelongToPlayer){
        belongToPlayer = mBelongToPlayer;
        actionManager = belongToPlayer.ActionManager;
        base.RegisterCompoent(mBelongToPlayer);
    }

	public override void BWUpdate () {
		if (Time.timeScale == 0) {
			return;
		}

		base.BWUpdate ();
		List<Command> removeList = null;
		// Expired entries are collected first and removed afterwards, because removing from a List
		// inside its foreach throws.
		foreach (var cmd in commandList) {
			if(cmd.TimeCount()){
				if (removeList != null) {
					removeList.Add (cmd);
				} else {
					removeList = new List<Command> ();
					removeList.Add (cmd);
				}
			}
		}
		if (removeList != null) {
			foreach (var cmd in removeList) {
				commandList.Remove (cmd);
			}
		}

		List<Command> delayremove = null;
		foreach (var cmd in delaycmdList) {
			if(cmd.TimeDelay()){
				actionManager.ReciveCommand (cmd.type, ChangeActionType.Command);
                showCmd(cmd.type);
				if (delayremove != null) {
					delayremove.Add (cmd);
				} else {
					delayremove = new List<Command> ();
					delayremove.Add (cmd);
				}
			}
		}
		if (delayremove != null) {
			foreach (var cmd in delayremove) {
				delaycmdList.Remove (cmd);
			}
        }
    }

    public void InputCommand(KeyType type) {
        var com = KeyToCommand(type);
        InputCommands(com);
    }

    public void InputCommands(CommandType type) {
        ReciveCommand(type);
    }

    public void ReciveCommand(CommandType type) {
        isSuccess = false;

        // A B followed by F, with no F, U, D or Idle in between, appends a fresh B. The loop below
        // then forms B_F even if the original B has expired.
        if (preBackCmd && type == CommandType.F) {
            commandList.Add(new Command(CommandType.B));       
        }
        if (type == CommandType.B) {
            preBackCmd = true;
        } else if (type == CommandType.F || type == CommandType.U || type == CommandType.D || type == CommandType.Idle) {
            preBackCmd = false;
        }
        var tempCmdList = new List<Command> ();
		var cmdList = new List<CommandType> ();
		// Each merge result goes just before the history entry that produced it and is also kept
		// as a candidate. New combos thus become history themselves, which lets F_D then F form
		// F_D_F.
		foreach (var cmd in commandList) {
			CommandType tyep = cmd.CheckAndGetCommandMerge (type);
			if (tyep != CommandType.None) {
				tempCmdList.Add (new Command (tyep));
				cmdList.Add (tyep);
			}
			tempCmdList.Add (cmd);
		}

		tempCmdList.Add (new Command (type));
		commandList = tempCmdList; 
		if (cmdList.Count != 0) {
			// Sorting by the enum's underlying value and walking from the end offers the
			// highest-valued combo first; the first one the ActionManager accepts is shown, and
			// the rest are skipped.
			cmdList.Sort ();
            for (int i = cmdList.Count - 1; i >= 0; i--) {
                isSuccess = actionManager.ReciveCommand(cmdList[i], ChangeActionType.Command);
                if (isSuccess) {
                    showCmd(cmdList[i]);
                    break;
                }

			}
		} 
        // The plain input is delayed only when no combo was accepted, so a successful combo
        // consumes it.
        if(!isSuccess) {			
			delaycmdList.Add (new Command (type));
		}
    }
    void showCmd(CommandType com) {
        // Shown only when the display exists and the saved ShowCmd setting is the string true;
        // Idle and hold inputs are never shown.
        if (CmdContaniner.Instance != null 
            && PlayerSave.loadSetting("ShowCmd", string.Empty) == "true"
            && com != CommandType.Idle 
            && com != CommandType.PHold 
            && com != CommandType.KHold
            && com != CommandType.EHold
            && com != CommandType.SHold) {
                CmdContaniner.Instance.AcceptCmd(com);
            }
    }

    /// <summary>
    /// Left and right are relative to facing: when IsLeftForward is true, Left maps to F and Right
    /// to B, and the up and down diagonals follow the same swap.
    /// </summary>
    public CommandType KeyToCommand(KeyType keyType) {
        switch (keyType) {
            case KeyType.Left: return actionManager.IsLeftForward() ? CommandType.F : CommandType.B;
            case KeyType.Right: return actionManager.IsLeftForward() ? CommandType.B : CommandType.F;
            case KeyType.UpLeft: return actionManager.IsLeftForward() ? CommandType.UF : CommandType.UB;
            case KeyType.UpRight: return actionManager.IsLeftForward() ? CommandType.UB : CommandType.UF;
            case KeyType.DownLeft: return actionManager.IsLeftForward() ? CommandType.DF : CommandType.DB;
            case KeyType.DownRight: return actionManager.IsLeftForward() ? CommandType.DB : CommandType.DF;
            case KeyType.Idle: return CommandType.Idle;
            case KeyType.Up: return CommandType.U;
            case KeyType.Down: return CommandType.D;
            case KeyType.P: return CommandType.P;
            case KeyType.PHold:return CommandType.PHold;
            case KeyType.K: return CommandType.K;
            case KeyType.KHold: return CommandType.KHold;
            case KeyType.S: return CommandType.S;
            case KeyType.SHold: return CommandType.SHold;
            case KeyType.E: return CommandType.E;
            case KeyType.EHold: return CommandType.EHold;
            default: return CommandType.None;
        }
    }
}
