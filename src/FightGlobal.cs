/*
 * Starts the fight scene once this unit initializes. It fetches four child components one frame
 * apart, then runs the InitManager coroutines of the scene, position and camera controllers in
 * that order, each finishing before the next begins. The camera controller needs the player
 * objects from FightSceneController to exist before it runs. Only after that are the players
 * placed at x = -3 and 3, the UI tween started and base initialization called.
 */
using System.Collections;
using UnityEngine;

public class FightGlobal : BWUnit
{
    public static FightGlobal Instance;

    private FightSceneController fightSceneController;
    private PositionController positionController;
    private CameraController cameraController;
    private GameContainer gameContainer;

    protected override void Initialize()
    {
        Instance = this;
        StartCoroutine(InitAllManager());
    }

    protected IEnumerator InitAllManager()
    {
        yield return new WaitForEndOfFrame();
        fightSceneController = transform.Find("FightSceneController").GetComponent<FightSceneController>();

        yield return new WaitForEndOfFrame();
        positionController = transform.Find("PositionController").GetComponent<PositionController>();

        yield return new WaitForEndOfFrame();
        cameraController = transform.Find("CameraController").GetComponent<CameraController>();

        yield return new WaitForEndOfFrame();
        gameContainer = transform.Find("FightUI/Panel/GameContainer").GetComponent<GameContainer>();

        yield return new WaitForEndOfFrame();
        yield return StartCoroutine(fightSceneController.InitManager());

        yield return StartCoroutine(positionController.InitManager());

        yield return StartCoroutine(cameraController.InitManager());

        //设置两个人物的位置
        FightSceneController.Instance.player1Go.transform.position = new Vector3(-3, 0, 0);
        FightSceneController.Instance.player2Go.transform.position = new Vector3(3, 0, 0);

        gameContainer.BrginTween();
        yield return new WaitForEndOfFrame();
        // The base initialization runs last, after every manager is ready.
        base.Initialize();
    }
}
