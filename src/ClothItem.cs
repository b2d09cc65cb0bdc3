/*
 * Serializable holder of one clothing item's public fields, including an array of model ids.
 */
using System;

[Serializable]
public class ClothItem
{
    public int ID;
    public string name;
    public string itemType;
    public string[] modelID;
    public string nameID;
    public int DBInfo;
    public int sell;
    public int locked;
    public int updown;
    public int layer;
    public string diffColor;
}
