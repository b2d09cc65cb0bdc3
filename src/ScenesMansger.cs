/*
 * Holds match and menu state in static fields, which persist across scene loads, and maps a role
 * level to a pair of localization keys. The fight scene reads FightType to choose its flow, and it
 * sets IsGameOver, IsNetWin and IsQuite when a match ends.
 */
using System.Collections.Generic;

public static class ScenesMansger
{
	public static string DeadPlayerTag;
	// 战斗类型
	public static FightType FightType = FightType.None;
	// 当前界面
	public static NowInterface NowInterface = NowInterface.None;
	// 是否教学完成
	public static bool IsNowGuideOver = false;
	// 教学关类型
	public static GuideMode GuideMode = GuideMode.None;
    public static int ClickRoleID = 0;
	// 游戏结束
	public static bool IsGameOver = false;
	public static bool IsMain = true;

    //连击教学关卡
    public static int ComboTeachingLevel = 1;

    public static int FightModeID = 0;
	/// <summary>
	/// Set by offLineWin and cleared by the fight scene's InitManager. While it is set, CheckReady
	/// refuses a rematch.
	/// </summary>
	public static bool IsQuite = false;
	public static int BackType = 0;
	public static bool IsPlayingTween = false;

    /// <summary>
    /// Whether the local side won the last net match. Set by ReloadScene at the end of a match and
    /// by offLineWin.
    /// </summary>
    public static bool IsNetWin = false;
    public static bool IsAgainFight = false;
	public static bool IsFightGuide = false;
	public static bool IsFightEnergyGuide = false;

	public static int ArcCheckpointID = 0; // 街机关卡
	public static List<int> ArcMaps = new List<int>();
	public static int CheckpointID = 0; // 英雄模式关卡
	public static List<string> Defeats = new List<string>();
	public static string lastDeadPlayer = string.Empty;
	public static string LoadSceneName = string.Empty;

	/// <summary>
	/// Levels 1 to 36 map in blocks of six. result[0] takes msg172 to msg177 by (level - 1) / 6.
	/// result[1] is empty when (level - 1) % 6 is 0, and otherwise takes msg178 to msg182. For
	/// example, level 14 gives 13 / 6 = 2, so msg174, and 13 % 6 = 1, so msg178. Any other level
	/// leaves both entries null.
	/// </summary>
	public static string[] GetRoleGrading(int roleLevel)
	{
		string[] result = new string[2];
		switch (roleLevel)
		{
			case 1:
				result[0] = "msg172";
				result[1] = string.Empty;
				break;
			case 7:
				result[0] = "msg173";
				result[1] = string.Empty;
				break;
			case 13:
				result[0] = "msg174";
				result[1] = string.Empty;
				break;
			case 19:
				result[0] = "msg175";
				result[1] = string.Empty;
				break;
			case 25:
				result[0] = "msg176";
				result[1] = string.Empty;
				break;
			case 31:
				result[0] = "msg177";
				result[1] = string.Empty;
				break;
			case 2:
				result[0] = "msg172";
				result[1] = "msg178";
				break;
			case 8:
				result[0] = "msg173";
				result[1] = "msg178";
				break;
			case 14:
				result[0] = "msg174";
				result[1] = "msg178";
				break;
			case 20:
				result[0] = "msg175";
				result[1] = "msg178";
				break;
			case 26:
				result[0] = "msg176";
				result[1] = "msg178";
				break;
			case 32:
				result[0] = "msg177";
				result[1] = "msg178";
				break;
			case 3:
				result[0] = "msg172";
				result[1] = "msg179";
				break;
			case 9:
				result[0] = "msg173";
				result[1] = "msg179";
				break;
			case 15:
				result[0] = "msg174";
				result[1] = "msg179";
				break;
			case 21:
				result[0] = "msg175";
				result[1] = "msg179";
				break;
			case 27:
				result[0] = "msg176";
				result[1] = "msg179";
				break;
			case 33:
				result[0] = "msg177";
				result[1] = "msg179";
				break;
			case 4:
				result[0] = "msg172";
				result[1] = "msg180";
				break;
			case 10:
				result[0] = "msg173";
				result[1] = "msg180";
				break;
			case 16:
				result[0] = "msg174";
				result[1] = "msg180";
				break;
			case 22:
				result[0] = "msg175";
				result[1] = "msg180";
				break;
			case 28:
				result[0] = "msg176";
				result[1] = "msg180";
				break;
			case 34:
				result[0] = "msg177";
				result[1] = "msg180";
				break;
			case 5:
				result[0] = "msg172";
				result[1] = "msg181";
				break;
			case 11:
				result[0] = "msg173";
				result[1] = "msg181";
				break;
			case 17:
				result[0] = "msg174";
				result[1] = "msg181";
				break;
			case 23:
				result[0] = "msg175";
				result[1] = "msg181";
				break;
			case 29:
				result[0] = "msg176";
				result[1] = "msg181";
				break;
			case 35:
				result[0] = "msg177";
				result[1] = "msg181";
				break;
			case 6:
				result[0] = "msg172";
				result[1] = "msg182";
				break;
			case 12:
				result[0] = "msg173";
				result[1] = "msg182";
				break;
			case 18:
				result[0] = "msg174";
				result[1] = "msg182";
				break;
			case 24:
				result[0] = "msg175";
				result[1] = "msg182";
				break;
			case 30:
				result[0] = "msg176";
				result[1] = "msg182";
				break;
			case 36:
				result[0] = "msg177";
				result[1] = "msg182";
				break;
		}
		return result;
	}
}
