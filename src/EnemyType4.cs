/// <summary>
/// Enemy with EnemyType1's neighbour-swap movement left unchanged.
/// </summary>
public class EnemyType4 : EnemyType1{

}
