namespace MasterChief
{
    /// <summary>
    /// Direction of a swipe or of a special chip's clear. The four To* values are 1-4 (chips draw
    /// Random.Range(1, 5)); Horizontal and Vertical clear a whole row or column.
    /// </summary>
    public enum SwipeDirection
    {
        None = 0,
        ToLeft = 1,
        ToRight = 2,
        ToTop = 3,
        ToBottom = 4,
        Horizontal = 5,
        Vertical = 6
    }
}
