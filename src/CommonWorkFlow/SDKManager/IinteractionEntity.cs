using System;
using SimpleJson;
using UnityEngine;

namespace CommonWorkFlow.SDKManager
{
    /// <summary>
    /// 每个通信实体的底层
    /// 添加方法：外界传入该类的方法名，有可能需要0-N个参数
    /// 移除方法：外界传入该类的方法名，有可能需要0-N个参数
    /// </summary>
    public interface IinteractionEntity
    {


        /// <summary>
        /// Members name SDK functions by string with a params array, so zero arguments are allowed.
        /// Callback results arrive as JsonObject.
        /// </summary>
        void init();
        /// <summary>
        /// 调用某个SDK的方法
        /// </summary>
        void InvokeSDKFunc(String Funcname, params object[] args);

        /// <summary>
        /// 接收指定SDK发送的数据
        /// </summary>
        void ReceiveMessage(string json);


        /// <summary>
        /// 部署指定SDK功能 
        /// </summary>
        void DeployFunc(string Funcname, params object[] args);

        /// <summary>
        /// 部署指定SDK功能 
        /// </summary>
        void DeployFunc(string Funcname, Callback<JsonObject> _cb, params object[] args);
    }
}
