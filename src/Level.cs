/// <summary>
/// Editor-side level layout that LevelSetting.SetSlotInfo converts into slots.
/// </summary>
public class Level
{
    /// <summary>
    /// Board width in cells.
    /// </summary>
    public int TotalColumns;

    /// <summary>
    /// Board height in cells.
    /// </summary>
    public int TotalRows;

    /// <summary>
    /// One piece per cell, row by row at col + row * TotalColumns; null for an empty cell.
    /// </summary>
    public LevelPiece[] Pieces;
}
