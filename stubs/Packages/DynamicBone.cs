// Stand-in for DynamicBone (a fork; spring physics for hair and cloth bones): settings stored, no physics.
using System.Collections.Generic;
using UnityEngine;

public class DynamicBoneColliderBase : MonoBehaviour
{
}

public class DynamicBone : MonoBehaviour
{
    // The fork's switch that holds the bones still while set.
    public static bool annesPause;

    public bool isAnnes;
    public Transform m_Root;
    public float m_Damping;
    public float m_Elasticity;
    public float m_Stiffness;
    public float m_Inert;
    public float m_Radius;
    public Vector3 m_Gravity;
    public Vector3 m_Force;
    public float m_ForceRandom;
    public List<DynamicBoneColliderBase> m_Colliders = new List<DynamicBoneColliderBase>();
    public List<DynamicBone> m_Neighbors = new List<DynamicBone>();

    // The spring simulation is not run here, so there is no state to reset or restore.
    public void OnEnable()
    {
    }

    public void OnDisable()
    {
    }
}
