namespace MasterChief
{
    /// <summary>
    /// Gesture the tutorial hand shows.
    /// </summary>
    public enum TypeSwipeHandTut
    {
        SWIPE_DOWN = 0,
        SWIPE_LEFT = 1,
        TOUCH = 2
    }
}
