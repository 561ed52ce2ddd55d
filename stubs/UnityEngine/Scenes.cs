// Stand-in for UnityEngine.SceneManagement: scenes come from the player's registry of scene
// builders, in build order; a load takes effect at the end of the frame.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int index;
        public string name => EngineLoop.SceneName(index);
        public int buildIndex => index;
        public bool isLoaded => index >= 0;
        public bool IsValid() => index >= 0;
        public string path => "Assets/Scenes/" + name + ".unity";
        public int rootCount => EngineLoop.SceneRoots().Count();
        public GameObject[] GetRootGameObjects() => EngineLoop.SceneRoots().ToArray();
        public static bool operator ==(Scene a, Scene b) => a.index == b.index;
        public static bool operator !=(Scene a, Scene b) => a.index != b.index;
        public override bool Equals(object o) => o is Scene s && s.index == index;
        public override int GetHashCode() => index;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static int sceneCount => 1;
        public static int sceneCountInBuildSettings => EngineLoop.SceneNames.Count;

        internal static void ResetEvents() { sceneLoaded = null; sceneUnloaded = null; }
        internal static void RaiseLoaded(Scene s) => sceneLoaded?.Invoke(s, LoadSceneMode.Single);

        public static Scene GetActiveScene() => new Scene { index = EngineLoop.activeScene };
        public static Scene GetSceneByName(string name) => new Scene { index = EngineLoop.SceneIndex(name) };
        public static Scene GetSceneAt(int index) => GetActiveScene();
        public static void LoadScene(string sceneName) => EngineLoop.RequestScene(EngineLoop.SceneIndex(sceneName), sceneName);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(sceneName);
        public static void LoadScene(int sceneBuildIndex) => EngineLoop.RequestScene(sceneBuildIndex, sceneBuildIndex.ToString());
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadScene(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { LoadScene(sceneBuildIndex); return new AsyncOperation(); }
    }
}
