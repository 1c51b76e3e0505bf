/*
 * Keeps a stack of open views. OpenPanel reuses a pooled view by name or instantiates its
 * Resources prefab, moves it to the top, hides the previous top unless that one was opened with
 * Open_NotDisable, and calls OnEnter. CloseCurrentPanel hides and pops the top, reactivates the
 * view beneath it and updates WindowSwitch.CurPanel.
 */
using System.Collections.Generic;
using UnityEngine;
namespace CommonWorkFlow.UIBase
{
    /// <summary>
    /// Opens panels by name (from the pool, else from their prefab) on a stack; the view under the
    /// new top is hidden unless it was opened Open_NotDisable, and a root view is never closed.
    /// </summary>
    public class PanelManager
    {
        public static readonly PanelManager instance = new PanelManager();

        private readonly List<BaseView> _stack = new List<BaseView>();
        private readonly Dictionary<BaseView, OpenPanelType> _openTypes = new Dictionary<BaseView, OpenPanelType>();
        private readonly HashSet<BaseView> _roots = new HashSet<BaseView>();

        public T OpenPanel<T>(string uiName, string path, OpenPanelType type = OpenPanelType.Open_Mul, bool isRoot = false) where T : BaseView
        {
            Dictionary<string, BaseView> pool = WindowSwitch.instance.UIPerfabPool;
            BaseView pooled;
            T view;
            if (pool.TryGetValue(uiName, out pooled))
            {
                view = pooled.GetComponent<T>();
            }
            else
            {
                GameObject go = Object.Instantiate(Resources.Load<GameObject>(path));
                go.name = uiName;
                view = go.GetComponent<T>();
                // Pooled under uiName, so later opens with that name reuse this instance and
                // ignore path.
                pool.Add(uiName, view);
            }
            view.gameObject.SetActive(true);

            // Removing it first means that reopening a stacked view moves it to the top instead of
            // listing it twice, and the hide check then looks at the view beneath it.
            _stack.Remove(view);
            // E.g. open A, then open B with Open_NotDisable: A is hidden; then open C: B stays
            // visible.
            if (_stack.Count > 0 && _openTypes[_stack[_stack.Count - 1]] != OpenPanelType.Open_NotDisable)
            {
                _stack[_stack.Count - 1].gameObject.SetActive(false);
            }
            _stack.Add(view);
            _openTypes[view] = type;
            if (isRoot)
            {
                _roots.Add(view);
            }

            view.OnEnter();
            WindowSwitch.instance.CurPanel = view;
            return view;
        }

        public void CloseCurrentPanel()
        {
            // An empty stack, or a root view on top, leaves everything as it is.
            if (_stack.Count == 0 || _roots.Contains(_stack[_stack.Count - 1]))
            {
                return;
            }
            _stack[_stack.Count - 1].gameObject.SetActive(false);
            _stack.RemoveAt(_stack.Count - 1);

            BaseView top = _stack.Count > 0 ? _stack[_stack.Count - 1] : null;
            if (top != null)
            {
                top.gameObject.SetActive(true);
            }
            WindowSwitch.instance.CurPanel = top;
        }
    }
}
