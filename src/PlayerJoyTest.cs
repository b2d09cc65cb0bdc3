/*
 * Watches the connected controllers and captures input for rebinding. PlayerJoyCheck checks the
 * joystick list every 61st frame. It gives each newly named slot to player 1 first, then player 2,
 * through the static PlayerSave.Joy1id and Joy2id fields, and reloads the control settings after
 * each change. When a bound slot's name turns empty it shows a box and pauses. PlayerJoyTest is
 * armed by startTestKey. Each frame it then scans every KeyCode and the joystick axes, and passes
 * the first acceptable input to rootui. It records the input in hash, so binding the same input
 * again asks for confirmation first.
 */
using UnityEngine;
using System.Collections;


public class PlayerJoyCheck : MonoBehaviour {
    /// <summary>
    /// Frame counter; Update resets it each time the check runs.
    /// </summary>
    int checktime;
    // Use this  for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        checktime++;
        // The check fires when the count passes 60, so it runs once every 61 frames; the time
        // between checks depends on the frame rate.
        if (checktime > 60)
        {
            checktime = 0;
            checkJoy();
        }
    }
    void checkJoy()
    {
        // The array index is the controller slot. An empty name marks a slot whose controller was
        // unplugged. Slot i is shown to the user as i + 1.
        string[] strs = Input.GetJoystickNames();
        if (strs.Length > 0)
        {
            for (int i = 0; i < strs.Length; i++)
            {
                if (!string.IsNullOrEmpty(strs[i]))
                {
                    // An index already bound to either player is skipped, so a controller that
                    // stays connected is announced only once; with both players bound, a further
                    // controller is given to no one.
                    if (PlayerSave.Joy1id == i || PlayerSave.Joy2id == i || (PlayerSave.Joy1id >= 0 && PlayerSave.Joy2id >= 0))
                    {
                        continue;
                    }

                    if (PlayerSave.Joy1id != i && PlayerSave.Joy2id != i)
                    {
                        // Player 1 is filled first. For example, a named slot 0 seen while both
                        // ids are -1 sets Joy1id = 0, and a later slot 1 then sets Joy2id = 1.
                        if (PlayerSave.Joy1id >= 0)
                        {
                            Debug.Log("Joy2Controller " + i + " is connected using: " + strs[i]);
                            // The message text has "#" replaced by the player label and "@" by the
                            // 1-based slot number.
                            LoadingOrError.DynamicTopTipUI(Localization.Get("menu185").Replace("#", "Player2").Replace("@", (i + 1).ToString()));
                            PlayerSave.Joy2id = i;
                            // A time scale of 0 is set by the disconnect branch below, so plugging
                            // a controller back in closes that box and resumes play.
                            if (Time.timeScale == 0)
                            {
                                LoadingOrError.ClickMessageBoxButton(null);
                                Time.timeScale = 1;
                            }
                            // Reloads the bindings so the new assignment takes effect right away.
                            PlayerSave.ReadPlayerJoy();


                        }
                        else
                        {
                            Debug.Log("Joy1Controller " + i + " is connected using: " + strs[i]);
                            LoadingOrError.DynamicTopTipUI(Localization.Get("menu185").Replace("#", "Player1").Replace("@", (i + 1).ToString()));
                            PlayerSave.Joy1id = i;
                            if (Time.timeScale == 0)
                            {
                                LoadingOrError.ClickMessageBoxButton(null);
                                Time.timeScale = 1;
                            }
                            PlayerSave.ReadPlayerJoy();

                        }

                    }


                }
                else
                {

                    // A bound slot that now has an empty name means that player's controller
                    // dropped. Setting the id back to -1 lets the reconnect branch above bind it
                    // again, and the time scale stays at 0 until the box is answered or a
                    // controller returns.
                    if (PlayerSave.Joy1id == i)
                    {
                        Debug.Log("Joy1Controller: " + i + " is disconnected.");
                        LoadingOrError.ShowMessageBox(Localization.Get("menu186").Replace("#", "Player1"), delegate {
                            resumeGame();
                        });
                        PlayerSave.Joy1id = -1;
                        Time.timeScale = 0;
                    }
                    else if (PlayerSave.Joy2id == i)
                    {
                        Debug.Log("Joy2Controller: " + i + " is disconnected.");
                        LoadingOrError.ShowMessageBox(Localization.Get("menu186").Replace("#", "Player2"), delegate {
                            resumeGame();
                        });
                        
                        PlayerSave.Joy2id = -1;
                        Time.timeScale = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Callback of the disconnect message box; it undoes the pause set in checkJoy.
    /// </summary>
    void resumeGame()
    {
        Time.timeScale = 1;
    }
}
public class PlayerJoyTest : MonoBehaviour {
    public TutorialUI[] tutorial;
    public TutorialUI[] tutorial2;

    /// <summary>
    /// Name of the KeyCode released most recently while capture is on; empty means nothing caught
    /// yet.
    /// </summary>
    string currentButton = string.Empty;
    /// <summary>
    /// tempNum1/tempKey1 hold the joystick number and axis last seen strictly between 0 and 1, and
    /// tempNum2/tempKey2 the same for strictly between -1 and 0. Their different start values (-1
    /// and -2) keep the pairs from matching before both are observed.
    /// </summary>
    int tempNum1 = -1; //positive
    int tempKey1 = -1;

    int tempNum2 = -2; //negative
    int tempKey2 = -2;
    /// <summary>
    /// Stays 0 until an axis is accepted, and 0 means no axis captured.
    /// </summary>
    int joystickNum = 0;
    int joystickKey;
    /// <summary>
    /// Every input bound while this object lives. A key is stored under its name, an axis under the
    /// joystick number followed by the axis number, e.g. joystick 2 axis 4 as "24".
    /// </summary>
    public System.Collections.Hashtable hash = new System.Collections.Hashtable();
    bool startest = false;

    public BWUISystemView rootui;
    /// <summary>
    /// testtype 1 accepts only joystick buttons and axes, 2 only non-joystick keys. Axes are
    /// accepted only when teststep is 5 or 6.
    /// </summary>
    int testtype, teststep;
    /// <summary>
    /// Starts a capture and clears any half-seen input. Update does nothing until this has been
    /// called.
    /// </summary>
    public void startTestKey(int type, int step)
    {
        testtype = type;
        teststep = step;
        currentButton = string.Empty;
        joystickNum = 0;
        joystickKey = -1;
        tempNum1 = -1;
        tempKey1 = -1;

        tempNum2 = -2; //negative
        tempKey2 = -2;
        startest = true;
    }

    /// <summary>
    /// Binds a key in the UI, remembers it, and ends the capture.
    /// </summary>
    void endTestKey(string keyname)
    {
        rootui.setKey(keyname);
        Debug.Log("getkey = " + keyname);
        hash[keyname] = keyname;
        startest = false;
    }
    /// <summary>
    /// Binds an axis in the UI, remembers it under the device-plus-axis key, and ends the capture.
    /// </summary>
    void endTestJoy(int deviceID, int AxisID)
    {
        rootui.setJoy(deviceID,AxisID);
        Debug.Log("getaxis = " + AxisID);
        hash[deviceID.ToString() + AxisID.ToString()] = AxisID;
        startest = false;
    }
    void Update()

    {
        if (startest)
        {

            // All KeyCode values are checked every frame. If several are released in the same
            // frame, the last one in enumeration order wins.
            System.Array keyCodes = System.Enum.GetValues(typeof(KeyCode)); //pega todos os botões do joystick/teclado (incluindo mouse)
            for (int j = 0; j < keyCodes.Length; j++)
            {
                if (Input.GetKeyUp((KeyCode)keyCodes.GetValue(j))) // captura qualquer "pressionar" botão
                {
                    currentButton = keyCodes.GetValue(j).ToString();
                }
            }


            // Polls joysticks 1 to 4 and axes 0 to 11 by the names "joystick N analog M". Each of
            // these axis names must be defined in Unity's input settings, or GetAxis raises an
            // error.
            for (int i = 1; i < 5; i++)
            {
                for (int joyAxis = 0; joyAxis < 12; joyAxis++)
                {
                    // Values at full deflection are not recorded: 0.5 sets tempNum1/tempKey1, but
                    // exactly 1.0 does not.
                    if (Input.GetAxis("joystick " + i + " analog " + joyAxis) > 0 && Input.GetAxis("joystick " + i + " analog " + joyAxis) < 1)
                    {
                        tempNum1 = i;
                        tempKey1 = joyAxis;
                    }
                    if (Input.GetAxis("joystick " + i + " analog " + joyAxis) < 0 && Input.GetAxis("joystick " + i + " analog " + joyAxis) > -1)
                    {
                        tempNum2 = i;
                        tempKey2 = joyAxis;
                    }
                }
            }
            if (currentButton != string.Empty)
            {
                if (!currentButton.StartsWith("Mouse"))
                {
                    // && binds tighter than ||, so this reads: (joystick key and type 1) or
                    // (non-joystick key and type 2).
                    if (currentButton.StartsWith("Joystick") && testtype == 1 || (!currentButton.StartsWith("Joystick") && testtype == 2))
                    {
                        if (hash.ContainsKey(currentButton))
                        {
                            // For a repeat, endTestKey runs only on confirmation. The key is
                            // cleared once the box is up, so Cancel closes it and the capture
                            // waits for another key.
                            string usedKey = currentButton;
                            LoadingOrError.ShowChoiceBoxTip(Localization.Get("msg452"), delegate
                            {
                                endTestKey(usedKey);
                            });
                            currentButton = string.Empty;
                        }
                        else
                        {
                            endTestKey(currentButton);
                        }

                    }
                }
            }
            // The temp pairs keep their values across frames. For example, joystick 2 axis 4 read
            // at 0.3 on one frame and -0.3 on a later one makes both pairs (2,4) and passes this
            // test.
            if (tempNum1 == tempNum2 && tempKey1 == tempKey2 && testtype == 1) /// both axis are pressed at the same time, so it is equal to button now
            {
                if ((teststep == 6 || teststep == 5))
                {
                    joystickNum = tempNum1;
                    joystickKey = tempKey1;

                }

            }
            if (joystickNum != 0)
            {

                // Looks up the same device-plus-axis key that endTestJoy stores, e.g. "24".
                if (hash.ContainsKey(joystickNum.ToString() + joystickKey.ToString()))
                {
                    int usedNum = joystickNum;
                    int usedAxis = joystickKey;
                    LoadingOrError.ShowChoiceBoxTip(Localization.Get("msg452"), delegate
                    {
                        endTestJoy(usedNum, usedAxis);
                    });
                    // Return so a repeated axis waits for confirmation instead of being bound
                    // straight away. The capture starts over once the box is up, so Cancel closes
                    // it and the capture waits for another input.
                    startTestKey(testtype, teststep);
                    return;
                }
                endTestJoy(joystickNum, joystickKey);
            }
        }
    }
}
