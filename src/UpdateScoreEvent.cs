/*
 * Game event carrying an integer Score value for its listeners.
 */
using UnityEngine.UI;
using TMPro;

public class UpdateScoreEvent : GameEvent
{
    public int Score
    {
        get;set;
    }
}
