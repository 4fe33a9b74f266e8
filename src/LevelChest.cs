using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One world map's chest stops: listChest[i] is the vertical normalized scroll position of chest
/// i + 1.
/// </summary>
public class LevelChest : MonoBehaviour
{
    /// <summary>
    /// Scroll positions (0 bottom, 1 top), one per chest in chest order.
    /// </summary>
    public List<float> listChest = new List<float>();
}
