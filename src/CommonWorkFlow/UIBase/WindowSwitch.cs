using System.Collections.Generic;
using UnityEngine;
namespace CommonWorkFlow.UIBase
{
    /// <summary>
    /// Panels already made (name to view) and the panel on top.
    /// </summary>
    public class WindowSwitch
    {
        public static readonly WindowSwitch instance = new WindowSwitch();

        public Dictionary<string, BaseView> UIPerfabPool = new Dictionary<string, BaseView>();

        public BaseView CurPanel;
    }
}
