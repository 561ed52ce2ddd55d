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
        public override bool Equals(object o) => o is Scene s && s.index == index;
        public override int GetHashCode() => index;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        internal static void ResetEvents() { sceneLoaded = null; sceneUnloaded = null; }
        internal static void RaiseLoaded(Scene s) => sceneLoaded?.Invoke(s, LoadSceneMode.Single);

        public static Scene GetActiveScene() => new Scene { index = EngineLoop.activeScene };
        public static void LoadScene(string sceneName) => EngineLoop.RequestScene(EngineLoop.SceneIndex(sceneName), sceneName);
        public static void LoadScene(int sceneBuildIndex) => EngineLoop.RequestScene(sceneBuildIndex, sceneBuildIndex.ToString());
    }
}
