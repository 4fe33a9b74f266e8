// Part of the headless Unity stand-in: the AsyncOperation of SceneManager.LoadSceneAsync.
namespace UnityEngine.SceneManagement
{
    internal sealed class SceneLoadOperation : AsyncOperation
    {
        internal readonly int buildIndex;
        int frames;

        internal SceneLoadOperation(int buildIndex) { this.buildIndex = buildIndex; }

        /// <summary>One frame of loading: progress climbs by 0.1 up to 0.9; returns true once the scene may be activated.</summary>
        internal bool Tick()
        {
            frames++;
            progressValue = System.Math.Min(0.9f, frames * 0.1f);
            return progressValue >= 0.9f && allowSceneActivation;
        }

        internal void Complete() { progressValue = 1f; done = true; }
    }
}
