/*
 * Keeps a fighting-game camera framed on two players. InitManager must run first: it caches both
 * player transforms and the camera root, reads the root's starting height and depth as base
 * offsets, and measures the player gap as the zero point for zoom progress. After that, Update
 * runs only in Normal or ReturnToNormal mode. It computes a progress value from how far the gap
 * has grown, derives the target position and pull-back offsets from it, then eases the root's
 * position and rotation toward that target.
 */
using System.Collections;
using UnityEngine;

public class CameraController : MonoBehaviour, IFighterManagerInit
{
    public static CameraController Instance = null;

    private CameraMoveType cameraMoveType;

    public CameraMoveType CameraMoveType
    {
        get { return cameraMoveType; }
        // The CameraRoot side effects run only when the mode is assigned through this property;
        // MoveCamera writes the field directly, so those calls are skipped there.
        set
        {
            if (value == CameraMoveType.SkillS)
            {
                cameraTrans.GetComponent<CameraRoot>().ZeroCameraRotate();
            }
            else if (value == CameraMoveType.ReturnToNormal)
            {
                cameraTrans.GetComponent<CameraRoot>().ResetCameraRotate();
            }

            cameraMoveType = value;
        }
    }

    //两边距离
    public float distanceFromTwoBorder = 0f;

    public float moveSpeed = 2;
    public float rotateSpeed = 2;
    public float maxDistance = 10;
    //相机实际移动到的位置
    public float cameraY = 0;
    public float cameraX = 0;
    public bool isCameraInBorder = false;

    public Transform cameraTrans = null;

    private Transform player1Trans;
    private Transform player2Trans;

    private float cameraYOffset; //相机偏移值
    private float cameraZOffset;
    private Vector3 moveToPos;
    private Vector3 lookAtPos;

    private float cameraBoundLeft;
    private float cameraBoundRight;

    /// <summary>
    /// 挡住角落需要移动的偏移量
    /// </summary>
    private Vector3 prospectOffset = new Vector3(0, 0, 0);

    //相机挡住角落百分比
    private float prospectPercent = 0;

    //相机挡住角落的力度, 影响 prospectOffset, 进而影响移动位置的大小
    public float prospectRate = 1.1f;

    private float twoPlayerDistanceBegin = 0f;

    public float degreeForBack = 30;
    private Vector3 backOffset = Vector3.zero;

    public GameObject actionCameraObj = null;
    public IEnumerator InitManager()
    {
        player1Trans = FightSceneController.Instance.player1Go.transform;
        player2Trans = FightSceneController.Instance.player2Go.transform;

        // The starting height and depth of the root become fixed offsets that every later target
        // position is built on.
        cameraTrans = GameObject.FindGameObjectWithTag("CameraRoot").transform;
        cameraYOffset = cameraTrans.position.y;
        cameraZOffset = cameraTrans.position.z;
        // CalculateProspectPositon reads distanceFromTwoBorder, so the border must be measured
        // first.
        CalculateBorder();
        CalculateProspectPositon();

        yield return new WaitForEndOfFrame();
    }

    void Awake()
    {
        Instance = this;
        actionCameraObj = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Global/ActionCameraRoot"));
    }

    public void ShakeCamera()
    {
        ShakeMasterInfo info = new ShakeMasterInfo(ShakeModeType.EveryFrame, new Vector3(0, 0.4f, 0), 0.2f, 1);
        ShakeMaster.CreateShake(cameraTrans.gameObject, info);
    }

    // Update is called once per frame
    void Update()
    {
        if (cameraMoveType == CameraMoveType.Normal || cameraMoveType == CameraMoveType.ReturnToNormal)
        {
            if (player1Trans != null && player2Trans != null)
            {
                // The border is re-measured only in Normal mode, so it stays fixed while the
                // camera returns to Normal.
                if (cameraMoveType == CameraMoveType.Normal)
                {
                    CalculateBorder();
                }

                CalculateProspectPercent();
                MoveCamera();
            }
        }
    }

    public void CalculateBorder()
    {
        // The depth argument -z projects onto the world plane z = 0, so these are the world x
        // values at 8% and 92% of the view width on that plane.
        cameraBoundLeft = Camera.main.ViewportToWorldPoint(new Vector3(0.08f, 0, -Camera.main.transform.position.z)).x;
        cameraBoundRight = Camera.main.ViewportToWorldPoint(new Vector3(0.92f, 0, -Camera.main.transform.position.z)).x;

        distanceFromTwoBorder = Mathf.Abs(cameraBoundLeft - cameraBoundRight);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;

        // A zero bound means CalculateBorder has not run yet, so the bound is left at zero and not
        // read from Camera.main.
        if (cameraBoundLeft != 0)
        {
            cameraBoundLeft = Camera.main.ViewportToWorldPoint(new Vector3(0.08f, 0, -Camera.main.transform.position.z)).x;
        }

        if (cameraBoundRight != 0)
        {
            cameraBoundRight = Camera.main.ViewportToWorldPoint(new Vector3(0.92f, 0, -Camera.main.transform.position.z)).x;
        }

        Gizmos.DrawSphere(new Vector3(cameraBoundLeft, 0, 0), 0.5f);
        Gizmos.DrawSphere(new Vector3(cameraBoundRight, 0, 0), 0.5f);
    }

