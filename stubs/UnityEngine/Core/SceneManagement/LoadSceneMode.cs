// Stand-in for Unity's UnityEngine.SceneManagement.LoadSceneMode enum (headless engine). Only Single loads exist here.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }
}
