/*
 * Maps character-customisation sliders onto bone transforms. PinchSystem.InitPinchData groups
 * per-bone RolePinch records by subID into face and body PinchItem entries, finding each bone by
 * name on the player's avatar. A PinchItem turns a 0 to 100 value into bone positions, rotations
 * and scales by interpolating each record's configured range. The other PinchSystem methods copy
 * item values to and from the player's save tables as whole numbers.
 */
using UnityEngine;
using System.Collections.Generic;

public class PinchItem
{
    public int id;
    public string name;
    public int type;
    public float defaultVaule;
    public float Vaule;

    /// <summary>
    /// One item can move several bones; each RolePinch key carries the min and max ranges for its
    /// own bone.
    /// </summary>
    public Dictionary<RolePinch, Transform> bonedata;

    public PinchItem()
    {
        id = 0;
        name = string.Empty;
        type = 0;
        defaultVaule = 50;
        // -1 marks a value not yet loaded or set; applying it interpolates as 0, since Mathf.Lerp
        // clamps its blend to [0, 1].
        Vaule = -1;
        bonedata = new Dictionary<RolePinch, Transform>();
    }

    public void acceptPinch(float vaule)
    {
        Vaule = vaule;
        acceptP(vaule);
    }
    /// <summary>
    /// Applies the default shape without touching Vaule, so backtoPinch can restore the stored
    /// value afterwards.
    /// </summary>
    public void defaultPinch()
    {
        acceptP(defaultVaule);
    }
    public void backtoPinch()
    {
        acceptP(Vaule);
    }

    private void acceptP(float vaule)
    {

        foreach (RolePinch key in bonedata.Keys)
        {
            Vector3 ppos = new Vector3(0, 0, 0);
            // A channel is driven only when both its min and max are non-zero. Positions and
            // scales are stored in thousandths: px 100, pxMax 300 and value 50 give Lerp(0.1, 0.3,
            // 0.5) = 0.2.
            if (key.px != 0 && key.pxMax != 0)
            {
                ppos = bonedata[key].localPosition;
                ppos.x = Mathf.Lerp(key.px * 1.0f / 1000, key.pxMax * 1.0f / 1000, vaule * 1.0f / 100);
                bonedata[key].localPosition = ppos;
            }
            if (key.py != 0 && key.pyMax != 0)
            {
                ppos = bonedata[key].localPosition;
                ppos.y = Mathf.Lerp(key.py * 1.0f / 1000, key.pyMax * 1.0f / 1000, vaule * 1.0f / 100);
                bonedata[key].localPosition = ppos;
            }
            if (key.pz != 0 && key.pzMax != 0)
            {
                ppos = bonedata[key].localPosition;
                ppos.z = Mathf.Lerp(key.pz * 1.0f / 1000, key.pzMax * 1.0f / 1000, vaule * 1.0f / 100);
                bonedata[key].localPosition = ppos;
            }
            if (key.rx != 0 && key.rxMax != 0)
            {
                // Rotation ranges are in degrees; only the channel being set changes, and the
                // others keep what localEulerAngles reports.
                ppos = bonedata[key].localEulerAngles;
                ppos.x = Mathf.Lerp(key.rx, key.rxMax, vaule * 1.0f / 100);
                bonedata[key].localEulerAngles = ppos;
            }
            if (key.ry != 0 && key.ryMax != 0)
            {
                ppos = bonedata[key].localEulerAngles;
                ppos.y = Mathf.Lerp(key.ry, key.ryMax, vaule * 1.0f / 100);
                bonedata[key].localEulerAngles = ppos;
            }
            if (key.rz != 0 && key.rzMax != 0)
            {
                ppos = bonedata[key].localEulerAngles;
                ppos.z = Mathf.Lerp(key.rz, key.rzMax, vaule * 1.0f / 100);
                bonedata[key].localEulerAngles = ppos;
            }
            if (key.sx != 0 && key.sxMax != 0)
            {
                Vector3 ppos1 = bonedata[key].localScale;
                ppos1.x = Mathf.Lerp(key.sx * 1.0f / 1000, key.sxMax * 1.0f / 1000, vaule * 1.0f / 100);
                bonedata[key].localScale = ppos1;
            }
            if (key.sy != 0 && key.syMax != 0)
            {
                Vector3 ppos1 = bonedata[key].localScale;
                ppos1.y = Mathf.Lerp(key.sy * 1.0f / 1000, key.syMax * 1.0f / 1000, vaule * 1.0f / 100);
                bonedata[key].localScale = ppos1;
            }
            if (key.sz != 0 && key.szMax != 0)
            {
                Vector3 ppos1 = bonedata[key].localScale;
                ppos1.z = Mathf.Lerp(key.sz * 1.0f / 1000, key.szMax * 1.0f / 1000, vaule * 1.0f / 100);
                bonedata[key].localScale = ppos1;
            }
        }
    }
}

