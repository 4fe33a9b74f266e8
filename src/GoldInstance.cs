/*
 * Shows the player's gold, read from the PlayerDataManager singleton, on an assigned label and
 * refreshes it about once per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldInstance : MonoBehaviour
{
    public Text goldLabel;
    // Use this for initialization
    void Start()
    {
    }

    float elapsed = 0.0f;

    // Update is called once per frame
    void Update()
    {
        if (goldLabel)
        {
            updateTimerData();
        }
    }

    void updateTimerData()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= 1f)
        {
            // Keeping the remainder (for example, 1.02 becomes 0.02) holds the refresh to a steady
            // one-second cadence.
            elapsed = elapsed % 1f;
            goldLabel.text = Singleton<PlayerDataManager>.Instance.getGold().ToString();
        }
    }

    public void OnClickOpenGoldPanel()
    {
    }
}
