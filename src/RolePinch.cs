/*
 * Serializable record for one adjustable bone, with position, rotation and scale values per axis,
 * each paired with a Max field.
 */
using System;

[Serializable]
public class RolePinch
{
    public int ID;
    public int subID;
    public string name;
    public int defaultVaule;
    public string boneName;
    public int px;
    public int pxMax;
    public int py;
    public int pyMax;
    public int pz;
    public int pzMax;
    public int rx;
    public int rxMax;
    public int ry;
    public int ryMax;
    public int rz;
    public int rzMax;
    public int sx;
    public int sxMax;
    public int sy;
    public int syMax;
    public int sz;
    public int szMax;
}