public class PinchSystem
{
    public Dictionary<int, PinchItem> pinchface = new Dictionary<int, PinchItem>();
    public Dictionary<int, PinchItem> pinchbody = new Dictionary<int, PinchItem>();


    public void InitPinchData(PlayerAvatar player)
    {

        int subid = 0;
        PinchItem p = new PinchItem();
        foreach (RolePinch key in ServerData.Instance.RolePinchData.Values)
        {
            // A new item starts whenever subID changes, so records for one slider must be adjacent
            // in enumeration order; a subID met again later gets a fresh item that replaces the
            // first in the dictionary.
            if (key.subID != subid)
            {
                subid = key.subID;
                p = new PinchItem();
            }
            p.id = key.subID;
            p.name = Localization.Get("rpinchname" + key.subID);
            // Type 2 marks a body item and type 1 a face item; savePinchData uses this to pick the
            // save table.
            p.type = 2;
            // Rewritten for every record of the group, so the last record's default is the one
            // kept.
            p.defaultVaule = key.defaultVaule;
            p.bonedata[key] = findBone(key.boneName, player.hips);
            pinchbody[key.subID] = p;
        }

        subid = 0;
        p = new PinchItem();
        foreach (RolePinch key in ServerData.Instance.FacePinchData.Values)
        {
            if (key.subID != subid)
            {
                subid = key.subID;
                p = new PinchItem();
            }
            p.id = key.subID;
            p.name = Localization.Get("rpanchname" + key.subID);
            p.type = 1;
            p.defaultVaule = key.defaultVaule;
            p.bonedata[key] = findBone(key.boneName, player.facebones);
            pinchface[key.subID] = p;
        }
    }

    public void loadPinchData(PlayerAvatar player)
    {
        foreach (PinchItem item in pinchface.Values)
        {
            // Only stores the saved numbers; bones change once acceptPinch or backtoPinch is
            // called.
            item.Vaule = player.playerdata.faceSave[item.id];
        }

        foreach (PinchItem item in pinchbody.Values)
        {
            item.Vaule = player.playerdata.bodySave[item.id];
        }
    }

    public void savePinchData(PlayerAvatar player,PinchItem pface)
    {
        if(pface.type == 2)
        {
            // The value is truncated, so 42.9 is saved as 42.
            player.playerdata.bodySave[pface.id] = (int)pface.Vaule;
        }
        else if (pface.type == 1)
        {
            player.playerdata.faceSave[pface.id] = (int)pface.Vaule;
        }
        
    }

    /// <summary>
    /// 新建角色调用
    /// </summary>
    /// <param name="player"></param>
    public void newPinchData(PlayerAvatar player)
    {
        // Seeds a new character's save tables with each item's default, so InitPinchData must have
        // filled the item dictionaries first.
        foreach (PinchItem item in pinchface.Values)
        {
            player.playerdata.faceSave[item.id] = (int)item.defaultVaule;
        }

        foreach (PinchItem item in pinchbody.Values)
        {
            player.playerdata.bodySave[item.id] = (int)item.defaultVaule;
        }
    }

    private Transform findBone(string bonename, Transform[] bones)
    {
        foreach (Transform bone in bones)
        {
            if (bone.name == bonename)
            {
                return bone;
            }
        }
        // A missing bone is logged by name, and null is stored for that record.
        Debug.Log(bonename);
        return null;
    }
}
