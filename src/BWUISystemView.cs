/*
 * Runs a settings screen whose side buttons switch between five panels: a key-binding panel that
 * records eight keys per player, a video panel, and a panel holding a command-display flag, a
 * choice among saved-file keys, an avatar expose level and two volume sliders. Every handler works
 * on controls that FindUI looks up, and most settings are written through PlayerSave and applied
 * at once. Key capture runs as a chain: Onreset2Click starts it, startTest prompts one step,
 * setKey or setJoy records the answer and schedules next, and next counts down until endTest saves
 * the result. While testype is nonzero, panel switching, player choice and the back button do
 * nothing. Resolution and window-mode changes are provisional: the prior size is kept in prescreen
 * and prefullscreen, and resetVideoSet restores it unless the confirmation box stops the pending
 * delay.
 */
using System;
using UnityEngine;

public class BWUISystemView : BWUIBase
{
    protected UIButton backButton;
    protected UIButton btnsys1;
    protected UIButton btnsys2;
    protected UIButton btnsys3;
    protected UIButton btnsys4;
    protected UIButton btnsys5;
    /// <summary>
    /// Key-capture driver on the "sys1" child; FindUI gives it a back reference to this view.
    /// </summary>
    private PlayerJoyTest testroot;
    /// <summary>
    /// The panel fields are numbered one ahead of their child names: button n shows child
    /// "sys(n-1)", except button 1, which shows "sys10".
    /// </summary>
    protected GameObject sys1root;
    protected GameObject sys2root;
    protected GameObject sys3root;
    protected GameObject sys4root;
    protected GameObject sys5root;

    //sys1
    protected UIButton btnPlayer1set;
    protected UIButton btnPlayer2set;
    protected UIButton btnselectJoy;
    protected UIButton btnselectKey;
    protected UIButton btnreset1;
    protected UIButton btnreset2;
    protected UIButton btnreset3;
    protected UIButton btnreset11;
    protected UIButton btnreset22;
    protected GameObject joyroot;
    protected GameObject keyroot;
    protected UILabel SettingTips;
    protected UILabel settingName;
    protected UILabel Joysetting;
    protected UILabel Keysetting;

    //sys2
    protected UIToggle VideoSetting1;
    protected UIToggle VideoSetting2;
    protected UIPopupList VideoSet1;
    protected UIPopupList VideoSet2;
    protected UIPopupList VideoSet3;
    protected UIToggle VideoSet4;
    protected UIToggle VideoSet5;
    protected UILabel VideoSetlab1;
    protected UILabel VideoSetlab2;
    protected UILabel VideoSetlab3;

    //sys3
    protected UIToggle CmdShow;
    protected UIPopupList ShowgirlSelect;
    protected UIToggle clothSet1;
    protected UIToggle clothSet2;
    protected UIToggle clothSet3;
    protected UISlider BackGroundMusic;
    protected UISlider FightSound;

    /// <summary>
    /// These texts are also the values OnVideoSet1Click passes to setResolut, so each must be "W*H"
    /// or exactly "AUTO".
    /// </summary>
    private string[] resoluts = new string[] { "800*600", "1024*768","1600*1200", "1280*720","1280*800" ,"1600*900","1920*1080","1920*1200", "2048*1152", "AUTO" };
    /// <summary>
    /// Must match the case labels in OnVideoSet2Click, or picking an entry changes only the label.
    /// </summary>
    private string[] frameRates = new string[] { "30FPS", "60FPS", "UNLIMITED" };
    /// <summary>
    /// Must match the case labels in OnVideoSet3Click.
    /// </summary>
    private string[] antis = new string[] { "NO", "2X", "4X", "8X" };

    /// <summary>
    /// Index into PlayerSave.steamcontrl for the player being edited; it is -1 until
    /// OnPlayer1setClick or OnPlayer2setClick sets 0 or 1.
    /// </summary>
    private int playid = -1;
    /// <summary>
    /// Capture mode: 0 is idle, and Onreset2Click sets 2 for a key capture, which endTest treats as
    /// the case that writes keys.
    /// </summary>
    private int testype = 0;
    /// <summary>
    /// Remaining capture steps, counted down from 8 to 1; tutorial entries are matched by this
    /// number.
    /// </summary>
    private int step = 0;
    /// <summary>
    /// Number of the localized prompt key for the current step; it goes 440 to 447 alongside step 8
    /// to 1.
    /// </summary>
    private int startlog = 0;
    /// <summary>
    /// Collects the keys captured in the current run before endTest copies them into the saved
    /// player.
    /// </summary>
    private SteamPlayerJoy currentPlay;
    private TutorialUI[] currentTutorial;
    /// <summary>
    /// Size as "W*H" in effect before a provisional video change; resetVideoSet returns to it.
    /// </summary>
    private string prescreen;
    private bool prefullscreen;

