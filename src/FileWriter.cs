/*
 * Builds a table in static state and writes it to disk. AddHead calls declare the columns first,
 * then the Add calls give values in column order row by row, each one checked against its column's
 * type. SaveFile writes a name line, a type line and one line per row, with cells separated by
 * tabs and list items by commas. It then clears everything for the next table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
//将DataTable对象存入Csv文件
public static class FileWriter
{
    private static List<string> nameList = new List<string>();
    private static List<string> typeList = new List<string>();
    private static List<List<object>> valueList = new List<List<object>>();
    /// <summary>
    /// Index of the row being filled; rowNumber below is actually the column within that row.
    /// </summary>
    private static int lineNumber = 0;
    private static int rowNumber = 0;

    public static void ClearAllData()
    {
        nameList.Clear();
        typeList.Clear();
        valueList.Clear();
        lineNumber = 0;
        rowNumber = 0;
    }

    /// <summary>
    /// 设置列信息
    /// </summary>
    /// <param name="name">列名</param>
    /// <param name="dataType">列数据类型</param>
    public static void AddHead(string name, DataType dataType)
    {
        nameList.Add(name);
        // Stored lowercased, so DataType.IntList is written as "intlist" and compared that way in
        // CheckWhenAddValue.
        typeList.Add(dataType.ToString().ToLower());
    }

    public static void AddInt(int value)
    {
        if (!CheckWhenAddValue(DataType.Int))
            return;

        AddValue(value);
    }

    public static void AddFloat(float value)
    {
        if (!CheckWhenAddValue(DataType.Float))
            return;

        AddValue(value);
    }

    public static void AddString(string value)
    {
        if (!CheckWhenAddValue(DataType.String))
            return;

        AddValue(value);
    }

    public static void AddBool(bool value)
    {
        if (!CheckWhenAddValue(DataType.Bool))
            return;

        AddValue(value);
    }

    public static void AddIntList(List<int> value)
    {
        if (!CheckWhenAddValue(DataType.IntList))
            return;

        AddValue(value);
    }

    public static void AddFloatList(List<float> value)
    {
        if (!CheckWhenAddValue(DataType.FloatList))
            return;

        AddValue(value);
    }

    public static void AddStringList(List<string> value)
    {
        if (!CheckWhenAddValue(DataType.StringList))
            return;

        AddValue(value);
    }

    /// <summary>
    /// FileMode.Create truncates an existing file before anything is written. For example, heads
    /// id:Int and name:String followed by AddInt(1), AddString("a"), AddInt(2) give
    /// "id\tname\nint\tstring\n1\ta\n2\n".
    /// </summary>
    public static void SaveFile(string pathAndName)
    {
        try
        {
            FileStream fileStream = new FileStream(pathAndName, FileMode.Create);

            string content = string.Empty;

            for (int i = 0; i < nameList.Count; i++)
            {
                content += nameList[i];

                if (i == nameList.Count - 1)
                    content += '\n';
                else
                    content += '\t';
            }

            for (int i = 0; i < typeList.Count; i++)
            {
                content += typeList[i];

                if (i == nameList.Count - 1)
                    content += '\n';
                else
                    content += '\t';
            }

            // A last row that is not full is written with only its filled cells.
            for (int i = 0; i < valueList.Count; i++)
            {
                for (int j = 0; j < valueList[i].Count; j++)
                {
                    string valueTemp = string.Empty;

                    switch (typeList[j])
                    {
                        case "int":
                            int _value = (int)valueList[i][j];
                            valueTemp = _value.ToString();
                            break;
                        case "float":
                            // Uses the current culture, so on some locales the decimal separator
                            // is a comma; the same applies to the float lists.
                            valueTemp = ((float)valueList[i][j]).ToString();
                            break;
                        case "string":
                            valueTemp = (string)valueList[i][j];
                            break;
                        case "bool":
                            // Writes "True" or "False".
                            valueTemp = ((bool)valueList[i][j]).ToString();
                            break;
                        case "intlist":
                            List<int> intListTemp = (List<int>)valueList[i][j];

                            for (int _k = 0; _k < intListTemp.Count; _k++)
                            {
                                valueTemp += intListTemp[_k].ToString();

                                if (_k != intListTemp.Count - 1)
                                    valueTemp += ',';
                            }

                            break;
                        case "floatlist":
                            List<float> floatListTemp = (List<float>)valueList[i][j];

                            for (int _k = 0; _k < floatListTemp.Count; _k++)
                            {
                                valueTemp += floatListTemp[_k].ToString();

                                if (_k != floatListTemp.Count - 1)
                                    valueTemp += ',';
                            }

                            break;
                        case "stringlist":
                            List<string> stringListTemp = (List<string>)valueList[i][j];

                            for (int _k = 0; _k < stringListTemp.Count; _k++)
                            {
                                valueTemp += stringListTemp[_k];

                                if (_k != stringListTemp.Count - 1)
                                    valueTemp += ',';
                            }

                            break;
                        // Only these seven lowercase names are handled; any other column type logs
                        // an error and writes an empty cell.
                        default:
                            Debug.LogError("DataType Error : " + valueList[i] + "LineNumber is: " + i);
                            break;
                    }

                    content += valueTemp;

                    if (j != nameList.Count - 1)
                        content += '\t';
                }

                content += '\n';
            }

            // The state is cleared before the bytes are written, so if the write fails the table
            // has to be rebuilt.
            ClearAllData();

            char[] chars = content.ToCharArray();
            byte[] bytes = new byte[System.Text.Encoding.UTF8.GetByteCount(chars)];
            System.Text.Encoder encoder = System.Text.Encoding.UTF8.GetEncoder();
            encoder.GetBytes(chars, 0, chars.Length, bytes, 0, true);

            fileStream.Write(bytes, 0, bytes.Length);
            fileStream.Flush();
            fileStream.Close();

        }
        catch (Exception ex)
        {
            // Any failure is rethrown with only the message, and the stream is left open.
            throw new Exception("FileWriter SaveFile Error: " + ex.Message);
        }
    }

    static void AddValue(object value)
    {
        // A new row list is created lazily when the first value of a row arrives.
        if (lineNumber >= valueList.Count)
            valueList.Add(new List<object>());

        valueList[lineNumber].Add(value);
        rowNumber++;

        // Once every column of the row is filled, the column counter wraps to 0 and the next value
        // starts a new row.
        if (rowNumber >= nameList.Count)
        {
            rowNumber = 0;
            lineNumber++;
        }
    }

    static bool CheckWhenAddValue(DataType dataType)
    {
        // With no heads declared, nameList.Count is 0, so every value is refused here.
        if (rowNumber >= nameList.Count)
        {
            Debug.LogError("LineNumber Bigger Than HeadList");
            return false;
        }

        if (dataType.ToString().ToLower() != typeList[rowNumber])
        {
            Debug.LogError("DataType Wrong");
            return false;
        }

        return true;
    }
}
