using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The guide mask: its opening sits over the target, taps inside the target pass through, and
/// HasClick runs once when the target is pressed.
/// </summary>
public class CircleGuidanceController : BaseView
{
    public Callback HasClick;

    public void InitTargetSize(RectTransform target, Canvas canvas)
    {
        // The opening is placed in world space, so the target's canvas needs no conversion here.
        RectTransform circle = transform.Find("Circle").GetComponent<RectTransform>();
        circle.position = target.position;
        circle.sizeDelta = target.rect.size;

        GetComponent<GuidanceEventPenetrate>().SetTargetImage(target.GetComponent<Image>());

        // PointerDown runs before the target's own Button.onClick; the entry stays but fires once.
        EventTrigger trigger = target.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = target.gameObject.AddComponent<EventTrigger>();
        }
        Callback hasClick = HasClick;
        bool fired = false;
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback.AddListener((data) =>
        {
            if (fired)
            {
                return;
            }
            fired = true;
            if (hasClick != null)
            {
                hasClick();
            }
        });
        trigger.triggers.Add(entry);
    }
}
