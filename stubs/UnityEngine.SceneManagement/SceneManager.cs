// Stand-in for the Unity engine (UnityEngine.SceneManagement): scene loads through Engine.Scenes, at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);

        // progress climbs to 0.9 over a few frames, then waits for allowSceneActivation; isDone once loaded.
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestSceneAsync(sceneName);
    }
}
