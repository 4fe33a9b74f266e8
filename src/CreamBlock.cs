/// <summary>
/// A Block subtype that adds no behaviour of its own.
/// </summary>
public class CreamBlock : Block
{
}
