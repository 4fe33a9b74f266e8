// Stand-in for Unity's UnityEngine.SceneManagement.Scene (headless engine).
namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only the build index and name are kept; Unity's Scene also has path, isLoaded and IsValid.
    /// </summary>
    public struct Scene
    {
        readonly int index;
        readonly string sceneName;

        internal Scene(int buildIndex, string name) { index = buildIndex; sceneName = name; }

        public int buildIndex { get { return index; } }
        public string name { get { return sceneName; } }
    }
}
