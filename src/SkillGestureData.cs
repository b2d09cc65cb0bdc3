/*
 * Builds SkillDic for one character from the "SkillGesture_" table of that id. Names and
 * descriptions come from Localization, and StringToType turns each row's command string into a
 * list of icon names. The addadd field carries the "0" flag from one command segment to the next
 * within a single StringToType call, and is reset at the start of each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillGestureData : Singleton<SkillGestureData> {
    public Dictionary<int, SkillGestureInfo> SkillDic = new Dictionary<int, SkillGestureInfo>();
    private bool addadd = true;
    public void GetSkillGesture(int characterId)
    {

        SkillDic.Clear();  //清空数据

       
        FileAllData SkillGestureAll = FileReader.Instance.GetFileAllDataByName("SkillGesture_" + characterId);

        foreach (FileData mData in SkillGestureAll.GetFileDataDic().Values)
        {
            int index = mData.GetInt((int)SkillGestureprame.Id);
            // Localization keys combine character and row: character 3, row 5 gives 305, so
            // "Skillname305" and "SkillDes305".
            int localNum = characterId * 100 + index;
            SkillDic[index] = new SkillGestureInfo(
                                Localization.Get("Skillname" + localNum),       //名称
                                mData.GetInt((int)SkillGestureprame.type),
                                
							  mData.GetString((int)SkillGestureprame.locationblock),   // 一二行指令
                                Localization.Get("SkillDes" + localNum));   //技能描述


			SkillDic[index].skillUIPic =	StringToType(mData.GetString((int)SkillGestureprame.locationblock));
        }
    }


	public List<string> StringToType( string gestureStr )
	{
		addadd = true;
		List<string> returnStr = new List<string>();
		string[] strArray = gestureStr.Split(new char[]{';'});

		//返回 "Arrow", arrowType, "Right", "Punch-Icon", "Add-Icon", "Arrow", arrowType, "Right", "Punch-Icon",
		for (int i= 0; i<strArray.Length;i++) {
			// Example: "2_P;6_K" gives arrow2, Arrow-Right, Punch-Icon, Arrow-addIcon, arrow6,
			// Arrow-Right, Kick-Icon.
			if(addadd && i>0)
			{
				returnStr.Add("Arrow-addIcon");
			}
			if (strArray [i] == "D_B") {
				returnStr.Add ("arrowD_B");
			} else if (strArray [i] == "D_F") {
				returnStr.Add ("arrowD_F");
			} else if (strArray [i] == "F_D_F") {
				returnStr.Add ("arrowF_D_F");
			} else {
				// Other segments are split on '_'. "Arrow-Right" goes between parts, while a "0"
				// part adds no icon and stops later "Arrow-addIcon" separators.
				string[] strArray2 = strArray [i].Split (new char[]{ '_' });
				for (int n = 0; n < strArray2.Length; n++) {
					switch (strArray2[n]) {
					case "0":
						addadd = false;
						break;
					case "P":
						returnStr.Add ("Punch-Icon");
						break;
					case "K":
						returnStr.Add ("Kick-Icon");
						break;
					case "E":
						returnStr.Add ("EX-Icon");
						break;
					case "S":
						returnStr.Add ("Super-Icon");
						break;
					default:
						returnStr.Add ("arrow"+strArray2[n]);
						break;
					}
					if(n < strArray2.Length -1)
					{
						returnStr.Add ("Arrow-Right");
					}
				}
			}
		}
		return returnStr;
	}

}
