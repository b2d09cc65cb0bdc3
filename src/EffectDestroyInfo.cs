/*
 * Serialized rule telling EffectManager which tracked objectID to remove, and how.
 */
using UnityEngine;

[System.Serializable]
public class EffectDestroyInfo
{
    public int objectID;
    public EffectDestroyNumberType destroyNumberType;
    public EffectDestroyType destroyType;
    public int valueEqual;
}
