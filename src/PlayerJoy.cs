/*
 * Translates one player's keyboard keys and joystick axes into menu commands and gameplay key
 * events. setJoy and setKey parse saved bindings and widen the control type, so a player bound to
 * both becomes All and reads either device. PushUIKey, polled by its caller, sends direction,
 * confirm and cancel commands to the selected UIJoySelect and suppresses repeats of the same
 * command. setTarget and backLayer move that selection between UI layers. PushInputKey turns the
 * same bindings into KeyType events for the CommandController given to setCmd, which must be set
 * before it is polled.
 */
using UnityEngine;
using System.Collections.Generic;
public class PlayerJoy
{
    /// <summary>
    /// Passed to every UIJoySelect call as this player's number.
    /// </summary>
    public int ID;
    public CtrlType type;
    public int deviceID;
    public List<string> Joysave;
    public List<string> Keysave;
    /// <summary>
    /// Unity input axis names from the joystick binding; read only in Joystick and All modes, which
    /// only setJoy or setKey after setJoy can produce.
    /// </summary>
    string UDChannel;
    string LRChannel;

    /// <summary>
    /// Joystick buttons; the lower-case a, b, x, y below are the keyboard counterparts set by
    /// setKey.
    /// </summary>
    KeyCode A;
    KeyCode B;
    KeyCode X;
    KeyCode Y;
    KeyCode up;
    KeyCode down;
    KeyCode left;
    KeyCode right;

    KeyCode a;
    KeyCode b;
    KeyCode x;
    KeyCode y;

    UIJoySelect targetUI;
    /// <summary>
    /// Last command sent to the UI, used to drop consecutive duplicates.
    /// </summary>
    UICommand preCmd;
    /// <summary>
    /// The widget last left on each layer, keyed by layer number, for backLayer to return to.
    /// </summary>
    Dictionary<int, UIJoySelect> layerSelect = new Dictionary<int, UIJoySelect>();
    CommandController commandController;
    public PlayerJoy()
    {
        Joysave = new List<string>();
        Keysave = new List<string>();
    }
    public void setJoy(List<string> joysave)
    {
        // An empty list keeps the previous bindings and type. Otherwise at least six entries are
        // needed: horizontal axis, vertical axis, then KeyCode names for A, B, X, Y. Enum.Parse
        // throws on a name that is not a KeyCode member.
        if(joysave.Count == 0)
        {
            return;
        }
        Joysave = joysave;
        LRChannel = joysave[0];
        UDChannel = joysave[1];
        A = (KeyCode)System.Enum.Parse(typeof(KeyCode), joysave[2]);
        B = (KeyCode)System.Enum.Parse(typeof(KeyCode), joysave[3]);
        X = (KeyCode)System.Enum.Parse(typeof(KeyCode), joysave[4]);
        Y = (KeyCode)System.Enum.Parse(typeof(KeyCode), joysave[5]);
        // Joystick bindings added to keyboard ones give All; otherwise the player becomes
        // joystick-only.
        if (type == CtrlType.Keybord || type == CtrlType.All)
        {
            type = CtrlType.All;
        }
        else {
            type = CtrlType.Joystick;
        }
    }
    public void setKey(List<string> keysave)
    {
        if (keysave.Count == 0)
        {
            return;
        }
        Keysave = keysave;
        // Expects eight KeyCode names in the order left, right, up, down, a, b, x, y.
        left = (KeyCode)System.Enum.Parse(typeof(KeyCode), keysave[0]);
        right = (KeyCode)System.Enum.Parse(typeof(KeyCode), keysave[1]);
        up = (KeyCode)System.Enum.Parse(typeof(KeyCode), keysave[2]);
        down = (KeyCode)System.Enum.Parse(typeof(KeyCode), keysave[3]);
        a = (KeyCode)System.Enum.Parse(typeof(KeyCode), keysave[4]);
        b = (KeyCode)System.Enum.Parse(typeof(KeyCode), keysave[5]);
        x = (KeyCode)System.Enum.Parse(typeof(KeyCode), keysave[6]);
        y = (KeyCode)System.Enum.Parse(typeof(KeyCode), keysave[7]);
        // Mirrors setJoy: keyboard bindings added to joystick ones give All.
        if (type == CtrlType.Joystick || type == CtrlType.All)
        {
            type = CtrlType.All;
        }
        else
        {
            type = CtrlType.Keybord;
        }
    }
    public void setTarget(UIJoySelect target)
    {
        if (targetUI != null)
        {
            // Leaving for another layer marks the old widget with setpicEnter and records it under
            // its layer; moves within one layer record nothing.
            if(targetUI.Layer != target.Layer)
            {
                targetUI.setpicEnter(ID, true);
                layerSelect[targetUI.Layer] = targetUI;
            }
        }
        targetUI = target;
        target.selected(ID);
        // DontRequireReceiver lets a target without an OnJoySelect handler be selected without a
        // Unity error.
        target.gameObject.SendMessage("OnJoySelect", SendMessageOptions.DontRequireReceiver);
    }
    void backLayer()
    {
        // Layer 0 has no stored parent, so selection falls back to UIJoySelect.last.
        if(targetUI.Layer == 0)
        {
            targetUI = UIJoySelect.last;
            targetUI.selected(ID);
            return;
        }
        if(layerSelect.Count == 0)
        {
            return;
        }
        // Returns to the highest stored layer: with layers {1, 3} recorded, selection goes back to
        // layer 3's widget. The entry stays, so a later back lands there again unless setTarget
        // overwrites it.
        int max = 0;
        foreach(int key in layerSelect.Keys)
        {
            if(key > max)
            {
                max = key;
            }
        }
        targetUI = layerSelect[max];
        targetUI.selected(ID);
    }
    public void setCmd(CommandController cmdController)
    {
        commandController = cmdController;
    }

