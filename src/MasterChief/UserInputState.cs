namespace MasterChief
{
    /// <summary>
    /// State of the inner user-input FSM.
    /// </summary>
    public enum UserInputState
    {
        WaitForInput = 0,
        Swipe = 1,
        HoldOn = 2
    }
}