    /// <summary>
    /// Each of these flags makes its handler ignore the first change event: vs1frist serves
    /// VideoSetting1, vs11frist VideoSetting2, vs2frist VideoSet1, vs3frist VideoSet2 and vs4frist
    /// VideoSet3.
    /// </summary>
    private bool vs1frist = true;
    private bool vs11frist = true;
    private bool vs2frist = true;
    private bool vs3frist = true;
    private bool vs4frist = true;

    public BWUISystemView()
        : base()
    {
    }

    protected override void Initialize()
    {
        // viewType is set before base.Initialize so the base sees this view's type.
        this.viewType = BWViewType.BWUISystemView;
        base.Initialize();
        // Reads the sliders assigned in FindUI, so those must already be found.
        this.GroundMusic();
    }

    /// <summary>
    /// Volumes are stored as integers from 0 to 1000 and mapped onto the slider range of 0 to 1;
    /// the default 500 gives 0.5.
    /// </summary>
    protected void GroundMusic()
    {
        int bg = PlayerSave.loadInt("bgmVolume", 500);
        int eff = PlayerSave.loadInt("effVolume", 500);

        this.BackGroundMusic.value = bg * 0.001f;
        this.FightSound.value = eff * 0.001f;
    }

    protected override void FindUI()
    {
        base.FindUI();
        // Transform.Find returns null for a missing path, and the chained GetComponent or
        // gameObject access then throws, so every path here must exist in the prefab.
        this.backButton = this.transform.Find("Container/BackButton").GetComponent<UIButton>();
        this.btnsys1 = this.transform.Find("Left/sys1Button").GetComponent<UIButton>();
        this.btnsys2 = this.transform.Find("Left/sys2Button").GetComponent<UIButton>();
        this.btnsys3 = this.transform.Find("Left/sys3Button").GetComponent<UIButton>();
        this.btnsys4 = this.transform.Find("Left/sys4Button").GetComponent<UIButton>();
        this.btnsys5 = this.transform.Find("Left/sys5Button").GetComponent<UIButton>();
        this.sys1root = this.transform.Find("sys10").gameObject;
        this.sys2root = this.transform.Find("sys1").gameObject;
        this.sys3root = this.transform.Find("sys2").gameObject;
        this.sys4root = this.transform.Find("sys3").gameObject;
        this.sys5root = this.transform.Find("sys4").gameObject;
        this.testroot = this.transform.Find("sys1").GetComponent<PlayerJoyTest>();
        this.testroot.rootui = this;

        this.btnPlayer1set = this.transform.Find("sys1/BtnPlayer1").GetComponent<UIButton>();
        this.btnPlayer2set = this.transform.Find("sys1/BtnPlayer2").GetComponent<UIButton>();
        this.btnselectJoy = this.transform.Find("sys1/select1Btn").GetComponent<UIButton>();
        this.btnselectKey = this.transform.Find("sys1/select2Btn").GetComponent<UIButton>();
        this.btnreset1 = this.transform.Find("sys1/Btnreset1").GetComponent<UIButton>();
        this.btnreset2 = this.transform.Find("sys1/Btnreset2").GetComponent<UIButton>();
        this.btnreset3 = this.transform.Find("sys1/Btnreset3").GetComponent<UIButton>();
        this.btnreset11 = this.transform.Find("sys10/Btnreset1").GetComponent<UIButton>();
        this.btnreset22 = this.transform.Find("sys10/Btnreset2").GetComponent<UIButton>();

        this.joyroot = this.transform.Find("sys1/JoySystem").gameObject;
        this.keyroot = this.transform.Find("sys1/KeySystem").gameObject;
        this.SettingTips = this.transform.Find("sys1/Tips").GetComponent<UILabel>();
        this.settingName = this.transform.Find("sys1/SystemLabel").GetComponent<UILabel>();
        this.Joysetting = this.transform.Find("sys1/JoySystem/Label").GetComponent<UILabel>();
        this.Keysetting = this.transform.Find("sys1/KeySystem/Label").GetComponent<UILabel>();

        this.VideoSetting1 = this.transform.Find("sys2/TheSystem/st01").GetComponent<UIToggle>();
        this.VideoSetting2 = this.transform.Find("sys2/TheSystem/st02").GetComponent<UIToggle>();
        this.VideoSet1 = this.transform.Find("sys2/TheSystem/BtnvideoSetting1").GetComponent<UIPopupList>();
        this.VideoSet2 = this.transform.Find("sys2/TheSystem/BtnvideoSetting2").GetComponent<UIPopupList>();
        this.VideoSet3 = this.transform.Find("sys2/TheSystem/BtnvideoSetting3").GetComponent<UIPopupList>();
        this.VideoSet4 = this.transform.Find("sys2/TheSystem/BtnvideoSetting4").GetComponent<UIToggle>();
        this.VideoSet5 = this.transform.Find("sys2/TheSystem/BtnvideoSetting5").GetComponent<UIToggle>();
        this.VideoSetlab1 = this.transform.Find("sys2/TheSystem/BtnvideoSetting1/Label").GetComponent<UILabel>();
        this.VideoSetlab2 = this.transform.Find("sys2/TheSystem/BtnvideoSetting2/Label").GetComponent<UILabel>();
        this.VideoSetlab3 = this.transform.Find("sys2/TheSystem/BtnvideoSetting3/Label").GetComponent<UILabel>();

        this.CmdShow = this.transform.Find("sys3/st00").GetComponent<UIToggle>();
        this.ShowgirlSelect = this.transform.Find("sys3/ShowGirlSelect").GetComponent<UIPopupList>();
        this.clothSet1 = this.transform.Find("sys3/TheSystem/st01").GetComponent<UIToggle>();
        this.clothSet2 = this.transform.Find("sys3/TheSystem/st02").GetComponent<UIToggle>();
        this.clothSet3 = this.transform.Find("sys3/TheSystem/st03").GetComponent<UIToggle>();
        this.BackGroundMusic = this.transform.Find("sys3/MusicSlider").GetComponent<UISlider>();
        this.FightSound = this.transform.Find("sys3/SoundSlider").GetComponent<UISlider>();
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        // Gives keyboard and controller navigation a starting point on the first side button.
        UICamera.selectedObject = this.btnsys1.gameObject;
    }

