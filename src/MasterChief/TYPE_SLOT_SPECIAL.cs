namespace MasterChief
{
    /// <summary>
    /// Kind of a special slot as set on its prefab; numbered like the level's special-slot item
    /// types (1-4 conveyors, 5 topping collector, 6/7 teleports).
    /// </summary>
    public enum TYPE_SLOT_SPECIAL
    {
        CONVEYOR_RIGHT = 1,
        CONVEYOR_LEFT = 2,
        CONVEYOR_TOP = 3,
        CONVEYOR_BOTTOM = 4,
        COLLECT_TOPPING = 5,
        INPUT_TELEPORT = 6,
        OUTPUT_TELEPORT = 7
    }
}