    public void PushUIKey()
    {
        switch (type)
        {
            case CtrlType.All:
                // Only one direction is sent per poll, tested as left, right, up, down; confirm
                // and cancel are checked separately and can follow in the same poll.
                if (Input.GetKey(left) || Input.GetAxis(LRChannel) < 0)
                {
                    outputUIcommand(UICommand.Left);
                }
                else if (Input.GetKeyDown(right) || Input.GetAxis(LRChannel) > 0)
                {
                    outputUIcommand(UICommand.Right);
                }
                else if (Input.GetKey(up) || Input.GetAxis(UDChannel) > 0)
                {
                    outputUIcommand(UICommand.Up);
                }
                else if (Input.GetKey(down) || Input.GetAxis(UDChannel) < 0)
                {
                    outputUIcommand(UICommand.Down);
                }
                if (Input.GetKeyDown(A) || Input.GetKeyDown(a))
                {
                    outputUIcommand(UICommand.Enter);
                }
                if (Input.GetKeyDown(B) || Input.GetKeyDown(b))
                {
                    outputUIcommand(UICommand.Esc);
                    // Esc reaches the current widget before backLayer moves the selection.
                    backLayer();
                }
                if (!Input.GetKey(A) && !Input.GetKey(B) && !Input.GetKey(a) && !Input.GetKey(b) && !Input.GetKey(up) && !Input.GetKey(down) && !Input.GetKey(left) && !Input.GetKey(right) && Input.GetAxis(LRChannel) == 0 && Input.GetAxis(UDChannel) == 0)
                {
                    // Sent only when every bound key is up and both axes read exactly 0; it
                    // replaces preCmd, so the next press of the same direction is delivered again.
                    outputUIcommand(UICommand.None);
                }
                break;
            case CtrlType.Joystick:
                if (Input.GetAxis(LRChannel) < 0)
                {
                    outputUIcommand(UICommand.Left);
                }
                else if (Input.GetAxis(LRChannel) > 0)
                {
                    outputUIcommand(UICommand.Right);
                }
                else if (Input.GetAxis(UDChannel) > 0)
                {
                    outputUIcommand(UICommand.Up);
                }
                else if (Input.GetAxis(UDChannel) < 0)
                {
                    outputUIcommand(UICommand.Down);
                }
                if (Input.GetKeyDown(A))
                {
                    outputUIcommand(UICommand.Enter);
                }
                if (Input.GetKeyDown(B))
                {
                    outputUIcommand(UICommand.Esc);
                    backLayer();
                }
                if (!Input.GetKey(A) && !Input.GetKey(B) && Input.GetAxis(LRChannel) == 0 && Input.GetAxis(UDChannel) == 0)
                {
                    outputUIcommand(UICommand.None);
                }
                break;
            case CtrlType.Keybord:
                if (Input.GetKey(left))
                {
                    outputUIcommand(UICommand.Left);
                }
                else if (Input.GetKeyDown(right))
                {
                    outputUIcommand(UICommand.Right);
                }
                else if (Input.GetKey(up))
                {
                    outputUIcommand(UICommand.Up);
                }
                else if (Input.GetKey(down))
                {
                    outputUIcommand(UICommand.Down);
                }
                if (Input.GetKeyDown(a))
                {
                    outputUIcommand(UICommand.Enter);
                }
                if (Input.GetKeyDown(b))
                {
                    outputUIcommand(UICommand.Esc);
                    backLayer();
                }
                if (!Input.GetKey(a) && !Input.GetKey(b) && !Input.GetKey(up) && !Input.GetKey(down) && !Input.GetKey(left) && !Input.GetKey(right))
                {
                    outputUIcommand(UICommand.None);
                }
                break;
        }
    }
    void outputUIcommand(UICommand cmd)
    {
        // Holding left delivers Left once, and Left is sent again only after some other command,
        // usually None, has gone through.
        if (preCmd == cmd)
        {
            return;
        }
        // Unity's object test is false for a missing or destroyed widget; the command is then
        // dropped but still recorded in preCmd.
        if (targetUI)
        {
            targetUI.OnUICom(cmd, this);
        }
        preCmd = cmd;
    }

