/*
 * Lets UI pointer events pass through the target Image's area: raycasts inside its rectangle are
 * rejected here, so they reach whatever lies beneath. With no target set, every point is a hit.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuidanceEventPenetrate : MonoBehaviour, ICanvasRaycastFilter
{
    public Image targetImage
    {
        get { return _targetImage; }
        set { _targetImage = value; }
    }

    private Image _targetImage;

    public void SetTargetImage(Image target)
    {
        _targetImage = target;
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (_targetImage == null)
        {
            return true;
        }

        return !RectTransformUtility.RectangleContainsScreenPoint(_targetImage.rectTransform, sp, eventCamera);
    }
}
