/*
 * Holds one story-mode stage as private fields behind plain get/set properties.
 * ServerData.SetAllStoryModeData builds one per StoryMode table row and stores it by Id. The
 * constructor assigns every field through its property. The field initializers, string.Empty for
 * strings and -1 for chartId, are therefore always replaced by whatever the caller passes,
 * including null strings.
 */
using UnityEngine;

public class StoryModeInfo
{

    private int id;
    private int chapterId;
    private int fightMode;
    private int awardExp;
    private int awardMoney;
    private string storyInfo = string.Empty;
    private string complexity = string.Empty;
    private string rivalName = string.Empty;
    /// <summary>
    /// RivalId and ScenceId are stored as strings, because ServerData reads them with GetString,
    /// even though the other ids are ints.
    /// </summary>
    private string rivalId = string.Empty;
    private string scenceName = string.Empty;
    private string scenceId = string.Empty;
    private string regulation = string.Empty;
    private int chartId = -1;
    /// <summary>
    /// Parameters are positional, and fightMode comes after regulation rather than near id.
    /// ServerData passes its columns in exactly this order, and many neighbouring parameters share
    /// a type, so reordering them would compile but put values into the wrong fields.
    /// </summary>
    public StoryModeInfo(int id, int chapterId, string storyInfo, string complexity, string rivalName, string rivalId, string scenceName, string scenceId, string regulation, int fightMode, int awardExp, int awardMoney, int chartId)
    {
        Id = id;
        ChapterId = chapterId;
        StoryInfo = storyInfo;
        Complexity = complexity;
        RivalName = rivalName;
        RivalId = rivalId;
        ScenceName = scenceName;
        ScenceId = scenceId;
        Regulation = regulation;
        FightMode = fightMode;
        AwardExp = awardExp;
        AwardMoney = awardMoney;
        ChartId = chartId;
    }

    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public int ChapterId
    {
        get { return chapterId; }
        set { chapterId = value; }
    }

    public string StoryInfo
    {
        get { return storyInfo; }
        set { storyInfo = value; }
    }

    public string Complexity
    {
        get { return complexity; }
        set { complexity = value; }
    }

    public string RivalName
    {
        get { return rivalName; }
        set { rivalName = value; }
    }

    public string RivalId
    {
        get { return rivalId; }
        set { rivalId = value; }
    }

    public string ScenceName
    {
        get { return scenceName; }
        set { scenceName = value; }
    }

    public string ScenceId
    {
        get { return scenceId; }
        set { scenceId = value; }
    }

    public string Regulation
    {
        get { return regulation; }
        set { regulation = value; }
    }

    public int FightMode
    {
        get { return fightMode; }
        set { fightMode = value; }
    }

    public int AwardExp
    {
        get { return awardExp; }
        set { awardExp = value; }
    }

    public int AwardMoney
    {
        get { return awardMoney; }
        set { awardMoney = value; }
    }

    public int ChartId
    {
        get { return chartId; }
        set { chartId = value; }
    }
}
