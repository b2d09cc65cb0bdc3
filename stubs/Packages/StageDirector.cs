// Stand-in for the dance stage's StageDirector (camera switching on the stage).
using UnityEngine;

public class StageDirector : MonoBehaviour
{
    // The stage's camera rigs; one is active at a time.
    public GameObject[] cameraRigs = new GameObject[0];
    public float cameraChangeInterval = 5f;

    private bool autoCameraChange = true;
    private float cameraTimer;
    private int current = -1;

    private void Update()
    {
        if (!autoCameraChange)
        {
            return;
        }
        cameraTimer += Time.deltaTime;
        if (cameraTimer >= cameraChangeInterval)
        {
            RandomCamera();
        }
    }

    public void StopAutoCameraChange()
    {
        autoCameraChange = false;
    }

    // Switches to another rig picked at random.
    public void RandomCamera()
    {
        cameraTimer = 0f;
        if (cameraRigs.Length == 0)
        {
            return;
        }
        int next = Random.Range(0, cameraRigs.Length);
        if (next == current && cameraRigs.Length > 1)
        {
            next = (next + 1) % cameraRigs.Length;
        }
        current = next;
        for (int i = 0; i < cameraRigs.Length; i++)
        {
            if (cameraRigs[i] != null)
            {
                cameraRigs[i].SetActive(i == current);
            }
        }
    }
}
