/*
 * Bridges the Steam Controller to the game. On enable it starts the controller API, looks up
 * action-set, analog and digital handles from the names of its three enums, and publishes itself
 * as Ins. Each frame, Update polls the connected controllers every 61 frames and, depending on
 * crlsets, either turns stick and button input into synthetic key presses or lets the player joy
 * objects drive UI navigation. Other classes read input through getJoyButton and getJoyHandle, and
 * OnGUI draws a debug panel that Z toggles.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

using Steamworks;

public class SteamControllerTest : MonoBehaviour
{
	private enum EActionSets
	{
		InGameControls
	}

	private enum EAnalogActions
	{
		Move,
		Camera
	}

	private enum EDigitalActions
	{
		attackA,
		attackB,
		attackE,
		attackS,
		pauseMenu,
		camera_pan
	}

	bool m_ControllerInitialized = false;
	Vector2 m_ScrollPos = Vector2.zero;
	int m_nControllers;

	public static SteamControllerTest Ins;

	// SteamController data
	int m_nActionSets;

	int m_nInGameControlsAnalogActions;
	int m_nInGameControlsDigitalActions;

	// Names
	string[] m_ActionSetNames;

	string[] m_InGameControlsAnalogActionNames;
	string[] m_InGameControlsDigitalActionNames;

	// Handles
	ControllerActionSetHandle_t[] m_ActionSets;

	ControllerAnalogActionHandle_t[] m_InGameControlsAnalogActions;
	ControllerDigitalActionHandle_t[] m_InGameControlsDigitalActions;

	ControllerHandle_t[] m_ControllerHandles;

	private int tempNum = 0;
	private int checktime = 0;
	private byte perkey;
	CrlSets crlsets;
	private bool testUI;

	[DllImport("user32.dll", EntryPoint = "keybd_event")]
	public static extern void Keybd_event(byte bvk, byte bScan, int dwFlags, int dwExtraInfo);

	public void OnEnable()
	{
		m_ControllerInitialized = SteamController.Init();
		print("SteamController.Init() - " + m_ControllerInitialized);
		// The array has 16 slots, which GetConnectedControllers fills; controller index i in the
		// getters indexes this array. The array is rebuilt on every OnEnable, so its handles stay
		// empty until the next checkJoy or OnGUI refill.
		m_ControllerHandles = new ControllerHandle_t[16];

		if (m_ControllerInitialized)
		{
			Precache();
		}
		
		// Ins is set whether or not Init succeeded.
		Ins = this;
		PlayerSave.ReadPlayerJoy();
	}

	void OnDisable()
	{
		m_ControllerInitialized = false;
		SteamController.Shutdown();
	}

	/// <summary>
	/// Enum member names are the strings passed to the handle lookups, and enum order gives the
	/// indexes the getters take. For example, digital j = 4 is pauseMenu and analog j = 0 is Move.
	/// </summary>
	void Precache()
	{
		// Get the names of our action sets from our enum
		m_ActionSetNames = Enum.GetNames(typeof(EActionSets));

		// Keep track of how many action sets
		m_nActionSets = m_ActionSetNames.Length;

		// Create a new array of handles of the correct size
		m_ActionSets = new ControllerActionSetHandle_t[m_nActionSets];

		for (int i = 0; i < m_nActionSets; i++)
		{

			m_ActionSets[i] = SteamController.GetActionSetHandle(m_ActionSetNames[i]);
		}

		m_InGameControlsAnalogActionNames = Enum.GetNames(typeof(EAnalogActions));
		m_nInGameControlsAnalogActions = m_InGameControlsAnalogActionNames.Length;
		m_InGameControlsAnalogActions = new ControllerAnalogActionHandle_t[m_nInGameControlsAnalogActions];
		for (int i = 0; i < m_nInGameControlsAnalogActions; i++)
		{
			m_InGameControlsAnalogActions[i] = SteamController.GetAnalogActionHandle(m_InGameControlsAnalogActionNames[i]);
		}

		m_InGameControlsDigitalActionNames = Enum.GetNames(typeof(EDigitalActions));
		m_nInGameControlsDigitalActions = m_InGameControlsDigitalActionNames.Length;
		m_InGameControlsDigitalActions = new ControllerDigitalActionHandle_t[m_nInGameControlsDigitalActions];
		for (int i = 0; i < m_nInGameControlsDigitalActions; i++)
		{
			m_InGameControlsDigitalActions[i] = SteamController.GetDigitalActionHandle(m_InGameControlsDigitalActionNames[i]);
		}
	}

	void Update()
	{
		checktime++;
		// checktime counts up from 0, so checkJoy runs on the 61st frame and every 61 frames after
		// that.
		if (checktime > 60)
		{
			checktime = 0;
			checkJoy();
		}

		// With the zero value of CrlSets, the first controller's stick and buttons 0 and 1 become
		// key presses. Only one stick direction is sent per frame, with horizontal checked before
		// vertical, beyond a 0.2 dead zone.
		if (crlsets == default(CrlSets))
		{
			if (getJoyHandle(0, 0).x < -0.2f)
			{
				outputkey(65);
			}
			else if (getJoyHandle(0, 0).x > 0.2f)
			{
				outputkey(68);
			}
			else if (getJoyHandle(0, 0).y > 0.2f)
			{
				outputkey(87);
			}
			else if (getJoyHandle(0, 0).y < -0.2f)
			{
				outputkey(83);
			}
			if (getJoyButton(0, 0))
			{
				outputkey(13);//enter
			}
			if (getJoyButton(0, 1))
			{
				outputkey(73);//i
			}
			// Clearing perkey once the stick is exactly centred and both buttons are up lets the
			// same key be sent again.
			if (getJoyHandle(0, 0).x == 0 && getJoyHandle(0, 0).y == 0 && !getJoyButton(0, 0) && !getJoyButton(0, 1))
			{
				perkey = 0;
			}
		}
		else if (crlsets == CrlSets.select)
		{
			// In select mode, UI navigation goes through the player joy objects; the second one is
			// driven only in local versus fights.
			PlayerSave.steamcontrl[0].PushUIKey();
			if (ScenesMansger.FightType == FightType.LocalVS)
			{
				PlayerSave.steamcontrl[1].PushUIKey();
			}
		}
		else if (crlsets == CrlSets.fight && getJoyButton(0, 4))
		{
			outputkey(27);//esc
		}

		// Z toggles the OnGUI debug panel.
		if (Input.GetKeyDown(KeyCode.Z) && !testUI)
		{
			testUI = true;
		}
		else if (Input.GetKeyDown(KeyCode.Z) && testUI)
		{
			testUI = false;
		}
	}

	/// <summary>
	/// Drops a key equal to the last one sent, so a held stick or button gives one press instead of
	/// one per frame. Alternating between two keys still sends each one, because perkey follows the
	/// latest key.
	/// </summary>
	void outputkey(byte i)
	{
		if (i == perkey)
		{
			return;
		}
		perkey = i;
		Keybd_event(i,0,0,0);
		Keybd_event(i,0,1,0);
		// In keybd_event, flag 2 marks a key-up, so each call ends with the key released.
		Keybd_event(i,0,2,0);
	}

	/// <summary>
	/// tempNum holds the last seen controller count. Steps 0→1 and 1→2 announce the new player,
	/// re-run OnEnable and, if the game is paused, close the box and unpause. Steps 2→1 and 1→0
	/// show a box for the lost player and pause until resumeGame runs.
	/// </summary>
	void checkJoy()
	{
		if (!SteamManager.Initialized) { return; }

		m_nControllers = SteamController.GetConnectedControllers(m_ControllerHandles);
		if (m_nControllers == 1 && tempNum == 0)
		{
			tempNum = m_nControllers;
			LoadingOrError.DynamicTopTipUI(Localization.Get("menu185").Replace("#","Player1"));
			// OnEnable replaces m_ControllerHandles with an empty array, so reads use unfilled
			// handles until the next refill.
			OnEnable();

			if (Time.timeScale == 0)
			{
				LoadingOrError.ClickMessageBoxButton(null);
				Time.timeScale = 1;
			}
		}
		if (m_nControllers == 2 && tempNum == 1)
		{
			tempNum = m_nControllers;
			LoadingOrError.DynamicTopTipUI(Localization.Get("menu185").Replace("#","Player2"));
			OnEnable();

			if (Time.timeScale == 0)
			{
				LoadingOrError.ClickMessageBoxButton(null);
				Time.timeScale = 1;
			}
		}

		if (m_nControllers == 1 && tempNum == 2)
		{
			tempNum = m_nControllers;
			LoadingOrError.ShowMessageBox(Localization.Get("menu186").Replace("#","Player2"), resumeGame);
			Time.timeScale = 0;
		}
		if (m_nControllers == 0 && tempNum == 1)
		{
			tempNum = m_nControllers;
			LoadingOrError.ShowMessageBox(Localization.Get("menu186").Replace("#","Player1"), resumeGame);
			Time.timeScale = 0;
		}
	}

	/// <summary>
	/// This is the message-box callback: it unpauses and re-runs controller setup.
	/// </summary>
	void resumeGame()
	{
		Time.timeScale = 1;
		OnEnable();
	}

	public void setJoymode(CrlSets UIcrl)
	{
		crlsets = UIcrl;
	}
	/// <summary>
	/// The guard compares i only with the 16-slot array, not with the connected count, so a slot
	/// with no controller reads an unfilled handle. RunFrame runs before each read, and j indexes
	/// EDigitalActions.
	/// </summary>
	public bool getJoyButton(int i, int j)
	{
		if (i >= m_ControllerHandles.Length)
		{
			return false;
		}
		SteamController.RunFrame();
		return SteamController.GetDigitalActionData(m_ControllerHandles[i], m_InGameControlsDigitalActions[j]).bState != 0 ? true : false;
	}
	/// <summary>
	/// Returns (0,0) for a slot past the array; otherwise it returns analog action j (0 Move, 1
	/// Camera) of slot i.
	/// </summary>
	public Vector2 getJoyHandle(int i, int j)
	{
		Vector2 h = new Vector2(0f, 0f);
		if (i >= m_ControllerHandles.Length)
		{
			return h;
		}
		SteamController.RunFrame();
		ControllerAnalogActionData_t an = SteamController.GetAnalogActionData(m_ControllerHandles[i], m_InGameControlsAnalogActions[j]);
		h.x = an.x;
		h.y = an.y;
		return h;
	}
	/// <summary>
	/// For a slot past the array, a localized tip is shown instead of the binding panel.
	/// </summary>
	public void showPanel(int i)
	{
		if (i >= m_ControllerHandles.Length)
		{
			LoadingOrError.DynamicTopTipUI(Localization.Get("menu197"));
			return;
		}
		SteamController.ShowBindingPanel(m_ControllerHandles[i]);
	}

	public void OnGUI()
	{
		if (!testUI)
		{
			return;
		}

		// A fixed 200-pixel column at the right edge holds the summary; the scroll view on the
		// left lists each controller.
		GUILayout.BeginArea(new Rect(Screen.width - 200, 0, 200, Screen.height));

		GUILayout.Label("Variables:");
		GUILayout.Label("m_ControllerInitialized: " + m_ControllerInitialized);
		GUILayout.Label("m_nControllers: " + m_nControllers);

		GUILayout.EndArea();

		GUILayout.BeginVertical("box");

		m_ScrollPos = GUILayout.BeginScrollView(m_ScrollPos, GUILayout.Width(415), GUILayout.Height(Screen.height - 33));

		// GUILayout needs every Begin call matched by an End, so the early return closes both
		// groups.
		if (!m_ControllerInitialized)
		{
			GUILayout.EndScrollView();
			GUILayout.EndVertical();
			return;
		}


		// This also refreshes the shared m_nControllers and handle array that checkJoy and the
		// getters use.
		m_nControllers = SteamController.GetConnectedControllers(m_ControllerHandles);
		GUILayout.Label("GetConnectedControllers(m_ControllerHandles) : " + m_nControllers);


		for (int i = 0; i < m_nControllers; i++)
		{
			GUILayout.Label("Controller " + i + " - " + m_ControllerHandles[i]);

			for (int j = 0; j < m_nActionSets; j++)
			{
				if (GUILayout.Button("ActivateActionSet(" + m_ControllerHandles[i] + "-" + m_ActionSets[j] + ")"))
				{
					SteamController.ActivateActionSet(m_ControllerHandles[i], m_ActionSets[j]);
				}
			}
			GUILayout.Label("GetCurrentActionSet: " + SteamController.GetCurrentActionSet(m_ControllerHandles[i]));

			GUILayout.Label("InGameControls Digital Actions:");
			for (int j = 0; j < m_nInGameControlsDigitalActions; j++)
			{
				ControllerDigitalActionData_t data = SteamController.GetDigitalActionData(m_ControllerHandles[i], m_InGameControlsDigitalActions[j]);
				GUILayout.Label("GetDigitalActionData(" + m_ControllerHandles[i] + ", " + m_InGameControlsDigitalActions[j] +
				") - " + data.bState + " -- " + data.bActive +
				" -- " + m_InGameControlsDigitalActionNames[j]);
			}

			GUILayout.Label("InGameControls Analog Actions:");
			for (int j = 0; j < m_nInGameControlsAnalogActions; j++)
			{
				ControllerAnalogActionData_t data = SteamController.GetAnalogActionData(m_ControllerHandles[i], m_InGameControlsAnalogActions[j]);
				GUILayout.Label("GetAnalogActionData(" + m_ControllerHandles[i] + " - " + m_InGameControlsAnalogActions[j] + ") : " + data.x + "--" + data.y);
			}

			GUILayout.Label("InGameControls Type:" + crlsets);
		}


		GUILayout.EndScrollView();

		GUILayout.EndVertical();
	}
}
