/*
 * Loads every text table under Resources/Templates into memory when the component wakes and looks
 * rows up by file name and id. The last instance to wake becomes Instance.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Csv文件尝试读取类，非静态对象，将文件信息存入内存中
/// </summary>
public class FileReader:MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null until this component has woken.
    /// </summary>
    public static FileReader Instance;

    /// <summary>
    /// 文件存入内存的字典
    /// </summary>
    Dictionary<string, FileAllData> fileAllDataDic = new Dictionary<string, FileAllData>();
    //文件所在的文件夹
    string path = "Templates";

    private void Awake()
    {
        Instance = this;
        ReadFiles();// 这里每次都会读csv.
    }

    //根据文件返回container
    public FileAllData GetFileAllDataByName(string fileName)
    {
        if (fileAllDataDic.ContainsKey(fileName))
        {
            return fileAllDataDic[fileName];
        }
        return null;
    }

    //根据文件名和ID返回一行数据
    public FileData GetFileDataByNameAndID(string fileName, int id)
    {
        if (fileAllDataDic.ContainsKey(fileName))
        {
            return fileAllDataDic[fileName].GetFileDataByID(id);
        }
        return null;
    }

    void ReadFiles()
    {
        // Tables are keyed by asset name, so two assets with the same name leave only the one read
        // last.
        Object[] file = Resources.LoadAll(path, typeof(TextAsset));
        foreach (TextAsset textAsset in file)
        {
            string[][] readData = ReadFile(textAsset);
            FileAllData fileAllData = new FileAllData(textAsset.name, readData);
            fileAllDataDic[textAsset.name] = fileAllData;
        }
    }
    //读取text文件，放入string数组转为内存表格的形式
    private string[][] ReadFile(TextAsset file)
    {
        string[][] table;
        // Only "\r\n" ends a line, so a file with bare "\n" endings stays one line; empty lines
        // are dropped, and cells split on every comma with no quoting, so a string cell cannot
        // hold a comma.
        string[] lines = file.text.Split(new string[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);//读取文件后的行数，\r\n为换行符
        table = new string[lines.Length][]; //行数组赋值
        //按行读数据
        for (int i = 0; i < lines.Length; i++)
        {
            //根据“，”分开
            table[i] = lines[i].Split(new char[] { ',' });//每行的列数，根据","来分割；
        }
        return table;
    }
}
