using UnityEngine;
namespace CommonWorkFlow.UIBase
{
    /// <summary>
    /// Base of every panel that PanelManager opens; OnEnter runs each time the panel is put on top.
    /// </summary>
    public class BaseView : MonoBehaviour
    {
        public virtual void OnEnter()
        {
        }
    }
}
