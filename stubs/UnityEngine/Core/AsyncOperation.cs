// Stand-in for Unity's UnityEngine.AsyncOperation (headless engine). Subclasses (scene loads, web requests) override isDone/progress or set the protected fields.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        protected bool done;
        protected float progressValue;

        /// <summary>A coroutine that yielded this resumes once isDone is true (checked each frame).</summary>
        public virtual bool isDone { get { return done; } }
        public virtual float progress { get { return progressValue; } }
        public bool allowSceneActivation { get; set; } = true;
    }
}
