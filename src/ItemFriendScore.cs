using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One leaderboard row; its fields are filled in from outside and it has no behaviour of its own.
/// </summary>
public class ItemFriendScore : MonoBehaviour
{
    public Image avatar;
    public Text displayName;
    public Text score;
    public Text rank;
    /// <summary>
    /// Image used to mark the row belonging to the local player.
    /// </summary>
    public Image isMyself;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
