/*
 * Serializable struct with one name string, storable by Unity inside other objects.
 */
using UnityEngine;
namespace CommonWorkFlow
{
    [System.Serializable]
    public struct ExampleItem
    {
        public string name;
    }
}
