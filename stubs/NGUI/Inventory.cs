// Stand-in for NGUI's inventory example types (InvBaseItem, InvGameItem, InvDatabase, InvEquipment).
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
    public int id16;
    public int slot;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}

public class InvGameItem
{
    public enum Quality
    {
        Broken,
        Cursed,
        Damaged,
        Worn,
        Sturdy,
        Polished,
        Improved,
        Crafted,
        Superior,
        Enchanted,
        Epic,
        Legendary,
    }

    internal readonly InvBaseItem baseItem;

    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;

    public InvGameItem(int id, InvBaseItem bi)
    {
        baseItem = bi;
    }
}

// An item ID holds the database ID in its high 16 bits and the item's id16 in the low 16 bits.
public class InvDatabase : MonoBehaviour
{
    private static readonly List<InvDatabase> mList = new List<InvDatabase>();

    public int databaseID;
    public List<InvBaseItem> items = new List<InvBaseItem>();

    public static InvBaseItem FindByID(int id32)
    {
        int dbID = id32 >> 16;
        int itemID = id32 & 0xFFFF;
        foreach (InvDatabase db in mList)
        {
            if (db.databaseID != dbID)
            {
                continue;
            }
            foreach (InvBaseItem item in db.items)
            {
                if (item.id16 == itemID)
                {
                    return item;
                }
            }
        }
        return null;
    }

    private void OnEnable()
    {
        mList.Add(this);
    }

    private void OnDisable()
    {
        mList.Remove(this);
    }
}

// One item per slot; equipping replaces the item in the same slot.
public class InvEquipment : MonoBehaviour
{
    public List<InvGameItem> equippedItems = new List<InvGameItem>();

    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null || item.baseItem == null)
        {
            return null;
        }
        for (int i = 0; i < equippedItems.Count; i++)
        {
            if (equippedItems[i].baseItem.slot == item.baseItem.slot)
            {
                InvGameItem previous = equippedItems[i];
                equippedItems[i] = item;
                return previous;
            }
        }
        equippedItems.Add(item);
        return null;
    }
}
