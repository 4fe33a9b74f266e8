namespace MasterChief
{
    /// <summary>
    /// Byte id of a state of the game FSM. LevelCompleted is never added as a state.
    /// </summary>
    public enum GameState
    {
        PreparingLevel = 0,
        ExecutionPreStartBooster = 1,
        WaitingUser = 2,
        Execution = 3,
        PreGameOver = 4,
        GameOver = 5,
        Tutorial = 6,
        Shuffle = 7,
        LevelCompleted = 8
    }
}
