/*
 * Sphere hit volume that follows a skeleton bone. ResetHitBox derives the hit category and radius
 * from bodyPartType and looks the bone up by name below hitBoxManager's transform, so
 * hitBoxManager must be assigned first. IsHitWith tests two spheres whose centres share one fixed
 * z, which makes collision a 2D test in x and y. DrawGizmos draws the sphere once a bone is found.
 */
using UnityEngine;

[System.Serializable]
public class HitBox
{
    public BodyBeHitType bodyBeHitType;
    public BodyPartType bodyPartType = BodyPartType.None;
    //碰撞中心点必须和当前z轴的位置一样
    public const float zPos = -0.15f;
    public Vector3 CentrePos
    {
        get
        {
            return new Vector3(boneTransform.position.x, boneTransform.position.y, zPos);
        }
    }
    public float radius;
    public Transform boneTransform;
    public HitBoxManager hitBoxManager;


    /// <summary>
    /// Destroys the bone's GameObject together with its children.
    /// </summary>
    public void DestoryAssistGameObject()
    {
        if (boneTransform != null)
        {
            GameObject.Destroy(boneTransform.gameObject);
        }
    }

    /// <summary>
    /// Types without a case, such as None and Effect, leave boneTransform as it was.
    /// </summary>
    void FindBodyByType()
    {
        switch (bodyPartType)
        {
            case BodyPartType.Head:
                boneTransform = FFTools.FindTransform(hitBoxManager.transform, "Head_M");
                break;
            case BodyPartType.UpBody:
                boneTransform = FFTools.FindTransform(hitBoxManager.transform, "Chest_M");
                break;
            case BodyPartType.DownBody:
                boneTransform = FFTools.FindTransform(hitBoxManager.transform, "Root_M");
                break;
            case BodyPartType.LeftMiddleArm:
                boneTransform = FFTools.FindTransform(hitBoxManager.transform, "Elbow_L");
                break;
            case BodyPartType.RightMiddleArm:
                boneTransform = FFTools.FindTransform(hitBoxManager.transform, "Elbow_R");
                break;
            case BodyPartType.LeftHand:
                boneTransform = FFTools.FindTransform(hitBoxManager.transform, "MiddleFinger1_L");
                break;                
            case BodyPartType.RightHand:
                boneTransform = FFTools.FindTransform(hitBoxManager.transform, "MiddleFinger1_R");
                break;
            case BodyPartType.LeftMiddleLeg:
                boneTransform = FFTools.FindTransform(hitBoxManager.transform, "Knee_L");
                break;
            case BodyPartType.RightMiddleLeg:
                boneTransform = FFTools.FindTransform(hitBoxManager.transform, "Knee_R");
                break;
            case BodyPartType.LeftFoot:
                boneTransform = FFTools.FindTransform(hitBoxManager.transform, "Toes_L");
                break;
            case BodyPartType.RightFoot:
                boneTransform = FFTools.FindTransform(hitBoxManager.transform, "Toes_R");
                break;
        }
    }

    /// <summary>
    /// Head, torso and arm parts count as upper body; hip, leg and foot parts as lower body; any
    /// other type gets None.
    /// </summary>
    void InitHitAndBeHitType()
    {
        switch (bodyPartType)
        {
            case BodyPartType.Head:
            case BodyPartType.UpBody:
            case BodyPartType.LeftMiddleArm:
            case BodyPartType.RightMiddleArm:
                bodyBeHitType = BodyBeHitType.UpBody;
                break;
            case BodyPartType.DownBody:
            case BodyPartType.LeftMiddleLeg:
            case BodyPartType.RightMiddleLeg:
            case BodyPartType.LeftFoot:
            case BodyPartType.RightFoot:
                bodyBeHitType = BodyBeHitType.DownBody;
                break;
            case BodyPartType.Effect:
                bodyBeHitType = BodyBeHitType.Effect;
                break;
            default:
                bodyBeHitType = BodyBeHitType.None;
                break;
        }
    }    

    /// <summary>
    /// Head 0.4, upper and lower body 0.6, every other type 0.35.
    /// </summary>
    void InitRadius()
    {
        switch (bodyPartType)
        {
            case BodyPartType.Head:
                radius = 0.4f;
                break;
            case BodyPartType.UpBody:
            case BodyPartType.DownBody:
                radius = 0.6f;
                break;
            default:
                radius = 0.35f;
                break;
        }
    }

    public bool IsHitWith(HitBox other)
    {
        // Head 0.4 plus hand 0.35 gives 0.75; centres 0.7 apart hit, and a distance of exactly
        // 0.75 also counts.
        float distance =  Vector3.Distance(CentrePos, other.CentrePos);
        float radiusSum = radius + other.radius;
        if (distance <= radiusSum)
            return true;
        return false;
    }

    public void ResetHitBox()
    {
        radius = 0.2f;
        // Hit category first, then radius, then the bone lookup.
        InitHitAndBeHitType();
        InitRadius();
        FindBodyByType();
    }

    public void DrawGizmos(Color color)
    {
        // Nothing is drawn until a bone has been found.
        if (boneTransform == null)
        {
            return;
        }
        Gizmos.color = color;
        Gizmos.DrawWireSphere(CentrePos, radius);
    }
}
