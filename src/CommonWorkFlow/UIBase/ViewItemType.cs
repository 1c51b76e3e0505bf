/*
 * Values run from All as zero to PicAndnNum as two.
 */
using UnityEngine;
namespace CommonWorkFlow.UIBase
{
    /// <summary>
    /// 公用窗体选项分类 
    /// </summary>
    public enum ViewItemType
    {
        All,
        ImageAndPic,
        PicAndnNum
    }
}
