using System;
using System.Collections.Generic;

namespace CommonWorkFlow
{
    /// <summary>
    /// Frame-counted tasks. A task is due max(1, round(seconds * GameIndex)) loops after the last
    /// index OnLoginLoop was given; OnLoginLoop runs every due task in the order scheduled. A keyed
    /// task replaces the pending task with the same key; tasks with the empty key are never
    /// replaced. A task scheduled while tasks run waits for a later loop.
    /// </summary>
    public class LogicScheduler
    {
        private class Task
        {
            public Action action;
            public int due;
            public string key;
            public bool removed;
        }

        private List<Task> _tasks = new List<Task>();
        private Dictionary<string, Task> _keyed = new Dictionary<string, Task>();
        private int _loopIndex;

        public void Schedule(Action action, float seconds, string key = "")
        {
            Task task = new Task { action = action, key = key, due = _loopIndex + Math.Max(1, (int)Math.Round(seconds * TimeHelper.GameIndex)) };
            if (!string.IsNullOrEmpty(key))
            {
                UnSchedule(key);
                _keyed[key] = task;
            }
            _tasks.Add(task);
        }

        public void UnSchedule(string key)
        {
            Task task;
            if (_keyed.TryGetValue(key, out task))
            {
                task.removed = true;
                _keyed.Remove(key);
            }
        }

        public void OnLoginLoop(int loopIndex)
        {
            _loopIndex = loopIndex;
            List<Task> due = _tasks.FindAll(t => t.due <= loopIndex);
            _tasks.RemoveAll(t => t.due <= loopIndex || t.removed);
            foreach (Task task in due)
            {
                if (task.removed)
                {
                    continue;
                }
                if (!string.IsNullOrEmpty(task.key))
                {
                    _keyed.Remove(task.key);
                }
                task.action();
            }
        }
    }
}
