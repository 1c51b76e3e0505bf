/*
 * Wraps a single Transform reference in a value type.
 */
using UnityEngine;

namespace CommonWorkFlow
{
    public struct DataNode
    {
        public Transform _objTran;
    }
}