    public void PushInputKey()
    {
        switch (type)
        {
            case CtrlType.All:
                // Diagonals are tested before single directions, with dead zones of 0.2
                // horizontally and 0.5 vertically: LR -0.3 with UD 0.6 gives UpLeft, while UD 0.4
                // gives plain Left.
                if ((Input.GetKey(left) && Input.GetKey(up)) || (Input.GetAxis(LRChannel) < -0.2f && Input.GetAxis(UDChannel) > 0.5f))
                {
                    InputCommand(KeyType.UpLeft);
                }
                else if ((Input.GetKey(right) && Input.GetKey(up)) || (Input.GetAxis(LRChannel) > 0.2f && Input.GetAxis(UDChannel) > 0.5f))
                {
                    InputCommand(KeyType.UpRight);
                }
                else if ((Input.GetKey(left) && Input.GetKey(down)) || (Input.GetAxis(LRChannel) < -0.2f && Input.GetAxis(UDChannel) < -0.5f))
                {
                    InputCommand(KeyType.DownLeft);
                }
                else if ((Input.GetKey(right) && Input.GetKey(down))||(Input.GetAxis(LRChannel) > 0.2f && Input.GetAxis(UDChannel) < -0.5f))
                {
                    InputCommand(KeyType.DownRight);
                }
                else if (Input.GetKey(left) || Input.GetAxis(LRChannel) < - 0.2f)
                {
                    InputCommand(KeyType.Left);
                }
                else if (Input.GetKey(right) || Input.GetAxis(LRChannel) > 0.2f)
                {
                    InputCommand(KeyType.Right);
                }
                else if (Input.GetKey(up) || Input.GetAxis(UDChannel) > 0.5f)
                {
                    InputCommand(KeyType.Up);
                }
                else if (Input.GetKey(down) || Input.GetAxis(UDChannel) < -0.5f)
                {
                    InputCommand(KeyType.Down);
                }
                // Presses send P, K, E or S and releases send the matching Hold value, each
                // independent of the direction tests.
                if (Input.GetKeyDown(A) || Input.GetKeyDown(a))
                {
                    InputCommand(KeyType.P);
                }
                if (Input.GetKeyUp(A) || Input.GetKeyUp(a))
                {
                    InputCommand(KeyType.PHold);
                }
                if (Input.GetKeyDown(B) || Input.GetKeyDown(b))
                {
                    InputCommand(KeyType.K);
                }
                if (Input.GetKeyUp(B) || Input.GetKeyUp(b))
                {
                    InputCommand(KeyType.KHold);
                }
                if (Input.GetKeyDown(X) || Input.GetKeyDown(x))
                {
                    InputCommand(KeyType.E);
                }
                if (Input.GetKeyUp(X) || Input.GetKeyUp(x))
                {
                    InputCommand(KeyType.EHold);
                }
                if (Input.GetKeyDown(Y) || Input.GetKeyDown(y))
                {
                    InputCommand(KeyType.S);
                }
                if (Input.GetKeyUp(Y) || Input.GetKeyUp(y))
                {
                    InputCommand(KeyType.SHold);
                }
                // Unlike the UI path, these events are not deduplicated, so a held direction or
                // Idle is forwarded on every poll.
                if (!Input.GetKey(up) && !Input.GetKey(down) && !Input.GetKey(left) && !Input.GetKey(right) && Input.GetAxis(LRChannel) == 0 && Input.GetAxis(UDChannel) == 0)
                {
                    InputCommand(KeyType.Idle);
                }
                break;
            case CtrlType.Joystick:
                if (Input.GetAxis(LRChannel) < -0.2f && Input.GetAxis(UDChannel) > 0.5f)
                {
                    InputCommand(KeyType.UpLeft);
                }
                else if (Input.GetAxis(LRChannel) > 0.2f && Input.GetAxis(UDChannel) > 0.5f)
                {
                    InputCommand(KeyType.UpRight);
                }
                else if (Input.GetAxis(LRChannel) < -0.2f && Input.GetAxis(UDChannel) < -0.5f)
                {
                    InputCommand(KeyType.DownLeft);
                }
                else if (Input.GetAxis(LRChannel) > 0.2f && Input.GetAxis(UDChannel) < -0.5f)
                {
                    InputCommand(KeyType.DownRight);
                }
                else if (Input.GetAxis(LRChannel) < -0.2f)
                {
                    InputCommand(KeyType.Left);
                }
                else if (Input.GetAxis(LRChannel) > 0.2f)
                {
                    InputCommand(KeyType.Right);
                }
                else if (Input.GetAxis(UDChannel) > 0.5f)
                {
                    InputCommand(KeyType.Up);
                }
                else if (Input.GetAxis(UDChannel) < -0.5f)
                {
                    InputCommand(KeyType.Down);
                }
                if (Input.GetKeyDown(A))
                {
                    InputCommand(KeyType.P);
                }
                if (Input.GetKeyUp(A))
                {
                    InputCommand(KeyType.PHold);
                }
                if (Input.GetKeyDown(B))
                {
                    InputCommand(KeyType.K);
                }
                if (Input.GetKeyUp(B))
                {
                    InputCommand(KeyType.KHold);
                }
                if (Input.GetKeyDown(X))
                {
                    InputCommand(KeyType.E);
                }
                if (Input.GetKeyUp(X))
                {
                    InputCommand(KeyType.EHold);
                }
                if (Input.GetKeyDown(Y))
                {
                    InputCommand(KeyType.S);
                }
                if (Input.GetKeyUp(Y))
                {
                    InputCommand(KeyType.SHold);
                }
                // Idle needs both axes at exactly 0, so a stick resting inside the dead zone sends
                // neither a direction nor Idle.
                if (Input.GetAxis(LRChannel) == 0 && Input.GetAxis(UDChannel) == 0)
                {
                    InputCommand(KeyType.Idle);
                }
                break;
            case CtrlType.Keybord:
                // A diagonal needs both keys held; if left and right are both down, left wins.
                if (Input.GetKey(left) && Input.GetKey(up))
                {
                    InputCommand(KeyType.UpLeft);
                }
                else if (Input.GetKey(right) && Input.GetKey(up))
                {
                    InputCommand(KeyType.UpRight);
                }
                else if (Input.GetKey(left) && Input.GetKey(down))
                {
                    InputCommand(KeyType.DownLeft);
                }
                else if (Input.GetKey(right) && Input.GetKey(down))
                {
                    InputCommand(KeyType.DownRight);
                }
                else if (Input.GetKey(left))
                {
                    InputCommand(KeyType.Left);
                }
                else if (Input.GetKey(right))
                {
                    InputCommand(KeyType.Right);
                }
                else if (Input.GetKey(up))
                {
                    InputCommand(KeyType.Up);
                }
                else if (Input.GetKey(down))
                {
                    InputCommand(KeyType.Down);
                }
                if (Input.GetKeyDown(a))
                {
                    InputCommand(KeyType.P);
                }
                if (Input.GetKeyUp(a))
                {
                    InputCommand(KeyType.PHold);
                }
                if (Input.GetKeyDown(b))
                {
                    InputCommand(KeyType.K);
                }
                if (Input.GetKeyUp(b))
                {
                    InputCommand(KeyType.KHold);
                }
                if (Input.GetKeyDown(x))
                {
                    InputCommand(KeyType.E);
                }
                if (Input.GetKeyUp(x))
                {
                    InputCommand(KeyType.EHold);
                }
                if (Input.GetKeyDown(y))
                {
                    InputCommand(KeyType.S);
                }
                if (Input.GetKeyUp(y))
                {
                    InputCommand(KeyType.SHold);
                }
                if (!Input.GetKey(up) && !Input.GetKey(down) && !Input.GetKey(left) && !Input.GetKey(right))
                {
                    InputCommand(KeyType.Idle);
                }
                break;
        }
    }
    void InputCommand(KeyType type)
    {
        // commandController must have been supplied by setCmd, or this call throws.
        commandController.InputCommand(type);
    }
}
