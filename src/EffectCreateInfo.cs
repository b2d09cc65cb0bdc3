/*
 * Serialized entry that EffectManager reads to decide which pooled effect to spawn on which action
 * timing and value, how to place, rotate and parent it, and which destroy values to fire after it
 * is made.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EffectCreateInfo
{
    public int objectID;
    public GameObject prefab;
    public float destoryTime;
    public int catchNumber = 1;
    public EffectCreateTiming timing;
    public int valueEqual;
    public int chargeLevelEqual;
    public EffectPosType posType;
    public Vector2 posOffset = Vector2.zero;
    public bool isDelayCreate = true;
    public bool zeroY;
    public EffectRotType rotType;
    public bool isParentToPos;
    public bool resetLocalPos;
    public bool resetLocalRot;
    public List<int> destroyValueWhenCreate;
}