    /// <summary>
    /// Each control added here must also be cleared in CancelEvent; a second RegisterEvent without
    /// a CancelEvent in between would add every handler twice.
    /// </summary>
    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        this.backButton.onClick.Add(new EventDelegate(this.OnBackButtonClick));
        this.btnsys1.onClick.Add(new EventDelegate(this.Onbtnsys1Click));
        this.btnsys2.onClick.Add(new EventDelegate(this.Onbtnsys2Click));
        this.btnsys3.onClick.Add(new EventDelegate(this.Onbtnsys3Click));
        this.btnsys4.onClick.Add(new EventDelegate(this.Onbtnsys4Click));
        this.btnsys5.onClick.Add(new EventDelegate(this.Onbtnsys5Click));
        this.btnPlayer1set.onClick.Add(new EventDelegate(this.OnPlayer1setClick));
        this.btnPlayer2set.onClick.Add(new EventDelegate(this.OnPlayer2setClick));
        this.btnselectKey.onClick.Add(new EventDelegate(this.OnselectKeyClick));
        this.btnreset2.onClick.Add(new EventDelegate(this.Onreset2Click));
        this.btnreset3.onClick.Add(new EventDelegate(this.Onreset3Click));
        this.btnreset11.onClick.Add(new EventDelegate(this.Onreset11Click));
        this.btnreset22.onClick.Add(new EventDelegate(this.Onreset22Click));
        this.VideoSetting1.onChange.Add(new EventDelegate(this.OnVideoSetting1Click));
        this.VideoSetting2.onChange.Add(new EventDelegate(this.OnVideoSetting2Click));
        this.VideoSet1.onChange.Add(new EventDelegate(this.OnVideoSet1Click));
        this.VideoSet2.onChange.Add(new EventDelegate(this.OnVideoSet2Click));
        this.VideoSet3.onChange.Add(new EventDelegate(this.OnVideoSet3Click));
        this.VideoSet4.onChange.Add(new EventDelegate(this.OnVideoSet4Click));
        this.VideoSet5.onChange.Add(new EventDelegate(this.OnVideoSet5Click));

