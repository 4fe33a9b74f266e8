/// <summary>
/// Marks a scene manager that plays the scene's sounds.
/// </summary>
public interface IAudio
{
}
