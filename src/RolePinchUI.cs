/*
 * Serializable UI entry grouping pinch items by ID, subID and an itemID array.
 */
using System;

[Serializable]
public class RolePinchUI
{
    public int ID;
    public int subID;
    public int type;
    public string subName;
    public string name;

    public string[] itemID;
}
