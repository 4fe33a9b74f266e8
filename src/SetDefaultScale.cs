/*
 * Each time the sprite is enabled, it is put on the "UI" layer (order 2) while the match-element
 * tutorial flag is set, or on the "Chip" layer (order 0) otherwise, and its scale is reset to (1,
 * 1, 0).
 */
using UnityEngine;

public class SetDefaultScale : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _render;

    private Transform m_transform;
    private Vector3   scaleDefault;

    private void Awake()
    {
        m_transform = GetComponent<Transform>();
        scaleDefault = new Vector3(1, 1, 0);
    }

    private void OnEnable()
    {
        // The flag is read only on enable, so changing it does not move a sprite that is already
        // active.
        if(Helper.isShowTutMatchElement)
        {
            SetLayer("UI",2);

        }
        else
        {
            SetLayer("Chip", 0);

        }
        m_transform.localScale = scaleDefault;
    }

    private void SetLayer(string name,int order)
    {
        _render.sortingLayerName = name;
        _render.sortingOrder = order;
    }
}
