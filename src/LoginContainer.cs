/*
 * Runs the login screen. Awake registers handlers for the nickname-needed and ready-to-fight
 * events, restores saved credentials when the save flag reads "True", and applies saved resolution
 * and quality settings. Start fills the character set used to reject role names. Buttons move
 * between the login, registration, agreement and role-name panels by toggling their active state.
 * Login and LoginSuccess both reinitialise ServerData, clear every EventManager listener and load
 * Main.
 */
using UnityEngine;
using Assets.Scripts.Serclass;
using System.Collections.Generic;

public class LoginContainer : MonoBehaviour {

    public UIInput userInputName;				//用户名输入框
    public UIInput userInputPW;					//密码输入框

    public UIToggle checkboxState;				//是否选中保存用户名密码
    private string isSaveInfo = "isSave";       //是否保存密码
    private string saveUserName = "userName";   //保存的用户名
    private string saveUserPW = "userPW";       //保存的用户密码
    /// <summary>
    /// Holds the stored save flag as text. Only the exact string "True", as written by
    /// bool.ToString, counts as checked.
    /// </summary>
    private string getSaveState;

    public UIInput userRegistrationName;		//用户注册面板    邮箱输入框
    public UIInput userRegistrationPWA;			//用户注册面板    密码输入框A
    public UIInput userRegistrationPWB;			//用户注册面板    密码输入框B

    public UIInput userNameInput;                //角色名称输入框
    public UILabel tipLabel;

    public UIToggle userAgreement;               //用户注册面板    是否同意用户协议
    public GameObject loginPanel;				//用户登录面板
    public GameObject registrationPanel;			//用户注册面板
    public GameObject userAgreementPanel;          //用户协议面板
    public GameObject createUserNamePanel;			//用户建立角色面板

    public UILabel versionCode;					//版本号 在界面上
    public GameObject inputErrorPanel;			//用户输入框出错面板
    public GameObject messageBoxPanel;			//通用提示框面板
    public GameObject topTip;					//导航栏

    private List<char> specialCharList;           //特殊字符集合
	private GameObject messageBox;				//通用消息提示框所生成的物体
	private char specialChar;					//是否有特殊字符
	private int specialCharIndex;				//是否有特殊字符标记

	void Start()
	{
		versionCode.text = Localization.Get("msg020") + " 0.92";
		// Role names containing any of these characters, including the space, are rejected by
		// ClickCreateUserNameButton. The list is filled here in Start, which Unity runs after
		// Awake.
		specialCharList = new List<char>();
		specialCharList.Add('~');
		specialCharList.Add('`');
		specialCharList.Add('!');
		specialCharList.Add('@');
		specialCharList.Add('#');
		specialCharList.Add('$');
		specialCharList.Add('%');
		specialCharList.Add('^');
		specialCharList.Add('&');
		specialCharList.Add('*');
		specialCharList.Add('(');
		specialCharList.Add(')');
		specialCharList.Add('_');
		specialCharList.Add('-');
		specialCharList.Add('+');
		specialCharList.Add('=');
		specialCharList.Add('|');
		specialCharList.Add('}');
		specialCharList.Add('{');
		specialCharList.Add('[');
		specialCharList.Add(']');
		specialCharList.Add(':');
		specialCharList.Add(';');
		specialCharList.Add('"');
		specialCharList.Add(' ');
		specialCharList.Add('<');
		specialCharList.Add(',');
		specialCharList.Add('.');
		specialCharList.Add('/');
	}

	void Awake () 
	{

        // Both listeners are removed wholesale by EventManager.ClearAllListener in Login and
        // LoginSuccess before the scene change.
        EventManager.AddEventListener(ConstantData.NEED_CREAT_NICKNAME_EVENT, NeedCreatNickName);
        EventManager.AddEventListener(ConstantData.NET_READY_TO_START_FIGHT, LoginSuccess);
        // PlayerPrefs.GetString returns an empty string for a key never saved, so on a first run
        // the toggle and inputs are left untouched.
        getSaveState = PlayerPrefs.GetString(isSaveInfo);
		if(getSaveState.Equals("True"))
		{
			checkboxState.value = true;
			userInputName.value = PlayerPrefs.GetString(saveUserName);
			userInputPW.value = PlayerPrefs.GetString(saveUserPW);
		}
		Singleton<ServerData>.Instance.DataInit ();

        // A missing fullScreen value defaults to 1, so windowed mode needs a saved value other
        // than 1.
        int winModeVle = PlayerSave.loadInt("fullScreen", 1);
        bool fullScr = winModeVle == 1 ? true : false;
        string resolution = PlayerSave.loadSetting("Resoluts", "AUTO");
        // AUTO takes the width and height of the last entry in Screen.resolutions.
        if (resolution == "AUTO")
        {
            Resolution[] res = Screen.resolutions;
            Screen.SetResolution(res[res.Length - 1].width, res[res.Length - 1].height, fullScr);
        }
        else
        {
            // A stored value has the form width*height; for example, "1920*1080" splits into 1920
            // and 1080. A value without a star, or with a non-numeric part, makes this step throw.
            string[] ski = resolution.Split("*".ToCharArray());
            Screen.SetResolution(int.Parse(ski[0]), int.Parse(ski[1]), fullScr);
        }

        // The defaults are vSync 1 and anti-aliasing 4. Motion blur is off unless the saved
        // MotionBlur value is exactly 1.
        QualitySettings.vSyncCount = PlayerSave.loadInt("vSyncCount", 1);
        QualitySettings.antiAliasing = PlayerSave.loadInt("FrameAntis", 4);

        int MotionBlu = PlayerSave.loadInt("MotionBlur", 0);

        ProFiles.Instance.setMotionBlur(MotionBlu == 1 ? true : false);
    }


