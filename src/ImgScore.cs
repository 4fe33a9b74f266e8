/*
 * On each enable, picks one of the first three sprite indices at random and applies that index's
 * sprites to all renderers.
 */
using UnityEngine;

public class ImgScore : MonoBehaviour
{
    public SpriteRenderer[] spriteScores;
    public Sprite[] spriteNumber1, spriteNumber2;

    void OnEnable()
    {
        int i = Random.Range(0, 3);
        // The first renderer takes from spriteNumber1 and the rest from spriteNumber2, both at the
        // same index.
        spriteScores[0].sprite = spriteNumber1[i];
        for (int j = 1; j < spriteScores.Length; j++)
        {
            spriteScores[j].sprite = spriteNumber2[i];
        }
    }
}
