/*
 * Holds inspector-assigned colliders, dynamic bones, head bone and skin mesh that AvatarSystem
 * copies into each PlayerAvatar.
 */
using System.Collections.Generic;
using UnityEngine;


public class ColliderManage : MonoBehaviour {
    public CapsuleCollider[] bodyCollider;
    public List<DynamicBoneColliderBase> dymCollider;
    public List<DynamicBoneColliderBase> hairCollider;
    public List<DynamicBone> bodydynamic;
    public Transform headbone;
    public SkinnedMeshRenderer skinMesh;
    public Collider[] touchCollider;
}
