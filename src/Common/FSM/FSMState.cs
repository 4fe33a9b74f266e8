using System.Collections.Generic;

namespace Common.FSM
{
    /// <summary>
    /// One state of an FSM: its id, the actions it runs and its event transitions.
    /// </summary>
    public class FSMState
    {
        private readonly Dictionary<byte, FSMState> transitions = new Dictionary<byte, FSMState>();

        /// <summary>
        /// Id given to FSM.AddState.
        /// </summary>
        public byte Id { get; private set; }

        /// <summary>
        /// Actions run, in order, when the state is entered, updated and exited.
        /// </summary>
        public List<FSMAction> Actions { get; private set; }

        /// <summary>
        /// Makes a state with no actions.
        /// </summary>
        public FSMState(byte id)
        {
            Id = id;
            Actions = new List<FSMAction>();
        }

        /// <summary>
        /// Adds an action to run in this state.
        /// </summary>
        public void AddAction(FSMAction action)
        {
            Actions.Add(action);
        }

        /// <summary>
        /// Records that event eventId leads from this state to target.
        /// </summary>
        public void AddTransition(byte eventId, FSMState target)
        {
            transitions[eventId] = target;
        }

        /// <summary>
        /// A state compares with a game state by its id.
        /// </summary>
        public static implicit operator MasterChief.GameState(FSMState state)
        {
            return (MasterChief.GameState)state.Id;
        }
    }
}
