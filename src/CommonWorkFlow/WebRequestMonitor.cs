/*
 * Reads the current UTC time from a remote server's HTTP Date header. GetGMTUniversalTime hands a
 * success closure to baseRequset, which runs the start callback, fails fast with no connectivity,
 * and otherwise starts the WebRequset coroutine; that coroutine stores the finished request in
 * _webRequest, runs the closure that reads the header, then disposes the request.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Networking;
using CommonWorkFlow;
using System.Globalization;

namespace CommonWorkFlow
{
    /// <summary>
    /// 网络监视
    /// </summary>
    public class WebRequestMonitor : MonoBehaviour
    {
        /// <summary>
        /// 判断网络的网络请求体
        /// </summary>
        private UnityWebRequest _webRequest;
        /// <summary>
        /// Only the response headers of this GET are used; the body is ignored.
        /// </summary>
        private const string HttpAddressBing = "https://bing.com";
        /// <summary>
        /// Last parsed server time, overwritten by each successful call of either overload.
        /// </summary>
        private DateTime dt;

        /// <summary>
        /// 外部传入指定网址进行请求,否则无法拿到返回值中的date
        /// </summary>
        private IEnumerator WebRequset(string http, Callback netCb, Callback netCbError)
        {
            // Each request waits in its own local; the shared field, which the success callbacks
            // read, is pointed at it only when it has finished.
            UnityWebRequest webRequest = UnityWebRequest.Get(http);
            yield return webRequest.SendWebRequest();
            _webRequest = webRequest;

            // Only network-level failures take the error path; a response with an HTTP error
            // status such as 404 still reaches netCb.
            if (_webRequest.isNetworkError == false)
            {
                if (netCb != null)
                {
                    netCb();
                }
            }
            else
            {
                if (netCbError != null)
                {
                    netCbError();
                }
                Debug.LogError("----------- 请求出错网络超时 系统错误 ---------------");
            }
            // Runs after the callbacks return, so they must read headers synchronously;
            // _webRequest still references the disposed request afterwards.
            webRequest.Dispose();
        }
        /// <summary>
        /// 基本请求体 
        /// </summary>
        private void baseRequset(string http, Callback startWebRequset, Callback finishWebRequset, Callback Error)
        {
            // Runs even when the request is then refused for lack of connectivity.
            if (startWebRequset != null)
            {
                startWebRequset();
            }
            //检测是否存在网络连接
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (Error != null)
                {
                    Error();
                }
                Debug.LogError("该设备无网络连接");
                return;
            }
            // Error is passed on, so coroutine network failures reach the same error callback.
            StartCoroutine(WebRequset(http, finishWebRequset, Error));
        }

        /// <summary>
        /// 获取系统时间，返回为string类型
        /// </summary>
        public void GetGMTUniversalTime(Callback startWebRequset, Callback<string> finishWebRequset, Callback Error)
        {
            baseRequset(HttpAddressBing, startWebRequset, () =>
            {
                if (finishWebRequset != null)
                {
                    string webString = _webRequest.GetResponseHeader("date");
                    // A missing or empty Date header ends silently: neither success nor error
                    // callback runs.
                    if (webString != null && webString != string.Empty)
                    {
                        // A new DateTimeFormatInfo is culture-independent, so the header's English
                        // day and month names parse under any device locale.
                        System.Globalization.DateTimeFormatInfo dtinfo = new System.Globalization.DateTimeFormatInfo();
                        // The header ends in GMT, so parsing yields local time and ToUniversalTime
                        // restores UTC; an unparsable header throws FormatException.
                        dt = Convert.ToDateTime(webString, dtinfo);
                        // "H" is the 24-hour clock, so 14:05:09 ends in "14/5/9".
                        string result = dt.ToUniversalTime().ToString("yyyy/M/d/H/m/s");
                        // M, d, m and s are not zero-padded, so fields vary in width; split on '/'
                        // to read them.
                        if (finishWebRequset != null)
                        {
                            finishWebRequset(result);
                        }
                    }
                }

            }, Error);
        }
        public void GetGMTUniversalTime(Callback startWebRequset, Callback<DateTime> finishWebRequset, Callback Error)
        {
            baseRequset(HttpAddressBing, startWebRequset, () =>
            {
                if (finishWebRequset != null)
                {
                    string webString = _webRequest.GetResponseHeader("date");
                    if (webString != null && webString != string.Empty)
                    {
                        System.Globalization.DateTimeFormatInfo dtinfo = new System.Globalization.DateTimeFormatInfo();
                        dt = Convert.ToDateTime(webString, dtinfo);
                        // Same parse as the string overload; the result has DateTimeKind.Utc.
                        DateTime result = dt.ToUniversalTime();
                        if (finishWebRequset != null)
                        {
                            finishWebRequset(result);
                        }
                    }
                }

            }, Error);
        }
    }
}
