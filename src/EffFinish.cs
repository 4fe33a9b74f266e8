/*
 * Shows a random fish sprite from the game manager's shared sprite list, picking a new one each
 * time the object is enabled again.
 */
using UnityEngine;


public class EffFinish : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer spriteRender = null;

    /// <summary>
    /// OnEnable runs before Start on first activation, so this flag makes Start make the first pick
    /// and OnEnable handle only later re-enables.
    /// </summary>
    private bool isInit = false;

    void Start()
    {
        isInit = true;
        spriteRender.sprite = Singleton<GameManager>.Instance.SpriteCollection.listSprFish[Random.Range(0, Singleton<GameManager>.Instance.SpriteCollection.listSprFish.Count)];
    }

    void OnEnable()
    {
        if (isInit)
            spriteRender.sprite = Singleton<GameManager>.Instance.SpriteCollection.listSprFish[Random.Range(0, Singleton<GameManager>.Instance.SpriteCollection.listSprFish.Count)];
    }
}
