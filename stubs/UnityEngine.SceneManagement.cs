// Stand-in for Unity's UnityEngine.SceneManagement: not the engine. The scene is loaded at the end
// of the frame by Engine, through the builder that host/ registered for its number.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
