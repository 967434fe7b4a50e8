/*
 * Connects the Unity game to the native Android layer, the game's HTTP backend and the ad
 * controller. Each asynchronous job, native or HTTP, is tracked by a key from AddMessageHandler,
 * which points to its success and fail callbacks in a static dictionary. OnMessageReceive reads
 * the key from a result message, calls one callback and normally drops the entry. SendPost wraps
 * HTTP results into that same message shape, so both kinds of result share one dispatch path.
 * Synchronous native queries call static methods on one bridge class directly. Init must run
 * before GetInstance returns anything but null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class MySentManager : MonoBehaviour
{
    /// <summary>
    /// 在android原生功能执行完成后此回调方法执行
    /// unity侧暂定为方法返回对象的obj对象显示在界面上
    /// </summary>

    private string _strNativeTaskSuccessHandlerKey;

    /// <summary>
    /// Set only by Init, so GetInstance returns null until Init has run.
    /// </summary>
    private static MySentManager _instance = null;
    /// <summary>
    /// Static, so pending callbacks are shared by every MySentManager and outlive any one instance;
    /// entries with autoRemove set are removed by OnMessageReceive after their single dispatch.
    /// </summary>
    private static readonly Dictionary<string, Handler> _eventDictionary = new Dictionary<string, Handler>();

    public static MySentManager GetInstance()
    {
        return _instance;
    }

    public void Init()
    {
        // Call once at startup: it makes this the instance GetInstance returns and gives the
        // GameObject a fixed name, so anything that looks the object up by that name finds it.
        _instance = this;
        gameObject.name = "MySentManager";
    }
    /// <summary>
    /// Holds the callbacks for one pending request; either may be null, and then that outcome is
    /// silently ignored. autoRemove, true by default, makes the entry single-use.
    /// </summary>
    private class Handler
    {
        public readonly bool autoRemove;
        private readonly Action<JSONObject> _cbSuccess;
        private readonly Action<string> _cbFail;
        public Handler(Action<JSONObject> cbSuccess = null, Action<string> cbFail = null, bool autoRemove = true)
        {
            _cbSuccess = cbSuccess;
            _cbFail = cbFail;
            this.autoRemove = autoRemove;
        }
        public void Invoke(JSONObject data = null)
        {
            _cbSuccess?.Invoke(data);
        }
        public void ErrorInvoke(string error)
        {
            _cbFail?.Invoke(error);
        }
    }
    /// <summary>
    /// Dispatches one result message, a JSON string in ags[0] with a handler key and either an
    /// error string or a data field. The presence of error alone picks the branch: a message with
    /// handler k and error [500] calls the fail callback with [500] even if data is also present.
    /// An unknown key throws, so a second message for an auto-removed key fails.
    /// </summary>
    public void OnMessageReceive(params object[] ags)
    {
        JSONObject info = new JSONObject((string)ags[0]);
        string key = info["handler"].str;
        if (_eventDictionary.TryGetValue(key, out Handler handler))
        {
            if (!info.HasField("error"))
            {
                handler.Invoke(info["data"]);
            }
            else
            {
                handler.ErrorInvoke(info["error"].str);
            }
            // Handlers registered with autoRemove false stay and receive every later message under
            // the same key; every registration in this class uses the default true.
            if (handler.autoRemove)
            {
                _eventDictionary.Remove(key);
            }
        }
        else
        {
            throw new Exception("SentManager-------msg has no corresponding handler.");
        }
    }

    /// <summary>
    /// Registers callbacks under a fresh key and returns it; the caller puts that key into the
    /// outgoing message's handler field. Dictionary.Add throws if Constant.GetEventKay yields a key
    /// that is still pending.
    /// </summary>
    public string AddMessageHandler(Action<JSONObject> cbSuccess = null, Action<string> cbFail = null, bool autoRemove = true)
    {
        string eventKey = Constant.GetEventKay();
        Handler handler = new Handler(cbSuccess, cbFail, autoRemove);
        _eventDictionary.Add(eventKey, handler);
        return eventKey;
    }
    /// <summary>
    ///  获取究竟基类的数据
    /// </summary>
    /// <returns></returns>
    public string GetReqBaseBean()
    {
        // Synchronous native call; the JSON string it returns is the base body that reportAppLog
        // builds on.
        AndroidJavaClass _bridgeClass = new AndroidJavaClass("com.teldalin.game.yqlsd.UnityBridge");
        return _bridgeClass.CallStatic<string>("getRequestBody");
    }
    public string GetAndroidId()
    {
        AndroidJavaClass _bridgeClass = new AndroidJavaClass("com.teldalin.game.yqlsd.UnityBridge");
        return _bridgeClass.CallStatic<string>("getAndroidId");
    }
    // 通用调用原生接口
    public void CallAndroidNativeAsyncFunc(string actionName, Action<JSONObject> cbSuccess = null, Action<string> cbFail = null, JSONObject data = null)
    {
        // The key travels inside the message so the reply can be matched back to these callbacks;
        // the entry is auto-removed after the first reply is dispatched.
        string handler = AddMessageHandler(cbSuccess, cbFail);
        JSONObject info = new JSONObject();
        info.AddField("action_name", actionName);
        info.AddField("handler", handler);
        if (data != null) info.AddField("params_data", data);
        // postMessage takes the whole request as one JSON string holding action_name and handler,
        // plus params_data only when data is non-null.
        AndroidJavaClass _bridgeClass = new AndroidJavaClass("com.teldalin.game.yqlsd.UnityBridge");
        _bridgeClass.CallStatic("postMessage", new object[] { info.ToString() });
    }
    /// <summary>
    /// Returns the price of the loaded reward ad when one is ready, otherwise a fixed 10. ADVideo
    /// compares this value against 10 and 20 to choose a cooldown.
    /// </summary>
    public double GetNextVideoEcpm()
    {
        if(AdController.GetInstance().rewardAd.AdvPlaIsRead()){
            return AdController.GetInstance().rewardAd.checkAdStatus().adsource_price; 
        }
        return 10;
    }
    /// <summary>
    /// 播放激励视频
    /// </summary>
    /// <param name="cbComplete">播放完成回调</param>
    /// <param name="cbFail">播放失败回调</param>
    public void ADVideo(JSONObject data, Action<JSONObject> cbComplete = null, Action<string> cbFail = null)
    {
        // The daily cap is checked first: once used_times reaches day_limit, no ad is shown and no
        // cooldown starts, whether or not an ad is ready.
        if (GameMain.GetInstance().GetGameData().gameConfig.ecpm_config.used_times >= GameMain.GetInstance().GetGameData().gameConfig.ecpm_config.day_limit) {
            GameCtrl.GetInstance().OpenToastUI("视频观看已达上限，请明天再播！", "");
            cbFail?.Invoke("视频观看已达上限，请明天再播！");
            return;
        }
        // A reward ad is ready and no cooldown was triggered (isClickVideo false), so play is
        // allowed here unless the low-price rule below refuses it.
        if (!GameMain.GetInstance().isClickVideo && isReadyToShow(EnumClass.AdType.reward.ToString()))
        {
            // Past the day_times threshold, cheap ads start a cooldown instead of playing. Worked
            // cases: price 8 sets 10 s, price 15 sets 5 s, price 25 plays the ad. Below day_times
            // the ad plays at any price.
            if(GameMain.GetInstance().GetGameData().gameConfig.ecpm_config.used_times >= GameMain.GetInstance().GetGameData().gameConfig.ecpm_config.day_times && GetNextVideoEcpm() < 20)
            {
                // isClickVideo stays true until a view completes, so later calls skip this branch
                // and fall into the downTime check.
                GameMain.GetInstance().isClickVideo = true;
                if(GetNextVideoEcpm() < 10)
                {
                    GameMain.GetInstance().SetDownTime(10);
                }else if(GetNextVideoEcpm() < 20)
                {
                    GameMain.GetInstance().SetDownTime(5);
                }
                GameMain.GetInstance().StartDownTime();
                GameCtrl.GetInstance().OpenToastUI(string.Format("广告播放过于频繁，请稍后{0}s后再试", GameMain.GetInstance().downTime), "");
                cbFail?.Invoke("视频未看");
                return;
            }
        }else if(GameMain.GetInstance().downTime > 0)
        {
            GameCtrl.GetInstance().OpenToastUI(string.Format("广告播放过于频繁，请稍后{0}s后再试", GameMain.GetInstance().downTime), "");
            cbFail?.Invoke("视频未看");
            return;
        }
        // cbFail is also handed to ShowRewardAd, so AdController can report its own failures to it
        // directly.
        AdController.GetInstance().ShowRewardAd(adResult =>
        {
            // Only a completed view counts: it clears isClickVideo, increments both ad counters
            // and resets the windfall interval before the two requests below.
            if (adResult["is_complete"].b)
            {
                GameMain.GetInstance().isClickVideo = false;
                GameMain.GetInstance().GetGameData().gameConfig.ecpm_config.used_times++;
                GameMain.GetInstance().GetGameData().gameConfig.sign_config.ad_count++;
                GameMain.GetInstance().SetWindFallTimeInterval();
                Debug.Log("视频广告已看完");
                JSONObject json = new JSONObject();
                json.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
                json.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
                json.AddField("type", "ad");
                // pos falls back to pos_unknown when the caller's data has no pos field; data
                // itself must be non-null here.
                json.AddField("pos", data.HasField("pos") ? data["pos"].str : "pos_unknown");
                // This report has no success callback, and its failure is only logged: the reward
                // request below alone decides between cbFail and cbComplete.
                PostRequest("condition/update", json, null, jo => {
                    Debug.Log(jo);

                });
                // adResult is reused as the reward request body. is_complete is stripped so it is not
                // sent along with the fields added here.
                adResult.AddField("token", GetUserToken());
                adResult.AddField("uid", GetUID());
                adResult.AddField("group", GameMain.GetInstance().GetGameData().playerInfo.group);
                adResult.AddField("pos", data.HasField("pos") ? data["pos"].str : "pos_unknown");
                adResult.AddField("trans_uuid", ADManager.GetInstance().trans_uuid);
                adResult.AddField("slot_id", ADManager.GetInstance().slot_id);
                adResult.RemoveField("is_complete");
                // For a pos that Constant.ADVideoIsSpecial accepts, no reward request is made and
                // cbComplete at once receives an empty object.
                if (!Constant.ADVideoIsSpecial(adResult["pos"].ToString()))
                {
                    // cbComplete receives only the data field of the server reply. Any HTTP error
                    // or non-200 status reaches the caller as the fixed fail text, not the actual
                    // error.
                    PostRequest("game/ad/ecpm/reward", adResult,
                 cbSuccess: response => { cbComplete?.Invoke(response["data"]); },
                 cbFail: jo => {
                     cbFail?.Invoke("视频未看");
                 });
                }
                else
                {
                    cbComplete?.Invoke(new JSONObject());
                }
            }
            else
            {
                Debug.Log("视频广告未看完");
                cbFail?.Invoke("视频未看完");
            }



        }, cbFail);
    }
    /// <summary>
    /// 全屏视频
    /// </summary>
    /// <param name="data"></param>
    /// <param name="cbComplete"></param>
    /// <param name="cbFail"></param>
    public void ShowFullVideoAd(JSONObject data, Action cbComplete = null, Action<string> cbFail = null)
    {
        // Unlike ADVideo, there is no daily limit, cooldown or server report here: is_complete
        // alone picks cbComplete or cbFail.
        AdController.GetInstance().ShowFullScreenAd(adResult =>
        {
            Debug.Log(adResult.ToString());
            if (adResult["is_complete"].b)
            {
                Debug.Log("全屏视频广告已看完(不是激励视频)");
                cbComplete?.Invoke();
            }
            else
            {
                Debug.Log("全屏视频广告未看完");
                cbFail?.Invoke("全屏视频广告未看完");
            }



        });
    }



    /// <summary>
    /// 上报日志
    /// </summary>
    public void reportAppLog(string pos, string channel = null, string adtype = null, string slot_id = null, string page = null)
    {
        JSONObject json;

        // Before approval, the event body is the native base request body with player fields laid
        // over it; once isApprove is set, an empty object is sent instead.
        if (!GameMain.GetInstance().isApprove)
        {
            json = new JSONObject(GetReqBaseBean());
            // Each overlaid field is removed when present and then added again, so the value from
            // player info replaces whatever the base body held.
            if (json.HasField("group"))
            {
                json.RemoveField("group");
            }
            json.AddField("group", GameMain.GetInstance().GetGameData().playerInfo.group);
            if (json.HasField("page"))
            {
                json.RemoveField("page");
            }
            json.AddField("page", page);
            if (json.HasField("plan"))
            {
                json.RemoveField("plan");
            }
            json.AddField("plan", GameMain.GetInstance().GetGameData().playerInfo.plan);
            if (json.HasField("platform"))
            {
                json.RemoveField("platform");
            }
            json.AddField("platform", GameMain.GetInstance().GetGameData().playerInfo.platform);
            if (json.HasField("channel"))
            {
                json.RemoveField("channel");
            }
            json.AddField("channel", GameMain.GetInstance().GetGameData().playerInfo.group);

            if (json.HasField("td_device_id"))
            {
                json.RemoveField("td_device_id");
            }
            json.AddField("td_device_id", TalkingDataGA.GetDeviceId());
        }
        else {
            json = new JSONObject();
        }
        // channel, adtype and slot_id are passed to OnEvent separately from the JSON body.
        TDManager.GetInstance().OnEvent(pos, json, channel, adtype: adtype, slot_id: slot_id);
    }


    /// <summary>
    /// app下载，用来请求安装（需要版本大于Android10，低版本不能）
    /// </summary>
    /// <param name="pos"></param>
    public void RequestInstallPersmission(string pos)
    {
        JSONObject jo = new JSONObject();
        jo.AddField("pos", pos);


        JSONObject info = new JSONObject();
        info.AddField("action_name", "requestInstallPersmission");
        // Uses the stored native handler key rather than registering new callbacks, so no
        // dictionary entry is added for this call.
        info.AddField("handler", _strNativeTaskSuccessHandlerKey);
        info.AddField("params_data", jo);

        AndroidJavaClass _bridgeClass = new AndroidJavaClass("com.teldalin.game.yqlsd.UnityBridge");
        _bridgeClass.CallStatic("postMessage", new object[] { info.ToString() });
    }
    /// <summary>
    /// 检查下载任务还存在不存在  不存在直接上报
    /// </summary>
    /// <param name="cbSuccess"></param>
    public void CheckDownloadTaskFromLocal(Action<JSONObject> cbSuccess)
    {
        // The reply reaches cbSuccess through the shared handler dictionary. No fail callback is
        // given, so an error reply is consumed with no effect.
        CallAndroidNativeAsyncFunc("checkDownloadTaskFromLocal", cbSuccess, null, null);
    }

    /// <summary>
    /// 分享（type：0 小程序， 1 app， 2 图片）
    /// </summary>
    /// <param name="type"></param>
    /// <param name="imagePath">大于0视为图片分享请传入图片路径</param>
    public void ShareApp(int type, string imagePath)
    {
        // content_type is always 2. No callbacks are registered, so any reply only clears the
        // dictionary entry.
        JSONObject json = new JSONObject();
        json.AddField("icon", imagePath);
        json.AddField("type", type);
        json.AddField("content_type", 2);
        CallAndroidNativeAsyncFunc("shareApp", null, null, json);
    }
    /// <summary>
    /// 复制要分享的文字
    /// </summary>
    /// <param name="text"></param>
    public void CopyText(string text)
    {
        JSONObject json = new JSONObject();
        json.AddField("text", text);
        // Both callbacks are null, so a reply only removes the entry; the same holds for
        // SaveImageToAlbum.
        CallAndroidNativeAsyncFunc("copyText", null, null, json);
    }
    /// <summary>
    /// 保存截图到相册
    /// </summary>
    /// <param name="imagePath">截图路径</param>
    public void SaveImageToAlbum(string imagePath)
    {
        JSONObject json = new JSONObject();
        json.AddField("pic_path", imagePath);
        CallAndroidNativeAsyncFunc("saveImageToAlbum", null, null, json);
    }
    /// <summary>
    /// 播放广告类准备好，广告类型：插屏、信息流、视频（类型：reward, instl, flow, banner, splash, fullvideo）
    /// </summary>
    /// <returns></returns>
    public bool isReadyToShow(string adType)
    {
        // In approval mode every ad type reports not ready.
        if (GameMain.GetInstance().isApprove)
        {
            return false;
        }
        // adType is matched against the enum member names, so it must equal one of them exactly;
        // banner, splash and any other value return false.
        if (adType.Equals(EnumClass.AdType.instl.ToString())){
            return AdController.GetInstance().interAd.AdvPlaIsRead();
        }else if (adType.Equals(EnumClass.AdType.flow.ToString())) {
            return AdController.GetInstance().flowAd.AdvPlaIsRead();
        }else if (adType.Equals(EnumClass.AdType.reward.ToString()))
        {
            return AdController.GetInstance().rewardAd.AdvPlaIsRead();
        }else if (adType.Equals(EnumClass.AdType.fullvideo.ToString()))
            return AdController.GetInstance().fullScreenAd.AdvPlaIsRead();
        else
        return false;
    }
    /// <summary>
    /// 请求时对消息体加密
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string GetEncrypteMsgBody(string str)
    {
        AndroidJavaClass _bridgeClass = new AndroidJavaClass("com.teldalin.game.yqlsd.UnityBridge");
        // Encryption runs synchronously on the native side; SendPost uses it for request bodies
        // when Constant.IsEncrypte() is true.
        return _bridgeClass.CallStatic<string>("getencrypteMsgBody", new object[] { str });
    }
    /// <summary>
    /// 接收数据时对返回体解密
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string GetDecrypteMsgBody(string str)
    {
        AndroidJavaClass _bridgeClass = new AndroidJavaClass("com.teldalin.game.yqlsd.UnityBridge");
        // The counterpart that SendPost applies to response text under the same flag.
        return _bridgeClass.CallStatic<string>("getdecrypteMsgBody", new object[] { str });
    }

    public string GetAdPlatform()
    {//获取广告平台信息
        return "Topon";
    }

    /// <summary>
    /// 跳转App
    /// </summary>
    /// <param name="action_type"> 0 DeepLink_营销页，1 DeepLink_自定义链接，2 App包名 3小程序id，14小程序超链接</param>
    /// <param name="action">包名、或者 链接，或者小程序id</param>
    /// <param name="pos">上报埋点关键字</param>
    public void TaskJump(string action_type, string action, string pos)
    {

        Debug.Log("TaskJump, action_type: " + action_type + ", action: " + action + ", pos: " + pos);
        JSONObject info = new JSONObject();
        info.AddField("action_type", action_type);
        info.AddField("action", action);
        info.AddField("pos", pos);
        // The native taskJump method receives a single JSON string. Its handler field carries the
        // stored native handler key, not one from AddMessageHandler.
        info.AddField("handler", _strNativeTaskSuccessHandlerKey);
        AndroidJavaClass _bridgeClass = new AndroidJavaClass("com.teldalin.game.yqlsd.UnityBridge");
        _bridgeClass.CallStatic("taskJump", new object[] { info.ToString() });
    }

    #region 其它方案
    public void ShowMgxq(Action<JSONObject> cbSuccess)
    {
    }
    public void ShowCBD()
    {

    }
    public void ShowXianWan()
    {

    }
    #endregion
    public void ShowToastMsg(string data)
    {
    }
    public string GetUID()
    {
        // Reads the current game data on each call, so a later change to the player info is
        // reflected.
        return GameMain.GetInstance().GetGameData().playerInfo.uid;
    }
    public JSONObject GetConfig()
    {
        return new JSONObject();
    }
    public GameData.PlayerInfo GetUserInfo()
    {

        return GameMain.GetInstance().GetGameData().playerInfo;
    }


    /// <summary>
    /// 设置手机震动
    /// </summary>
    /// <param name="time"></param>
    public void SetVibrator(long time){

    }

    public string GetUserToken()
    {

        return GameMain.GetInstance().GetGameData().playerInfo.token;
    }

    /// <summary>
    /// 查看应用是否弹窗授权、从设置界面返回程序是否获得权限
    /// </summary>
    /// <returns></returns>
    public bool IsAdPermission()
    {
        AndroidJavaClass _bridgeClass = new AndroidJavaClass("com.teldalin.game.yqlsd.UnityBridge");
        return _bridgeClass.CallStatic<bool>("isAdPermission");
    }

    /// <summary>
    /// 查看App activity界面广告授权从设置界面返回程序是否获得权限
    /// </summary>
    /// <returns></returns>
    public bool IsActiveAppAdPermission()
    {
        AndroidJavaClass _bridgeClass = new AndroidJavaClass("com.teldalin.game.yqlsd.UnityBridge");
        return _bridgeClass.CallStatic<bool>("isActiveAppAdPermission");
    }
    /// <summary>
    /// 弹出广告授权框
    /// </summary>
    public void RequestActivePersmission(string pos)
    {
        AndroidJavaClass _bridgeClass = new AndroidJavaClass("com.teldalin.game.yqlsd.UnityBridge");
        _bridgeClass.CallStatic("requestActivePersmission", new object[] { pos });
    }

    /// <summary>
    /// 获取用户是或否已登录（isTourist）
    /// </summary>
    /// <returns></returns>
    public bool IsLogin()
    {
        return true;
    }
    /// <summary>
    /// 记录最高关卡
    /// </summary>
    /// <param name="level"></param>
    public void SetMaxLevel(int level)
    {
        AndroidJavaClass _bridgeClass = new AndroidJavaClass("com.teldalin.game.yqlsd.UnityBridge");
        _bridgeClass.CallStatic("setMaxLevel", new object[] { level });

    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void AppExit()
    {
        AndroidJavaClass _bridgeClass = new AndroidJavaClass("com.teldalin.game.yqlsd.UnityBridge");
        _bridgeClass.CallStatic("appExit");
    }
    /// <summary>
    /// 删除账号
    /// </summary>
    public void RemoveAccount(Action<JSONObject> cbSuccess = null, Action<string> cbFail = null)
    {
        // Asynchronous native action: cbSuccess or cbFail runs when the reply is dispatched
        // through OnMessageReceive, and LogOut below works the same way.
        CallAndroidNativeAsyncFunc("removeAccount", cbSuccess, cbFail, null);
    }

    /// <summary>
    /// 退出登录
    /// </summary>
    public void LogOut(Action<JSONObject> cbSuccess = null, Action<string> cbFail = null)
    {
        CallAndroidNativeAsyncFunc("logOut", cbSuccess, cbFail, null);
    }


    /// <summary>
    /// 展示插屏广告，关闭时回调
    /// </summary>
    public void ShowInsterAd(string pos, Action<JSONObject> cbClose)
    {
        Debug.Log("----------------ShowInsterAd--pos " + pos);
        // In approval mode no ad is shown and cbClose is never called.
        if (!GameMain.GetInstance().isApprove)
        {
            AdController.GetInstance().ShowInterAd(cbClose);
        }
    }
    /// <summary>
    /// 展示插屏广告
    /// </summary>
    public void ShowInsterAd(string pos = "")
    {
        Debug.Log("----------------ShowInsterAd--pos ");
        if (!GameMain.GetInstance().isApprove)
        {
            AdController.GetInstance().ShowInterAd();
        }
    }
    /// <summary>
    /// 展示信息流插屏
    /// </summary>
    public void ShowFlowAd(string data = "")
    {
        // As with the interstitial, flow ads are neither shown nor closed in approval mode.
        if (!GameMain.GetInstance().isApprove)
        {
            AdController.GetInstance().ShowFlowAd();
        }
    }
    /// <summary>
    /// 隐藏信息流插屏
    /// </summary>
    public void HideFlowAd(string data = "")
    {
        if (!GameMain.GetInstance().isApprove)
        {
            AdController.GetInstance().CloseFlowAd();
        }
    }
    public void ShowBannerAd(string data = "")
    {
    }

    public void HideBannerAd(string data = "")
    {
    }

    public void ShowSplashAd(string data = "")
    {
    }

    public void HideSplash()
    {
    }

    public void ReportAppLog(string eventName, string data = null)
    {
    }

    /// <summary>
    /// jsonStr 为对象的字符串
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public string IsRedConfig(string data)
    {
        AndroidJavaClass _bridgeClass = new AndroidJavaClass("com.teldalin.game.yqlsd.UnityBridge");
        // data is passed as a JSON string, and the native result comes back unchanged.
        return _bridgeClass.CallStatic<string>("isRedConfig", new object[] { data });
    }

    public bool IsSpread()
    {
        // True only when the player's platform string equals one fixed value.
        return GameMain.GetInstance().GetGameData().playerInfo.platform == "juliang";
    }

    /// <summary>
    /// 微信登录，结果通过事件派发
    /// </summary>
    public void LoginWX()
    {

        // Turns the native reply into bus events: success forwards the reply object, while failure
        // emits with a null payload and drops the error text.
        CallAndroidNativeAsyncFunc("loginWx", cbSuccess: res =>
        {

            EventBus.GetInstance().Emit(EventDef.WX_LOGIN_SUCCESS, res);
        }, cbFail: err =>
        {
            EventBus.GetInstance().Emit(EventDef.WX_LOGIN_FAIL, null);
        });
    }

    /// <summary>
    /// 后端接口
    /// </summary>
    /// <param name="url"></param>
    /// <param name="data"></param>
    /// <param name="cbSuccess"></param>
    /// <param name="cbFail"></param>
    public void PostRequest(string url, JSONObject data, Action<JSONObject> cbSuccess = null, Action<string> cbFail = null)
    {
        Debug.Log("PostRequest, url: " + url + ", data: " + (data != null ? data.ToString() : "null") + "   ts " );
        // Puts Constant.URL() in front of the relative path. The request runs as a coroutine on
        // this MonoBehaviour, so callbacks fire on a later frame and are lost if the object is
        // disabled or destroyed first.
        StartCoroutine(SendPost(Constant.URL() + url, data, cbSuccess, cbFail));
    }
    //正式数据上传 测试服下沉APP层
    public void ReportData(string url, JSONObject data, Action<JSONObject> cbSuccess = null, Action<string> cbFail = null)
    {
        Debug.Log("PostRequest, url: " + url + ", data: " + (data != null ? data.ToString() : "null") + "   ts ");
        // Same as PostRequest, but sent to a fixed logging host instead of Constant.URL().
        StartCoroutine(SendPost("http://log.example/" + url, data, cbSuccess, cbFail));
    }
    /// <summary>
    /// Sends one POST and feeds the outcome back through OnMessageReceive in the same
    /// handler/data/error shape that native replies use.
    /// </summary>
    IEnumerator SendPost(string url, JSONObject data, Action<JSONObject> cbSuccess, Action<string> cbFail)
    {
        UploadHandler encBodyHandler;
        // A request with no data goes out with an empty object as its body.
        if (data == null) data = new JSONObject();
        // With encryption on, the native side encrypts the JSON text before UTF-8 encoding; the
        // Content-Type header still says JSON either way.
        if (Constant.IsEncrypte())
        {
            encBodyHandler = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(GetEncrypteMsgBody(data.ToString())));
        }
        else
        {
            encBodyHandler = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(data.ToString()));
        }
        var unityWeb = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST)
        {
            uploadHandler = encBodyHandler,
            downloadHandler = new DownloadHandlerBuffer()
        };
        unityWeb.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
        yield return unityWeb.SendWebRequest();
        // The handler is registered only after the response arrives and is dispatched within the
        // same step, so the entry exists only briefly before OnMessageReceive auto-removes it.
        string handler = AddMessageHandler(cbSuccess, cbFail);
        if (unityWeb.isDone)
        {
            if (unityWeb.error == null)
            {

                // Only status 200 counts as success; for example, a 204 with no transport error
                // reaches cbFail as the string [204].
                if (unityWeb.responseCode == 200)
                {
                    string downBody;
                    if (Constant.IsEncrypte())
                    {
                        downBody = GetDecrypteMsgBody(unityWeb.downloadHandler.text);
                    }
                    else
                    {
                        downBody = unityWeb.downloadHandler.text;
                    }
                    Debug.Log("SendPost success, URL: " + url + ", response: " + downBody);
                    JSONObject info = new JSONObject();
                    info.AddField("handler", handler);
                    // The whole response body becomes the data field, so cbSuccess receives the
                    // server's full JSON object; ADVideo then reads that object's own data field.
                    info.AddField("data", new JSONObject(downBody));
                    OnMessageReceive(info.ToString());
                }
                else
                {
                    Debug.Log("SendPost fail, URL: " + url + ", responseCode: [" + unityWeb.responseCode + "]");
                    JSONObject json = new JSONObject();
                    json.AddField("handler", handler);
                    json.AddField("error", "[" + unityWeb.responseCode + "]");
                    OnMessageReceive(json.ToString());
                }
            }
            else
            {
                Debug.Log("SendPost fail, URL: " + url + ", error: " + unityWeb.error);
                JSONObject json = new JSONObject();
                json.AddField("handler", handler);
                json.AddField("error", unityWeb.error);
                OnMessageReceive(json.ToString());
            }
        }
        // Disposed after the callbacks have run, which releases the request's buffers.
        unityWeb.Dispose();
    }

    /// <summary>
    /// 加密POST请求路由到Android侧
    /// </summary>
    /// <param name="url"></param>
    /// <param name="data"></param>
    /// <param name="cbSuccess"></param>
    /// <param name="cbFail"></param>
    void AndroidPostRequest(string url, JSONObject data, Action<JSONObject> cbSuccess, Action<string> cbFail)
    {
        // Same handler mechanism as CallAndroidNativeAsyncFunc, but the native requestNet action
        // performs the request for route_path and replies under this key.
        string handler = AddMessageHandler(cbSuccess, cbFail);
        JSONObject json = new JSONObject();
        json.AddField("action_name", "requestNet");
        json.AddField("route_path", url);
        json.AddField("handler", handler);
        if (data != null) json.AddField("params_data", data);

        AndroidJavaClass _bridgeClass = new AndroidJavaClass("com.teldalin.game.yqlsd.UnityBridge");
        _bridgeClass.CallStatic("postMessage", new object[] { json.ToString() });
    }

    /// <summary>
    /// 请求服务器图片，包括加载封面，加载头像等等
    /// </summary>
    /// <param name="url"></param>
    /// <param name="onComplete"></param>
    public void LoadImageByURL(string url, Action<Sprite> onComplete)
    {
        StartCoroutine(LoadImage(url, onComplete));
    }
    /// <summary>
    /// 按地址获取服务器图片
    /// </summary>
    IEnumerator LoadImage(string url, Action<Sprite> onComplete)
    {
        // The start time is frame time, so the logged duration, rounded up to whole milliseconds,
        // is only as fine as frames are: 0.1234 s elapsed logs 124ms.
        float startTime = Time.time;
        var unityWeb = new UnityWebRequest(url, UnityWebRequest.kHttpVerbGET)
        {
            downloadHandler = new DownloadHandlerTexture()
        };
        yield return unityWeb.SendWebRequest();
        if (unityWeb.isDone)
        {
            if (unityWeb.error == null)
            {
                // onComplete runs only on status 200 with no error; every failure is just logged,
                // so the caller gets no callback at all.
                if (unityWeb.responseCode == 200)
                {
                    Debug.Log("LoadImage success, URL: " + url + ", used time: " + Math.Ceiling((Time.time - startTime) * 1000) + "ms");
                    var tx = ((DownloadHandlerTexture)unityWeb.downloadHandler).texture;
                    // The sprite covers the whole texture, with its pivot at the center.
                    Sprite sp = Sprite.Create(tx, new Rect(0, 0, tx.width, tx.height), new Vector2(0.5f, 0.5f));
                    onComplete?.Invoke(sp);
                }
                else
                {
                    Debug.Log("LoadImage fail，URL: " + url + ", responseCode: [" + unityWeb.responseCode + "]");
                }
            }
            else
            {
                Debug.Log("LoadImage fail，URL: " + url + ", error: " + unityWeb.error);
            }
        }
        unityWeb.Dispose();
    }


    public void InstallApk(AndroidJavaObject obj, string path)
    {
        AndroidJavaClass _bridgeClass = new AndroidJavaClass("com.teldalin.game.yqlsd.UnityBridge");
        // obj and path are passed straight to the native installAPK method.
        _bridgeClass.CallStatic("installAPK", new object[] { obj, path });
    }
}
