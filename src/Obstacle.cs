/*
 * An item that sits in a slot and is never removed by Destroy. Serialized flags say whether chips
 * drop through it and whether it counts as a special-chip obstacle.
 */
using UnityEngine;

public class Obstacle : Item
{
    [SerializeField]
    private bool isChipCanThrough = false;
    [SerializeField]
    private bool isObstacleSpecialChip = false;

    /// <summary>
    /// Intentionally empty, so destroy requests leave the obstacle in place.
    /// </summary>
    public override void Destroy(bool isCalculateScore = false, bool destroyBySpecialItem = false)
    {
    }

    public bool IsChipCanDropThrough()
    {
        return isChipCanThrough;
    }

    public bool IsObstacleSpecialChip()
    {
        return isObstacleSpecialChip;
    }
}
