/*
 * Playable asset that, whenever a graph instantiates it, builds a MoveObjPlayableBehaviour holding
 * this asset's target GameObject and position, and wraps it in a ScriptPlayable.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;

[Serializable]
public class MoveObjPlayableAsset : PlayableAsset
{
    public GameObject go;
    
    public Vector3 pos;
    
    public override Playable CreatePlayable (PlayableGraph graph, GameObject owner)
    {
        var playable = new MoveObjPlayableBehaviour();
        playable.go = go;
        playable.pos = pos;
        return ScriptPlayable<MoveObjPlayableBehaviour>.Create (graph, playable);
    }
}
