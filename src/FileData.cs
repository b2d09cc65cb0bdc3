/*
 * Parses one table row into typed values, using the type row to choose how each cell is read.
 * Scalars become bool, string, int or float. Lists split on '|', and 2D lists further split each
 * item on '-'. The getters then unbox a column by index, so the caller must ask for the type that
 * column was parsed as.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// csv文件一行数据，根据ID取
/// </summary>
public class FileData:System.ICloneable
{
    private object[] datas;

    public FileData(string fileName, int lineNumber, string[] types, string[] str)
    {
        // Only logs; parsing goes on, and GetID will throw later if column 0 is not an int.
        if (types[0] != "int")
        {
            Debug.LogError("文件列表的第一列必须是整形, 文件名 :   " + fileName);
        }

        int rows = 0;
        // Sized by the cells, not the types, so a row with more cells than types throws at
        // types[rows] and is logged by the catch.
        datas = new object[str.Length];
        // The first failing cell ends parsing of the row: it and all later columns stay null, and
        // the log names the row and that column.
        try
        {
            for (rows = 0; rows < str.Length; rows++)
            {
                // A type name not listed below leaves its slot null without any error.
                switch (types[rows])
                {
                    case "bool":
                        // bool.Parse accepts true or false in any letter case.
                        datas[rows] = bool.Parse(str[rows]);
                        break;
                    case "string":
                        datas[rows] = str[rows];
                        break;
                    case "int":
                        datas[rows] = int.Parse(str[rows]);
                        break;
                    case "float":
                        // float.Parse uses the invariant culture, so the decimal separator is '.'
                        // regardless of the device locale.
                        datas[rows] = float.Parse(str[rows], CultureInfo.InvariantCulture);
                        break;
                    case "intList":
                        List<int> intList = new List<int>();
                        // An empty cell splits into one empty string, so int.Parse throws and the
                        // row stops here.
                        string[] ints = str[rows].Split('|');
                        for (int i = 0; i < ints.Length; i++)
                        {
                            intList.Add(int.Parse(ints[i]));
                        }
                        datas[rows] = intList;
                        break;
                    case "floatList":
                        List<float> floatList = new List<float>();
                        string[] floats = str[rows].Split('|');
                        for (int i = 0; i < floats.Length; i++)
                        {
                            floatList.Add(float.Parse(floats[i], CultureInfo.InvariantCulture));
                        }
                        datas[rows] = floatList;
                        break;
                    case "stringList":
                        List<string> stringList = new List<string>();
                        // Unlike the number lists, an empty cell gives a list holding one empty
                        // string.
                        string[] strings = str[rows].Split('|');
                        for (int i = 0; i < strings.Length; i++)
                        {
                            stringList.Add(strings[i]);
                        }
                        datas[rows] = stringList;
                        break;
                    case "int2DList":
                        List<List<int>> int2DList = new List<List<int>>();
                        string[] ints2D = str[rows].Split('|');
                        for (int i = 0; i < ints2D.Length; i++)
                        {
                            // '-' separates the inner values, so "1-2|3" gives [[1,2],[3]], and a
                            // negative number such as "-1" cannot be stored, because it splits
                            // into an empty part that fails to parse.
                            string[] ins = ints2D[i].Split('-');
                            List<int> temp = new List<int>();
                            for (int j = 0; j < ins.Length; j++)
                            {
                                temp.Add(int.Parse(ins[j]));
                            }
                            int2DList.Add(temp);
                        }
                        datas[rows] = int2DList;
                        break;
                    case "float2DList":
                        List<List<float>> float2DList = new List<List<float>>();
                        string[] floats2D = str[rows].Split('|');
                        for (int i = 0; i < floats2D.Length; i++)
                        {
                            string[] flas = floats2D[i].Split('-');
                            List<float> temp = new List<float>();
                            for (int j = 0; j < flas.Length; j++)
                            {
                                temp.Add(float.Parse(flas[j], CultureInfo.InvariantCulture));
                            }
                            float2DList.Add(temp);
                        }
                        datas[rows] = float2DList;
                        break;
                    case "string2DList":
                        List<List<string>> string2DList = new List<List<string>>();
                        string[] strings2D = str[rows].Split('|');
                        for (int i = 0; i < strings2D.Length; i++)
                        {
                            string[] strs2D = strings2D[i].Split('-');
                            List<string> temp = new List<string>();
                            for (int j = 0; j < strs2D.Length; j++)
                            {
                                temp.Add(strs2D[j]);
                            }
                            string2DList.Add(temp);
                        }
                        datas[rows] = string2DList;
                        break;
                }
            }
        }
        catch (System.Exception)
        {
            Debug.LogError("读表错误, 文件名:  " + fileName + "   行数:  " + lineNumber + "   列数:  " + rows);
        }
    }

    public int GetID()
    {
        // Throws InvalidCastException when column 0 was not parsed as int, and
        // NullReferenceException when it is null.
        return (int)datas[0];
    }

    public int GetFileDataSize()
    {
        return datas.Length;
    }

    /// <summary>
    /// Each getter unboxes or casts the stored object: the wrong type throws InvalidCastException,
    /// and a null slot throws NullReferenceException for the value types.
    /// </summary>
    public int GetInt(int index)
    {

        return (int)datas[index];
    }

    public float GetFloat(int index)
    {
        return (float)datas[index];
    }

    public string GetString(int index)
    {
        return (string)datas[index];
    }

    public bool GetBool(int index)
    {
        return (bool)datas[index];
    }

    public List<int> GetIntList(int index)
    {
        return (List<int>)datas[index];
    }

    public List<float> GetFloatList(int index)
    {
        return (List<float>)datas[index];
    }

    public List<string> GetStringList(int index)
    {
        return (List<string>)datas[index];
    }

    public List<List<int>> GetInt2DList(int index)
    {
        return (List<List<int>>)datas[index];
    }

    public List<List<float>> GetFloat2DList(int index)
    {
        return (List<List<float>>)datas[index];
    }

    public List<List<string>> GetString2DList(int index)
    {
        return (List<List<string>>)datas[index];
    }

    public object Clone()
    {
        // Shallow copy: the clone shares the same datas array, so its lists and values are the
        // ones of the source row.
        return this.MemberwiseClone();
    }
}
