namespace Xenon
{
    /// <summary>
    /// A unit of work advanced by its owner each frame until it terminates itself.
    /// </summary>
    public abstract class Process
    {
        private bool isTerminated;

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
        /// Called once when the process terminates.
        /// </summary>
        public virtual void OnTerminate()
        {
        }

        /// <summary>
        /// Ends the process once: marks it terminated and runs OnTerminate.
        /// </summary>
        public void Terminate()
        {
            if (isTerminated)
            {
                return;
            }
            isTerminated = true;
            OnTerminate();
        }

        /// <summary>
        /// Makes the process reusable: clears the terminated mark.
        /// </summary>
        public void ResetTerminateCallback()
        {
            isTerminated = false;
        }
    }
}
