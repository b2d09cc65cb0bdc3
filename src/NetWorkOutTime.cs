/*
 * Shows a loading screen around a network action and, outside the "Enter" scene, gives up after
 * about 15 seconds with a localized message box. A static flag links the waiting coroutine to
 * CloseLoading.
 */
using UnityEngine;

public class NetWorkOutTime : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the last instance that woke.
    /// </summary>
    public static NetWorkOutTime Intence = null;

    /// <summary>
    /// Shared by every running OpenLoading; clearing it through CloseLoading ends all of them.
    /// </summary>
    public static bool isStartTimeOut = false;

    void Awake()
    {
        Intence = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// mAction runs in the same frame, after the loading screen is shown; the wait only starts
    /// afterwards.
    /// </summary>
    public System.Collections.IEnumerator OpenLoading(System.Action mAction)
    {//如果场景名称不为Enter 则开启超时机制
        // In the "Enter" scene no timeout is started; mAction is still run.
        if (Application.loadedLevelName != "Enter")
        {//开启超时机制
            isStartTimeOut = true;
            LoadingOrError.ShowLoading();
            int outTime = 0;
            if (mAction != null)
            {
                mAction();
            }
            // Checks once per second, so after CloseLoading the coroutine ends within about a
            // second; after 15 ticks it times out.
            while (true)
            {
                yield return new WaitForSeconds(1.0f);
                outTime++;
                if (outTime >= 15 || !isStartTimeOut)
                    break;
            }
            // Still true only if nothing called CloseLoading during the 15 seconds, so the timeout
            // message shows once and the loading is closed.
            if (isStartTimeOut)
            {
                if (mAction != null)
                {
                    if (mAction.Target != null)
                    {
                    }
                }
                LoadingOrError.ShowMessageBox(Localization.Get("msg019"));
                CloseLoading();
            }
        }
        else if (mAction != null)
        {
            mAction();
        }
    }

    /// <summary>
    /// The coroutine belongs to this component and stops if it is disabled or destroyed, leaving
    /// the loading screen up.
    /// </summary>
    public void RunOpenLoading(System.Action mAction)
    {
        StartCoroutine(OpenLoading(mAction));
    }

    /// <summary>
    /// Clearing the flag first ends any waiting OpenLoading without showing its timeout message.
    /// </summary>
    public void CloseLoading()
    {
        isStartTimeOut = false;
        LoadingOrError.DestoryLoading();
    }

    /// <summary>
    /// 判断是否为退出应用
    /// </summary>
    /// <param name="paused"></param>
    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
        }
    }
}
