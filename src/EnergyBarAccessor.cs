/*
 * Caches the sibling EnergyBarBase and, on Start, takes the last entry of the current level's
 * starPoint list as maxScore.
 */
using UnityEngine;

/// <summary>
/// Energy bar accessor.
/// </summary>
public class EnergyBarAccessor : MonoBehaviour {

    private EnergyBarBase energyBarBase;

    public int maxScore;
    
    void Start()
    {
        energyBarBase = GetComponent<EnergyBarBase>();
        maxScore = GameManager.Instance.LevelInfo.starPoint[GameManager.Instance.LevelInfo.starPoint.Count - 1];
    }

    public void setSpeed(float speed) {
    }

    public void setSpeed(int addedScore) {
    }

}
