// Stand-in for the Unity engine (UnityEngine.SceneManagement): scene loading, done by Engine.Step.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Carries only a name here, unlike Unity's Scene, which also has buildIndex, path, isLoaded
    /// and more.
    /// </summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        // Raised once a scene's objects are built.
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName)
        {
            Engine.RequestLoad(sceneName, false);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.RequestLoad(sceneName, false);
        }

        internal static void RaiseLoaded(string sceneName, bool additive)
        {
            if (sceneLoaded != null)
            {
                sceneLoaded(new Scene { name = sceneName }, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
            }
        }
    }
}
