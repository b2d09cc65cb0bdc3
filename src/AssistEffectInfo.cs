/*
 * Inspector-serialized settings for a hit effect and a des effect: each has an ID (default -1),
 * prefab, destroy time and catch number.
 */
using UnityEngine;

[System.Serializable]
public class AssistEffectInfo {
    public int hitEffectID = -1;
    public GameObject hitEffectPrefab;
    public float hitEffectDestoryTime;
    public int hitEffectCatchNumber;

    public int desEffectID = -1;
    public GameObject desEffectPrefab;
    public float desEffectDestoryTime;
    public int desEffectCatchNumber;
}
