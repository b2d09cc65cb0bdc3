/*
 * Drives a character's face: blend-shape expressions, blinking, idle expression changes and eye
 * gaze. For any avatar except NoAvatar, StartAction loads expression data from ServerData into
 * FaceItems keyed by ID and starts the gaze and blink loops. Idle expressions and a camera gaze
 * target are added only for non-Battle avatars. Every expression change goes through gotoFace,
 * which snapshots current weights and blends toward the target ones; several blends can run at
 * once. Update turns the left eye toward the point lookFace picks and mirrors it onto the right
 * eye, but only when a target camera was found.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class FaceCtrl : MonoBehaviour
{
    public SkinnedMeshRenderer skinMesh;
    public SkinnedMeshRenderer eyeMesh;
    public SkinnedMeshRenderer eyebrowMesh;
    public Transform eyeSightL;
    public Transform eyeSightR;
    private Transform target;
    private int k;
    private Quaternion rotation;
    private Vector3 randomPosition;
    private Vector3 locaEuler;
    private bool startlook;
    private Dictionary<int, FaceItem> facesource = new Dictionary<int, FaceItem>();
    private List<FaceItem> selectface = new List<FaceItem>();
    private float speed = 2f;

    public void StartAction(AvatarType type)
    {
        if (type != AvatarType.NoAvatar)
        {
            this.InitFaceData();
            base.StartCoroutine("lookFace");
            base.StartCoroutine("winkFace");
            if (type != AvatarType.Battle)
            {
                base.StartCoroutine("randomFace");
                if ((PinchCamera.Instance != null) && (PinchCamera.Instance.pinchCamera != null))
                {
                    this.target = PinchCamera.Instance.pinchCamera.transform;
                }
                else if (Camera.main)
                {
                    this.target = Camera.main.transform;
                }
            }
        }
    }

    private void OnDisable()
    {
        base.StopCoroutine("winkFace");
        base.StopCoroutine("randomFace");
        base.StopCoroutine("lookFace");
    }

    private void InitFaceData()
    {
        // Each RoleFace becomes a FaceItem with one target weight and one zeroed snapshot slot per
        // channel. Eyebrow channels are read only in cartoon style, and "phiz" items also join the
        // list nextFace cycles through.
        foreach (RoleFace face in Singleton<ServerData>.Instance.FaceData.Values)
        {
            FaceItem item = new FaceItem();
            item.id = face.ID;
            item.name = face.name;
            item.type = face.type;
            item.skinMesh = this.skinMesh;
            foreach (string weight in face.channel)
            {
                // Channel weights are read with '.' as the decimal separator, whatever the device
                // locale.
                item.shapeWeight.Add(float.Parse(weight, CultureInfo.InvariantCulture));
                item.tempWeight.Add(0f);
            }
            if (ServerData.style == BodyType.cartoon)
            {
                item.eyebrowMesh = this.eyebrowMesh;
                foreach (string weight2 in face.channel2)
                {
                    item.shape2Weight.Add(float.Parse(weight2, CultureInfo.InvariantCulture));
                    item.temp2Weight.Add(0f);
                }
            }
            // Indexer assignment, so a repeated ID replaces the earlier item instead of throwing.
            this.facesource[face.ID] = item;
            if (face.type == "phiz")
            {
                this.selectface.Add(item);
            }
        }
    }

    public void makeFace(FaceType face, float time)
    {
        base.StartCoroutine(this.gotoFace((int) face, time));
    }

    public void makeFace(int faceid, float time)
    {
        base.StartCoroutine(this.gotoFace(faceid, time));
    }

    public void resetFace()
    {
        // Blends to expression 0 over 0.1 s, restarts the idle loops that nextFace stops, and
        // returns k to the first selectable face.
        base.StartCoroutine(this.gotoFace(0, 0.1f));
        base.StartCoroutine("winkFace");
        base.StartCoroutine("randomFace");
        this.k = 0;
    }

    public void nextFace(bool value)
    {
        base.StopCoroutine("winkFace");
        base.StopCoroutine("randomFace");
        base.StartCoroutine(this.gotoFace(0, 0.1f));
        // k wraps at both ends: with 5 selectable faces, forward from 4 gives 0 and back from 0
        // gives 4.
        this.k = value ? (this.k + 1) : (this.k - 1);
        if (this.k >= this.selectface.Count)
        {
            this.k = 0;
        }
        else if (this.k < 0)
        {
            this.k = this.selectface.Count - 1;
        }
        // Only index k is started, as a 0.2 s blend that runs alongside the 0.1 s blend to
        // expression 0 above.
        for (int i = 0; i < this.selectface.Count; i++)
        {
            if (i == this.k)
            {
                base.StartCoroutine(this.gotoFace(this.selectface[i].id, 0.2f));
            }
        }
    }

    /// <summary>
    /// An ID missing from facesource throws. value grows by deltaTime/time: a 0.1 s blend at 60 fps
    /// adds about 0.17 per frame and ends after 7 steps. The last step passes 1, which Mathf.Lerp
    /// clamps.
    /// </summary>
    private IEnumerator gotoFace(int i, float time)
    {
        this.facesource[i].getNowFace();
        float value = 0f;
        while (value <= 1f)
        {
            value += Time.deltaTime / time;
            this.facesource[i].AcceptFace(value);
            yield return 1;
        }
        base.StopCoroutine(this.gotoFace(i, time));
    }

    private IEnumerator lookFace()
    {
        while (true)
        {
            // Cycles three gaze points: ahead with a sideways offset of -5..4, the camera target
            // if set, then ahead with sideways -8..7 and vertical -1..1. Integer Random.Range
            // excludes its upper bound.
            yield return new WaitForSeconds(Random.Range(0.1f, 1f));
            this.randomPosition = this.eyeSightL.position + (this.eyeSightL.forward * 10f) + (this.eyeSightL.right * (float) Random.Range(-5, 5));
            yield return new WaitForSeconds(Random.Range(0.1f, 1f));
            if (this.target != null)
            {
                this.randomPosition = this.target.position;
            }
            yield return new WaitForSeconds(Random.Range(0.2f, 1f));
            this.randomPosition = this.eyeSightL.position + (this.eyeSightL.forward * 10f) + (this.eyeSightL.right * (float) Random.Range(-8, 8)) + (this.eyeSightL.up * (float) Random.Range(-1, 2));
        }
    }

    private IEnumerator randomFace()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(2.8f, 5f));
            // Repeats expression 32, then 0, then 33, then 0, each with random waits and blend
            // times.
            base.StartCoroutine(this.gotoFace(32, Random.Range(0.3f, 2f)));
            yield return new WaitForSeconds(Random.Range(4f, 8f));
            base.StartCoroutine(this.gotoFace(0, Random.Range(0.8f, 2f)));
            yield return new WaitForSeconds(Random.Range(1.8f, 3f));
            base.StartCoroutine(this.gotoFace(33, Random.Range(0.5f, 2f)));
            yield return new WaitForSeconds(Random.Range(0.5f, 2f));
            base.StartCoroutine(this.gotoFace(0, Random.Range(0.8f, 2f)));
        }
    }

    private IEnumerator winkFace()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(0.3f, 4f));
            // Every 0.3–4 s, blends to expression 2 and, 0.1 s later, to expression 1, each over
            // 0.1 s.
            base.StartCoroutine(this.gotoFace(2, 0.1f));
            yield return new WaitForSeconds(0.1f);
            base.StartCoroutine(this.gotoFace(1, 0.1f));
        }
    }

    private void Update()
    {
        if (this.target != null)
        {
            // The aim is computed every frame but applied only while startlook is set. CheckAngle
            // sets it when the offset exceeds the limit and clears it below 1 degree, so the eye
            // jumps and then rests.
            this.rotation = this.GetLookAtEuler(this.eyeSightL, this.randomPosition);
            if (this.startlook)
            {
                this.eyeSightL.localRotation = Quaternion.Lerp(this.eyeSightL.localRotation, this.rotation, Time.deltaTime * this.speed);
                this.locaEuler = this.eyeSightL.localEulerAngles;
                // The right eye takes the left eye's local angles mirrored, e.g. left (10, 5, 0)
                // gives right (170, 175, 180).
                this.locaEuler.x = 180f - this.locaEuler.x;
                this.locaEuler.z = this.locaEuler.z + 180f;
                this.locaEuler.y = 180f - this.locaEuler.y;
                this.eyeSightR.localEulerAngles = this.locaEuler;
            }
        }
    }

    /// <summary>
    /// The direction is expressed in the eye's local space, then pitch and yaw are folded and
    /// clamped by CheckAngle. Roll is left as LookRotation gives it.
    /// </summary>
    public Quaternion GetLookAtEuler(Transform originalObj, Vector3 targetPoint)
    {
        Vector3 direction = targetPoint - originalObj.position;
        Vector3 localDirection = originalObj.InverseTransformDirection(direction);
        Quaternion lookRotation = Quaternion.LookRotation(localDirection, Vector3.up);
        Vector3 euler = lookRotation.eulerAngles;
        euler.x = this.CheckAngle(euler.x);
        euler.y = this.CheckAngle(euler.y);
        lookRotation.eulerAngles = euler;
        return lookRotation;
    }

    /// <summary>
    /// Folds 0..360 into -180..180 (350 → -10, 10 → 10), then clamps to twice the limit: ±5 in
    /// cartoon style, otherwise ±10. Since pitch and yaw both pass through here, a yaw under 1
    /// degree clears startlook even if pitch just set it.
    /// </summary>
    private float CheckAngle(float value)
    {
        float angle = value - 180f;
        if (angle > 0f)
        {
            angle -= 180f;
        }
        else
        {
            angle += 180f;
        }
        float limit = (ServerData.style == BodyType.cartoon) ? 2.5f : 5f;
        if (Mathf.Abs(angle) > limit)
        {
            this.startlook = true;
        }
        if (Mathf.Abs(angle) < 1f)
        {
            this.startlook = false;
            this.speed = Random.Range(0.5f, 10f);
        }
        return Mathf.Clamp(angle, -limit * 2f, limit * 2f);
    }
}
