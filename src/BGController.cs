/*
 * Picks one background sprite at random when the scene starts and shows it.
 */
using UnityEngine;

public class BGController : MonoBehaviour
{
    public Sprite[] listSpriteBg;
    public SpriteRenderer objSpriteBg;
    void Start()
    {
        int ind = Random.RandomRange(0, listSpriteBg.Length);
        objSpriteBg.sprite = listSpriteBg[ind];
    }
}
