using System;

namespace Xenon
{
    /// <summary>
    /// A unit of work advanced by its owner each frame until it terminates itself.
    /// </summary>
    public abstract class Process
    {
        /// <summary>
        /// True once Terminate has run (until ResetTerminateCallback).
        /// </summary>
        public bool IsTerminated { get; private set; }

        /// <summary>
        /// Called once when the process terminates.
        /// </summary>
        public Action onTerminated;

        /// <summary>
        /// Advances the process by dt seconds.
        /// </summary>
        public virtual void Update(float dt)
        {
        }

        /// <summary>
        /// Called when the owner starts the process.
        /// </summary>
        public virtual void OnBegin()
        {
        }

        /// <summary>
        /// Called when the process terminates, before onTerminated.
        /// </summary>
        public virtual void OnTerminate()
        {
        }

        /// <summary>
        /// Ends the process once: marks it terminated, runs OnTerminate, then onTerminated.
        /// </summary>
        public void Terminate()
        {
            if (IsTerminated)
            {
                return;
            }
            IsTerminated = true;
            OnTerminate();
            if (onTerminated != null)
            {
                onTerminated();
            }
        }

        /// <summary>
        /// Makes the process reusable: clears the terminated mark and the callback.
        /// </summary>
        public void ResetTerminateCallback()
        {
            IsTerminated = false;
            onTerminated = null;
        }
    }
}
