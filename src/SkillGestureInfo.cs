/*
 * Plain record for one skill gesture. Its constructor sets name, type, display command and
 * description, and leaves the other fields at defaults; SkillGestureData assigns skillUIPic
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillGestureInfo {
    public int ID;
    public string skillName;
    public int skillType;//0是普通技 1是特殊技能 2是连续技
    public string skillClassName;
    public string skillClass;
    public string skillCmd;
    public string skillShowCmd;
    public string skillDes;
	public List<string> skillUIPic;

    public SkillGestureInfo(string skillname, int skilltype, string skillshowcmd, string skilldes)
    {
        skillName = skillname;
        skillType = skilltype;
        skillShowCmd = skillshowcmd;
        skillDes = skilldes;
    }
}