    /// <summary>
    /// Handles the ready-to-fight event. It reinitialises ServerData, drops all listeners including
    /// this one, then loads Main.
    /// </summary>
    void LoginSuccess()
    {
        Singleton<ServerData>.Instance.DataInit();
        EventManager.ClearAllListener();
        BWUILoadingView.LoadingLevel("Main");
    }


    private void NeedCreatNickName()
    {
        createUserNamePanel.SetActive(true);
        registrationPanel.SetActive(false);
        loginPanel.SetActive(false);
    }

    /// <summary>
    /// 登录按钮响应
    /// </summary>
    public void Login()
    {
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
        // playerData is replaced with a fresh PlayerInfo before DataInit, then the same exit path
        // as LoginSuccess follows. The input fields are not read here.
        Singleton<ServerData>.Instance.playerData = new PlayerInfo();
        Singleton<ServerData>.Instance.DataInit();
        EventManager.ClearAllListener();
        BWUILoadingView.LoadingLevel("Main");
    }


    /// <summary>
    /// 连接到服务器
    /// </summary>
    public void ConnectToServer()		//连接服务器    判断用户输入是否为空
    {
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
        string name = userInputName.value;
        string pw = userInputPW.value;
        // An empty user name or password spawns a message box under Camera/Panel/TipsContainer.
        // Otherwise only IsSaveInfo runs.
        if ((string.IsNullOrEmpty(name)) || (string.IsNullOrEmpty(pw)))
		{
			// The box is kept in messageBox so that OKMessageButton, wired to its OK button below,
			// can destroy it.
			messageBox = NGUITools.AddChild(transform.gameObject.transform.Find("Camera/Panel/TipsContainer").gameObject, messageBoxPanel);
			messageBox.transform.Find("ContentLabel").GetComponent<UILabel>().text = Localization.Get("msg009");
			UIEventListener.Get(messageBox.transform.Find("OKButton").gameObject).onClick = OKMessageButton;
		}
		else
		{
			IsSaveInfo();
		}
	}

	/// <summary>
	/// 用户登录界面出错 点击OK
	/// </summary>
    private void OKMessageButton(GameObject go) 
	{
		AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
		Destroy(messageBox);
	}

	/// <summary>
	/// 是否存贮账号密码信息 初始化 网络游戏 声音 等
	/// </summary>
	public void IsSaveInfo()
	{
		bool getState = checkboxState.value;
        // The toggle is written as "True" or "False" and read back, and that text decides whether
        // the current name and password are stored or both keys are overwritten.
        PlayerPrefs.SetString(isSaveInfo, getState.ToString());
		// BackGroundMusic is set to 1 on every call, whatever the toggle says.
		PlayerPrefs.SetInt("BackGroundMusic", 1);						//初始化背景音乐
		getSaveState = PlayerPrefs.GetString(isSaveInfo);
		if (getSaveState.Equals("True"))
		{
			PlayerPrefs.SetString(saveUserName, userInputName.value);
			PlayerPrefs.SetString(saveUserPW, userInputPW.value);
		}
		else
		{
			PlayerPrefs.SetString(saveUserName, null);
			PlayerPrefs.SetString(saveUserPW, null);
		}
	}

	/// <summary>
	/// 新用户向导按钮
	/// </summary>
	public void ClickNewUserButton()
	{
		AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
		loginPanel.SetActive(false);
		registrationPanel.SetActive (true);
	}


	/// <summary>
	/// 从注册界面返回身份确认界面
	/// </summary>
	public void ClickUserBackButton ()
	{
		AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
		loginPanel.SetActive(true);
		registrationPanel.SetActive(false);
	}


