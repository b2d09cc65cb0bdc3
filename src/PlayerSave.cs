/*
 * Keeps per-character customization records and shared input and settings files as text lines of
 * the form "key;value" separated by CRLF. An instance is filled from a file under rolepath or from
 * a received string. setplayerkey turns the prefixed keys into typed dictionaries, and saveData
 * reverses this through getplayerkey before SaveDic writes the file. Static members hold the
 * controller bindings read from and written to PlayerJoySetting, the joystick slots set by
 * PlayerJoyCheck, the list of all records, the loaded portrait textures, and a general settings
 * map that is reloaded when its size changes. Colors are stored as eight hex digits in RGBA order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
public class PlayerSave
{

    public string name;
    public static PlayerSave P1Save;
    public static PlayerSave P2Save;

    /// <summary>
    /// ReadAllFiles keeps only records whose value is "sys" or "None". The constructors reset it to
    /// empty, so a record without a sysType line ends up with an empty value.
    /// </summary>
    public string sysType = "None"; //None,sys
    public string fightType = "NvBoss";
    public Dictionary<int, int> faceSave = new Dictionary<int, int>();
    public Dictionary<int, int> bodySave = new Dictionary<int, int>();
    public Dictionary<int, Dictionary<string, int>> clothSave = new Dictionary<int, Dictionary<string, int>>();
    public Dictionary<string, int> styleSave = new Dictionary<string, int>();
    public Dictionary<int, Color> colorSave = new Dictionary<int, Color>();
    public Dictionary<int, Dictionary<int, Color>> clothcolorSave = new Dictionary<int, Dictionary<int, Color>>();

    static Dictionary<string, int> rp;

    /// <summary>
    /// Raw key/value text that mirrors the typed dictionaries; it is filled on load and rebuilt on
    /// save.
    /// </summary>
    Dictionary<string, string> playerSave = new Dictionary<string, string>();

    /// <summary>
    /// Reads rolepath + name + ".txt". If the file is missing or empty, every field keeps its
    /// default except sysType, which is left empty so ReadAllFiles passes over the record.
    /// </summary>
    public PlayerSave(string pname)
    {
        sysType = string.Empty;
        name = pname;
        if (playerSave.Count == 0)
            playerSave = LoadDic(rolepath, name);
        if (playerSave.Count == 0)
        {
            return;
        }
        setplayerkey();
    }
    /// <summary>
    /// Builds a record from text in the same line format as the files. Unlike LoadDic, it skips any
    /// line that does not split into exactly two parts on ';'.
    /// </summary>
    public PlayerSave(string netname,string netstring)
    {
        sysType = "None";
        fightType = "NvBoss";
        faceSave = new Dictionary<int, int>();
        bodySave = new Dictionary<int, int>();
        clothSave = new Dictionary<int, Dictionary<string, int>>();
        styleSave = new Dictionary<string, int>();
        colorSave = new Dictionary<int, Color>();
        clothcolorSave = new Dictionary<int, Dictionary<int, Color>>();
        playerSave = new Dictionary<string, string>();

        sysType = string.Empty;
        name = netname;
        if (netstring != string.Empty)
        {
            string[] player1 = netstring.Split(new string[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < player1.Length; i++)
            {
                string[] item = player1[i].Split(";".ToCharArray());
                if (item.Length == 2)
                    playerSave[item[0]] = item[1];                 
            }
            setplayerkey();

        }
        else
            Debug.Log("netstring error");
    }
    /// <summary>
    /// Sorts each raw key by its prefix into a typed dictionary; keys that match no prefix are
    /// ignored. Examples: "fs2;5" sets faceSave[2] = 5, "cs3-Top;1" sets clothSave[3]["Top"] = 1,
    /// and "cc0-1;FF0000FF" sets clothcolorSave[0][1] to opaque red. The numeric parts go through
    /// int.Parse, which throws on text that is not a number.
    /// </summary>
    void setplayerkey()
    {
        foreach (string key in playerSave.Keys)
        {
            if (key.StartsWith("sysType"))
            {
                sysType = playerSave[key];
            }
            else if (key.StartsWith("fightType")) //预设选择
            {
                fightType = playerSave[key];
            }
            else if (key.StartsWith("fs"))//脸部
            {
                int num = int.Parse(key.Substring(2));
                faceSave[num] = int.Parse(playerSave[key]);
            }
            else if (key.StartsWith("bs"))//:身体部件 0:默认颜色 1：部件1颜色
            {
                int num = int.Parse(key.Substring(2));
                bodySave[num] = int.Parse(playerSave[key]);
            }
            else if (key.StartsWith("cs"))//：衣服部件
            {
                string str = key.Substring(2);//（海盗-上衣-袖子）
                string[] arr = str.Split(new char[] { '-' });
                int num1 = int.Parse(arr[0]);
                if (!clothSave.ContainsKey(num1))
                    clothSave[num1] = new Dictionary<string, int>();
                clothSave[num1][arr[1]] = int.Parse(playerSave[key]);
            }
            else if (key.StartsWith("ts"))//衣服风格
            {
                string num = key.Substring(2);
                styleSave[num] = int.Parse(playerSave[key]);
            }
            else if (key.StartsWith("rs"))//身体颜色替换
            {
                int num = int.Parse(key.Substring(2));
                colorSave[num] = HexToColor(playerSave[key]);
            }
            else if (key.StartsWith("cc"))//衣服颜色 cc状态0-颜色0
            {
                string str = key.Substring(2);
                string[] arr = str.Split(new char[] { '-' });
                int num = int.Parse(arr[0]);
                int num1 = int.Parse(arr[1]);
                if (!clothcolorSave.ContainsKey(num))
                    clothcolorSave[num] = new Dictionary<int, Color>();
                clothcolorSave[num][num1] = HexToColor(playerSave[key]);
            }
        }
        // Makes sure index 0 always exists, so callers can read clothcolorSave[0] without checking
        // for it first.
        if (!clothcolorSave.ContainsKey(0))
            clothcolorSave[0] = new Dictionary<int,Color>();
    }
    /// <summary>
    /// Rebuilds the raw map from the typed fields, then overwrites the record file.
    /// </summary>
    public void saveData()
    {
        getplayerkey();
        SaveDic(playerSave, rolepath, name);
    }
    /// <summary>
    /// Starts from an empty map, so entries removed from the typed dictionaries also vanish from
    /// the file. Each key format is the inverse of setplayerkey, e.g. styleSave["Top"] = 2 is
    /// written as "tsTop;2".
    /// </summary>
    void getplayerkey()
    {
        playerSave = new Dictionary<string, string>();
        playerSave["sysType"] = sysType;
        playerSave["fightType"] = fightType;

        foreach (int i in faceSave.Keys)
        {
            playerSave["fs" + i] = faceSave[i].ToString();
        }
        foreach (int i in bodySave.Keys)
        {
            playerSave["bs" + i] = bodySave[i].ToString();
        }
        foreach (int i in clothSave.Keys)
        {
            foreach (string j in clothSave[i].Keys)
            {
                playerSave["cs" + i + "-" + j] = clothSave[i][j].ToString();
            }
        }
        foreach (string i in styleSave.Keys)
        {
            playerSave["ts" + i] = styleSave[i].ToString();
        }
        foreach (int i in colorSave.Keys)
        {
            playerSave["rs" + i] = ColorToHex(colorSave[i]);
        }
        foreach (int i in clothcolorSave.Keys)
        {
            foreach (int j in clothcolorSave[i].Keys)
            {
                playerSave["cc" + i + "-" + j] = ColorToHex(clothcolorSave[i][j]);
            }
        }
    }
    /// <summary>
    /// Removes the record text and its three portrait images, which are the record name followed by
    /// 0, 1 or 2 and ".png".
    /// </summary>
    public static void deletData(string name)
    {
        if (File.Exists(rolepath + name + ".txt"))
        {
            File.Delete(rolepath + name + ".txt");
        }
        if (File.Exists(rolepath + name + "0.png"))
        {
            File.Delete(rolepath + name + "0.png");
        }
        if (File.Exists(rolepath + name + "1.png"))
        {
            File.Delete(rolepath + name + "1.png");
        }
        if (File.Exists(rolepath + name + "2.png"))
        {
            File.Delete(rolepath + name + "2.png");
        }

    }
    //读取预设文件
    public static Dictionary<string, string> LoadDic(string path, string name)
    {
        // A missing file gives an empty map, which callers treat as "use defaults". Each line must
        // contain a ';', and only the text between the first and second ';' becomes the value. A
        // key that repeats later in the file replaces the earlier value.
        Dictionary<string, string> stringlist = new Dictionary<string,string>();
        string data = string.Empty;
        if (File.Exists(path + name + ".txt"))
        {
            data = File.ReadAllText(path + name + ".txt");
        }
        else
        {
            Debug.LogWarning(name + " Not find files!");
            return stringlist;
        }
        if (data != string.Empty)
        {
            string[] player1 = data.Split(new string[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < player1.Length; i++)
            {
                string[] item = player1[i].Split(";".ToCharArray());                 
                stringlist[item[0]] = item[1];                
            }
        }
        return stringlist;
    }
    //保存所有设置
    public static void SaveDic(Dictionary<string, string> mostSave, string path, string name)
    {
        // Builds the whole text in memory, then deletes the old file and writes a new one. Keys
        // and values must not contain ';' or CRLF, or they will not read back the same way through
        // LoadDic.
        string saveall = string.Empty;
        foreach (string key in mostSave.Keys)
        {
            saveall += key + ";" + mostSave[key] + "\r\n";
        }
        if (File.Exists(path + name + ".txt"))
        {
            File.Delete(path + name + ".txt");
        }
        StreamWriter sw = File.CreateText(path + name + ".txt");
        sw.Write(saveall);
        sw.Close();
        sw.Dispose();
    }

    /// <summary>
    /// Returns the record name and the raw file text joined by '@', e.g. "Hero@sysType;sys\r\n...",
    /// or an empty string if the file is missing.
    /// </summary>
    public static string GetRoleString(string localname)
    {
        string strall = string.Empty;
        if (File.Exists(rolepath + localname + ".txt"))
        {
            strall = localname + "@" + File.ReadAllText(rolepath + localname + ".txt");
        }
        else
        {
            Debug.LogWarning("Not find files!");
        }
        return strall;
    }
    //读取set文件
    public static Dictionary<int, PlayerJoy> playercontrl = new Dictionary<int, PlayerJoy>();
    /// <summary>
    /// Controller bindings by player ID, filled by ReadPlayerJoy and written by SavePlayerJoy.
    /// Existing entries are updated in place rather than replaced.
    /// </summary>
    public static Dictionary<int, SteamPlayerJoy> steamcontrl = new Dictionary<int, SteamPlayerJoy>();


    /// <summary>
    /// With no settings file, or an empty one, player 0 gets device 0 with the keys A D W S U I J
    /// K, and player 1 gets device 1 with the arrow keys and Keypad1, Keypad2, Keypad3, Keypad0. In
    /// each case the eight keys are passed to setKey in that order. Otherwise it reads the bindings
    /// from the file.
    /// </summary>
    public static void ReadPlayerJoy()
    {
        Dictionary<string, string> stringlist = LoadDic(savepath, "PlayerJoySetting");
        if (stringlist.Count == 0)
        {
            SteamPlayerJoy control1 = new SteamPlayerJoy();
            if (steamcontrl.ContainsKey(0))
            {
                control1 = steamcontrl[0];
            }
            control1.ID = 0;
            control1.deviceID = 0;
            control1.Keysave.Clear();
            control1.Keysave.Add("A");
            control1.Keysave.Add("D");
            control1.Keysave.Add("W");
            control1.Keysave.Add("S");
            control1.Keysave.Add("U");
            control1.Keysave.Add("I");
            control1.Keysave.Add("J");
            control1.Keysave.Add("K");           
            control1.setKey(control1.Keysave);
            steamcontrl[0] = control1;
            SteamPlayerJoy control2 = new SteamPlayerJoy();
            if (steamcontrl.ContainsKey(1))
            {
                control2 = steamcontrl[1];
            }
            control2.ID = 1;
            control2.deviceID = 1;
            control2.Keysave.Clear();
            control2.Keysave.Add("LeftArrow");
            control2.Keysave.Add("RightArrow");
            control2.Keysave.Add("UpArrow");
            control2.Keysave.Add("DownArrow");
            control2.Keysave.Add("Keypad1");
            control2.Keysave.Add("Keypad2");
            control2.Keysave.Add("Keypad3");
            control2.Keysave.Add("Keypad0");          
            control2.setKey(control2.Keysave);
            steamcontrl[1] = control2;
        }
        else
        {
            // A "dv{id}" entry sets that player's device and starts an empty key list. A
            // "ks{id}-{n}" entry appends a key in file order; n is not used as a position. A ks
            // entry needs its player already in the map, either from a dv entry read earlier or
            // from an earlier call.
            foreach (string key in stringlist.Keys)
            {
                if (key.StartsWith("dv"))//设备号
                {
                    int num = int.Parse(key.Substring(2));
                    if (!steamcontrl.ContainsKey(num))
                        steamcontrl[num] = new SteamPlayerJoy();
                    steamcontrl[num].ID = num;
                    steamcontrl[num].Keysave = new List<string>();

                    steamcontrl[num].deviceID = int.Parse(stringlist[key]);
                }                
                else if (key.StartsWith("ks"))//键盘按键
                {
                    string str = key.Substring(2);//个人-摇杆轴或按钮
                    string[] arr = str.Split(new char[] { '-' });
                    int num = int.Parse(arr[0]);
                    steamcontrl[num].Keysave.Add(stringlist[key]);
                }
            }
            // Applies the key list of every controller in the map, including ones the file did not
            // mention.
            foreach (SteamPlayerJoy control in steamcontrl.Values)
            {
                control.setKey(control.Keysave);
            }
        }
    }


    /// <summary>
    /// Fills playercontrl with keyboard keys and joystick input names. The device number is the
    /// bound slot + 1, because these input names count joysticks from 1. For example, Joy1id = 0
    /// gives "joystick 1 analog 0" and "Joystick1Button0". With no player 2 slot, player 2 takes
    /// player 1's device + 1.
    /// </summary>
    void oldReadPlayerJoy()
    {
        Dictionary<string, string> stringlist = LoadDic(savepath, "PlayerJoySetting");
        if (stringlist.Count == 0)
        {
            PlayerJoy control1 = new PlayerJoy();
            if (playercontrl.ContainsKey(0))
            {
                control1 = playercontrl[0];
            }
            control1.ID = 0;
            control1.type = CtrlType.All;
            if (Joy1id != -1)
            {
                control1.deviceID = Joy1id + 1;
            }
            else
            {
                control1.deviceID = 1;
            }
            control1.Joysave.Clear();
            control1.Keysave.Clear();
            control1.Joysave.Add("joystick " + control1.deviceID + " analog 0");
            control1.Joysave.Add("joystick " + control1.deviceID + " analog 1");
            control1.Joysave.Add("Joystick" + control1.deviceID + "Button0");
            control1.Joysave.Add("Joystick" + control1.deviceID + "Button1");
            control1.Joysave.Add("Joystick" + control1.deviceID + "Button2");
            control1.Joysave.Add("Joystick" + control1.deviceID + "Button3");
            control1.Keysave.Add("A");
            control1.Keysave.Add("D");
            control1.Keysave.Add("W");
            control1.Keysave.Add("S");
            control1.Keysave.Add("U");
            control1.Keysave.Add("I");
            control1.Keysave.Add("J");
            control1.Keysave.Add("K");
            control1.setJoy(control1.Joysave);
            control1.setKey(control1.Keysave);
            playercontrl[0] = control1;
            PlayerJoy control2 = new PlayerJoy();
            if (playercontrl.ContainsKey(1))
            {
                control2 = playercontrl[1];
            }
            control2.ID = 1;
            control2.type = CtrlType.All;
            if (Joy2id != -1)
            {
                control2.deviceID = Joy2id + 1;
            }
            else
            {
                control2.deviceID = control1.deviceID + 1;
            }
            control2.Joysave.Clear();
            control2.Keysave.Clear();
            control2.Joysave.Add("joystick " + control2.deviceID + " analog 0");
            control2.Joysave.Add("joystick " + control2.deviceID + " analog 1");
            control2.Joysave.Add("Joystick" + control2.deviceID + "Button0");
            control2.Joysave.Add("Joystick" + control2.deviceID + "Button1");
            control2.Joysave.Add("Joystick" + control2.deviceID + "Button2");
            control2.Joysave.Add("Joystick" + control2.deviceID + "Button3");
            control2.Keysave.Add("LeftArrow");
            control2.Keysave.Add("RightArrow");
            control2.Keysave.Add("UpArrow");
            control2.Keysave.Add("DownArrow");
            control2.Keysave.Add("Keypad1");
            control2.Keysave.Add("Keypad2");
            control2.Keysave.Add("Keypad3");
            control2.Keysave.Add("Keypad0");
            control2.setJoy(control2.Joysave);
            control2.setKey(control2.Keysave);

            playercontrl[1] = control2;
        }
        else
        {
            // When the file has data, the map is rebuilt from scratch: "dv" sets the device, "js"
            // appends a joystick input, and "ks" appends a key.
            playercontrl = new Dictionary<int, PlayerJoy>();
            foreach (string key in stringlist.Keys)
            {
                if (key.StartsWith("dv"))//设备号
                {
                    int num = int.Parse(key.Substring(2));
                    if (!playercontrl.ContainsKey(num))
                        playercontrl[num] = new PlayerJoy();
                    playercontrl[num].ID = num;
                    
                    playercontrl[num].deviceID = int.Parse(stringlist[key]);
                }
                else if (key.StartsWith("js"))//摇杆或按钮
                {
                    string str = key.Substring(2);//个人-摇杆轴或按钮
                    string[] arr = str.Split(new char[] { '-' });
                    int num = int.Parse(arr[0]);
                    playercontrl[num].Joysave.Add(stringlist[key]);                  
                }
                else if (key.StartsWith("ks"))//键盘按键
                {
                    string str = key.Substring(2);//个人-摇杆轴或按钮
                    string[] arr = str.Split(new char[] { '-' });
                    int num = int.Parse(arr[0]);
                    playercontrl[num].Keysave.Add(stringlist[key]);
                }
            }
            foreach (PlayerJoy control in playercontrl.Values)
            {
                control.setJoy(control.Joysave);
                control.setKey(control.Keysave);
            }
        }
    }
    //保存set文件
    public static void SavePlayerJoy()
    {
        Dictionary<string, string> allsave = new Dictionary<string, string>();
        foreach (SteamPlayerJoy control in steamcontrl.Values)
        {
            int ID = control.ID;
            allsave["dv" + ID] = control.deviceID.ToString();
            for (int i = 0; i < control.Keysave.Count; i++)
            {
                allsave["ks" + ID + "-" + i] = control.Keysave[i];
            }
        }
        SaveDic(allsave, savepath, "PlayerJoySetting");
    }
    /// <summary>
    /// Once the file is gone, the next ReadPlayerJoy falls back to the built-in default keys.
    /// </summary>
    public static void deletPlayerJoy()
    {
        if (File.Exists(savepath + "PlayerJoySetting.txt"))
        {
            File.Delete(savepath + "PlayerJoySetting.txt");
        }

    }



    public static int difficult = 1;// 0:简单1:普通2:困难3:噩梦
    /// <summary>
    /// -1 means no controller is bound. Otherwise the value is an index into
    /// Input.GetJoystickNames, set and cleared by PlayerJoyCheck.
    /// </summary>
    public static int Joy1id = -1;
    public static int Joy2id = -1;
    /// <summary>
    /// Makes two passes over every .txt file under rolepath, subfolders included. The first pass
    /// adds "sys" records and the second adds "None" records, so all "sys" entries come first in
    /// AllFileSaved. Every file is parsed in both passes, and records with any other sysType are
    /// left out. Records are keyed by file name only, so files with the same name in different
    /// folders replace one another.
    /// </summary>
    public static void ReadAllFiles()
    {       
        AllFileSaved.Clear();
        if (Directory.Exists(rolepath))
        {
            DirectoryInfo towords = new DirectoryInfo(rolepath);
            FileInfo[] getfiles = towords.GetFiles("*", SearchOption.AllDirectories);
            for (int i = 0; i < getfiles.Length; i++)
            {
                if (getfiles[i].Name.EndsWith(".txt"))
                {
                    string name = getfiles[i].Name.Replace(".txt", string.Empty);
                    PlayerSave one = new PlayerSave(name);
                    if (one.sysType == "sys")
                        AllFileSaved[name] = one;
                }

            }
            for (int i = 0; i < getfiles.Length; i++)
            {
                if (getfiles[i].Name.EndsWith(".txt"))
                {
                    string name = getfiles[i].Name.Replace(".txt", string.Empty);
                    PlayerSave one = new PlayerSave(name);
                    if (one.sysType == "None")
                        AllFileSaved[name] = one;
                }
                
            }
        }
    }
    public static Dictionary<string, PlayerSave> AllFileSaved = new Dictionary<string, PlayerSave>();
    public static string savepath = Application.dataPath + "/PlayerSave/";
    /// <summary>
    /// Static initializers run once, when the class is first used, so rolepath keeps whatever
    /// ServerData.style was at that moment.
    /// </summary>
    public static string rolepath = Application.dataPath + (ServerData.style== BodyType.cartoon ? "/PlayerSave/role2d/" : "/PlayerSave/role/");
    #region 预设头像
    public static int P1tempClothID = 0;
    public static int P2tempClothID = 0;
    public static Dictionary<string, Texture2D> allTex2d = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Loads every .png directly in rolepath into allTex2d, keyed by the text after the last '/',
    /// e.g. ".../role/Hero0.png" becomes "Hero0.png". The 100x100 size is only a starting point;
    /// LoadImage resizes the texture to the image.
    /// </summary>
    public static void loadPic()
    {
        List<string> files = new List<string>();
        string[] tempFiles = Directory.GetFiles(rolepath, "*.png");
        for (int i = 0; i < tempFiles.Length; i++)
        {
            files.Add(tempFiles[i]);
        }
        for (int i = 0; i < files.Count; i++)
        {
            Texture2D tex2d = new Texture2D(100, 100);
            tex2d.LoadImage(getImageByte(files[i]));
            string name = files[i].Substring(files[i].LastIndexOf("/") + 1);
            allTex2d[name] = tex2d;
        }
    }
    /// <summary>
    /// Reads the whole file into a buffer sized to the file length.
    /// </summary>
    private static byte[] getImageByte(string imagePath)
    {
        FileStream files = new FileStream(imagePath, FileMode.Open);
        byte[] imgByte = new byte[files.Length];
        files.Read(imgByte, 0, imgByte.Length);
        files.Close();
        return imgByte;
    }
    #endregion


    #region 保存设置
    /// <summary>
    /// -1 means the settings were never loaded; otherwise it holds the entry count at the last
    /// load. The load methods reread the file whenever the count in memory differs from this, e.g.
    /// after saveSetting adds a new key.
    /// </summary>
    static int lastsetCount = -1;
    public static Dictionary<string, string> playerSetting = new Dictionary<string, string>();
    /// <summary>
    /// Loads first so the file is not rewritten with only this one entry; every call rewrites the
    /// whole file.
    /// </summary>
    public static void saveSetting(string key, string value)
    {
        if (lastsetCount == -1) loadSetting(key);
        playerSetting[key] = value;
        SaveDic(playerSetting, savepath, "PlayerSetting");
    }
    /// <summary>
    /// Same as the string version, with the number stored as text.
    /// </summary>
    public static void saveSetting(string key, int value)
    {
        if (lastsetCount == -1) loadSetting(key);
        playerSetting[key] = value.ToString();
        SaveDic(playerSetting, savepath, "PlayerSetting");
    }
    /// <summary>
    /// Returns defvalue when the key is missing.
    /// </summary>
    public static string loadSetting(string key, string defvalue="")
    {
        if (playerSetting.Count != lastsetCount)
        {
            playerSetting = LoadDic(savepath, "PlayerSetting");
            lastsetCount = playerSetting.Count;
        }
        if (playerSetting.ContainsKey(key))
            return playerSetting[key];
        return defvalue;
    }
    /// <summary>
    /// Same lookup as loadSetting, but the stored text goes through int.Parse, which throws if it
    /// is not a number.
    /// </summary>
    public static int loadInt(string key, int defvalue = 0)
    {
        if (playerSetting.Count != lastsetCount)
        {
            playerSetting = LoadDic(savepath, "PlayerSetting");
            lastsetCount = playerSetting.Count;
        }
        if (playerSetting.ContainsKey(key))
            return int.Parse(playerSetting[key]);
        return defvalue;
    }
    #endregion

    #region 颜色和字符的处理

    /// <summary>
    /// Each channel is scaled to 0-255 and rounded. For example, Color(1, 0.5, 0, 1) gives 255,
    /// 128, 0, 255, which is "FF8000FF".
    /// </summary>
    public static string ColorToHex(Color color)
    {
        int r = Mathf.RoundToInt(color.r * 255f);
        int g = Mathf.RoundToInt(color.g * 255f);
        int b = Mathf.RoundToInt(color.b * 255f);
        int a = Mathf.RoundToInt(color.a * 255f);
        string hex = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", r, g, b, a);
        return hex;
    }
    /// <summary>
    /// Takes either eight hex digits in RGBA order, or "r;g;b" floats with alpha set to 1. For
    /// example, "FF8000FF" gives (1, about 0.502, 0, 1).
    /// </summary>
    public static Color HexToColor(string hex)
    {
        string[] array = hex.Split(";".ToCharArray());
        if (array.Length == 1)
        {
            byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

            byte a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
            float fr = r / 255f;
            float fg = g / 255f;
            float fb = b / 255f;
            float fa = a / 255f;
            return new Color(fr, fg, fb, fa);
        }
        else
        {
            return new Color(float.Parse(array[0]), float.Parse(array[1]), float.Parse(array[2]), 1);
        }
    }
    #endregion

    #region 特殊处理
    /// <summary>
    /// Returns the mapped name for the listed identifiers and an empty string for any other input.
    /// </summary>
    public static string OldNameToNew(string name)
    {
        switch (name)
        {
            case "Claudia":
                return "Claudia";
            case "BuHuaGu":
                return "Yukina";
            case "JiXieNv":
                return "Rosita";
            case "Lighting":
                return "Freya";
            case "NvBoss":
                return "Lisa Chan";
            case "Suger":
                return "Sugar";
            case "WuNiang":
                return "ilham";
            case "Yulya":
                return "Yulia";
            case "ZuiQuan":
                return "Wu May";
            case "GuiNv":
                return "Una";
        }
        return string.Empty;
    }
    #endregion

    #region 本地复制
    public static void LocalCopy(string path, string name,string sub="")
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        WWW files = new WWW(localPath() + sub + name);
        while (!files.isDone) { }
        File.WriteAllBytes(path + name, files.bytes);
    }
    static string localPath()
    {
        string pathAtWeb = Application.dataPath + "/StreamingAssets/";
        pathAtWeb = "file://" + Application.dataPath + "/StreamingAssets/";
        return pathAtWeb;
    }
    #endregion
    /// <summary>
    /// Sets AvatarSystem.exposeLayer to 1 only when abdata.dat exists in StreamingAssets; otherwise
    /// it only logs.
    /// </summary>
    public static void checkPath()
    {
        if (File.Exists(Application.dataPath + "/StreamingAssets/abdata.dat"))
        {
            AvatarSystem.exposeLayer = 1;
            Debug.Log("CheckPath");
        }
        else
        {
            Debug.Log("noPath");
        }
    }

    
}
/// <summary>
/// One tutorial step's widgets, serializable so they can be set in the Unity inspector. Every
/// widget is null-checked, so any of them may be left unset.
/// </summary>
[System.Serializable]
public class TutorialUI
{
    public int step;
    public UILabel textlab;
    public UITweener tweencolor;
    public UISprite endpic;
    public UILabel endtextlab;
    /// <summary>
    /// Stops and rewinds the tween, sets the sprite back to white, shows the text, and hides the
    /// end marker and its text. The sprite is looked up on the tween's own object, so that object
    /// must have a UISprite.
    /// </summary>
    public void reset(string text)
    {
        if (tweencolor)
        {
            tweencolor.ResetToBeginning();
            tweencolor.enabled = false;
            tweencolor.GetComponent<UISprite>().color = new Color(1, 1, 1);
        }
        if (textlab)
        {
            textlab.text = text;
        }
        if (endpic)
            endpic.enabled = false;
        if (endtextlab)
        {
            endtextlab.text = string.Empty;
        }
    }
    /// <summary>
    /// Starts the color tween forward and shows the text.
    /// </summary>
    public void show(string text)
    {
        if (tweencolor)
        {
            tweencolor.enabled = true;
            tweencolor.PlayForward();
        }
        if (textlab)
        {
            textlab.text = text;
        }
    }
    /// <summary>
    /// Stops the tween, sets the sprite to (1, 0.8, 0), and shows the end marker and end text.
    /// </summary>
    public void end(string text, string endtext)
    {
        if (tweencolor)
        {
            tweencolor.enabled = false;
            tweencolor.GetComponent<UISprite>().color = new Color(1, 0.8f, 0);
        }
        if (textlab)
        {
            textlab.text = text;
        }
        if (endpic)
            endpic.enabled = true;
        if (endtextlab)
        {
            endtextlab.text = endtext;
        }
    }
}
