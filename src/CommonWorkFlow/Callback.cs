/*
 * Void delegates taking zero to four generic arguments, used as callbacks such as
 * WebRequestMonitor's start, finish and error hooks.
 */
using UnityEngine;
using UnityEngine.Events;
namespace CommonWorkFlow
{
    public delegate void Callback();//定义回调
    public delegate void Callback<T>(T arg1);//定义带回调的回调
    public delegate void Callback<T,U>(T arg1, U arg2);
    public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);
    public delegate void Callback<T, U, V, Y>(T arg1, U arg2, V arg3, Y arg4);
}
