using System.Collections.Generic;

namespace CommonWorkFlow
{
    /// <summary>
    /// Listeners are static, one table for each T, so every instance and the static DisPatchEvent
    /// reach the same listeners. A key may have several listeners; dispatching a key with none
    /// does nothing.
    /// </summary>
    public class CEventMonitor<T> : IEventMonitor<T>
    {
        private static Dictionary<string, ListenerDel<T>> _listeners = new Dictionary<string, ListenerDel<T>>();

        public static void DisPatchEvent(string keyName, T CEventObj)
        {
            ListenerDel<T> listener;
            if (_listeners.TryGetValue(keyName, out listener))
            {
                listener(keyName, CEventObj);
            }
        }

        public bool HasDBEventListent(string keyName)
        {
            return _listeners.ContainsKey(keyName);
        }

        public void DispatchDBEvent(string keyName, T CEventObj)
        {
            DisPatchEvent(keyName, CEventObj);
        }

        public void InvokeDBEvent(string keyName, T CEventObj)
        {
            DisPatchEvent(keyName, CEventObj);
        }

        public void AddDBKeyEventListener(string keyName, ListenerDel<T> listener) => AddDBEventListener(keyName, listener);

        public void AddDBEventListener(string keyName, ListenerDel<T> listener)
        {
            ListenerDel<T> listeners;
            _listeners.TryGetValue(keyName, out listeners);
            _listeners[keyName] = listeners + listener;
        }

        public void RemoveDBEventListener(string keyName, ListenerDel<T> listener)
        {
            ListenerDel<T> listeners;
            if (_listeners.TryGetValue(keyName, out listeners))
            {
                listeners -= listener;
                if (listeners == null)
                {
                    _listeners.Remove(keyName);
                }
                else
                {
                    _listeners[keyName] = listeners;
                }
            }
        }
    }

    /// <summary>
    /// The game's event monitor; the newest instance is _ins.
    /// </summary>
    public class CommonFlowEventMonitor : CEventMonitor<CEventObj>
    {
        public static CommonFlowEventMonitor _ins;

        public CommonFlowEventMonitor()
        {
            _ins = this;
        }
    }
}
