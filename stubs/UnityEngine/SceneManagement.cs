// Stand-in for the Unity engine (UnityEngine.SceneManagement): scene loading, done by Engine.Step.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.RequestLoad(sceneName, false);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.RequestLoad(sceneName, false);
        }
    }
}
