/*
 * Contract for string-keyed events whose ListenerDel<T> listeners receive the key and payload;
 * implementations add, remove, test, dispatch and invoke by key.
 */
using UnityEngine;

namespace CommonWorkFlow
{
    public delegate void ListenerDel<T>(string keyName, T CEventObj);
    public interface IEventMonitor<T>
    {
        bool HasDBEventListent(string keyName);
        void DispatchDBEvent(string keyName, T CEventObj);
        void InvokeDBEvent(string keyName, T CEventObj);
        void AddDBEventListener(string keyName, ListenerDel<T> listener);
        void RemoveDBEventListener(string keyName, ListenerDel<T> listener);
    }
}
