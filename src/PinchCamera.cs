/*
 * Drives an orbit camera around a movable focus point. Update reads mouse and Steam controller
 * input into target yaw and pitch (Mx, My) or pans fovPoint, then eases the applied angles x and y
 * toward those targets. LateUpdate runs after Update each frame and turns those angles and a
 * scroll-zoomed distance into the camera's rotation and position. It also focuses depth of field
 * at that distance. The preset methods zero the angles, pick a distance and start a coroutine that
 * glides fovPoint back to the local position captured in Awake, which must run first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.PostProcessing;

public class PinchCamera : MonoBehaviour
{
    public Transform fovPoint;
    public Camera pinchCamera;

    private bool autoRot = false;
    private bool HideAndShowCursor = false;
    private Transform target;

    private float x;
    private float y;

    private float targetHeight = 1;

    private float maxDistance = 10;
    private float minDistance = 1;
    private float currentDistance = 0.0f;
    private float correctedDistance;

    private float xSpeed = 250.0f;
    private float ySpeed = 120.0f;

    private float yMinLimit = -80.0f;
    private float yMaxLimit = 80.0f;

    private float zoomRate = 40;
    private float zoomDampening = 10.0f;

    private float desiredDistance = 5.0f;


    public static PinchCamera Instance;

    public PostProcessingBehaviour nowpost;
    /// <summary>
    /// Taken from the camera's post-processing behaviour in Awake; stays null if there is none,
    /// which skips the depth-of-field update in LateUpdate.
    /// </summary>
    private PostProcessingProfile nowpostfile;

    private void Awake()
    {
        Instance = this;

        this.target = fovPoint;

        // Saved so the presets can return fovPoint here after panning has moved it; this replaces
        // the (0, 2, 0) field initializer.
        fposition = fovPoint.localPosition;

        nowpost = pinchCamera.GetComponent<PostProcessingBehaviour>();
        if (nowpost != null)
        {
            nowpostfile = nowpost.profile;
        }
    }

    //设定原点 相机位置
    Vector3 fposition = new Vector3(0, 2, 0);

    public void resetCamera()//相机位置归角色点设置
    {
        // Zeroing the targets makes Update ease the view back to yaw 0 and pitch 0 instead of
        // snapping.
        Mx = 0;
        My = 0;
        desiredDistance = 5.0f;
        StartCoroutine(smoothMove(fovPoint, fposition));
    }

    public void headCamera()//相机位置 头部
    {
        Mx = 0;
        My = 0;
        desiredDistance = 1.5f;
        StartCoroutine(smoothMove(fovPoint, fposition));
    }

    public void bodyCamera()//相机位置 全身
    {
        Mx = 0;
        My = 0;
        desiredDistance = 9.0f;
        StartCoroutine(smoothMove(fovPoint, fposition));
    }

    //2个物体位置 平滑移动
    IEnumerator smoothMove(Transform obj, Vector3 vecB)
    {
        float tempTime = Time.time;
        while (Vector3Contrast(vecB, obj.localPosition))
        {
            // The blend factor is elapsed time × 0.8, so it reaches 1 after 1.25 seconds;
            // Mathf.Lerp then lands exactly on vecB and the loop ends.
            obj.localPosition = Vector3.Lerp(obj.localPosition, vecB, (Time.time - tempTime) * 0.8f);

            yield return 1;
        }
    }

    //旋转相机
    private float Mx;
    private float My;
    private float mouseinputx;
    private float mouseinputy;

    private Vector3 forward;
    private Vector3 right;
    private Vector3 targetDirection;
    void Update()
    {
        // Holding controller button 5 turns the stick into a pan; otherwise any stick deflection
        // orbits at a fifth of the mouse rate (0.01 against 0.05).
        if (SteamControllerTest.Ins.getJoyButton(0, 5))
        {
            mouseinputx = Mathf.Clamp(SteamControllerTest.Ins.getJoyHandle(0, 1).x, -1, 1);
            mouseinputy = Mathf.Clamp(SteamControllerTest.Ins.getJoyHandle(0, 1).y, -1, 1);
            forward = pinchCamera.transform.TransformDirection(Vector3.forward);
            forward.y = 0;
            forward = forward.normalized;
            // Turning the flattened forward by 90 degrees about Y gives the camera's right on the
            // ground plane, e.g. forward (0,0,1) gives (1,0,0); zeroing y first keeps panning
            // level at any pitch.
            right = new Vector3(forward.z, 0, -forward.x);
            targetDirection = mouseinputx * right * 0.02f - mouseinputy * Vector3.up * 0.02f;
            // Translate without a Space argument applies the offset along fovPoint's own axes.
            fovPoint.Translate(targetDirection);
        }
        else if (SteamControllerTest.Ins.getJoyHandle(0, 1).x != 0 || SteamControllerTest.Ins.getJoyHandle(0, 1).y != 0)
        {
            mouseinputx = Mathf.Clamp(SteamControllerTest.Ins.getJoyHandle(0, 1).x, -1, 1);
            Mx += mouseinputx * xSpeed * 0.01f;
            mouseinputy = Mathf.Clamp(SteamControllerTest.Ins.getJoyHandle(0, 1).y, -1, 1);
            My -= mouseinputy * ySpeed * 0.01f;
        }

        if (Input.GetMouseButton(1))//旋转
        {
            mouseinputx = Mathf.Clamp(Input.GetAxis("Mouse X"), -1, 1);
            // With xSpeed 250, a full-axis mouse move adds 12.5 degrees of yaw; pitch subtracts,
            // so moving the mouse up lowers My.
            Mx += mouseinputx * xSpeed * 0.05f;
            mouseinputy = Mathf.Clamp(Input.GetAxis("Mouse Y"), -1, 1);
            My -= mouseinputy * ySpeed * 0.05f;
        }
        else if (Input.GetMouseButton(2))//平移
        {
            mouseinputx = Mathf.Clamp(Input.GetAxis("Mouse X"), -1, 1);
            mouseinputy = Mathf.Clamp(Input.GetAxis("Mouse Y"), -1, 1);
            forward = pinchCamera.transform.TransformDirection(Vector3.forward);
            forward.y = 0;
            forward = forward.normalized;
            right = new Vector3(forward.z, 0, -forward.x);
            targetDirection = mouseinputx * right * 0.05f - mouseinputy * Vector3.up * 0.05f;
            fovPoint.Translate(targetDirection);
        }

        if (autoRot)
        {
            // Adds 2.5 degrees of yaw per frame, so the spin rate follows the frame rate.
            Mx += xSpeed * 0.01f;
        }

        My = ClampAngle(My, yMinLimit, yMaxLimit);

        // At 60 fps the factor is about 0.13, closing roughly an eighth of the remaining gap each
        // frame.
        x = Mathf.Lerp(x, Mx, Time.deltaTime * 8);
        y = Mathf.Lerp(y, My, Time.deltaTime * 8);

        if (HideAndShowCursor == true)
        {
            if (Input.GetMouseButton(1) || Input.GetMouseButton(2))
            {
                Cursor.visible = true;
            }
            else
            {
                Cursor.visible = false;
            }
        }
    }

    private void LateUpdate()
    {
        Quaternion rotation = Quaternion.Euler(y, x, 0);
        // Scaling by the distance makes each scroll step larger when the camera is far out; the
        // clamp keeps the result within 1 to 10.
        desiredDistance -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * zoomRate * Mathf.Abs(desiredDistance);
        desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);
        correctedDistance = desiredDistance;

        Vector3 position = target.position - (rotation * Vector3.forward * desiredDistance + new Vector3(0, -targetHeight, 0));

        RaycastHit collisionHit;
        Vector3 trueTargetPosition = new Vector3(target.position.x, target.position.y + targetHeight, target.position.z);

        bool isCorrected = false;

        currentDistance = !isCorrected || correctedDistance > currentDistance ? Mathf.Lerp(currentDistance, correctedDistance, Time.deltaTime * zoomDampening) : correctedDistance;

        // Example: identity rotation, currentDistance 5 and targetHeight 1 give a vertical term of
        // 1 - 2.3 = -1.3, so the camera sits at target + (0, 1.3, -5).
        position = target.position - (rotation * Vector3.forward * currentDistance + new Vector3(0, (targetHeight * currentDistance) * 0.2f - 2.3f, 0));

        pinchCamera.transform.rotation = rotation;
        pinchCamera.transform.position = position;

        if (nowpostfile != null)
        {
            // Focus follows the eased distance minus 0.25, and these settings replace the
            // profile's depth-of-field values every frame.
            nowpostfile.depthOfField.settings = new DepthOfFieldModel.Settings
            {
                focusDistance = currentDistance - 0.25f,//聚焦距离  实验
                aperture = 2.5f,//孔径  
                focalLength = 40f,//焦距
                useCameraFov = false,
                kernelSize = DepthOfFieldModel.KernelSize.Small
            };
        }
    }

    private static float ClampAngle(float angle, float min, float max)
    {

        // Wraps by at most one turn before clamping, so 370 becomes 10 and then stays within [min,
        // max].
        if (angle < -360)
        {
            angle += 360;

        }
        if (angle > 360)
        {
            angle -= 360;
        }

        return Mathf.Clamp(angle, min, max);
    }

    //比较2个Vector3是否相等
    public bool Vector3Contrast(Vector3 vecA, Vector3 vecB)
    {
        // Truncates each component to tenths and returns true when any differs, so 1.23 and 1.27
        // (both 12) count as equal.
        if (((int)(vecA.x * 10) != (int)(vecB.x * 10)) || ((int)(vecA.y * 10) != (int)(vecB.y * 10)) || ((int)(vecA.z * 10) != (int)(vecB.z * 10)))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
