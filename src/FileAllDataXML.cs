/*
 * Indexes one parsed XML table's rows by id for lookup by GetFileDataByID, which returns null for
 * an unknown id.
 */
using System.Collections.Generic;
using UnityEngine;

public class FileAllDataXML
{
    private XMLNode node;
    private string name;
    private Dictionary<int, FileDataXML> fileDataDic = new Dictionary<int, FileDataXML>();
    public FileAllDataXML(XMLNode xmlnode, string xmlname)
    {
        node = xmlnode;
        name = xmlname;
        XMLNodeList nodelist = node.GetNodeList("root>0>" + name);

        for (int i = nodelist.Count, j = 0; j < i; j++)
        {
            FileDataXML ss = new FileDataXML(nodelist.Pop(), name);
            // Rows are popped from the end, so on duplicate ids the earliest row in the file is
            // kept.
            fileDataDic[ss.GetID()] = ss;
        }
    }

    public FileDataXML GetFileDataByID(int id)
    {
        if (fileDataDic.ContainsKey(id))
        {
            return fileDataDic[id];
        }
        return null;
    }

    public Dictionary<int, FileDataXML> GetFileDataDic()
    {
        return fileDataDic;
    }
}
