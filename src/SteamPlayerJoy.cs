/*
 * Turns one player's keyboard bindings and Steam Controller input into UI navigation commands and
 * fight input commands. setKey loads eight key bindings. setTarget and backLayer move the selected
 * UIJoySelect between layers and remember the item left on each layer. PushUIKey or PushInputKey
 * is polled to send commands, and both paths drop a command equal to the previous one. Controller
 * reads go through SteamControllerTest.Ins, using deviceID as the controller slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class SteamPlayerJoy
{
	public int ID;
	public int deviceID;//玩家连接的第几个脚柄
	UIJoySelect targetUI;
	CommandController commandController;
	public List<string> Keysave;

	KeyCode up;
	KeyCode down;
	KeyCode left;
	KeyCode right;
	KeyCode a;
	KeyCode b;
	KeyCode x;
	KeyCode y;

	UICommand preCmd;
	/// <summary>
	/// Maps each layer to the item last selected on it. setTarget saves entries when the layer
	/// changes, and backLayer consumes them.
	/// </summary>
	Dictionary<int, UIJoySelect> layerSelect = new Dictionary<int, UIJoySelect>();

	KeyType preKeyType = KeyType.None;
	List<int> prekey = new List<int>();

	public SteamPlayerJoy()
	{
		Keysave = new List<string>() ;
	}

	public void setKey(List<string> keysave)
	{
		// An empty list keeps the previous bindings and Keysave.
		if (keysave.Count == 0)
		{
			return;
		}
		Keysave = keysave;

		// The order is left, right, up, down, a, b, x, y. Fewer than eight entries, or a name that
		// is not a KeyCode member, throws partway through.
		left = (KeyCode)System.Enum.Parse(typeof(KeyCode), keysave[0]);
		right = (KeyCode)System.Enum.Parse(typeof(KeyCode), keysave[1]);
		up = (KeyCode)System.Enum.Parse(typeof(KeyCode), keysave[2]);
		down = (KeyCode)System.Enum.Parse(typeof(KeyCode), keysave[3]);
		a = (KeyCode)System.Enum.Parse(typeof(KeyCode), keysave[4]);
		b = (KeyCode)System.Enum.Parse(typeof(KeyCode), keysave[5]);
		x = (KeyCode)System.Enum.Parse(typeof(KeyCode), keysave[6]);
		y = (KeyCode)System.Enum.Parse(typeof(KeyCode), keysave[7]);
	}

	public void setTarget(UIJoySelect target)
	{
		// On a layer change, the old item is marked with setpicEnter and saved as that layer's
		// return point; on the first call, with no target yet, nothing is saved.
		if (targetUI != null && targetUI.Layer != target.Layer)
		{
			targetUI.setpicEnter(ID, true);
			layerSelect[targetUI.Layer] = targetUI;
		}
		targetUI = target;
		target.selected(ID);
		// DontRequireReceiver means objects without OnJoySelect do not raise an error.
		target.gameObject.SendMessage("OnJoySelect", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// At layer 0 or -1, this falls back to UIJoySelect.last. Otherwise it restores and forgets the
	/// highest saved layer below this one whose item still exists.
	/// </summary>
	public void backLayer()
	{
		// This needs a target already set by setTarget.
		if (targetUI.Layer == 0 || targetUI.Layer == -1)
		{
			targetUI = UIJoySelect.last;
			targetUI.selected(ID);
		}
		else
		{
			if (layerSelect.Count == 0)
			{
				return;
			}
			// Only a layer below this one whose item still exists is one this came from; the others
			// were saved on an earlier visit of a view.
			int i = -1;
			foreach (int key in layerSelect.Keys)
			{
				// Indexing layerSelect uses Unity's object bool, so a destroyed item counts as
				// false. For example, on layer 3 with saved layers {1, 2, 5}, layer 2 is chosen.
				if (key > i && key < targetUI.Layer && layerSelect[key])
				{
					i = key;
				}
			}
			if (i < 0)
			{
				return;
			}

			targetUI = layerSelect[i];
			targetUI.selected(ID);
			layerSelect.Remove(i);
		}
	}

	public void setCmd(CommandController cmdController)
	{
		commandController = cmdController;
	}

	public void PushUIKey()
	{
		// Directions use held keys or the stick beyond 0.2, one direction per call with left
		// checked first. Enter and Esc use key-down on the keyboard but the held state of
		// controller buttons, so only the repeat filter stops a held button from repeating.
		if (Input.GetKey(left) || SteamControllerTest.Ins.getJoyHandle(deviceID, 0).x < -0.2f)
		{
			outputUIcommand(UICommand.Left);
		}
		else if (Input.GetKey(right) || SteamControllerTest.Ins.getJoyHandle(deviceID, 0).x > 0.2f)
		{
			outputUIcommand(UICommand.Right);
		}
		else if (Input.GetKey(up) || SteamControllerTest.Ins.getJoyHandle(deviceID, 0).y > 0.2f)
		{
			outputUIcommand(UICommand.Up);
		}
		else if (Input.GetKey(down) || SteamControllerTest.Ins.getJoyHandle(deviceID, 0).y < -0.2f)
		{
			outputUIcommand(UICommand.Down);
		}
		if (Input.GetKeyDown(a) || SteamControllerTest.Ins.getJoyButton(deviceID, 0))
		{
			outputUIcommand(UICommand.Enter);
		}
		if (Input.GetKeyDown(b) || SteamControllerTest.Ins.getJoyButton(deviceID, 1))
		{
			outputUIcommand(UICommand.Esc);
		}
		// None is sent only when every input is released and the stick is exactly centred. It
		// resets preCmd so the same command can pass again.
		if (!SteamControllerTest.Ins.getJoyButton(deviceID, 0) && 
			!SteamControllerTest.Ins.getJoyButton(deviceID, 1) && 
			!Input.GetKey(a) && 
			!Input.GetKey(b) && 
			!Input.GetKey(up) && 
			!Input.GetKey(down) && 
			!Input.GetKey(left) && 
			!Input.GetKey(right) && 
			SteamControllerTest.Ins.getJoyHandle(deviceID, 0).x == 0&& 
			SteamControllerTest.Ins.getJoyHandle(deviceID, 0).y == 0)
		{
			outputUIcommand(UICommand.None);
		}
	}

	void outputUIcommand(UICommand cmd)
	{
		// preCmd is updated even when there is no target, and a destroyed target counts as absent.
		if (preCmd == cmd)
		{
			return;
		}
		if (targetUI)
		{
			targetUI.OnUICom(cmd, this);
		}
		preCmd = cmd;
	}

	public void PushInputKey()
	{
		// Diagonals are checked first, because && binds tighter than ||. The stick needs |x| > 0.2
		// and |y| > 0.5: for example, (-0.3, 0.6) gives UpLeft, while (-0.3, 0.4) falls through to
		// Left.
		if (Input.GetKey(left) && Input.GetKey(up) || 
			SteamControllerTest.Ins.getJoyHandle(deviceID, 0).x < -0.2f && 
			SteamControllerTest.Ins.getJoyHandle(deviceID, 0).y > 0.5f)
		{
			InputCommand(KeyType.UpLeft);
		}
		else if (Input.GetKey(right) && Input.GetKey(up) || 
			SteamControllerTest.Ins.getJoyHandle(deviceID, 0).x > 0.2f && 
			SteamControllerTest.Ins.getJoyHandle(deviceID, 0).y > 0.5f)
		{
			InputCommand(KeyType.UpRight);
		}
		else if (Input.GetKey(left) && Input.GetKey(down) || 
			SteamControllerTest.Ins.getJoyHandle(deviceID, 0).x < -0.2f && 
			SteamControllerTest.Ins.getJoyHandle(deviceID, 0).y < -0.5f)
		{
			InputCommand(KeyType.DownLeft);
		}
		else if (Input.GetKey(right) && Input.GetKey(down) || 
			SteamControllerTest.Ins.getJoyHandle(deviceID, 0).x > 0.2f && 
			SteamControllerTest.Ins.getJoyHandle(deviceID, 0).y < -0.5f)
		{
			InputCommand(KeyType.DownRight);
		}
		else if (Input.GetKey(left) || SteamControllerTest.Ins.getJoyHandle(deviceID, 0).x < -0.2f)
		{
			InputCommand(KeyType.Left);
		}
		else if (Input.GetKey(right) || SteamControllerTest.Ins.getJoyHandle(deviceID, 0).x > 0.2f)
		{
			InputCommand(KeyType.Right);
		}
		else if (Input.GetKey(up) || SteamControllerTest.Ins.getJoyHandle(deviceID, 0).y > 0.5f)
		{
			InputCommand(KeyType.Up);
		}
		else if (Input.GetKey(down) || SteamControllerTest.Ins.getJoyHandle(deviceID, 0).y < -0.5f)
		{
			InputCommand(KeyType.Down);
		}
		// Press and release are separate commands: a press sends P and a release sends PHold, and
		// buttons 1 to 3 follow the same pattern with K, E and S.
		if (Input.GetKeyDown(a) || GetKeyDown(0))
		{
			InputCommand(KeyType.P);
		}
		if (Input.GetKeyUp(a) || GetKeyUp(0))
		{
			InputCommand(KeyType.PHold);
		}
		if (Input.GetKeyDown(b) || GetKeyDown(1))
		{
			InputCommand(KeyType.K);
		}
		if (Input.GetKeyUp(b) || GetKeyUp(1))
		{
			InputCommand(KeyType.KHold);
		}
		if (Input.GetKeyDown(x) || GetKeyDown(2))
		{
			InputCommand(KeyType.E);
		}
		if (Input.GetKeyUp(x) || GetKeyUp(2))
		{
			InputCommand(KeyType.EHold);
		}
		if (Input.GetKeyDown(y) || GetKeyDown(3))
		{
			InputCommand(KeyType.S);
		}
		if (Input.GetKeyUp(y) || GetKeyUp(3))
		{
			InputCommand(KeyType.SHold);
		}
		// Idle depends only on directions; buttons held down do not block it.
		if (!Input.GetKey(up) &&
			!Input.GetKey(down) &&
			!Input.GetKey(left) &&
			!Input.GetKey(right) &&
			SteamControllerTest.Ins.getJoyHandle(deviceID, 0).x == 0 &&
			SteamControllerTest.Ins.getJoyHandle(deviceID, 0).y == 0)
		{
			InputCommand(KeyType.Idle);
		}
	}

	/// <summary>
	/// setCmd must have supplied a controller before the first command passes the repeat check.
	/// </summary>
	void InputCommand(KeyType type)
	{
		if (preKeyType == type)
		{
			return;
		}
		commandController.InputCommand(type);
		preKeyType = type;
	}

	/// <summary>
	/// prekey holds the controller buttons that are down, so each press and each release is
	/// reported once, also while other buttons are held.
	/// </summary>
	bool GetKeyDown(int key)
	{
		if (SteamControllerTest.Ins.getJoyButton(deviceID, key) && !prekey.Contains(key))
		{
			prekey.Add(key);
			return true;
		}
		return false;
	}

	bool GetKeyUp(int key)
	{
		// A release is reported only for a button whose press was recorded, and that record is
		// then cleared.
		if (!SteamControllerTest.Ins.getJoyButton(deviceID, key) && prekey.Contains(key))
		{
			prekey.Remove(key);
			return true;
		}
		return false;
	}
}
