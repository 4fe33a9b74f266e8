/// <summary>
/// Marks a board block.
/// </summary>
public interface IBlock
{
}
