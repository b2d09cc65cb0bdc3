/*
 * Orbits a camera around a target transform, steered by controller stick, right-mouse drag and the
 * scroll wheel. Update accumulates goal angles in Mx and My, clamps them, and eases the applied
 * angles x and y toward them. LateUpdate turns those angles into a rotation, eases the distance
 * toward the scroll-adjusted desired distance, and places the camera behind the target, raised by
 * targetHeight. It also refocuses depth of field on that distance each frame. resetCamera and
 * headCamera zero the goal angles, set a new distance and glide the target back to its starting
 * local position, or above it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.PostProcessing;

public class DanceCamera : MonoBehaviour
{
    public bool canRot;
    public static DanceCamera Instance;
    public Transform target;
    public float targetHeight = 1f;
    public float maxDistance = 10f;
    public float minDistance = 1f;
    public float xSpeed = 250f;
    public float ySpeed = 120f;
    public float yMinLimit = -80f;
    public float yMaxLimit = 80f;
    public float xMinLimit = -80f;
    public float xMaxLimit = 80f;
    private float zoomRate = 40f;
    private float zoomDampening = 10f;
    private bool HideAndShowCursor;
    private float x;
    private float y;
    private float currentDistance;
    private float correctedDistance;
    private float desiredDistance = 8f;
    private Vector3 fposition = new Vector3(0f, 0f, 0f);
    private PostProcessingProfile nowpostfile;
    private float Mx;
    private float My;
    private float mouseinputx;
    private float mouseinputy;
    private Coroutine moveRoutine;

    private void Awake()
    {
        Instance = this;
        // The target's starting local position is the home point that resetCamera and headCamera
        // return to.
        this.fposition = this.target.localPosition;
        PostProcessingBehaviour component = base.GetComponent<PostProcessingBehaviour>();
        if (component != null)
        {
            this.nowpostfile = component.profile;
        }
    }

    /// <summary>
    /// Wraps once by 360 beyond ±360 and then clamps. With limits of -80..80, 400 becomes 40 and
    /// 200 becomes 80.
    /// </summary>
    private static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360f)
        {
            angle += 360f;
        }
        if (angle > 360f)
        {
            angle -= 360f;
        }
        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// True when the vectors differ after each component is truncated to tenths, e.g. 1.26 and 1.21
    /// both give 12 and count as equal. smoothMove loops while this is true.
    /// </summary>
    public bool Vector3Contrast(Vector3 vecA, Vector3 vecB)
    {
        return (((((((int) (vecA.x * 10f)) != ((int) (vecB.x * 10f))) || (((int) (vecA.y * 10f)) != ((int) (vecB.y * 10f)))) || (((int) (vecA.z * 10f)) != ((int) (vecB.z * 10f)))) ? 1 : 0) != 0);
    }

    private void Update()
    {
        // Each frame the stick adds 1% of the speed per unit of deflection and a mouse drag adds
        // 5%. With xSpeed 250, full stick turns 2.5 degrees and a full mouse axis 12.5.
        if (this.canRot && ((SteamControllerTest.Ins.getJoyHandle(0, 0).x != 0f) || (SteamControllerTest.Ins.getJoyHandle(0, 0).y != 0f)))
        {
            this.mouseinputx = Mathf.Clamp(SteamControllerTest.Ins.getJoyHandle(0, 0).x, -1f, 1f);
            this.Mx += ((this.mouseinputx * this.xSpeed) * 0.01f);
            this.mouseinputy = Mathf.Clamp(SteamControllerTest.Ins.getJoyHandle(0, 0).y, -1f, 1f);
            // Vertical input is subtracted, so upward input lowers the pitch goal.
            this.My -= ((this.mouseinputy * this.ySpeed) * 0.01f);
        }
        if (Input.GetMouseButton(1))
        {
            this.mouseinputx = Mathf.Clamp(Input.GetAxis("Mouse X"), -1f, 1f);
            this.Mx += ((this.mouseinputx * this.xSpeed) * 0.05f);
            this.mouseinputy = Mathf.Clamp(Input.GetAxis("Mouse Y"), -1f, 1f);
            this.My -= ((this.mouseinputy * this.ySpeed) * 0.05f);
        }
        this.Mx = ClampAngle(this.Mx, this.xMinLimit, this.xMaxLimit);
        this.My = ClampAngle(this.My, this.yMinLimit, this.yMaxLimit);
        // With a factor of 8·deltaTime at 60 fps, the applied angle closes about 13% of the
        // remaining gap each frame.
        this.x = Mathf.Lerp(this.x, this.Mx, Time.deltaTime * 8f);
        this.y = Mathf.Lerp(this.y, this.My, Time.deltaTime * 8f);
        if (this.HideAndShowCursor)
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
        Quaternion quaternion = Quaternion.Euler(this.y, this.x, 0f);
        // The scroll step is scaled by the current distance, so zooming is proportional. The
        // result is then kept within minDistance..maxDistance.
        this.desiredDistance -= ((Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime) * this.zoomRate) * Mathf.Abs(this.desiredDistance);
        this.desiredDistance = Mathf.Clamp(this.desiredDistance, this.minDistance, this.maxDistance);
        this.correctedDistance = this.desiredDistance;
        Vector3 vector = this.target.position - ((quaternion * Vector3.forward) * this.desiredDistance);
        // Subtracting a vector whose y is -targetHeight raises the position by targetHeight.
        vector -= new Vector3(0f, -this.targetHeight, 0f);
        RaycastHit hit;
        Vector3 position = new Vector3(this.target.position.x, this.target.position.y + this.targetHeight, this.target.position.z);
        bool flag = false;
        // flag is false here, so currentDistance always eases toward correctedDistance at
        // zoomDampening·deltaTime per frame.
        this.currentDistance = (!flag || (this.correctedDistance > this.currentDistance)) ? Mathf.Lerp(this.currentDistance, this.correctedDistance, Time.deltaTime * this.zoomDampening) : this.correctedDistance;
        vector = this.target.position - ((quaternion * Vector3.forward) * this.currentDistance);
        vector -= new Vector3(0f, -this.targetHeight, 0f);
        base.transform.rotation = quaternion;
        base.transform.position = vector;
        if (this.nowpostfile != null)
        {
            // Focus distance follows currentDistance minus 0.25, so depth of field tracks the
            // zoom.
            this.nowpostfile.depthOfField.settings = new DepthOfFieldModel.Settings { focusDistance = this.currentDistance - 0.25f, aperture = 2.5f, focalLength = 40f, useCameraFov = false, kernelSize = DepthOfFieldModel.KernelSize.Small };
        }
    }

    public void resetCamera()
    {
        this.Mx = 0f;
        this.My = 0f;
        this.desiredDistance = 7f;
        // Any glide still running is stopped first, so two glides never move the target at once.
        if (this.moveRoutine != null) base.StopCoroutine(this.moveRoutine);
        this.moveRoutine = base.StartCoroutine(this.smoothMove(this.target, this.fposition));
    }

    public void headCamera(float heigh)
    {
        this.Mx = 0f;
        this.My = 0f;
        this.desiredDistance = 5f;
        if (this.moveRoutine != null) base.StopCoroutine(this.moveRoutine);
        this.moveRoutine = base.StartCoroutine(this.smoothMove(this.target, this.fposition + new Vector3(0f, heigh, 0f)));
    }

    /// <summary>
    /// The lerp factor grows by 0.8 per second of elapsed time, so the move starts slowly and snaps
    /// to vecB at 1.25 s. The loop ends once Vector3Contrast finds the positions equal to a tenth.
    /// </summary>
    private IEnumerator smoothMove(Transform obj, Vector3 vecB)
    {
        float tempTime = Time.time;
        while (this.Vector3Contrast(vecB, obj.localPosition))
        {
            obj.localPosition = Vector3.Lerp(obj.localPosition, vecB, (Time.time - tempTime) * 0.8f);
            yield return 1;
        }
    }
}
