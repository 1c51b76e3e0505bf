// Stand-in host input (UnityEngine): the host's click on an object and drag of a ScrollRect's content.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        // The object's EventTrigger PointerDown entries, then its PointerClick entries, then its Button's onClick when the
        // button is interactable and active. Returns whether anything ran.
        public static bool Click(GameObject go)
        {
            bool ran = false;
            List<EventTrigger> triggers = Own<EventTrigger>(go);
            foreach (EventTriggerType type in new[] { EventTriggerType.PointerDown, EventTriggerType.PointerClick })
            {
                foreach (EventTrigger trigger in triggers)
                {
                    foreach (EventTrigger.Entry entry in trigger.triggers.ToArray())
                    {
                        if (entry.eventID != type)
                            continue;
                        entry.callback.Invoke(new BaseEventData());
                        ran = true;
                    }
                }
            }
            foreach (Button button in Own<Button>(go))
            {
                if (button.IsActive() && button.interactable)
                {
                    button.onClick.Invoke();
                    ran = true;
                }
            }
            return ran;
        }

        // Moves the content of the object's enabled ScrollRect up by dy; false when it is disabled.
        public static bool Drag(GameObject scrollRectObject, float dy)
        {
            foreach (ScrollRect scrollRect in Own<ScrollRect>(scrollRectObject))
            {
                if (!scrollRect.enabled || scrollRect.content == null)
                    return false;
                Vector2 pos = scrollRect.content.anchoredPosition;
                pos.y += dy;
                scrollRect.content.anchoredPosition = pos;
                return true;
            }
            return false;
        }

        // The components that the object itself holds, without adding any to a placeholder.
        private static List<T> Own<T>(GameObject go) where T : Component
        {
            return new List<T>(go.GetComponentsInChildren<T>(true)).FindAll(c => c.gameObject == go);
        }
    }
}
