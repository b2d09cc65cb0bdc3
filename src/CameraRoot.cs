/*
 * Sets this component as the static Instance when Awake runs, and keeps the first child as the
 * shake target. It also finds the NormalBigSkillMask object, which ShowNormalSkillSMash and
 * ShutNormalSkillSMesh turn on and off. For every camera below it, it records the starting local X
 * angle. ZeroCameraRotate and ResetCameraRotate then use cameraArray and cameraRotate together,
 * matching them by index.
 */
using UnityEngine;

public class CameraRoot : MonoBehaviour {

    public static CameraRoot Instance;

    [HideInInspector]
    public GameObject forShakeGo;
    //将相机在大招时关闭的物体统一起来
    GameObject normalBigSkillMask;
    //记录初始相机角度
    float[] cameraRotate;
    //保存Camera数组
    Camera[] cameraArray;

    void Awake()
    {
        Instance = this;
        forShakeGo = transform.GetChild(0).gameObject;
        normalBigSkillMask = FFTools.FindTransform(this.transform, "NormalBigSkillMask").gameObject;
        // GetComponentsInChildren without includeInactive skips cameras whose GameObjects are
        // inactive when Awake runs, so those cameras are neither rotated nor restored later.
        cameraArray = GetComponentsInChildren<Camera>();
        cameraRotate = new float[cameraArray.Length];

        for (int i = 0; i < cameraArray.Length; i++)
        {
            cameraRotate[i] = cameraArray[i].transform.localEulerAngles.x;

            if (cameraArray[i].name == "BackgroundCamera")
            {
                cameraArray[i].enabled = true;
                cameraArray[i].gameObject.SetActive(true);
                Debug.Log("---------------OpenBackgroundCamera");
            }
        }
    }

    public void ShowNormalSkillSMash()
    {
        normalBigSkillMask.SetActive(true);
    }

    public void ShutNormalSkillSMesh()
    {
        normalBigSkillMask.SetActive(false);
    }

    public void ZeroCameraRotate()
    {
        for (int i = 0; i < cameraArray.Length; i++)
        {
            cameraArray[i].transform.localEulerAngles = Vector3.zero;
        }
    }

    public void ResetCameraRotate()
    {
        for (int i = 0; i < cameraArray.Length; i++)
        {
            // Restores only the X angle recorded in Awake and sets Y and Z to 0, even if they
            // started at other values.
            cameraArray[i].transform.localEulerAngles = new Vector3(cameraRotate[i], 0, 0);
        }
    }
}
