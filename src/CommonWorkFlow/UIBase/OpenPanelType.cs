using UnityEngine;
namespace CommonWorkFlow.UIBase
{
    //打开UI窗体的方式
    public enum OpenPanelType
    {
        /// <summary>
        /// Open_Mul is 0, so an unset OpenPanelType opens as Open_Mul.
        /// </summary>
        Open_Mul,//打开的多功能窗体
        Open_Single,//打开的单功能窗体不带点击功能
		Open_Single_WithFunction,//打开的单功能窗体带点击功能
        Open_NotDisable,//放在uiTips界面上面的不隐藏
    }
}
