/*
 * Drives a pooled special-chip effect. SetupPosEff places a Teeth effect at the left edge (x =
 * -5.7) or a Monster effect at the top (y = 7.2). While isRunUpdate is set, Update moves it across
 * the board and returns it to the pool once it passes the opposite edge (x > 5.7 or y < -7.2).
 * StartDestroy instead returns it to the pool after one second.
 */
using UnityEngine;
using MasterChief;

public class SpecialChipEffect : MonoBehaviour
{
    #region Fields

    Vector3 v3Pos;

    [SerializeField]EffectType type;
    [SerializeField]float speedMove;
    WaitForSeconds waitDestroy;
    float xMin = -5.7f;
    float yMax = 7.2f;
    [SerializeField]public bool isRunUpdate;
    #endregion

    #region Unity
    void Awake()
    {
        // The one-second wait is created once and reused by every StartDestroy call.
        waitDestroy = new WaitForSeconds(1.0f);
        v3Pos = Vector3.zero;
    }

    #endregion

    #region Methods
    public void StartDestroy()
    {
        StartCoroutine(waitDestroyEff());
    }

    public void SetupPosEff(Vector3 pos)
    {
        // Keeps the other coordinate from pos, so the effect sweeps along the row or column of the
        // given point.
        v3Pos = pos;
        switch (type)
        {
            case EffectType.Teeth:
                v3Pos.x = xMin;
                break;
            case EffectType.Monster:
                v3Pos.y = yMax;
                break;
            default:
                break;
        }
        transform.position = v3Pos;
    }    

    System.Collections.IEnumerator waitDestroyEff()
    {
        yield return waitDestroy;
        Singleton<GameController>.Instance.Pooler.DestroyEffect(type, gameObject);
    }
    #endregion

    void Update()
    {
        if (!isRunUpdate)
            return;
        switch (type)
        {
            case EffectType.Teeth:
                // Translate moves along the object's local axes, scaled by speedMove per second
                // via Time.deltaTime.
                transform.Translate(Vector3.right * speedMove * Time.deltaTime);
                if (transform.position.x > Mathf.Abs(xMin))
                    Singleton<GameController>.Instance.Pooler.DestroyEffect(type, gameObject);
                break;
            case EffectType.Monster:
                transform.Translate(Vector3.down * speedMove * Time.deltaTime);
                if (transform.position.y < -yMax)
                    Singleton<GameController>.Instance.Pooler.DestroyEffect(type, gameObject);
                break;
            default:
                break;
        }
    }
}
