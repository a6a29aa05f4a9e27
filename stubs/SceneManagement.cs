// Stand-in for UnityEngine.SceneManagement: scenes are built by the host program's registered
// builders (the engine's build settings). It is not Unity's code.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Destroys the scene's objects and builds the named scene.
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }
    }
}
