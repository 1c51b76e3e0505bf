/*
 * Sizes a 2D box collider to match a RectTransform's rect once at Start, falling back to
 * components on this object and doing nothing if either is missing.
 */
using UnityEngine;

public class SelfAdaption : MonoBehaviour
{
    public RectTransform _TagetRect;
    public BoxCollider2D _BoxCollider;
    void Start()
    {
        if (_TagetRect == null)
        {
            _TagetRect = transform.GetComponent<RectTransform>();
        }
        if (_BoxCollider == null)
        {
            _BoxCollider = transform.GetComponent<BoxCollider2D>();
        }
        if (_TagetRect == null || _BoxCollider == null)
        {
            return;
        }
        _BoxCollider.size = _TagetRect.rect.size;
    }
}
