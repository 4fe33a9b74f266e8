using System.Collections.Generic;

namespace Common.FSM
{
    /// <summary>
    /// A state machine of byte-id states. Changing state runs OnExit on the old state's actions and
    /// OnEnter on the new one's; Update runs OnUpdate on the current state's actions.
    /// </summary>
    public class FSM
    {
        private readonly string name;
        private readonly Dictionary<byte, FSMState> states = new Dictionary<byte, FSMState>();
        private FSMState currentState;

        /// <summary>
        /// Makes an empty machine; name only labels it.
        /// </summary>
        public FSM(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Adds a state with this id and returns it.
        /// </summary>
        public FSMState AddState(byte id)
        {
            FSMState state = new FSMState(id);
            states[id] = state;
            return state;
        }

        /// <summary>
        /// Enters the state with this id (leaving the current one, if any).
        /// </summary>
        public void Start(byte id)
        {
            ChangeToState(states[id]);
        }

        /// <summary>
        /// Runs OnUpdate on the current state's actions.
        /// </summary>
        public void Update()
        {
            if (currentState == null)
            {
                return;
            }
            FSMState state = currentState;
            for (int i = 0; i < state.Actions.Count && currentState == state; i++)
            {
                state.Actions[i].OnUpdate();
            }
        }

        /// <summary>
        /// Exits the current state and enters the given one, even when it is the same. The new
        /// state is current before its OnEnter runs, so a change made inside OnEnter wins.
        /// </summary>
        public void ChangeToState(FSMState state)
        {
            if (currentState != null)
            {
                for (int i = 0; i < currentState.Actions.Count; i++)
                {
                    currentState.Actions[i].OnExit();
                }
            }
            currentState = state;
            for (int i = 0; i < state.Actions.Count && currentState == state; i++)
            {
                state.Actions[i].OnEnter();
            }
        }

        /// <summary>
        /// The current state (null before Start); it converts to MasterChief.GameState by id.
        /// </summary>
        public FSMState GetCurrentState()
        {
            return currentState;
        }
    }
}
