/*
 * Holds one map's id, name, scene and cs names, and a list of integer points.
 */
using System.Collections.Generic;

public class MapInfo
{
    private int mapID;

    private string mapName;

    private string sceneName;

    private string csName;

    private List<int> mapPoint;

    public int MapID
    {
        get
        {
            return mapID;
        }
        set
        {
            mapID = value;
        }
    }

    public string MapName
    {
        get
        {
            return mapName;
        }
        set
        {
            mapName = value;
        }
    }

    /// <summary>
    /// SceneID and CsID read and write the sceneName and csName fields, whatever their property
    /// names suggest.
    /// </summary>
    public string SceneID
    {
        get
        {
            return sceneName;
        }
        set
        {
            sceneName = value;
        }
    }

    public string CsID
    {
        get
        {
            return csName;
        }
        set
        {
            csName = value;
        }
    }

    /// <summary>
    /// The list is stored and returned by reference and stays null until set, so a caller that
    /// edits it changes this map's data.
    /// </summary>
    public List<int> MapPoint
    {
        get
        {
            return mapPoint;
        }
        set
        {
            mapPoint = value;
        }
    }
}
