/*
 * Switches scenes in two steps through an intermediate "Loading" scene. The static LoadingLevel
 * clears the UI open queue, the object pools and unused assets, and stores the target in the
 * static sceneName. It then loads "Loading" synchronously and starts the target scene's music.
 * When this view initializes inside the Loading scene, OnInitialized shows a random tip and starts
 * a coroutine that loads sceneName asynchronously, and Update copies the load progress into the
 * slider on every frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
public class BWUILoadingView : BWUIBase
{
    protected UISlider sliderLoading;
    protected UILabel ttips;
    protected AsyncOperation asyncLoading;
    /// <summary>
    /// Static because the view that reads it lives in the Loading scene, and static fields survive
    /// the scene change. While it is empty, OnInitialized starts no load.
    /// </summary>
    public static string sceneName = string.Empty;

    public static void LoadingLevel(string mSceneName)
    {
        SingletonBase<BWUIManager>.Instants.ClearOpenQueue();
        ObjectPool.Instance.ClearAllList();
        // Called after the pool and queue are cleared, so assets those lists referenced can be
        // released too.
        Resources.UnloadUnusedAssets();
        sceneName = mSceneName;
        SceneManager.LoadScene("Loading");
        AudioManager.Instance.PlayBackGroundAudio(mSceneName);
    }

    protected override void FindUI()
    {
        base.FindUI();
        
        sliderLoading = transform.Find("sliderLoading").GetComponent<UISlider>();
        ttips = transform.Find("sliderLoading/Labeltips").GetComponent<UILabel>();
    }

    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        ActionIninitialize += OnInitialized;
    }

    protected override void CancelEvent()
    {
        base.CancelEvent();
        ActionIninitialize -= OnInitialized;
    }

    protected virtual void OnInitialized()
    {
        // The integer Random.Range excludes its upper bound, so the key is one of "ttip1" to
        // "ttip12".
        ttips.text = Localization.Get("ttip" + Random.Range(1, 13).ToString());
        if (!string.IsNullOrEmpty(sceneName))
            StartCoroutine(LoadLevelAsynchronously());
    }

    /// <summary>  
    /// 异步加载
    /// </summary>  
    IEnumerator LoadLevelAsynchronously()
    {
        // The wait lets the Loading screen and its tip render at least once before the
        // asynchronous load begins.
        yield return new WaitForEndOfFrame();
        asyncLoading = SceneManager.LoadSceneAsync(sceneName);
        if (Application.isLoadingLevel)
        {
            yield return asyncLoading;
        }
    }

    protected override void Update()
    {
        base.Update();

        if (asyncLoading != null && sliderLoading != null)
        {
            // progress runs from 0 to 1, which matches the slider's value range.
            sliderLoading.value =asyncLoading.progress;
        }
    }
}
