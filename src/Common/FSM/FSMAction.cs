namespace Common.FSM
{
    /// <summary>
    /// Work done by a state; override the hooks needed (each does nothing by default).
    /// </summary>
    public class FSMAction
    {
        /// <summary>
        /// Makes an action for owner; add it with owner.AddAction. No action needs its owner
        /// afterwards, so it is not kept.
        /// </summary>
        public FSMAction(FSMState owner)
        {
        }

        /// <summary>
        /// Runs when the owner state is entered.
        /// </summary>
        public virtual void OnEnter()
        {
        }

        /// <summary>
        /// Runs every FSM.Update while the owner state is current.
        /// </summary>
        public virtual void OnUpdate()
        {
        }

        /// <summary>
        /// Runs when the owner state is left.
        /// </summary>
        public virtual void OnExit()
        {
        }
    }
}
