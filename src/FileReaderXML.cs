/*
 * Loads every TextAsset under Resources/TemplatesXML once, through the lazy Instance, parses each
 * into an XMLNode tree and indexes it by asset name; lookups by name, or by name and row id,
 * return null when missing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 配合xml文件对表格进行读取
/// </summary>
public class FileReaderXML
{
    private static FileReaderXML instance;
    private string path = "TemplatesXML";
    private Dictionary<string, FileAllDataXML> fileAllDataDic =  new Dictionary<string, FileAllDataXML>();
    public FileReaderXML()
    {
        // Because the constructor is public, each new instance reparses all files; Instance builds
        // only one.
        ReadFiles();
    }

    public static FileReaderXML Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new FileReaderXML();
            }
            return instance;
        }
    }

    public FileAllDataXML GetFileAllDataByName(string fileName)
    {
        if (fileAllDataDic.ContainsKey(fileName))
        {
            return fileAllDataDic[fileName];
        }
        return null;
    }

    public FileDataXML GetFileDataByNameAndID(string fileName, int id)
    {
        if (fileAllDataDic.ContainsKey(fileName))
        {
            return fileAllDataDic[fileName].GetFileDataByID(id);
        }
        return null;
    }

    private void ReadFiles()
    {
        Object[] all = Resources.LoadAll(path,typeof(TextAsset));

        foreach (TextAsset ff in all)
        {
            string xmlstring = ff.text;//读取的xml字符串
            XMLParser parser = new XMLParser();
            XMLNode root = parser.Parse(xmlstring);//XML转换后的根节点

            FileAllDataXML allData = new FileAllDataXML(root, ff.name);
            // The asset name doubles as the row element name in FileAllDataXML; a repeated name
            // replaces the earlier table.
            fileAllDataDic[ff.name] = allData;
        }
    }
}
