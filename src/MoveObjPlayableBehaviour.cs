using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// Puts go at pos on every frame its clip plays.
/// </summary>
public class MoveObjPlayableBehaviour : PlayableBehaviour
{
    public GameObject go;

    public Vector3 pos;

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        go.transform.position = pos;
    }
}