	/// <summary>
	/// 账号注册
	/// </summary>
	public void UserRegistration()
	{
		string userName = userRegistrationName.value;		//取出用户输入的信息  用户名
		string userPWA = userRegistrationPWA.value;			//密码
		string userPWB = userRegistrationPWB.value;			//密码
		AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
		// Nothing happens unless the agreement toggle is on. Then all three fields must be
		// non-empty and the two passwords equal before SendToServerMessage is handed to
		// NetWorkOutTime.Intence.RunOpenLoading. Equals is ordinal, so case matters.
		if (userAgreement.value)	 //判断注册的信息是否为空
		{//如果输入信息不完整  给用户提示
			if((string.IsNullOrEmpty(userName)) || (string.IsNullOrEmpty(userPWA)) || (string.IsNullOrEmpty(userPWB)))
			{
				// The box's button is wired to OnMessageBoxButton, which deactivates
				// messageBoxPanel.
				LoadingOrError.ShowMessageBox (Localization.Get ("msg009"), OnMessageBoxButton);
				NetWorkOutTime.Intence.CloseLoading ();
			}
			else if (userPWA.Equals(userPWB))		//再次确认密码是否一致
			{

				NetWorkOutTime.Intence.RunOpenLoading (SendToServerMessage); 
			}
			else           //密码不一致
			{
				// A password mismatch shows msg106 with no callback attached.
				LoadingOrError.ShowMessageBox (Localization.Get ("msg106"));
			}
		}
	}

	private void SendToServerMessage ()
	{
		
	}
		

    void OnMessageBoxButton()
    {
        messageBoxPanel.SetActive(false);

    }


    /// <summary>
    /// 关闭   输入信息错误提示框
    /// </summary>
    public void CloseInputTips()
    {
        inputErrorPanel.SetActive(false);
    }


    /// <summary>
    /// 找回密码
    /// </summary>
    public void ClickBackPassword()
    {
        return;
    }

    /// <summary>
    /// 创建角色
    /// </summary>
    public void ClickCreateUserNameButton()
    {
        // inputInfo records any failed check so the last step will not send the name.
        bool inputInfo = false;
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
        // The empty check does not return; for an empty value the loop below simply runs zero
        // times.
        if (string.IsNullOrEmpty(userNameInput.value))  //先进行空验证 
        {
            LoadingOrError.ShowMessageBox (Localization.Get ("msg152"));
            inputInfo = true;
			NetWorkOutTime.Intence.CloseLoading ();
        }
        // Each character is looked up in specialCharList, and ShowMessageBox is called once per
        // offending character. For example, "Ann_1" fails on '_'.
        for (int  i = 0; i < userNameInput.value.Length;  i++ )  //特殊字符验证
        {
               specialChar  = userNameInput.value.ToCharArray()[i] ;
               specialCharIndex = specialCharList.IndexOf(specialChar);
               if (specialCharIndex >= 0)        //如果存在特殊字符 不能注册
               {
				   LoadingOrError.ShowMessageBox (Localization.Get ("msg153"));
					inputInfo = true;
					NetWorkOutTime.Intence.CloseLoading ();
   
                }
        }
        //违禁词汇判断
        if ( !inputInfo && ShieldWord.isFreeOfWords(userNameInput.value) )  //如果不存在特殊字符 进行连接服务器 发送注册请求
		{  
			NetWorkOutTime.Intence.RunOpenLoading (SendToServerPlayerName);
		} 
		else
		{
			LoadingOrError.ShowMessageBox (Localization.Get ("msg400"));
		}
    }

	private void SendToServerPlayerName()
	{
		
	}

	/// <summary>
	/// 机器人给出英雄名字
	/// </summary>
	public void OnRandomName()
	{
		AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
		// The result is written to the input's label text, not to its value.
		userNameInput.label.text = GetFirstName() + Localization.Get("msg151") + GetLastName();
	}

    /// <summary>
    /// 跳转至用户协议页面
    /// </summary>
    public void ClickUserAgreementButton() 
    {
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
        userAgreementPanel.SetActive(true);
        registrationPanel.SetActive(false);
     }
    /// <summary>
    /// 用户协议 点击同意   跳转回注册界面
    /// </summary>
    public void OnAcceptAgreementButton()
    {
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
        // The agreement and registration panels swap visibility; the agreement toggle itself is
        // not changed here.
        userAgreementPanel.SetActive(false);
        registrationPanel.SetActive(true);
    }

	//角色的姓  男女共用
	private string GetFirstName()
	{
		string getFirstNameReturnString = string.Empty;
		int seed = Random.Range(1, 390);
		return getFirstNameReturnString;
	}

	//给出角色的名 
	private string GetLastName()
	{
		string getLastNameReturnString = string.Empty;
		int getLastSeed = Random.Range(1,32);
		return getLastNameReturnString;
	}


}
