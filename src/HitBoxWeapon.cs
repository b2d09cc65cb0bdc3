/*
 * Marks a weapon bone with an ID that HitBoxManager turns into a weapon box.
 */
using UnityEngine;

public class HitBoxWeapon : MonoBehaviour
{
    public int weaponID;
}