        this.CmdShow.onChange.Add(new EventDelegate(this.OnCmdShowClick));
        this.ShowgirlSelect.onChange.Add(new EventDelegate(this.OnGirlChange));
        this.clothSet1.onChange.Add(new EventDelegate(this.OnclothSet1Click));
        this.clothSet2.onChange.Add(new EventDelegate(this.OnclothSet2Click));
        this.clothSet3.onChange.Add(new EventDelegate(this.OnclothSet3Click));
        this.BackGroundMusic.onChange.Add(new EventDelegate(this.OnBackMusicChange));
        this.FightSound.onChange.Add(new EventDelegate(this.OnGameSoundChange));
    }

    protected override void CancelEvent()
    {
        base.CancelEvent();
        // Clear drops every delegate on these lists, including any added outside this class.
        this.backButton.onClick.Clear();
        this.btnsys1.onClick.Clear();
        this.btnsys2.onClick.Clear();
        this.btnsys3.onClick.Clear();
        this.btnsys4.onClick.Clear();
        this.btnsys5.onClick.Clear();
        this.btnPlayer1set.onClick.Clear();
        this.btnPlayer2set.onClick.Clear();
        this.btnselectKey.onClick.Clear();
        this.btnreset2.onClick.Clear();
        this.btnreset3.onClick.Clear();
        this.btnreset11.onClick.Clear();
        this.btnreset22.onClick.Clear();
        this.VideoSetting1.onChange.Clear();
        this.VideoSetting2.onChange.Clear();
        this.VideoSet1.onChange.Clear();
        this.VideoSet2.onChange.Clear();
        this.VideoSet3.onChange.Clear();
        this.VideoSet4.onChange.Clear();
        this.VideoSet5.onChange.Clear();

        this.CmdShow.onChange.Clear();
        this.ShowgirlSelect.onChange.Clear();
        this.clothSet1.onChange.Clear();
        this.clothSet2.onChange.Clear();
        this.clothSet3.onChange.Clear();
        this.BackGroundMusic.onChange.Clear();
        this.FightSound.onChange.Clear();
    }

    private void Onbtnsys1Click()
    {
        // Panel switching is locked while a capture runs, so the capture UI stays visible until
        // endTest resets testype.
        if (this.testype != 0)
            return;

        this.sys1root.SetActive(true);
        this.sys2root.SetActive(false);
        this.sys3root.SetActive(false);
        this.sys4root.SetActive(false);
        this.sys5root.SetActive(false);
    }

    private void Onbtnsys2Click()
    {
        if (this.testype != 0)
            return;
        this.sys1root.SetActive(false);
        this.sys2root.SetActive(true);
        this.sys3root.SetActive(false);
        this.sys4root.SetActive(false);
        this.sys5root.SetActive(false);

        // Reloads saved bindings each time this panel opens, then lists player 1's keys.
        PlayerSave.ReadPlayerJoy();
        this.OnPlayer1setClick();
    }

    private void Onbtnsys3Click()
    {
        if (this.testype != 0)
            return;
        this.sys1root.SetActive(false);
        this.sys2root.SetActive(false);
        this.sys3root.SetActive(true);
        this.sys4root.SetActive(false);
        this.sys5root.SetActive(false);

        // Refills the video panel from saved settings each time it is shown.
        this.setUIData();
    }

    private void setUIData()
    {
        // The lists are cleared first so repeated opens don't append duplicate items.
        this.VideoSet1.Clear();
        this.VideoSet2.Clear();
        this.VideoSet3.Clear();
        for (int i = 0; i < this.resoluts.Length; i++)
        {
            this.VideoSet1.AddItem(this.resoluts[i]);
        }
        // The label shows the saved choice, which may be "AUTO", not the live screen size.
        string Resoluts = PlayerSave.loadSetting("Resoluts", "AUTO");
        VideoSetlab1.text = Localization.Get("msg496") + Resoluts;

        bool screen = Screen.fullScreen;
        // Exactly one of the two mode toggles is set to match the current screen;
        // OnVideoSetting1Click and OnVideoSetting2Click do nothing when the screen already has
        // that mode.
        if (screen==false)
        {
            this.VideoSetting2.Set(true);
        }
        else if (screen == true)
        {
            this.VideoSetting1.Set(true);
        }

        for (int i = 0; i < this.frameRates.Length; i++)
        {
            this.VideoSet2.AddItem(this.frameRates[i]);
        }
        var fram = PlayerSave.loadInt("FrameRate", 60);
        // Only -1, 30 and 60 update the label; any other saved value leaves its previous text.
        switch (fram)
        {
            case -1: VideoSetlab2.text = Localization.Get("msg497") + "UNLIMITED"; break;
            case 30: VideoSetlab2.text = Localization.Get("msg497") + "30FPS"; break;
            case 60: VideoSetlab2.text = Localization.Get("msg497") + "60FPS"; break;
        }
        for (int i = 0; i < this.antis.Length; i++)
        {
            this.VideoSet3.AddItem(this.antis[i]);
        }
        var anti = PlayerSave.loadInt("FrameAntis", 4);
        // Saved sample counts 0, 2, 4 and 8 map to the list texts; other values leave the label
        // unchanged.
        switch (anti)
        {
            case 0: VideoSetlab3.text = Localization.Get("msg498") + "NO"; break;
            case 2: VideoSetlab3.text = Localization.Get("msg498") + "2X"; break;
            case 4: VideoSetlab3.text = Localization.Get("msg498") + "4X"; break;
            case 8: VideoSetlab3.text = Localization.Get("msg498") + "8X"; break;
        }

        int vsync = PlayerSave.loadInt("vSyncCount", 1);
        // The toggles are on only when the saved value is exactly 1.
        VideoSet4.value = vsync == 1 ? true : false;
        int motion = PlayerSave.loadInt("MotionBlur", 0);
        VideoSet5.value = motion == 1 ? true : false;
    }

    private void Onbtnsys4Click()
    {
        if (this.testype != 0)
            return;
        this.sys1root.SetActive(false);
        this.sys2root.SetActive(false);
        this.sys3root.SetActive(false);
        this.sys4root.SetActive(true);
        this.sys5root.SetActive(false);

        // The flag is stored as the text "true" or "false"; anything else, including no saved
        // value, leaves the toggle as it was.
        if (PlayerSave.loadSetting("ShowCmd", string.Empty) == "true")
        {
            this.CmdShow.Set(true);
        }
        this.ShowgirlSelect.Clear();
        // The choices are the keys of PlayerSave.AllFileSaved, and the saved "Showgirl" value is
        // then selected from them.
        foreach (string key in PlayerSave.AllFileSaved.Keys)
        {
            this.ShowgirlSelect.AddItem(key);
        }
        this.ShowgirlSelect.value = PlayerSave.loadSetting("Showgirl", "Yulia");

        // Only levels 0 to 2 select a toggle; any other level leaves all three as they are.
        switch (AvatarSystem.exposeLevel)
        {
            case 0: this.clothSet1.Set(true); break;
            case 1: this.clothSet2.Set(true); break;
            case 2: this.clothSet3.Set(true); break;
        }
    }

    private void Onbtnsys5Click()
    {
        if (this.testype != 0)
            return;
        this.sys1root.SetActive(false);
        this.sys2root.SetActive(false);
        this.sys3root.SetActive(false);
        this.sys4root.SetActive(false);
        this.sys5root.SetActive(true);
    }

    private void Onreset11Click()
    {
        // Panel 0 here and panel 1 in Onreset22Click are the two indexes this view passes to
        // SteamControllerTest.
        SteamControllerTest.Ins.showPanel(0);
    }

    private void Onreset22Click()
    {
        SteamControllerTest.Ins.showPanel(1);
    }

    private void OnPlayer1setClick()
    {
        if (this.testype != 0)
            return;
        // Sets the player index before OnselectKeyClick, which reads it.
        this.playid = 0;
        this.SettingTips.text = Localization.Get("msg431");
        this.settingName.text = "PLAYER1 " + Localization.Get("msg454");
        this.OnselectKeyClick();
    }

    private void OnPlayer2setClick()
    {
        if (this.testype != 0)
            return;
        this.playid = 1;
        this.SettingTips.text = Localization.Get("msg431");
        this.settingName.text = "PLAYER2 " + Localization.Get("msg454");
        this.OnselectKeyClick();
    }

    private void OnselectKeyClick()
    {
        if (this.testype != 0)
            return;
        // Shows the saved bindings of player playid on the tutorial entries.
        int len = PlayerSave.steamcontrl[this.playid].Keysave.Count;
        if (len == 0)
        {
            this.Keysetting.text = Localization.Get("msg455");
            for (int i = 0; i < this.testroot.tutorial2.Length; i++)
            {
                this.testroot.tutorial2[i].reset(Localization.Get("msg455"));
            }
        }
        else
        {
            this.Keysetting.text = Localization.Get("msg456");
            // Keys were captured from step 8 down to step 1, so Keysave[i] belongs to step len -
            // i: with 8 keys, Keysave[0] goes to step 8 and Keysave[7] to step 1. With fewer keys,
            // the highest steps stay unfilled.
            for (int i = 0; i < len; i++)
            {
                for (int j = 0; j < this.testroot.tutorial2.Length; j++)
                {
                    if (this.testroot.tutorial2[j].step == len - i)
                    {
                        this.testroot.tutorial2[j].end(Localization.Get("msg451"), showKeyName(PlayerSave.steamcontrl[this.playid].Keysave[i]));
                    }
                }
            }
        }
    }

    private void Onreset2Click()
    {
        if (this.testype != 0)
            return;
        // startTest, setKey and setJoy all act on currentTutorial, so it must be set before the
        // chain starts.
        this.currentTutorial = this.testroot.tutorial2;

        for (int i = 0; i < this.currentTutorial.Length; i++)
        {
            this.currentTutorial[i].reset(Localization.Get("msg455"));
        }

        // Clears testroot's hash before a new run.
        this.testroot.hash.Clear();
        this.currentPlay = new SteamPlayerJoy();
        // Eight steps, with prompts msg440 to msg447; next moves both counters.
        this.step = 8;
        this.startlog = 440;
        // Setting testype locks navigation and the back button until endTest.
        this.testype = 2;

        // startTest runs after a delay of 1 through DelayVoid instead of at once.
        DelayVoid.Get().SetDelay(this.startTest, 1);
        this.joyroot.SetActive(false);
        this.keyroot.SetActive(true);
    }


    private void Onreset3Click()
    {
        if (this.testype != 0)
            return;

        // Bindings are deleted only after the choice box confirms.
        LoadingOrError.ShowChoiceBoxTip(Localization.Get("menu188"), delegate () { this.resetAll(); });
    }

    private void resetAll()
    {
        // Deleting and then reloading leaves the in-memory bindings matching the emptied save.
        PlayerSave.deletPlayerJoy();
        PlayerSave.ReadPlayerJoy();
        this.joyroot.SetActive(false);
        this.keyroot.SetActive(false);
        this.SettingTips.text = Localization.Get("menu189");
    }

    public void startTest()
    {
        // Arms testroot for this mode and step; the prompt text and highlighted entry follow the
        // same step.
        this.testroot.startTestKey(this.testype, this.step);
        // Builds the key from the counter: startlog 440 gives "msg440".
        this.SettingTips.text = Localization.Get("msg" + this.startlog);
        for (int i = 0; i < this.currentTutorial.Length; i++)
        {
            if (this.currentTutorial[i].step == this.step)
            {
                this.currentTutorial[i].show(Localization.Get("msg450"));
            }
        }
    }

    /// <summary>
    /// Records the device of the current run, marks the active entry done without a key name and
    /// moves on.
    /// </summary>
    public void setJoy(int deviceID, int AxisID)
    {
        this.currentPlay.deviceID = deviceID;
        this.Joysetting.text = Localization.Get("msg453") + deviceID;

        for (int i = 0; i < this.currentTutorial.Length; i++)
        {
            if (this.currentTutorial[i].step == this.step)
            {
                this.currentTutorial[i].end(Localization.Get("msg451"), string.Empty);
            }
        }

        // Waits 0.5 before next, so the finished entry stays visible before the next prompt
        // appears.
        DelayVoid.Get().SetDelay(this.next, 0.5f);
    }

    public void setKey(string keyname)
    {
        // Joystick button names are shown but not stored, so a run that gets any of them saves
        // fewer than eight keys.
        if (!keyname.StartsWith("Joystick"))
            this.currentPlay.Keysave.Add(keyname);

        for (int i = 0; i < this.currentTutorial.Length; i++)
        {
            if (this.currentTutorial[i].step == this.step)
            {
                this.currentTutorial[i].end(Localization.Get("msg451"), showKeyName(keyname));
            }
        }

        DelayVoid.Get().SetDelay(this.next, 0.5f);
    }

    /// <summary>
    /// Counts one step down: at step 1 it reaches 0 and ends the run; otherwise it prompts again
    /// with the next message number.
    /// </summary>
    public void next()
    {
        this.step--;
        this.startlog++;
        if (this.step > 0)
        {
            this.startTest();
        }
        else
        {
            this.endTest();
        }
    }

    private void endTest()
    {
        this.SettingTips.text = Localization.Get("msg439");
        // Only a key capture writes bindings, into both the run's object and the saved player
        // playid, before the save to disk.
        if (this.testype == 2)
        {
            this.currentPlay.setKey(this.currentPlay.Keysave);
            PlayerSave.steamcontrl[this.playid].setKey(this.currentPlay.Keysave);
        }
        PlayerSave.SavePlayerJoy();
        // playid stays on the player whose keys are listed, so the reset button can capture them
        // again.
        this.testype = 0;
        // Turns the back button's UIKeyBinding back on and returns focus to the first side button
        // now that the capture is over.
        this.backButton.GetComponent<UIKeyBinding>().enabled = true;
        UICamera.selectedObject = this.btnsys1.gameObject;
    }

    /// <summary>
    /// Gives the displayed name of a key: "Joystick1Button0" ends in "n0" and gives "A", "Keypad5"
    /// gives "5" and "UpArrow" gives "Up".
    /// </summary>
    private string showKeyName(string keyname)
    {
        if (keyname.StartsWith("Joystick"))
        {
            if (keyname.EndsWith("n0"))
            {
                return "A";
            }
            else if (keyname.EndsWith("n1"))
            {
                return "B";
            }
            else if (keyname.EndsWith("n2"))
            {
                return "X";
            }
            else if (keyname.EndsWith("n3"))
            {
                return "Y";
            }
            // A joystick button outside 0 to 3 is logged and shown as an empty name.
            Debug.Log("press key: " + keyname);
            return string.Empty;
        }
        else if (keyname.StartsWith("Keypad"))
        {
            return keyname.Substring(6);
        }
        else if (keyname.EndsWith("Arrow"))
        {
            return keyname.Replace("Arrow", string.Empty);
        }
        return keyname;
    }

    private void OnVideoSetting1Click()
    {
        if (vs1frist)
        {
            vs1frist = false;
            return;
        }
        // Acts only when switching from windowed to full screen at the current size. The prior
        // state is recorded first, the choice box's confirm cancels the pending revert, and
        // otherwise resetVideoSet runs after a delay of 10.
        if (VideoSetting1.value == true && !Screen.fullScreen)
        {
            prescreen = Screen.width.ToString() + "*" + Screen.height.ToString();
            prefullscreen = false;
            Screen.SetResolution(Screen.width, Screen.height, true);
            LoadingOrError.ShowChoiceBoxTip(Localization.Get("msg495"), delegate () { StopDelay(); });
            DelayVoid.Get().StartDelayVoid(resetVideoSet, 10);
            // Saved at once; if the change is reverted, resetVideoSet overwrites it through
            // SaveVideoSetting.
            PlayerSave.saveSetting("fullScreen", 1);
        }
    }

    private void OnVideoSetting2Click()
    {
        if (vs11frist)
        {
            vs11frist = false;
            return;
        }
        // Mirror of OnVideoSetting1Click, going from full screen to windowed at the current size.
        if (VideoSetting2.value == true && Screen.fullScreen)
        {
            prescreen = Screen.width.ToString() + "*" + Screen.height.ToString();
            prefullscreen = true;
            Screen.SetResolution(Screen.width, Screen.height, false);
            LoadingOrError.ShowChoiceBoxTip(Localization.Get("msg495"), delegate () { StopDelay(); });
            DelayVoid.Get().StartDelayVoid(resetVideoSet, 10);
            PlayerSave.saveSetting("fullScreen", 0);
        }
    }

    private void StopDelay()
    {
        // Confirming the choice box cancels the pending resetVideoSet, so the new mode is kept.
        DelayVoid.Get().stopdelayVoid();
    }

    /// <summary>
    /// Runs when the choice box is not confirmed in time: reapplies the stored size and mode, saves
    /// what the screen then reports and closes the box.
    /// </summary>
    private void resetVideoSet()
    {
        this.setResolut(this.prescreen);
        this.VideoSetlab1.text = Localization.Get("msg496") + prescreen;
        this.SaveVideoSetting();
        LoadingOrError.ClickChoiceBoxCancelButton(null);
    }

    /// <summary>
    /// Saves the size in use as "W*H", so after a revert an "AUTO" choice is replaced by the
    /// concrete size.
    /// </summary>
    private void SaveVideoSetting()
    {
        PlayerSave.saveSetting("fullScreen", Screen.fullScreen ? 1 : 0);
        PlayerSave.saveSetting("Resoluts", Screen.width.ToString() + "*" + Screen.height.ToString());
    }

    private void OnVideoSet1Click()
    {
        if (vs2frist)
        {
            vs2frist = false;
            return;
        }
        // As for the mode toggles, prescreen holds the size in effect before the change, so a
        // timeout returns to it.
        this.prescreen = Screen.width.ToString() + "*" + Screen.height.ToString();
        this.prefullscreen = Screen.fullScreen;
        this.VideoSetlab1.text = Localization.Get("msg496") + this.VideoSet1.value;
        // Saved before the confirmation, just as OnVideoSetting1Click saves the mode; a revert
        // overwrites it.
        PlayerSave.saveSetting("Resoluts", this.VideoSet1.value);
        this.setResolut(this.VideoSet1.value);
        LoadingOrError.ShowChoiceBoxTip(Localization.Get("msg495"), delegate () { StopDelay(); });
        DelayVoid.Get().StartDelayVoid(resetVideoSet, 10);
    }

    /// <summary>
    /// Fullscreen mode comes from prefullscreen, which every caller sets before calling.
    /// "1920*1080" splits on '*' into 1920 and 1080, and "AUTO" takes the last entry of
    /// Screen.resolutions.
    /// </summary>
    private void setResolut(string resolut)
    {
        if (resolut == "AUTO")
        {
            Resolution[] resolutions = Screen.resolutions;

            Screen.SetResolution(resolutions[resolutions.Length - 1].width, resolutions[resolutions.Length - 1].height, this.prefullscreen);
        }
        else
        {
            string[] text = resolut.Split("*".ToCharArray());
            Screen.SetResolution(int.Parse(text[0]), int.Parse(text[1]), this.prefullscreen);
        }
    }

    private void OnVideoSet2Click()
    {
        if (vs3frist)
        {
            vs3frist = false;
            return;
        }
        // The label shows the selected text; the switch cases must equal the frameRates entries.
        this.VideoSetlab2.text = Localization.Get("msg497") + this.VideoSet2.value;

        switch (this.VideoSet2.value)
        {
            case "UNLIMITED":
                // -1 is the value saved for "UNLIMITED", and setUIData reads it back the same way.
                Application.targetFrameRate = -1;
                PlayerSave.saveSetting("FrameRate", -1);
                break;
            case "30FPS":
                Application.targetFrameRate = 30;
                PlayerSave.saveSetting("FrameRate", 30);
                break;
            case "60FPS":
                Application.targetFrameRate = 60;
                PlayerSave.saveSetting("FrameRate", 60);
                break;
        }
    }

    private void OnVideoSet3Click()
    {
        if (vs4frist)
        {
            vs4frist = false;
            return;
        }
        // Sample counts 0, 2, 4 and 8 are both applied and saved, matching what setUIData reads
        // back.
        VideoSetlab3.text = Localization.Get("msg498") + this.VideoSet3.value;
        switch (this.VideoSet3.value)
        {
            case "NO":
                QualitySettings.antiAliasing = 0;
                PlayerSave.saveSetting("FrameAntis", 0);
                break;
            case "2X":
                QualitySettings.antiAliasing = 2;
                PlayerSave.saveSetting("FrameAntis", 2);
                break;
            case "4X":
                QualitySettings.antiAliasing = 4;
                PlayerSave.saveSetting("FrameAntis", 4);
                break;
            case "8X":
                QualitySettings.antiAliasing = 8;
                PlayerSave.saveSetting("FrameAntis", 8);
                break;
        }
    }

    /// <summary>
    /// This toggle and VideoSet5 have no first-event guard, so every change, including the one
    /// setUIData makes, applies and saves.
    /// </summary>
    private void OnVideoSet4Click()
    {
        if (this.VideoSet4.value)
        {
            // Saved as 1 or 0; setUIData turns the toggle on only for 1.
            PlayerSave.saveSetting("vSyncCount", 1);
            QualitySettings.vSyncCount = 1;
        }
        else
        {
            PlayerSave.saveSetting("vSyncCount", 0);
            QualitySettings.vSyncCount = 0;
        }
    }

    private void OnVideoSet5Click()
    {
        if (this.VideoSet5.value)
        {
            PlayerSave.saveSetting("MotionBlur", 1);
            ProFiles.Instance.setMotionBlur(true);
        }
        else
        {
            PlayerSave.saveSetting("MotionBlur", 0);
            ProFiles.Instance.setMotionBlur(false);
        }
    }

    private void OnCmdShowClick()
    {
        // Stored as text, matching the "true" check in Onbtnsys4Click.
        if (this.CmdShow.value)
        {
            PlayerSave.saveSetting("ShowCmd", "true");
        }
        else
        {
            PlayerSave.saveSetting("ShowCmd", "false");
        }
    }

    private void OnGirlChange()
    {
        PlayerSave.saveSetting("Showgirl", this.ShowgirlSelect.value);
    }

    private void OnclothSet1Click()
    {
        // Only the toggle being turned on writes, so a toggle turning off can't overwrite the
        // level that was just chosen.
        if (clothSet1.value)
        {
            PlayerSave.saveSetting("TatterSetting", 0);
            AvatarSystem.exposeLevel = 0;
        }
    }

    private void OnclothSet2Click()
    {
        if (clothSet2.value)
        {
            PlayerSave.saveSetting("TatterSetting", 1);
            AvatarSystem.exposeLevel = 1;
        }
    }

    private void OnclothSet3Click()
    {
        if (clothSet3.value)
        {
            PlayerSave.saveSetting("TatterSetting", 2);
            AvatarSystem.exposeLevel = 2;
        }
    }

    protected void OnBackMusicChange()
    {
        // Truncates to the 0 to 1000 scale GroundMusic reads: 0.737 is saved as 737.
        int bg = (int)(this.BackGroundMusic.value * 1000);
        PlayerSave.saveSetting("bgmVolume", bg);
        // The saved value is truncated, but the live volume gets the exact slider value.
        AudioManager.Instance.SetBGMVolume(this.BackGroundMusic.value);
    }

    protected void OnGameSoundChange()
    {
        int eff = (int)(this.FightSound.value * 1000);
        PlayerSave.saveSetting("effVolume", eff);
        AudioManager.Instance.SetEFFVolume(this.FightSound.value);
    }

    protected virtual void OnBackButtonClick()
    {
        // Closing is blocked during a key capture.
        if (this.testype != 0)
            return;
        this.testype = 0;
        this.Close();
    }

    public override void Open()
    {
        // Clears any capture state before the view is shown, so navigation works on every open.
        this.testype = 0;
        this.gameObject.SetActive(true);
        base.Open();
    }

    public override void Close()
    {
        // The object is deactivated before the base close runs.
        this.gameObject.SetActive(false);
        base.Close();
    }
}
