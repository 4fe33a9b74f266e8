/// <summary>
/// Payload-free game event; EnemyType2 listens for it to place its jelly block.
/// </summary>
public class FinishEffJellyAppearEvent : GameEvent
{
}
