/*
 * Four parameterless setup methods, init and three Deploy steps; the interface enforces no call
 * order.
 */
using UnityEngine;

namespace CommonWorkFlow.SDKManager
{
    /// <summary>
    /// 做调用平台Manager的上层
    /// </summary>
    public  interface ISupervisorCore
    {
        void init();

        void DeployPlatform();

        void DeployUsefullFunc();


        void DeployStatistical();





    }

   
}
