using CommonWorkFlow;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared base of the HCTween components: PlayForward samples from → to over duration, driven by
/// Update, then calls OnComplete; with pingPong it turns back and forth for as long as it is enabled.
/// </summary>
public abstract class HCTweenBase : MonoBehaviour
{
    public float duration = 0.5f;
    public bool pingPong = false;
    public mAnimationStatue statue = mAnimationStatue.Stop;
    public Callback OnComplete;

    private float _time;

    public void PlayForward()
    {
        _time = 0;
        statue = mAnimationStatue.PlayForward;
        Sample(0);
    }

    protected void Update()
    {
        if (statue == mAnimationStatue.Stop)
        {
            return;
        }
        _time += Time.deltaTime;
        float t = Mathf.Clamp01(_time / duration);
        Sample(statue == mAnimationStatue.PlayForward ? t : 1 - t);
        if (_time < duration)
        {
            return;
        }
        _time = 0;
        if (pingPong)
        {
            statue = statue == mAnimationStatue.PlayForward ? mAnimationStatue.PlayBack : mAnimationStatue.PlayForward;
            return;
        }
        statue = mAnimationStatue.Stop;
        if (OnComplete != null)
        {
            OnComplete();
        }
    }

    /// <summary>
    /// t runs from 0 (from) to 1 (to).
    /// </summary>
    protected abstract void Sample(float t);
}

/// <summary>
/// Pulses the local scale between from and to while enabled.
/// </summary>
public class HCTweenScale : HCTweenBase
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one * 1.2f;

    public HCTweenScale()
    {
        pingPong = true;
        statue = mAnimationStatue.PlayForward;
    }

    protected override void Sample(float t)
    {
        transform.localScale = Vector3.Lerp(from, to, t);
    }
}

public class HCTweenLocalRotation : HCTweenBase
{
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.zero;

    protected override void Sample(float t)
    {
        transform.localEulerAngles = Vector3.Lerp(from, to, t);
    }
}

/// <summary>
/// Fades the alpha of the Text on the same object.
/// </summary>
public class HCTweenTextAlpha : HCTweenBase
{
    public float from = 1;
    public float to = 0;

    protected override void Sample(float t)
    {
        Text text = GetComponent<Text>();
        Color color = text.color;
        color.a = Mathf.Lerp(from, to, t);
        text.color = color;
    }
}

/// <summary>
/// Moves the anchoredPosition; by default the coin text rises 60.
/// </summary>
public class HCTweenRectTranPosition : HCTweenBase
{
    public Vector2 from = Vector2.zero;
    public Vector2 to = new Vector2(0, 60);

    protected override void Sample(float t)
    {
        GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(from, to, t);
    }
}
