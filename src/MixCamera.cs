using UnityEngine;
using Cinemachine;

public class MixCamera : MonoBehaviour
{
    private float mouseinputx;
    CinemachineMixingCamera vcam;
    public float initialBottomWeight = 20f;

    // Start is called before the first frame update
    void Start()
    {
        vcam = GetComponent<CinemachineMixingCamera>();
        vcam.m_Weight0 = initialBottomWeight;
    }

    // Update is called once per frame
    void Update()
    {
        // While the right button is held, each frame moves weight 1 by at most 2 points, e.g. axis
        // 0.5 gives +1, kept within 0 to 100.
        if (Input.GetMouseButton(1))
        {
            mouseinputx = Mathf.Clamp(Input.GetAxis("Mouse X"), -1, 1);
            vcam.m_Weight1 += mouseinputx * 200 * 0.01f;
            vcam.m_Weight1 = Mathf.Clamp(vcam.m_Weight1, 0, 100);
        }
    }
}
