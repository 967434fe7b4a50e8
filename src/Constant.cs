/*
 * Holds the game's shared constants and static helpers. These cover server endpoint paths that are
 * appended to the base returned by URL(), reward and ad-position keys, and build switches. It also
 * has utilities for numbers, time, colors, strings, ID numbers and version checks, plus a few
 * LeanTween UI animations. APP_DEBUG is the one mutable switch, and URL(), IsEncrypte() and
 * IsBug() all read it, so changing it at runtime switches the server base, encryption and logging
 * together. The time helpers count from the Unix epoch, and GetServerTimeStamp adds serverTSSub,
 * which stays 0 until something assigns it. Several helpers read live game state from the GameMain
 * and MySentManager singletons on every call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Constant
{
    public const string GAME_NAME = "一起来领蛋";
    /** API请求的基础URL */
    public const string API_BASE_URL = "http://api.eggs.example/";
    /** API 测试请求的基础URL */
    public const string API_TEST_URL = "http://203.0.113.10:22930/";
    /** API日志报告的基础URL */
    public const string API_BASE_REPORT_URL = "http://log.eggs.example/";
    /** 测试Token */
	public const string TestToken = "YOUR_TEST_TOKEN";
    /** 测试UID */
    public const string TestUID = "229";
    /**  用户访问地址 */
    public const string VISIT = "user/visit";
    /** 小鸡地址 */
    public const string CHICKEN = "game/egg";
    /** 新手指引地址 */
    public const string GUIDEINFO = "user/tutorial/status";
    /** 提示完成新手指引地址 */
    public const string GUIDEFINISH = "game/egg/tutorial/finish";
    /** 连续点击地址 */
    public const string CONDITION_UPDATE = "condition/update";
    /** 单机、分享launch reward 参数 */
    public const string REWARD_AD_CONFIG = "reward/ad";
    
    //游戏配置
    public const string CONFIG = "client/conf";
    //检查版本更新
    public const string VERSION = "client/version";
    //广告配置
    public const string ADCONF = "ad/conf";
    //邀请码文案
    public const string RELATECONFIG = "game/relateconfig";
    //充值页面数据量
    public const string PAYINFO = "pay/info";
    public const string PAYLIST = "pay/list";
    public const string PAYSTART = "pay/start";
    public const string PAYHISTORY = "pay/history";
    public const string USERPAYSIGN = "user/pay/sign";
    public const string PAYGUIDE = "game/egg/payguide"; 
    
    public const string REWARD = "reward";
    public const string REWARDAD = "rewardad";
    public const string ECPMREWARD = "game/ad/ecpm/reward";
    public const string TASKLIST = "task/list";
    public const string TURNTABLE_DATA = "game/turntable/info"; //转盘
    public const string TURNTABLE_RUN = "game/packet/wheel"; //转盘
    public const string TURNTABLE_RECEIVE = "game/turntable/lottery/reward"; //转盘
    public const string TURNTABLE_HISTORY = "game/turntable/history"; //转盘
    public const string TURNTABLE_RESET = "game/turntable/reset"; //转盘
    public const string INVITE_INFO = "user/invite/info"; //邀请好友信息
    public const string INVITE_RECORD = "user/invite/history"; //历史邀请记录
    public const string USERPACKET = "user/packet";
    public const string BINGWX = "user/wx/bind";
    public const string USERVERIFY = "/user/verify";  //验证返回地址

    //加速接口
    public const string ACCELERATE_MATURE = "game/egg/mature";
    public const string ACCELERATE_EGG = "game/egg/accelerate";
    
    public const string EGG_GAIN_INFO = "game/egg/gain/info";
    //雕刻
    public const string GAME_CARVE_INFO = "game/carve/info";
    public const string GAME_CARVE_STATUS = "game/carve/status";
    public const string EGG_GAINSELL = "game/egg/gainsell";
    public const string CLEAN_UP_BAD_EGG = "game/egg/cleanup";
  
    // 小鸡
    public const string FRIENDS = "game/egg/friends";
    public const string STEAL_INFO = "game/egg/stealegg/info";
    public const string STEALEGG = "game/egg/stealegg";
    public const string STEALSELL = "game/egg/stealsell";
    
    // 红包
    public const string RED_PACKET = "game/packet/reward";
    // 未激活领取完
    public const string ADD_FRIEND = "game/egg/friends/add";
    //签到领取小鸡
    public const string SIGNIN = "game/egg/signin";
    //在线领蛋
    public const string ONLINE = "game/egg/online";
    // 统计日志接口字段
    public const string actionLog = "a";
    //炸弹奖励接口
    public const string RANDOM_REWARD = "game/egg/randomreward";
    //最大加速次数
    public const int AccelerateEnergyTotalCount = 8;

    // 激励视频位置
    public const string MULTIPLEGET = "multipleget";
    /// <summary>
    /// CLEANRUBBISH, RIPENOW, ADDPROFRIEND and CLOCKIN are the four positions that ADVideoIsSpecial
    /// treats as special.
    /// </summary>
    public const string CLEANRUBBISH = "cleanrubbish";
    public const string RIPENOW = "ripenow";
    public const string WINDFALL = "windfall";
    public const string SURPRISE = "surprise";
    public const string BUBBLE = "bubble";
    public const string LOGIN = "login";
    public const string ADDPROFRIEND = "addprofriend";
    public const string ONLINEREWARD = "onlinereward";
    public const string TURNTABLE = "turntable";
    public const string CLOCKIN = "clockIn";
    public const string RECEIVE = "receive";

    public class RewardKey
    {
        public const string Gold = "gold";
        public const string Coin = "coin";
        public const string PaySign = "pay_sign";
    }
    /// <summary>
    /// A struct holding only constants, so it works as a group of condition-type keys and is never
    /// meant to carry data.
    /// </summary>
    public struct ConditionType
    {
        public const string ad = "ad";
        public const string adset = "adset";
        public const string special = "special";
        public const string share = "share";
    }
    public enum RECEIVE_STATE
    {
        success,
        fail,
        close,
    }
    public enum TestMode
    {
        open,
        close,
    }
    /** API是否加密 */
    public static int APP_DEBUG = 2;
    public enum ConnectMode
    {
        local,
        onlien,
    }
    public enum AndroidPost
    {
        unity,
        android,
    }
    /// <summary>
    /// These modes are const, so any comparison against them is fixed at compile time and switching
    /// a mode needs a rebuild.
    /// </summary>
    public const TestMode TestModeState = TestMode.close;
    public const ConnectMode ConnectModeState = ConnectMode.onlien;
    public const AndroidPost AndroidPostState = AndroidPost.android;
    public const string ANDROIDCLASS = "com.teldalin.game.yqlsd.UnityBridge";
    public const string CN = "china";
    public const string US = "usa";
    /// <summary>
    /// APP_DEBUG below 2 picks the production base and 2 or more picks the test base. Worked
    /// together with IsEncrypte and IsBug: 0 gives production, encryption on, logging off; 1 gives
    /// production, encryption on, logging on; 2 (the initial value) gives test, no encryption,
    /// logging on.
    /// </summary>
    public static string URL()
    {
        return APP_DEBUG < 2 ? API_BASE_URL : API_TEST_URL;
    }
    public const bool IS_HIGH = false;
    /// <summary>
    /// 是否加密
    /// </summary>
    /// <returns></returns>
    public static bool IsEncrypte()
    {
        return APP_DEBUG < 2 ? true : false;
    }

    /// <summary>
    /// 是否打开log
    /// </summary>
    /// <returns></returns>
    public static bool IsBug()
    {
        return APP_DEBUG > 0 ? true : false;
    }

    /// <summary>
    /// Finds the band of powers of 1000 that contains the absolute value, divides by the band's
    /// power, rounds and appends K, M, G or T; everything from 10^12 upward stays in T. Example:
    /// 1234567 is at least 10^6 and below 10^9, so 1234567 / 10^6 = 1.234567 rounds to 1.23 and the
    /// result is "1.23M"; -999 stays "-999". Math.Round on decimal rounds halves to even, so 2.345
    /// becomes 2.34.
    /// </summary>
    public static string ConvertToKMG(decimal data, int decimalPlaces = 2)
    {
        string unit = "";
        int demarcation = 1000;
        if (Math.Abs(data) < demarcation)
        {
            unit = "";
            return Math.Round(data, decimalPlaces) + unit;
        }

        if (Math.Abs(data) < (decimal) Math.Pow(demarcation, 2))
        {
            unit = "K";
            return Math.Round((data / demarcation), decimalPlaces) + unit;
        }

        if (Math.Abs(data) < (decimal) Math.Pow(demarcation, 3))
        {
            unit = "M";
            return Math.Round((data / (decimal) Math.Pow(demarcation, 2)), decimalPlaces) + unit;
        }

        if (Math.Abs(data) < (decimal) Math.Pow(demarcation, 4))
        {
            unit = "G";
            return Math.Round((data / (decimal) Math.Pow(demarcation, 3)), decimalPlaces) + unit;
        }

        unit = "T";
        return Math.Round((data / (decimal) Math.Pow(demarcation, 4)), decimalPlaces) + unit;
    }

    /// <summary>
    /// The sway animation uses shakingAge as its positive swing angle in degrees and shakingV as
    /// the seconds for each full swing.
    /// </summary>
    private const float shakingV = 0.2f;
    private const float shakingAge = 25f;
    public static string[] PROP_NAMES = {"xxx", "xx"};

    /// <summary>
    /// Removes every "0x" and "#", then reads two hex digits each for red, green and blue, and
    /// reads alpha only when exactly eight digits remain; otherwise alpha is 1. Each byte is
    /// divided by 255 to get Unity's 0–1 range, so "#FF8000" gives about (1, 0.502, 0, 1). Fewer
    /// than six digits makes Substring throw, and non-hex digits make byte.Parse throw.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        hex = hex.Replace("0x", string.Empty);
        hex = hex.Replace("#", string.Empty);
        float v = 255f;
        float alpha = 255f / v;

        float r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber) / v;
        float g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber) / v;
        float b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber) / v;
        if (hex.Length == 8)
            alpha = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) / v;
        return new Color(r, g, b, alpha);
    }

    /// <summary>
    /// timeStamp must be whole or fractional seconds written as text; double.Parse follows the
    /// current culture and throws on empty or non-numeric input.
    /// </summary>
    public static DateTime TimeStampToDateTime(string timeStamp)
    {
        // The stamp is counted from the epoch in UTC, then shifted to local time, so the result and
        // every date derived from it are in the device's time zone at that date.
        var startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return startTime.AddSeconds(double.Parse(timeStamp)).ToLocalTime();
    }

    /// <summary>
    /// Truncates to whole seconds and splits into hours, minutes and seconds. Hours are shown,
    /// unpadded, only when non-zero; otherwise the result is mm:ss, with "00:" in front when under
    /// a minute. Examples: 3725.9 gives "1:02:05", 65 gives "01:05" and 7 gives "00:07". Any value
    /// of -1 or below ends with an empty string.
    /// </summary>
    public static string FormatTime(float s)
    {
        int hours = (int) s / 3600;
        s -= hours * 3600;
        int mins = (int) s / 60;
        s -= mins * 60;
        int secounds = (int) s;
        string str = "";
        if (hours > 0)
            str = hours + ":" + mins.ToString("00") + ":" + secounds.ToString("00");
        if (hours == 0 && mins > 0)
            str = mins.ToString("00") + ":" + secounds.ToString("00");
        if (hours == 0 && mins == 0)
            str = "00:" + secounds.ToString("00");
        if (secounds < 0)
            return "";
        return str;
    }

    /// <summary>
    /// Keeps at most the first 10 characters.
    /// </summary>
    public static string GetGroup(string group)
    {
        if (group.Length > 10)
        {
            return group.Substring(0, 10);
        }

        return group;
    }

    /// <summary>
    /// Always pads to hh:mm:ss, so 3725 gives "01:02:05"; 100 hours or more shows three hour
    /// digits.
    /// </summary>
    public static string AccCDFormatTime(float s)
    {
        int hours = (int) s / 3600;
        s -= hours * 3600;
        int mins = (int) s / 60;
        s -= mins * 60;
        int secounds = (int) s;
        string str = "";
        str = hours.ToString("00") + ":" + mins.ToString("00") + ":" + secounds.ToString("00");
        if (secounds < 0)
            return "";
        return str;
    }

    /// <summary>
    /// Scales by 1/1000 and rounds to the nearest int, so 1600 gives 1.6, which rounds to 2;
    /// Mathf.RoundToInt sends exact halves to the even neighbour.
    /// </summary>
    public static int FormatMass(float m)
    {
        return Mathf.RoundToInt(m * 0.001f);
    }

    /// <summary>
    /// The default here is milliseconds, unlike GetTimeStamp whose default is seconds, so each call
    /// yields a different query suffix.
    /// </summary>
    public static string GetTimeStampStr(bool inSeconds = false)
    {
        return "?v=" + GetTimeStamp(inSeconds);
    }

    //时间戳
    public static long serverTSSub = 0; //服务器时间，跟本地时间差

    /// <summary>
    /// Local UTC seconds plus the stored offset; while serverTSSub is 0 this equals GetTimeStamp().
    /// </summary>
    public static long GetServerTimeStamp()
    {
        return GetTimeStamp() + serverTSSub;
    }

    /// <summary>
    /// DateTime subtraction ignores Kind, so this is the time since the Unix epoch in UTC.
    /// Convert.ToInt64 rounds the fractional total to the nearest value instead of truncating it.
    /// </summary>
    public static long GetTimeStamp(bool inSeconds = true)
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
        if (inSeconds)
            return Convert.ToInt64(ts.TotalSeconds);

        return Convert.ToInt64(ts.TotalMilliseconds);
    }

    /// <summary>
    /// The three parts are joined as text with no separator, so an id, a seconds value S and a
    /// random 42 produce id + S + "0042".
    /// </summary>
    public static string GetTransId()
    {
        //transaction_id = {android_id} + {时间戳秒} + {0000～9999生成的不重复的随机4位数字}
        return MySentManager.GetInstance().GetAndroidId() + GetTimeStamp() + RandomNum();
    }

    /// <summary>
    /// Range with int bounds excludes the maximum, giving 0–9999, and "D4" left-pads with zeros, so
    /// 7 becomes "0007".
    /// </summary>
    private static string RandomNum()
    {
        int number = UnityEngine.Random.Range(0, 10000);
        return number.ToString("D4");
    }

    /// <summary>
    /// Compares the local calendar dates of two second stamps; two stamps on the same day in the
    /// device's time zone return false.
    /// </summary>
    public static bool IsDiffDate(long cur, long last)
    {
        string curDate = GetFormatDate(cur.ToString());
        string lastDate = GetFormatDate(last.ToString());
        return !curDate.Equals(lastDate);
    }

    /// <summary>
    /// Month and day are not zero-padded, so a date of March 5 prints as Y-3-5.
    /// </summary>
    public static string GetFormatDate(string timeStamp)
    {
        var dt = TimeStampToDateTime(timeStamp);
        var year = dt.Year;
        var month = dt.Month;
        var day = dt.Day;
        return year + "-" + month + "-" + day;
    }

    /// <summary>
    /// Grows on every GetEventKay call and is never reset, so the suffix keeps increasing for the
    /// life of the process.
    /// </summary>
    private static float keyL = 0;

    /// <summary>
    /// Appends the running keyL text to the millisecond stamp, so two keys made in the same
    /// millisecond still differ: the first call appends about 57.3 and the second about 114.6.
    /// </summary>
    public static string GetEventKay()
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        keyL += 57.29578f;
        return Convert.ToInt64(ts.TotalMilliseconds) + keyL.ToString();
    }

    public static bool IsURLStr(string s)
    {
        if (s.Contains("https://"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True for null, empty, or the literal text "null", "Null" or "NULL"; whitespace-only strings
    /// and other casings such as "nULL" count as non-null.
    /// </summary>
    public static bool IsNullStr(string s)
    {
        if (s != null && !s.Equals("null") && !s.Equals("Null") && !s.Equals("NULL") &&

            !s.Equals(string.Empty) && !string.IsNullOrEmpty(s))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public static int BoolToInt(bool v)
    {
        if (v)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Only 1 maps to true; any other value, such as 2 or -1, gives false.
    /// </summary>
    public static bool IntToBool(int v)
    {
        if (v == 0)
        {
            return false;
        }
        else if (v == 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// int.Parse accepts surrounding whitespace and a leading sign. Decimals, values outside the
    /// int range and null throw inside the try, so they return false.
    /// </summary>
    public static bool IsNumber(string message)
    {
        try
        {
            int.Parse(message);
            return true;
        }
        catch
        {
            return false;
        }
    }

    #region 页面通用回调

    /// <summary>
    /// 倒计时
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="startTime"></param>
    /// <param name="callBack"></param>
    /// <param name="isCountDown"></param>
    public static void CountDownTimer(GameObject obj, float startTime, Action<float> callBack, bool isCountDown = true)
    {
        // Rounding to a whole second lets the countdown land exactly on 0.
        startTime = Mathf.Round(startTime);
        // Cancels every tween on obj, not only earlier timers, so calling this again restarts the
        // timer instead of stacking a second one.
        LeanTween.cancel(obj);
        if (isCountDown)
        {
            // Fires at once with the current value and then once per second through the endlessly
            // repeating delayed call, passing the value before decrementing. Starting at 5 gives
            // 5, 4, 3, 2, 1, 0; the tick that sees 0 cancels the repeat but still delivers that 0.
            callBack(startTime--);
            
            LeanTween.delayedCall(obj, 1, () =>
            {
                if (startTime <= 0)
                {
                    LeanTween.cancel(obj);
                }

                callBack(startTime--);
            }).setRepeat(-1);
            
        }
        else
        {
            // Counts up instead: startTime 5 gives 0 at once, then 1 through 5, and the tick
            // delivering 5 also cancels the repeat.
            int time = 0;
            callBack(time++);
            LeanTween.delayedCall(obj, 1, () =>
            {
                if (time >= startTime)
                {
                    LeanTween.cancel(obj);
                }

                callBack(time++);
            }).setRepeat(-1);
        }
    }
    #endregion

    #region 动画

    //动画淡入
    public static LTDescr FadeIn(GameObject obj, float time, System.Action callBack = null)
    {
        // Requires obj to already have a CanvasGroup, because unlike FadeOut this method adds none
        // and looks it up on every tween update.
        return LeanTween.value(obj, val =>
        {
            obj.GetComponent<CanvasGroup>().alpha = val;
        }, 0, 1, time).setEaseOutQuart().setOnComplete(() =>
        {
            callBack?.Invoke();
        });
    }

    public static LTDescr FadeOut(GameObject obj, float time, System.Action callBack = null)
    {
        // Adds a CanvasGroup when it is missing so the fade has an alpha to drive; the lookup
        // happens once rather than every frame.
        var cGroup = obj.GetComponent<CanvasGroup>();
        if (cGroup == null)
        {
            cGroup = obj.AddComponent<CanvasGroup>();
        }

        return LeanTween.value(obj, val =>
        {
            cGroup.alpha = val;
        }, 1, 0, time).setEaseOutQuart().setOnComplete(() =>
        {
            callBack?.Invoke();
        });
    }

    //光圈动画
    public static void StartSwayAnimation(GameObject obj)
    {
        // Stops any running sway and resets the rotation first, then chains four Z rotations: to
        // -25° in 0.1 s, to +25° in 0.2 s, back to -25° in 0.2 s, and to 0 in 0.1 s, about 0.6 s
        // in all.
        if (obj != null)
        {
            StopSwayAnimation(obj);
            LeanTween.rotateZ(obj.gameObject, -25, 0.1f).setOnComplete(() =>
            {
                LeanTween.rotateZ(obj.gameObject, shakingAge, shakingV).setOnComplete(() =>
                {
                    LeanTween.rotateZ(obj.gameObject, -25, shakingV).setOnComplete(() =>
                        LeanTween.rotateZ(obj.gameObject, 0, 0.1f));
                });
            });
        }
    }

    public static void StopSwayAnimation(GameObject obj)
    {
        if (obj != null)
        {
            // Cancelling by GameObject stops every tween on it, and setting transform.rotation
            // resets the world rotation, not the local one.
            LeanTween.cancel(obj.gameObject);
            obj.gameObject.transform.rotation = Quaternion.identity;
        }
    }

    #endregion

    /// <summary>
    /// Floors at the given digit count: 3.789 with 2 digits becomes 378.9, floors to 378, and
    /// divides back to 3.78; negative values move away from zero, so -1.234 becomes -1.24.
    /// </summary>
    public static string ToFixedFloor(float num, int digits)
    {
        int scale = (int) Math.Pow(10.00, digits);
        double floored = Math.Floor(num * scale) / scale;
        return string.Format("{0:F}", floored);
    }

    //时间戳转年月日
    public static string unix2Str(long unixTimestamp, string fmt)
    {
        DateTime start = TimeZoneInfo.ConvertTime(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc), TimeZoneInfo.Local);
        DateTime dt = start.AddSeconds(unixTimestamp);
        // fmt is a standard .NET DateTime format string such as "yyyy-MM-dd", applied with the
        // current culture.
        return dt.ToString(fmt);
    }

    /// <summary>
    /// Treats v as a whole count and multiplies n into the result v - 1 more times: Pow(2, 3) loops
    /// for i = 0 and 1, giving 2·2·2 = 8, and v = 0 returns 1. A result beyond the decimal range
    /// throws OverflowException.
    /// </summary>
    public static decimal Pow(decimal n, decimal v)
    {
        decimal temp = n;
        if (v == decimal.Zero)
            return 1;
        for (decimal i = decimal.Zero; i < v - decimal.One; i++) //0.9976050 ^ 2400
            temp *= n;

        return temp;
    }

    //时间戳转年月日
    public static string Unix2Str(long unixTimestamp, string fmt)
    {
        DateTime start = TimeZoneInfo.ConvertTime(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc), TimeZoneInfo.Local);
        DateTime dt = start.AddSeconds(unixTimestamp);
        return dt.ToString(fmt);
    }

    /// <summary>
    /// 按权重随机返回索引
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public static int GetIndex(List<int> list)
    {
        int index = 0;
        int weight_sum = 0;

        for (int i = 0; i < list.Count; i++)
        {
            weight_sum += list[i];
        }

        // Draws m from 1 to the weight sum and returns the first index whose running total reaches
        // m. With weights [1, 3, 6] (sum 10), m = 1 gives 0, m = 2–4 gives 1 and m = 5–10 gives 2,
        // so the odds are 10%, 30% and 60%. With non-negative weights a zero-weight entry is never
        // picked, and an empty list returns 0.
        int m = UnityEngine.Random.Range(1, weight_sum + 1);
        int n = 0;

        for (int j = 0; j < list.Count; j++)
        {
            n += list[j];

            if (m <= n)
            {
                index = j;
                break;
            }
        }

        return index;
    }

    public static void ButtonPlayAnimation(GameObject gameObject)
    {
        // Pops the object to 110% in 0.1 s and then back to normal size in another 0.1 s.
        LeanTween.scale(gameObject, Vector3.one * 1.1f, 0.1f).setOnComplete(() => { LeanTween.scale(gameObject, Vector3.one, 0.1f); });
    }

    public static float GetCurInsterPaltformTime()
    {
        // The delay stays 0.5 s unless an "instl" ad is ready. In that case the first instl_delay
        // entry whose platform matches the current ad platform supplies delay_time, and no match
        // keeps 0.5.
        float deffdelayTime = 0.5f;
        if (MySentManager.GetInstance().isReadyToShow("instl"))
        {
            var adPlatform = MySentManager.GetInstance().GetAdPlatform();
            for (int i = 0; i < GameMain.GetInstance().GetGameData().gameConfig.instl_delay.Count; i++)
            {
                if (adPlatform == GameMain.GetInstance().GetGameData().gameConfig.instl_delay[i].platform)
                {
                    deffdelayTime = GameMain.GetInstance().GetGameData().gameConfig.instl_delay[i].delay_time;
                    break;
                }
            }
            Debug.LogError("当前插屏广告平台" + adPlatform + "   延迟时间：" + deffdelayTime);
        }

        return deffdelayTime;
    }

    public static bool IsCommon_xxx()
    {
        return false;
    }

    public static bool IsCommon_xxxxx()
    {
        // The result depends only on an exact, case-sensitive match of the player's group string.
        if (GameMain.GetInstance().GetGameData().playerInfo.group == "common_xxxxx")
        {
            return true;
        }

        return false;
    }

    //是否可提现
    public static bool IsWithDraw()
    {
        // Only an is_withdraw value of exactly 1 enables withdrawal; IsSignIn applies the same
        // rule to is_signed.
        if (GameMain.GetInstance().GetGameData().gameConfig.sign_config.is_withdraw == 1)
        {
            return true;
        }

        return false;
    }

    //是否可签到
    public static bool IsSignIn()
    {
        if (GameMain.GetInstance().GetGameData().gameConfig.sign_config.is_signed == 1)
        {
            return true;
        }

        return false;
    }

    //特殊的激励视频 没有双倍和三倍的选择 准备关闭提示
    public static bool ADVideoIsSpecial(string pos)
    {
        // Double quotes are stripped first, so a quoted value such as "\"ripenow\"" still matches
        // one of the four special positions.
        pos = pos.Replace("\"", "");
        if (pos == CLEANRUBBISH || pos == RIPENOW || pos == ADDPROFRIEND || pos == CLOCKIN)
        {
            return true;
        }

        return false;
    }

    public static bool IsUpdate(string versionName, string versionCode)
    {
        // Returns false without any comparison whenever GameMain.isApprove is true. Otherwise the
        // server's major.minor in versionName is compared with the client's version_name from the
        // request base JSON, and only when both match does versionCode decide against
        // version_code. Examples: 1.3 vs 1.2 gives true; 1.2 vs 1.2 with codes 15 vs 14 gives
        // true; 1.1 vs 1.2 gives false. Parts after the second dot are ignored, and fewer than two
        // parts or non-numeric parts throw.
        if (GameMain.GetInstance().isApprove == true)
        {
            return false;
        }

        var reqBaseBean = new JSONObject(MySentManager.GetInstance().GetReqBaseBean());
        // 如果 versionName 不为空
        if (!IsNullStr(versionName.Replace("\"", "")))
        {
            var curVersionName = reqBaseBean["version_name"].ToString();
            var curVersionCode = reqBaseBean["version_code"].ToInt();
            var app_version_name = versionName.Split('.');
            var ug_version_name = curVersionName.Split('.');
            int app_version_name_big = int.Parse(app_version_name[0].Replace("\"", ""));
            int app_version_name_small = int.Parse(app_version_name[1].Replace("\"", ""));
            int ug_version_name_big = int.Parse(ug_version_name[0].Replace("\"", ""));
            int ug_version_name_small = int.Parse(ug_version_name[1].Replace("\"", ""));
            if (app_version_name_big > ug_version_name_big)
            {
                return true;
            }
            if (app_version_name_big == ug_version_name_big)
            {
                if (app_version_name_small > ug_version_name_small)
                {
                    return true;
                }

                if (app_version_name_small == ug_version_name_small)
                {
                    if (int.Parse(versionCode) > curVersionCode)
                    {
                        return true;
                    }
                }
            }
        }


        return false;
    }

    public static bool IsChineseCharacter(string input)
    {
        // Matches only when every character lies in U+4E00–U+9FA5, so an empty string fails the +
        // quantifier. Whitespace validation is passed as true, which sends null on to
        // Regex.IsMatch, where it throws.
        string pattern = "^[\u4e00-\u9fa5]+$";
        return IsMatch(input, pattern, false, true);
    }

    public static bool IsMatch(string inputStr, string patternStr, bool ifIgnoreCase, bool ifValidateWhiteSpace)
    {
        // With ifValidateWhiteSpace false, null, empty or whitespace-only input returns false
        // before any matching. A new Regex is built on every call.
        if (!ifValidateWhiteSpace && string.IsNullOrWhiteSpace(inputStr))
        {
            return false;
        }

        System.Text.RegularExpressions.Regex reg = null;

        if (ifIgnoreCase)
        {
            reg = new System.Text.RegularExpressions.Regex(patternStr, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }
        else
        {
            reg = new System.Text.RegularExpressions.Regex(patternStr);
        }

        return reg.IsMatch(inputStr);
    }

    /// <summary>
    /// 判断输入的字符串是否是一个合法的中国xxx身份证号
    /// </summary>
    /// <param name="input">身份证号</param>
    /// <returns></returns>    
    public static bool IsIDCard15(string input)
    {
        // Needs exactly 15 digits: a leading zero or sign shortens n.ToString() and fails the
        // check. It also needs a two-digit region prefix from the list, and characters 7–12 as
        // YYMMDD, which become "YY/MM/DD" and must parse as a date in the current culture.
        long n = 0;
        if (!long.TryParse(input, out n) || n.ToString().Length != 15)
        {
            return false;//数字验证
        }

        string address = "11,12,13,14,15,21,22,23,31,32,33,34,35,36,37,41,42,43,44,45,46,50,51,52,53,54,61,62,63,64,65,71,81,82,91,";
        if (address.IndexOf(input.Remove(2) + ",") == -1)
        {
            return false;//省份验证
        }

        return DateTime.TryParse(input.Substring(6, 6).Insert(4, "/").Insert(2, "/"), out var birth); //生日验证
    }

    /// <summary>
    /// 判断输入的字符串是否是一个合法的中国xxx身份证号
    /// </summary>    
    /// <param name="input">身份证号</param>    
    /// <returns></returns>    
    public static bool IsIDCard18(string input)
    {
        // The first 17 characters must be digits, and the whole string must be numeric once x or X
        // is read as 0. Then come the region prefix and the date check on characters 7–14
        // (YYYYMMDD becomes "YYYY/MM/DD"). Last, the weighted digit sum mod 11 selects the
        // expected check character.
        long n = 0;
        //数字验证
        if (!long.TryParse(input.Remove(17), out n) || n.ToString().Length != 17 || !long.TryParse(input.Replace('x', '0').Replace('X', '0'), out n))
        {
            return false;
        }

        //省份验证
        string address = "11,12,13,14,15,21,22,23,31,32,33,34,35,36,37,41,42,43,44,45,46,50,51,52,53,54,61,62,63,64,65,71,81,82,91,";
        if (address.IndexOf(input.Remove(2) + ",") == -1)
        {
            return false;
        }

        //生日验证
        if (!DateTime.TryParse(input.Substring(6, 8).Insert(6, "/").Insert(4, "/"), out var birth))
        {
            return false;
        }

        //最后一位（人工识别码）验证 
        string[] arrVarifyCode = "1,0,x,9,8,7,6,5,4,3,2".Split(',');
        string[] Wi = "7,9,10,5,8,4,2,1,6,3,7,9,10,5,8,4,2".Split(',');
        char[] Ai = input.Remove(17).ToCharArray();
        int sum = 0;

        for (int i = 0; i < 17; i++)
        {
            sum += int.Parse(Wi[i]) * int.Parse(Ai[i].ToString());
        }

        int checkIndex = -1;
        // The sum is non-negative, so the remainder is 0–10 and always indexes one of the 11
        // codes. Remainder 2 requires a last character of x or X, since the input is lowercased,
        // and remainder 0 requires "1".
        Math.DivRem(sum, 11, out checkIndex);
        if (arrVarifyCode[checkIndex] != input.Substring(17, 1).ToLower())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 判断输入的字符串是否是一个合法的中国xxx身份证号
    /// </summary>
    /// <param name="input">身份证号</param>
    /// <returns></returns>     
    public static bool IsIDCard(string input)
    {
        // Dispatches on length; any length other than 15 or 18 returns false, and null input
        // throws.
        if (input.Length == 18)
        {
            return IsIDCard18(input);
        }

        return input.Length == 15 && IsIDCard15(input);
    }

    public static string GetDeviceId()
    {
        return TalkingDataGA.GetDeviceId();
    }

}

/// <summary>
/// Message templates in which {n}, {rate} and {count} are placeholders for callers to replace. The
/// color values are six hex digits without "#", so they can be spliced after "&lt;color=#". In the
/// nested tags the inner color applies to the count and the outer one to the label.
/// </summary>
public class StrConfig
{
    /*
     *  光球买提示字
    */
    public const string STR_S_COLOR = "ABE2FC";
    /// <summary>
    /// Both colors are compile-time constants, which keeps the concatenated templates below const.
    /// </summary>
    public const string STR_S_IMPORTANT_COLOR = "FFEC75";
    //第{n}关
    public const string STAGE_NUM_TEXT_STR = "第<color=#FFFFFF><size=30> {n} </size></color>关";

    public const string TOP_STAGE_NUM_TEXT_STR = "历史最高{n}关";
    //昨日存钱罐:64
    public const string POOL_GOLD_NUM_TEXT_STR = "昨日存钱罐:{n}";

    public const string TODAY_POOL_GOLD_NUM_TEXT_STR = "今日存钱罐:{n}";

    //剩{n}球
    public const string BALL_NUM_TEXT_STR = "剩{n}球";

    //（{rate}倍领取
    //剩余:{count}次）
    public const string REWARD_BTN_STR = "{rate}倍领取\n剩余:{count}次";

    //剩余次数：<color=#FFEC75>5次</color>
    public const string FAIL_RECICE_TIMES_STR = "<color=#"+ STR_S_COLOR+">剩余次数："+"<color=#" + STR_S_IMPORTANT_COLOR + ">{n}次</color></color>";

    //今日剩余次数：<color=#FFEC75>5次</color>
    public const string SUCCESS_AD_TIMES_STR = "<color=#" + STR_S_COLOR + ">今日剩余次数：" + "<color=#" + STR_S_IMPORTANT_COLOR + ">{n}次</color></color>";

    //观看时间：↵约3秒
    public const string SUCCESS_VIDEO_TIME_STR = "约{n}秒";

}
