/*
 * Groups a queue and two lists of one element type; collections are references, so struct copies
 * share them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CommonWorkFlow
{
    public struct DispatchQueue<T>
    {
        public Queue<T> _tempOverallEntitys;
        public List<T> _currentEntitysInWorld;
        public List<T> _tempRemoveAble;
        /// <summary>
        /// 所需位置信息
        /// 开局时有可能创建列表时 所需到位置无法获取，因此该数值用作传递生成目标地点信息
        /// </summary>
        public Vector3 _vecPos;

    }
}
