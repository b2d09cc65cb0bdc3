/*
 * Holds one loaded table in memory as rows keyed by their id, built from the rows and cells of a
 * parsed file.
 */
using System.Collections.Generic;
using UnityEngine;

//读取Csv文件，总表，内存中常驻
public class FileAllData
{
    private Dictionary<int, FileData> fileDataDic = new Dictionary<int, FileData>();

    public FileAllData(string fileName, string[][] strTemp)
    {
        try
        {
            // Row 0 is skipped and row 1 holds the column types passed to every row; data starts
            // at row 2.
            for (int i = 2; i < strTemp.Length; i++)
            {
                FileData fileData = new FileData(fileName, i, strTemp[1], strTemp[i]);
                // A duplicate id throws, and the catch below logs it, so rows before it stay
                // loaded and the rest of the file is lost.
                fileDataDic.Add(fileData.GetID(), fileData);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("FileReadError!!! FileName:   " + fileName + "\nException is : " + e);
        }
    }

    /// <summary>
    /// Returns null for an unknown id.
    /// </summary>
    public FileData GetFileDataByID(int id)
    {
        if (fileDataDic.ContainsKey(id))
        {
            return fileDataDic[id];
        }
        return null;
    }

    public Dictionary<int, FileData> GetFileDataDic()
    {
        return fileDataDic;
    }
}
