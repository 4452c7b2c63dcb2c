// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): a load takes effect at the next
// frame, through the builders that the example registers with Engine.AddScene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            int index = Engine.scenes.FindIndex(s => s.name == sceneName);
            if (index < 0)
                Debug.Log("Scene '" + sceneName + "' is not in the build");
            else
                Engine.pending = index;
        }

        public static void LoadSceneAsync(string sceneName) => LoadScene(sceneName);

        public static Scene GetActiveScene() => new Scene { name = Engine.current < 0 ? "" : Engine.scenes[Engine.current].name };
    }
}
