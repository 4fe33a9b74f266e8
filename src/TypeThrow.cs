/// <summary>
/// How TestMoveParabol throws its body.
/// </summary>
public enum TypeThrow
{
    THROW_HORIZONTAL
}
