/*
 * On Awake, sets itself as the static instance and starts a coroutine that downloads three JSON
 * strategy configurations, for reward, interstitial and flow. Each download waits for the previous
 * one. Its body is stored in the matching hidden string field. A failed download only logs and
 * leaves its field unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EcpmDataMgr : MonoBehaviour 
{
    [HideInInspector]
    public string rewardJson;

    [HideInInspector]
    public string instlJson;

    [HideInInspector]
    public string flowJson;

    public static EcpmDataMgr instance;

    void Awake()
    {
        // If several objects wake, the last one to run Awake is the instance.
        instance = this;
        StartCoroutine("enumerator");
    }

    IEnumerator enumerator()
    {
        string url = "http://cdn.config.example/apk/reward.json";
        
        WWW www = new WWW(url);

        // The coroutine pauses here until the download finishes.
        yield return www;

        // A null or empty error string means the download succeeded.
        if (Constant.IsNullStr(www.error))
        {
            
            rewardJson = www.text.ToString();
        }
        else
        {
            
            Debug.Log("激励视屏分级策略没有配置");
        }
        // The request is released before the variable is reused for the next URL.
        www.Dispose();


        www = new WWW("http://cdn.config.example/apk/instl.json");

        yield return www;

        if (Constant.IsNullStr(www.error))
        {
            
            instlJson = www.text.ToString();
        }
        else
        {
            Debug.Log("插屏分级策略没有配置");
        }
        www.Dispose();


        www = new WWW("http://cdn.config.example/apk/flow.json");

        yield return www;

        if (Constant.IsNullStr(www.error))
        {
            
            flowJson = www.text.ToString();
        }
        else
        {
            Debug.Log("信息流分级策略没有配置");
        }
        www.Dispose();
    }
}
