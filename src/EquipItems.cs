using UnityEngine;

/// <summary>
/// This is a sample script showing how to populate the inventory 
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	/// <summary>
	/// Item IDs that the inventory will start with.
	/// </summary>

	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment inv = GetComponent<InvEquipment>();

			if (inv == null)
				inv = gameObject.AddComponent<InvEquipment>();

			// The integer Random.Range excludes its upper bound, so quality ranges over 0 to 11.
			int itemQualityCount = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem bi = InvDatabase.FindByID(id);

				// Unknown IDs are logged and skipped, and the remaining items are still equipped.
				if (bi != null)
				{
					InvGameItem item = new InvGameItem(id, bi);
					item.quality = (InvGameItem.Quality)Random.Range(0, itemQualityCount);
					item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					inv.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// The component removes itself after one Start, even when itemIDs is null or empty.
		Destroy(this);
	}
}
