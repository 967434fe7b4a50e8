/*
 * Params creates one shared UIParams on first request and hands out that same object, holding
 * screen values and a close handler, on every later call.
 */
using System;
using UnityEngine;

public class Params 
{
    public static UIParams _uiParams;

    public static UIParams GetParamsInstance()
    {
        if (_uiParams == null)
        {
            _uiParams = new UIParams();
        }

        return _uiParams;
    }       
    
}

public class UIParams
{
    public float eggPrice;
    public int pos;
    public int growState;
    
    //--- 仅 CollectAppleGameUI界面 使用
    public Action<AppleCollectUICloseType, JSONObject> _closeHandler;
}
