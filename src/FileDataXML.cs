/*
 * Wraps one row node and reads its column values as typed data on demand; each call re-reads the
 * node, and nothing is cached.
 */
using System.Globalization;
using UnityEngine;

public class FileDataXML: System.ICloneable
{
    private XMLNode node;
    private string name;
    public FileDataXML(XMLNode xmlnode, string xmlname)
    {
        node = xmlnode;
        name = xmlname;
    }

    public int GetID()
    {
        string idstr = node.GetValue("id>0>_text");
        // A row with no id element yields null here, and int.Parse then throws; text that is not a
        // number throws FormatException.
        return int.Parse(idstr);
    }

    /// <summary>
    /// Supports int, float, double, string and bool. Any other T fails the cast of string.Empty.
    /// float.Parse and double.Parse use the invariant culture.
    /// </summary>
    public T GetData<T>(string mColumnName)
    {
        // The value is read from the first element with that column name, as its text content.
        string gg = node.GetValue(mColumnName + ">0>_text");
        object r = string.Empty;
        if (typeof(T) == typeof(int))
        {
            r = int.Parse(gg);
        }
        else if (typeof(T) == typeof(float))
        {
            r = float.Parse(gg, CultureInfo.InvariantCulture);
        }
        else if (typeof(T) == typeof(double))
        {
            r = double.Parse(gg, CultureInfo.InvariantCulture);
        }
        else if (typeof(T) == typeof(string))
        {
            r = gg;
        }
        else if (typeof(T) == typeof(bool))
        {
            r = bool.Parse(gg);
        }

        return (T)r;
    }

    public object Clone()
    {
        // Shallow copy: the clone shares the same XMLNode, so both read the same data.
        return this.MemberwiseClone();
    }
}
