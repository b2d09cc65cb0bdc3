/*
 * Shakes a GameObject by adding a temporary ShakeMaster component that offsets its transform with
 * random displacements for info.time seconds and then removes itself. CreateShake builds a
 * ShakeMasterInfo from a "Shakes" table row or takes one directly, adds the component and calls
 * InitShakeMaster. Start fires the begin callback and splits the duration into per-shake time.
 * Each LateUpdate adds frame time and dispatches on shakeModeType to a stepper that moves the
 * transform only by the change since its last step, tracked in vector3s. CalculateTargetPosition
 * draws each offset, ShakeTranslate applies it in world, local or camera space, and DestorySelf
 * fires the complete callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Shake settings: amount is the random range per axis, amountMinimize a minimum distance added to
/// each drawn offset, and time the total duration in seconds, split evenly over shakeCount shakes.
/// The SideGuarantee flags make an axis alternate sign between successive offsets.
/// </summary>
public struct ShakeMasterInfo
{
    public ShakeModeType shakeModeType;
    public Vector3       amount;
    public float         time;

    public int     shakeCount;
    public Vector3 amountMinimize;
    public bool    xSideGuarantee;
    public bool    ySideGuarantee;
    public bool    zSideGuarantee;
    public ShakeDirectionType shakeDirectionType;
    public GameObject         callEventTarget;
    public string             onBeginCallName;
    public string             onUpdateCallName;
    public string             onCompleteCallName;

    /// <summary>
    /// Sets everything beyond mode, amount, time and count to defaults: world-space movement, no
    /// minimum, no side alternation and no callbacks. CallBegin, CallUpdate and CallComplete treat
    /// the empty names as disabled.
    /// </summary>
    public ShakeMasterInfo(ShakeModeType shakeModeType, Vector3 amount, float time, int shakeCount = 1)
    {
        this.shakeModeType = shakeModeType;
        this.amount        = amount;
        this.time          = time;

        this.shakeCount      = shakeCount;
        amountMinimize       = Vector3.zero;
        xSideGuarantee       = false;
        ySideGuarantee       = false;
        zSideGuarantee       = false;
        shakeDirectionType   = ShakeDirectionType.World;
        callEventTarget      = null;
        onBeginCallName      = string.Empty;
        onUpdateCallName     = string.Empty;
        onCompleteCallName   = string.Empty;
    }
}

/// <summary>
/// 暂时不能支持xyz轴都按比例伸缩,amount会变成0;
/// 限制单轴震动,要考虑xyz轴的最大比例结合amount参变量的限制
/// </summary>
public class ShakeMaster : MonoBehaviour
{
    /// <summary>
    /// Maps a fraction value from start toward end; the steppers call it with start 0, so the
    /// result is the offset reached so far in the current stage.
    /// </summary>
    private delegate float Ease(float start, float end, float value);

    /// <summary>
    /// Stage of the current shake; each stepper moves between these as its stage time runs out,
    /// starting from Begin as the field's default value.
    /// </summary>
    private enum ShakeStageType
    {
        Begin,
        Middle,
        End
    }

    private           GameObject      go;
    private           Transform       trans;
    private           Transform       MainCameraTrans;
    private           ShakeMasterInfo info;
    private           bool            isUsedFirstSideGuarantee;
    /// <summary>
    /// Per-axis toggle used when that axis has its side guarantee set: true means the next drawn
    /// offset on that axis is negated.
    /// </summary>
    private           bool[]          sideGuarantee      = new bool[3];
    /// <summary>
    /// Per-axis sign (1, -1, or 0 for none) that the very first drawn offset is forced to, filled
    /// by CalculateFirstSideGuarantee.
    /// </summary>
    private           int[]           firstSideGuarantee = new int[3];
    /// <summary>
    /// Seconds elapsed in the current stage; the steppers subtract each finished stage's length.
    /// EveryFrame and SmoothOneSight never reduce it, so in those modes it is total elapsed time.
    /// </summary>
    private           float           time;
    private           float           oneShakeTime;
    /// <summary>
    /// Offsets relative to the rest position: [0] is the current target (zero means a new one must
    /// be drawn), [1] the offset computed this step, and [2] the offset already applied in the
    /// current stage. In OneSight mode, [3] is the offset held at the end of the last stage. In
    /// EveryFrame mode, [1] holds the offset applied last frame.
    /// </summary>
    private           Vector3[]       vector3s         = new Vector3[4];
    /// <summary>
    /// Shakes finished so far, compared against shakeCount; OneSight counts its Begin stage and
    /// each Middle stage.
    /// </summary>
    private           int             shakeCounter;
    private           Ease            ease;
    /// <summary>
    /// Waypoints for SmoothOneSight: rest, then shakeCount - 1 random offsets, then rest again.
    /// </summary>
    private           List<Vector3>   pathList = new List<Vector3>();
    private           Vector3[]       pathArray;
    private           ShakeStageType  shakeStageType;

    /// <summary>
    /// Reads the row with shakeID from the "Shakes" data by fixed column index (mode, count, amount
    /// xyz, time, direction, minimum xyz, the three side flags) and starts a shake. Returns without
    /// adding anything when no row exists.
    /// </summary>
    public static void CreateShake(GameObject go, int shakeID)
    {
        var data = FileReader.Instance.GetFileDataByNameAndID("Shakes",shakeID);
        if (data == null)
        {
            return;
        }

        var info = new ShakeMasterInfo((ShakeModeType)data.GetInt(1),new Vector3(data.GetFloat(3),data.GetFloat(4),data.GetFloat(5)),
                                       data.GetFloat(6),data.GetInt(2));
        info.shakeDirectionType = (ShakeDirectionType)data.GetInt(7);
        info.amountMinimize.x   = data.GetFloat(8);
        info.amountMinimize.y   = data.GetFloat(9);
        info.amountMinimize.z   = data.GetFloat(10);
        info.xSideGuarantee     = data.GetBool(11);
        info.ySideGuarantee     = data.GetBool(12);
        info.zSideGuarantee     = data.GetBool(13);
        
        CreateShake(go,info);

    }
    /// <summary>
    /// Each call adds a separate component, so several shakes can run on one object at once; since
    /// each moves the transform only by its own deltas, their offsets add together.
    /// </summary>
    public static void CreateShake(GameObject go, ShakeMasterInfo info)
    {
        var shakeMaster = go.AddComponent<ShakeMaster>();
        shakeMaster.InitShakeMaster(go,info);
    }

    private void InitShakeMaster(GameObject go, ShakeMasterInfo info)
    {
        this.go      = go;
        this.trans   = go.transform;
        // Camera.main is read once here; ShakeTranslate uses this transform's rotation at each
        // step for the MainCamera direction.
        MainCameraTrans = UnityEngine.Camera.main.transform;
        this.info    = info;
        CalculateFirstSideGuarantee();
        // Only Linear is assigned, so every stage moves at constant speed, and Mathf.Lerp also
        // clamps the fraction to [0,1].
        ease = Linear;
    }

    /// <summary>
    /// Records, per axis, the sign of amount plus amountMinimize; an axis whose sum is 0 keeps 0
    /// from the fresh array and gets no forced sign. Example: amount.x -0.3 with minimum 0.1 gives
    /// -0.2, so firstSideGuarantee[0] is -1 and the first x offset is made negative.
    /// </summary>
    private void CalculateFirstSideGuarantee()
    {
        //因为xyz三轴都是分开考虑xSideGuarantee等值,所以只有一个轴是true的时候才有意义
        //也就是说,计算firstSideGuarantee也只能对单轴震动起作用,若要将多轴震动也用上这两个限制,则逻辑必须推倒了重写
        //计算xyz三轴的firstSideGuarantee
        if(info.amount.x + info.amountMinimize.x > 0)
        {
            firstSideGuarantee[0] = 1;
        }
        else if(info.amount.x + info.amountMinimize.x < 0)
        {
            firstSideGuarantee[0] = -1;
        }

        if(info.amount.y + info.amountMinimize.y > 0)
        {
            firstSideGuarantee[1] = 1;
        }
        else if(info.amount.y + info.amountMinimize.y < 0)
        {
            firstSideGuarantee[1] = -1;
        }

        if(info.amount.z + info.amountMinimize.z > 0)
        {
            firstSideGuarantee[2] = 1;
        }
        else if(info.amount.z + info.amountMinimize.z < 0)
        {
            firstSideGuarantee[2] = -1;
        }
    }

    private void Start()
    {
        // The begin callback fires on the first frame after AddComponent, not inside CreateShake.
        CallBegin();
        if(info.shakeCount != 0)
        {
            // Duration of one shake; for example, time 1.2 with shakeCount 3 gives 0.4. With
            // shakeCount 0 it stays 0.
            oneShakeTime = info.time / info.shakeCount;
        }
    }


    private void LateUpdate()
    {
        // While paused, the shake, its clock and the update callback all hold still; deltaTime is
        // also scaled, so slow motion slows the shake.
        if(Time.timeScale == 0)
        {
            return;
        }

        time += Time.deltaTime;

        // Running in LateUpdate applies the shake delta after Update has moved the object this
        // frame.
        switch (info.shakeModeType)
        {
            case ShakeModeType.EveryFrame:
                UpdateEveryFrameType();
                break;

            case ShakeModeType.OneSight:
                UpdateOneSight();
                break;

            case ShakeModeType.GoAndBack:
                UpdateGoAndBack();
                break;

            case ShakeModeType.DoubleGoAndBack:
                UpdateDoubleGoAndBack();
                break;

            case ShakeModeType.SmoothOneSight:
                UpdateSmoothOneSight();
                break;
        }

        // Fires even on the frame DestorySelf runs, because Destroy removes the component only
        // after the current frame's updates.
        CallUpdate();
    }

    /// <summary>
    /// Replaces the offset every frame with no easing: it removes last frame's offset, applies a
    /// newly drawn one and remembers it. vector3s[1] starts at zero, so the first removal does
    /// nothing.
    /// </summary>
    private void UpdateEveryFrameType()
    {
        if(time >= info.time)
        {
            // On timeout only the last offset is removed, returning the object to where it would
            // be without the shake.
            ShakeTranslate(-vector3s[1]);
            DestorySelf();
            return;
        }

        CalculateTargetPosition();

        ShakeTranslate(-vector3s[1]);
        ShakeTranslate(vector3s[0]);

        vector3s[1] = vector3s[0];
    }

    /// <summary>
    /// Walks Begin (half a shake from rest to the first target), then shakeCount - 1 Middle stages
    /// (a full shake each from the previous target to a new one), then End (half a shake back to
    /// rest). The total is therefore shakeCount × oneShakeTime = info.time. Example: count 2, time
    /// 1 gives 0.25 s out to A, 0.5 s from A to B, and 0.25 s from B home.
    /// </summary>
    private void UpdateOneSight()
    {
        // A zero target means the previous stage just finished or the shake just started, so a new
        // random target is drawn.
        if(vector3s[0] == Vector3.zero)
        {
            CalculateTargetPosition();
        }

        if(shakeStageType == ShakeStageType.Begin)
        {
            if(time >= oneShakeTime * 0.5f)
            {
                // On finishing a stage, the end value is applied exactly with fraction 1, so the
                // partial steps leave no shortfall.
                vector3s[1].x = ease.Invoke(0,vector3s[0].x,1);
                vector3s[1].y = ease.Invoke(0,vector3s[0].y,1);
                vector3s[1].z = ease.Invoke(0,vector3s[0].z,1);
                ShakeTranslate(vector3s[1] - vector3s[2]);
                shakeStageType   =  ShakeStageType.Middle;
                ++shakeCounter;
                // vector3s[3] collects the total offset now held, which Middle subtracts and End
                // undoes.
                vector3s[3]      =  vector3s[3] + vector3s[0];
                vector3s[0]      =  Vector3.zero;
                vector3s[2]      =  Vector3.zero;
                // With shakeCount 1, the single out move is followed directly by the return.
                if(shakeCounter >= info.shakeCount)
                {
                    shakeStageType = ShakeStageType.End;
                }

                // Leftover time beyond the stage end is carried into the next stage, and the
                // recursive call spends it in the same frame instead of losing it.
                time = time - oneShakeTime * 0.5f;
                if(time > 0)
                {
                    UpdateOneSight();
                }
            }
            else
            {
                float t = time / (oneShakeTime * 0.5f);
                vector3s[1].x = ease.Invoke(0,vector3s[0].x,t);
                vector3s[1].y = ease.Invoke(0,vector3s[0].y,t);
                vector3s[1].z = ease.Invoke(0,vector3s[0].z,t);
                ShakeTranslate(vector3s[1] - vector3s[2]);
                vector3s[2] = vector3s[1];
            }
        }
        else if(shakeStageType == ShakeStageType.Middle)
        {
            if(time >= oneShakeTime)
            {
                // Middle moves from the held offset vector3s[3] to the new target, so the eased
                // distance is target minus held.
                vector3s[1].x = ease.Invoke(0,vector3s[0].x - vector3s[3].x,1);
                vector3s[1].y = ease.Invoke(0,vector3s[0].y - vector3s[3].y,1);
                vector3s[1].z = ease.Invoke(0,vector3s[0].z - vector3s[3].z,1);
                ShakeTranslate(vector3s[1] - vector3s[2]);
                shakeStageType   =  ShakeStageType.Middle;
                ++shakeCounter;
                // This evaluates to vector3s[0], the target just reached, which becomes the new
                // held offset.
                vector3s[3]      =  vector3s[3] + vector3s[0] - vector3s[3];
                vector3s[0]      =  Vector3.zero;
                vector3s[2]      =  Vector3.zero;
                // Begin raises the counter to 1 and each Middle adds one, so with count 3 two
                // Middle stages run before End.
                if(shakeCounter == info.shakeCount)
                {
                    shakeStageType = ShakeStageType.End;
                }

                time = time - oneShakeTime;
                if(time > 0)
                {
                    UpdateOneSight();
                }
            }
            else
            {
                float t = time / oneShakeTime;
                vector3s[1].x = ease.Invoke(0,vector3s[0].x - vector3s[3].x,t);
                vector3s[1].y = ease.Invoke(0,vector3s[0].y - vector3s[3].y,t);
                vector3s[1].z = ease.Invoke(0,vector3s[0].z - vector3s[3].z,t);
                ShakeTranslate(vector3s[1] - vector3s[2]);
                vector3s[2] = vector3s[1];
            }
        }
        else if(shakeStageType == ShakeStageType.End)
        {
            if(time >= oneShakeTime * 0.5f)
            {
                // End moves back by the held offset, bringing the total applied offset to zero.
                vector3s[1].x = ease.Invoke(0,-vector3s[3].x,1);
                vector3s[1].y = ease.Invoke(0,-vector3s[3].y,1);
                vector3s[1].z = ease.Invoke(0,-vector3s[3].z,1);
                ShakeTranslate(vector3s[1] - vector3s[2]);
                DestorySelf();
            }
            else
            {
                float t = time / (oneShakeTime * 0.5f);
                vector3s[1].x = ease.Invoke(0,-vector3s[3].x,t);
                vector3s[1].y = ease.Invoke(0,-vector3s[3].y,t);
                vector3s[1].z = ease.Invoke(0,-vector3s[3].z,t);
                ShakeTranslate(vector3s[1] - vector3s[2]);
                vector3s[2] = vector3s[1];
            }
        }
    }

    /// <summary>
    /// Each shake goes half of oneShakeTime from rest to a fresh target and half back, shakeCount
    /// times. vector3s[0] is cleared after each return so the next Begin draws a new target.
    /// </summary>
    private void UpdateGoAndBack()
    {
        if(vector3s[0] == Vector3.zero)
        {
            CalculateTargetPosition();
        }

        if(shakeStageType == ShakeStageType.Begin)
        {
            if(time >= oneShakeTime * 0.5f)
            {
                vector3s[1].x = ease.Invoke(0,vector3s[0].x,1);
                vector3s[1].y = ease.Invoke(0,vector3s[0].y,1);
                vector3s[1].z = ease.Invoke(0,vector3s[0].z,1);
                ShakeTranslate(vector3s[1] - vector3s[2]);
                vector3s[2] = Vector3.zero;
                shakeStageType = ShakeStageType.End;

                time = time - oneShakeTime * 0.5f;
                if(time > 0)
                {
                    UpdateGoAndBack();
                }
            }
            else
            {
                float t = time / (oneShakeTime * 0.5f);
                vector3s[1].x = ease.Invoke(0,vector3s[0].x,t);
                vector3s[1].y = ease.Invoke(0,vector3s[0].y,t);
                vector3s[1].z = ease.Invoke(0,vector3s[0].z,t);
                ShakeTranslate(vector3s[1] - vector3s[2]);
                vector3s[2] = vector3s[1];
            }
        }
        else if(shakeStageType == ShakeStageType.End)
        {
            if(time >= oneShakeTime * 0.5f)
            {
                // The return stage starts at the target, so easing to -target relative to it lands
                // back at rest.
                vector3s[1].x = ease.Invoke(0,-vector3s[0].x,1);
                vector3s[1].y = ease.Invoke(0,-vector3s[0].y,1);
                vector3s[1].z = ease.Invoke(0,-vector3s[0].z,1);
                ShakeTranslate(vector3s[1] - vector3s[2]);
                shakeStageType = ShakeStageType.End;
                ++shakeCounter;

                vector3s[0] = Vector3.zero;
                vector3s[2] = Vector3.zero;

                if(shakeCounter >= info.shakeCount)
                {
                    DestorySelf();
                }
                else
                {
                    shakeStageType = ShakeStageType.Begin;
                    // Leftover time carries into the next shake's Begin, as in the out stage.
                    time           = time - oneShakeTime * 0.5f;
                    if(time > 0)
                    {
                        UpdateGoAndBack();
                    }
                }
            }
            else
            {
                float t = time / (oneShakeTime * 0.5f);
                vector3s[1].x = ease.Invoke(0,-vector3s[0].x,t);
                vector3s[1].y = ease.Invoke(0,-vector3s[0].y,t);
                vector3s[1].z = ease.Invoke(0,-vector3s[0].z,t);
                ShakeTranslate(vector3s[1] - vector3s[2]);
                vector3s[2] = vector3s[1];
            }
        }
    }

    /// <summary>
    /// Each shake runs a quarter of oneShakeTime out to +A, half from +A to -A (a move of -2A), and
    /// a quarter from -A back to rest (+A), so the three moves sum to zero. Example: A.x 0.2 gives
    /// moves of 0.2, -0.4 and 0.2.
    /// </summary>
    private void UpdateDoubleGoAndBack()
    {
        if(vector3s[0] == Vector3.zero)
        {
            CalculateTargetPosition();
        }

        if(shakeStageType == ShakeStageType.Begin)
        {
            if(time >= oneShakeTime * 0.25f)
            {
                vector3s[1].x = ease.Invoke(0,vector3s[0].x,1);
                vector3s[1].y = ease.Invoke(0,vector3s[0].y,1);
                vector3s[1].z = ease.Invoke(0,vector3s[0].z,1);
                ShakeTranslate(vector3s[1] - vector3s[2]);
                shakeStageType = ShakeStageType.Middle;
                vector3s[2] = Vector3.zero;

                time = time - oneShakeTime * 0.25f;
                if(time > 0)
                {
                    UpdateDoubleGoAndBack();
                }
            }
            else
            {
                float t = time / (oneShakeTime * 0.25f);
                vector3s[1].x = ease.Invoke(0,vector3s[0].x,t);
                vector3s[1].y = ease.Invoke(0,vector3s[0].y,t);
                vector3s[1].z = ease.Invoke(0,vector3s[0].z,t);
                ShakeTranslate(vector3s[1] - vector3s[2]);
                vector3s[2] = vector3s[1];
            }
        }
        else if(shakeStageType == ShakeStageType.Middle)
        {
            if(time >= oneShakeTime * 0.5f)
            {
                vector3s[1].x = ease.Invoke(0,-vector3s[0].x * 2,1);
                vector3s[1].y = ease.Invoke(0,-vector3s[0].y * 2,1);
                vector3s[1].z = ease.Invoke(0,-vector3s[0].z * 2,1);
                ShakeTranslate(vector3s[1] - vector3s[2]);
                shakeStageType = ShakeStageType.End;
                vector3s[2] = Vector3.zero;

                time = time - oneShakeTime * 0.5f;
                if(time > 0)
                {
                    UpdateDoubleGoAndBack();
                }
            }
            else
            {
                float t = time / (oneShakeTime * 0.5f);
                vector3s[1].x = ease.Invoke(0,-vector3s[0].x * 2,t);
                vector3s[1].y = ease.Invoke(0,-vector3s[0].y * 2,t);
                vector3s[1].z = ease.Invoke(0,-vector3s[0].z * 2,t);
                ShakeTranslate(vector3s[1] - vector3s[2]);
                vector3s[2] = vector3s[1];
            }
        }
        else if(shakeStageType == ShakeStageType.End)
        {
            if(time >= oneShakeTime * 0.25f)
            {
                vector3s[1].x = ease.Invoke(0,vector3s[0].x,1);
                vector3s[1].y = ease.Invoke(0,vector3s[0].y,1);
                vector3s[1].z = ease.Invoke(0,vector3s[0].z,1);
                ShakeTranslate(vector3s[1] - vector3s[2]);
                ++shakeCounter;

                vector3s[0] = Vector3.zero;
                vector3s[2] = Vector3.zero;

                if(shakeCounter >= info.shakeCount)
                {
                    DestorySelf();
                }
                else
                {
                    shakeStageType = ShakeStageType.Begin;
                    time           = time - oneShakeTime * 0.25f;
                    if(time > 0)
                    {
                        UpdateDoubleGoAndBack();
                    }
                }
            }
            else
            {
                float t = time / (oneShakeTime * 0.25f);
                vector3s[1].x = ease.Invoke(0,vector3s[0].x,t);
                vector3s[1].y = ease.Invoke(0,vector3s[0].y,t);
                vector3s[1].z = ease.Invoke(0,vector3s[0].z,t);
                ShakeTranslate(vector3s[1] - vector3s[2]);
                vector3s[2] = vector3s[1];
            }
        }
    }

    /// <summary>
    /// On the first step, builds one smooth curve through rest, shakeCount - 1 random offsets and
    /// rest again, then follows it by overall progress time / info.time instead of per-shake
    /// timers. Example: shakeCount 3 gives four waypoints and three equal-time segments.
    /// </summary>
    private void UpdateSmoothOneSight()
    {
        if(shakeStageType == ShakeStageType.Begin)
        {
            pathList.Clear();
            pathList.Add(Vector3.zero);
            for(int i = 0;i < info.shakeCount - 1;i++)
            {
                CalculateTargetPosition();
                pathList.Add(vector3s[0]);
            }
            pathList.Add(Vector3.zero);
            pathArray = pathList.ToArray();
            shakeStageType = ShakeStageType.Middle;
        }

        if(shakeStageType == ShakeStageType.Middle)
        {
            // Progress is clamped to 1 so the final step lands exactly on the closing rest
            // waypoint before the component is removed.
            vector3s[1] = PointOnPath(pathArray,Mathf.Min(time / info.time, 1f));
            ShakeTranslate(vector3s[1] - vector3s[2]);
            vector3s[2] = vector3s[1];

            if(time >= info.time)
            {
                DestorySelf();
            }
        }
    }

    /// <summary>
    /// Returns the point at fraction percent along a Catmull-Rom curve through path, with each
    /// segment between neighbouring waypoints getting an equal share of percent. Control points are
    /// rebuilt on every call.
    /// </summary>
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        return Interp(PathControlPointGenerator(path), percent);
    }

    /// <summary>
    /// Pads path with one extra control point at each end so the curve passes through the first and
    /// last waypoints. Example: [P0,P1,P2] becomes [2P0-P1, P0, P1, P2, 2P2-P1].
    /// </summary>
    private static Vector3[] PathControlPointGenerator(Vector3[] path)
    {
        Vector3[] tempPath= path;
        Vector3[] result;

        int offset= 2;
        result= new Vector3[tempPath.Length+offset];
        Array.Copy(tempPath,0,result,1,tempPath.Length);

        result[0]= result[1]+(result[1]-result[2]);
        result[result.Length-1]= result[result.Length-2]+(result[result.Length-2]-result[result.Length-3]);

        // When the path starts and ends at the same point, as every SmoothOneSight path does at
        // rest, the end padding is replaced by the neighbouring waypoints across the join. This
        // gives a closed loop with the same tangent at both ends. Example: [0,P1,P2,0] pads to
        // [P2,0,P1,P2,0,P1].
        if(result[1]==result[result.Length-2])
        {
            Vector3[] tempLoopSpline= new Vector3[result.Length];
            Array.Copy(result,tempLoopSpline,result.Length);
            tempLoopSpline[0]=tempLoopSpline[tempLoopSpline.Length-3];
            tempLoopSpline[tempLoopSpline.Length-1]=tempLoopSpline[2];
            result= new Vector3[tempLoopSpline.Length];
            Array.Copy(tempLoopSpline,result,tempLoopSpline.Length);
        }
        
        return(result);
    }

    /// <summary>
    /// Uniform Catmull-Rom evaluation: pts has numSections + 3 entries, t picks the section and u
    /// the fraction within it. The result passes through pts[currPt + 1] at u 0 and pts[currPt + 2]
    /// at u 1. Example: 6 points give 3 sections; t 0.5 gives currPt 1 and u 0.5, between pts[2]
    /// and pts[3].
    /// </summary>
    private static Vector3 Interp(Vector3[] pts, float t)
    {
        int numSections= pts.Length - 3;
        // Clamping to numSections - 1 keeps t = 1 on the last section with u = 1 instead of
        // reading past the array.
        int currPt = Mathf.Min(Mathf.FloorToInt(t * (float)numSections), numSections - 1);
        float u = t * (float)numSections - (float)currPt;
                                                          
        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];
        
        return .5f * (
            (-a + 3f * b - 3f * c + d) * (u * u * u)
            + (2f * a - 5f * b + 4f * c - d) * (u * u) 
            + (-a + c) * u 
            + 2f * b
        );
    }

    /// <summary>
    /// Exponential ease-in: at value 0 it gives start plus 2^-10 of the distance, not exactly
    /// start, and at 1 it gives end.
    /// </summary>
    private float EaseInExpo(float start, float end, float value)
    {
        end -= start;
        return end * Mathf.Pow(2, 10 * (value - 1)) + start;
    }

    /// <summary>
    /// Exponential ease-out, the mirror of EaseInExpo: fast at first, reaching end at value 1.
    /// </summary>
    private float EaseOutExpo(float start, float end, float value)
    {
        end -= start;
        return end * (-Mathf.Pow(2, -10 * value) + 1) + start;
    }

    /// <summary>
    /// Doubles value to use ease-in over the first half and ease-out over the second; at value 0.5
    /// both halves meet at the midpoint.
    /// </summary>
    private float EaseInOutExpo(float start, float end, float value)
    {
        value /= .5f;
        end -= start;
        if (value < 1) return end * .5f  * Mathf.Pow(2, 10 * (value - 1)) + start;
        value--;
        return end * .5f * (-Mathf.Pow(2, -10 * value) + 2) + start;
    }
	
    private float Linear(float start, float end, float value)
    {
        return Mathf.Lerp(start, end, value);
    }

    /// <summary>
    /// Clamps value, then overshoots end and swings back before settling; value 0 gives start and 1
    /// gives end exactly.
    /// </summary>
    private float Spring(float start, float end, float value)
    {
        value = Mathf.Clamp01(value);
        value = ((Mathf.Sin(value * Mathf.PI * (.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value)) * (1f + (1.2f * (1f - value)));
        return start + (end - start) * value;
    }

    
    /// <summary>
    /// World adds the vector in world axes. Self uses Transform.Translate's default local space, so
    /// the object's rotation applies. MainCamera rotates the direction into camera axes while
    /// keeping the length, and a zero vector moves nothing.
    /// </summary>
    private void ShakeTranslate(Vector3 translation)
    {
        switch (info.shakeDirectionType)
        {
            case ShakeDirectionType.World:
                trans.position += translation;
                break;

            case ShakeDirectionType.Self:
                trans.Translate(translation);
                break;

            case ShakeDirectionType.MainCamera:
                trans.position += MainCameraTrans.TransformDirection(translation.normalized) * translation.magnitude;
                break;
        }
    }
    
    /// <summary>
    /// The complete callback fires before removal; Destroy(this) removes only this component,
    /// leaving the object where the last step put it.
    /// </summary>
    private void DestorySelf()
    {
        CallComplete();
        Destroy(this);
    }
    
    /// <summary>
    /// Draws a new target into vector3s[0]. When an axis has its side guarantee set, the value is
    /// uniform in [minimum, minimum + amount], not negated on the first call, negated on the
    /// second, and so on. Otherwise it is uniform in [-amount, amount] pushed outward by the
    /// minimum; for example, amount 1, minimum 0.5 and a draw of -0.3 give -0.8.
    /// </summary>
    private void CalculateTargetPosition()
    {
        float posX;
        float posY;
        float posZ;

        if(info.xSideGuarantee)
        {
            posX = Random.Range(info.amountMinimize.x,info.amountMinimize.x + info.amount.x);
            if(sideGuarantee[0])
            {
                posX *= -1;
            }
            sideGuarantee[0] = !sideGuarantee[0];
        }
        else
        {
            posX = Random.Range(-info.amount.x,info.amount.x);
            if(posX >= 0)
            {
                posX += info.amountMinimize.x;
            }
            else
            {
                posX -= info.amountMinimize.x;
            }
        }

        if(info.ySideGuarantee)
        {
            posY = Random.Range(info.amountMinimize.y,info.amountMinimize.y + info.amount.y);
            if(sideGuarantee[1])
            {
                posY *= -1;
            }
            sideGuarantee[1] = !sideGuarantee[1];
        }
        else
        {
            posY = Random.Range(-info.amount.y,info.amount.y);
            if(posY >= 0)
            {
                posY += info.amountMinimize.y;
            }
            else
            {
                posY -= info.amountMinimize.y;
            }
        }      

        if(info.zSideGuarantee)
        {
            posZ = Random.Range(info.amountMinimize.z,info.amountMinimize.z + info.amount.z);
            if(sideGuarantee[2])
            {
                posZ *= -1;
            }
            sideGuarantee[2] = !sideGuarantee[2];
        }
        else
        {
            posZ = Random.Range(-info.amount.z,info.amount.z);
            if(posZ >= 0)
            {
                posZ += info.amountMinimize.z;
            }
            else
            {
                posZ -= info.amountMinimize.z;
            }
        }

        vector3s[0].x = posX;
        vector3s[0].y = posY;
        vector3s[0].z = posZ;

        // Runs once per component, so only the very first offset has its signs forced to
        // firstSideGuarantee; later draws follow the rules above.
        if(!isUsedFirstSideGuarantee)
        {
            isUsedFirstSideGuarantee = true;
            if(vector3s[0].x > 0 && firstSideGuarantee[0] == -1 ||
               vector3s[0].x < 0 && firstSideGuarantee[0] == 1)
            {
                vector3s[0].x *= -1;
            }
            if(vector3s[0].y > 0 && firstSideGuarantee[1] == -1 ||
               vector3s[0].y < 0 && firstSideGuarantee[1] == 1)
            {
                vector3s[0].y *= -1;
            }
            if(vector3s[0].z > 0 && firstSideGuarantee[2] == -1 ||
               vector3s[0].z < 0 && firstSideGuarantee[2] == 1)
            {
                vector3s[0].z *= -1;
            }
        }
    }

    /// <summary>
    /// Sends the message to callEventTarget, or to the shaken object when that is null;
    /// DontRequireReceiver means nothing is reported when no script has the method. CallUpdate and
    /// CallComplete follow the same rule.
    /// </summary>
    private void CallBegin()
    {
        if(info.onBeginCallName == string.Empty)
        {
            return;
        }

        if(info.callEventTarget == null)
        {
            go.SendMessage(info.onBeginCallName,SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            info.callEventTarget.SendMessage(info.onBeginCallName,SendMessageOptions.DontRequireReceiver);
        }
    }

    private void CallUpdate()
    {
        if(info.onUpdateCallName == string.Empty)
        {
            return;
        }

        if(info.callEventTarget == null)
        {
            go.SendMessage(info.onUpdateCallName,SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            info.callEventTarget.SendMessage(info.onUpdateCallName,SendMessageOptions.DontRequireReceiver);
        }
    }

    private void CallComplete()
    {
        if(info.onCompleteCallName == string.Empty)
        {
            return;
        }

        if(info.callEventTarget == null)
        {
            go.SendMessage(info.onCompleteCallName,SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            info.callEventTarget.SendMessage(info.onCompleteCallName,SendMessageOptions.DontRequireReceiver);
        }
    }
}