    private void CalculateBackOffset()
    {
        // Pulls the camera back in proportion to how far it has risen above its base height. At 30
        // degrees, a rise of 1 gives backOffset.z = -0.577.
        float z = Mathf.Tan(degreeForBack * Mathf.Deg2Rad) * (cameraY - cameraYOffset);
        backOffset.z = -z;
    }

    //计算相机位置挡住两侧最远的角度值
    private void CalculateProspectPositon()
    {
        // Because tan(atan(a/b)) = a/b, this works out to y = startY * prospectRate and z = startZ
        // * prospectRate * 2 / 1.75. With rate 1.1, startY 2 and startZ -10, the offsets are 0.2
        // and about -2.57.
        float cornerY = Mathf.Atan(cameraTrans.position.y / Mathf.Abs(distanceFromTwoBorder / 2.4f));
        float cornerZ = Mathf.Atan(cameraTrans.position.z / Mathf.Abs(distanceFromTwoBorder / 2.0f));

        var y = Mathf.Tan(cornerY) * ((distanceFromTwoBorder / 2.4f) * prospectRate); //挡住边角y轴对应的值,要向下移动的值

        var z = Mathf.Tan(cornerZ) * ((distanceFromTwoBorder / 1.75f) * prospectRate); //挡住边角向后移动的值
        prospectOffset.y = y - cameraTrans.position.y;
        prospectOffset.z = z - cameraTrans.position.z;

        // This gap is the zero point for progress, and it is recorded only once, during
        // InitManager.
        twoPlayerDistanceBegin = CalculatTwoPlayerDistance();

        CalculateProspectPercent();
    }

    //计算两边距离
    private float CalculatTwoPlayerDistance()
    {
        return Mathf.Abs(player1Trans.position.x - player2Trans.position.x);
    }

    //计算移动进度百分比
    private void CalculateProspectPercent()
    {
        // Progress runs from 0 at the starting gap to 1 when the gap reaches the border width
        // times prospectRate. For example, begin 6, width 20 and rate 1.1 give (14 - 6) / (22 - 6)
        // = 0.5 for a gap of 14. Only values below 0 are clamped, so progress can go above 1.
        prospectPercent = ((CalculatTwoPlayerDistance() - twoPlayerDistanceBegin) / ((distanceFromTwoBorder * prospectRate) - twoPlayerDistanceBegin));

        if (prospectPercent < 0)
        {
            prospectPercent = 0;
        }
    }

    private void MoveCamera()
    {
        CalculateVertical();
        CalculateHorizantal();
        // This must follow CalculateVertical because it reads the new cameraY.
        CalculateBackOffset();
        moveToPos.x = cameraX;
        moveToPos.y = cameraY;
        moveToPos.z = cameraZOffset;
        lookAtPos.x = cameraX;
        lookAtPos.y = cameraY;
        lookAtPos.z = 0;

        // Wider gaps make the camera both move and turn faster, up to twice the base speed at
        // progress 1.
        float actualSpeed = moveSpeed * (1 + prospectPercent);
        float actualRotateSpeed = rotateSpeed * (1 + prospectPercent);

        moveToPos += prospectOffset * prospectPercent + backOffset;

        cameraTrans.position = Vector3.Lerp(cameraTrans.position, moveToPos, actualSpeed * Time.deltaTime);

        // Once within 0.2 of the target, a ReturnToNormal camera switches to Normal.
        if (Vector3.Distance(cameraTrans.position, moveToPos) <= 0.2f)
        {
            cameraMoveType = CameraMoveType.Normal;
        }

        if (cameraMoveType == CameraMoveType.Normal)
        {
            //记录当前相机朝向
            Quaternion frontRotation = cameraTrans.rotation;

            //改变相机朝向
            cameraTrans.LookAt(lookAtPos + prospectOffset * prospectPercent);


            cameraTrans.rotation = Quaternion.Lerp(frontRotation, cameraTrans.rotation, actualRotateSpeed * Time.deltaTime);
        }
        else if (cameraMoveType == CameraMoveType.ReturnToNormal)
        {
            // Eases the root back to facing world forward using unscaled time, so this still works
            // when the game's time scale changes.
            cameraTrans.rotation = Quaternion.Lerp(cameraTrans.rotation, Quaternion.LookRotation(Vector3.forward), 8 * Time.unscaledDeltaTime);
        }
    }

    //计算垂直方向移动的值
    private void CalculateVertical()
    {
        float currentHeight = (player1Trans.position.y + player2Trans.position.y) / 2f; //两边人物的平均水平值

        // Height is scaled by 1 - progress/2. An average height of 1 at progress 0.5 gives 0.75
        // plus the base height.
        cameraY = (currentHeight - (currentHeight * (prospectPercent * 0.5f))) + cameraYOffset;
    }

    //计算挡住边角
    private void CalculateHorizantal()
    {
        //计算相机最终位置
        cameraX = (player1Trans.position.x + player2Trans.position.x) / 2;

        //人物距离相机边框处理
        if (cameraX < -maxDistance / 2)
        {
            // With maxDistance 10, the centre is kept between -5 and 5, and isCameraInBorder
            // reports whether it was clamped.
            cameraX = -maxDistance / 2;
            isCameraInBorder = true;
        }
        else if (cameraX > maxDistance / 2)
        {
            cameraX = maxDistance / 2;
            isCameraInBorder = true;
        }
        else
        {
            isCameraInBorder = false;
        }
    }

    public float GetPlayerRelativeProportion()
    {
        // Returns half the measured border width.
        return distanceFromTwoBorder / 2f;
    }
}
