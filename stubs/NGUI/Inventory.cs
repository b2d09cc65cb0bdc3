// Stand-in for NGUI's inventory example types, written from EquipItems' calls: a database looks
// an item up by its id, a game item carries a quality and a level, equipment keeps what is equipped.
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
    public int id;
    public int minItemLevel;
    public int maxItemLevel;
}

public class InvGameItem
{
    // EquipItems picks a quality by number.
    public enum Quality
    {
    }

    public Quality quality;
    public int itemLevel;

    public InvGameItem(int id, InvBaseItem bi)
    {
    }
}

// The active databases are searched for an item's id.
public class InvDatabase : MonoBehaviour
{
    private static readonly List<InvDatabase> active = new List<InvDatabase>();

    public List<InvBaseItem> items = new List<InvBaseItem>();

    public static InvBaseItem FindByID(int id)
    {
        foreach (InvDatabase db in active)
        {
            InvBaseItem item = db.items.Find(i => i.id == id);
            if (item != null)
            {
                return item;
            }
        }
        return null;
    }

    private void OnEnable()
    {
        active.Add(this);
    }

    private void OnDisable()
    {
        active.Remove(this);
    }
}

public class InvEquipment : MonoBehaviour
{
    public List<InvGameItem> equippedItems = new List<InvGameItem>();

    public void Equip(InvGameItem item)
    {
        equippedItems.Add(item);
    }
}
