/*
 * Keeps both fighters inside the horizontal span that the camera shows. InitManager caches the
 * fighters' transforms and action managers from FightSceneController.Instance, so it must run
 * after that controller has created the players. Until InitManager sets cameraController,
 * LateUpdate does nothing. After that, each LateUpdate runs after the frame's Update calls,
 * recomputes the borders from the camera and clamps any fighter beyond them.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 位置管理
/// </summary>
public class PositionController : MonoBehaviour,IFighterManagerInit {

    public static PositionController Instance;
    /// <summary>
    /// Recomputed each frame as cameraX minus and plus half of the camera's distanceFromTwoBorder.
    /// </summary>
    public float leftBorder;
    public float rightBorder;
    Transform player1Trans;
    Transform player2Trans;
    ActionManager player1Action;
    ActionManager player2Action;
    float distanceFromTwoBorder;
    CameraController cameraController;
    public IEnumerator InitManager()
    {
        player1Trans = FightSceneController.Instance.player1Go.transform;
        player2Trans = FightSceneController.Instance.player2Go.transform;
        player1Action = FightSceneController.Instance.player1Go.GetComponent<ActionManager>();
        player2Action = FightSceneController.Instance.player2Go.GetComponent<ActionManager>();
        cameraController = CameraController.Instance;
        yield return new WaitForEndOfFrame();
    }
    void Awake()
    {
        Instance = this;
    }

	void LateUpdate()
	{
        if(cameraController!=null)
            ComputePlayerBorder();
    }
    /// <summary>
    /// 计算两角色的边界
    /// </summary>
    public void ComputePlayerBorder()
    {
        distanceFromTwoBorder = cameraController.distanceFromTwoBorder;
        // The flags are cleared first so that a fighter who has moved away from an edge is no
        // longer marked.
        player1Action.isBorder = false;
        player2Action.isBorder = false;
        leftBorder = cameraController.cameraX - distanceFromTwoBorder / 2;
        rightBorder = cameraController.cameraX + distanceFromTwoBorder / 2;
        // A fighter within rate of an edge is flagged as isBorder, and one past the edge is also
        // snapped back. For example, cameraX 0 and distance 10 give borders at -5 and 5: x = -4.9
        // is only flagged, while x = -5.3 is flagged and moved to -5. The left edge is tested
        // first.
        float rate = 0.2f;
        if (player1Trans.position.x <= leftBorder + rate)
        {
            player1Action.isBorder = true;
            if (player1Trans.position.x < leftBorder)
            {
                player1Trans.position = new Vector3(leftBorder, player1Trans.position.y, player1Trans.position.z);
            }
        }
        else if (player1Trans.position.x >= rightBorder - rate)
        {
            player1Action.isBorder = true;
            if (player1Trans.position.x > rightBorder)
            {
                player1Trans.position = new Vector3(rightBorder, player1Trans.position.y, player1Trans.position.z);
            }
        }
        else
        {
            player1Action.isBorder = false;
        }

        if (player2Trans.position.x <= leftBorder + rate)
        {
            player2Action.isBorder = true;
            if (player2Trans.position.x < leftBorder)
            {
                player2Trans.position = new Vector3(leftBorder, player2Trans.position.y, player2Trans.position.z);
            }
        }
        else if (player2Trans.position.x >= rightBorder - rate)
        {
            player2Action.isBorder = true;
            if (player2Trans.position.x > rightBorder)
            {
                player2Trans.position = new Vector3(rightBorder, player2Trans.position.y, player2Trans.position.z);
            }
        }
        else
        {
            player2Action.isBorder = false;
        }
    }
    
}
