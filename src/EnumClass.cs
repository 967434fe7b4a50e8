/// <summary>
/// 存放所有结构 
/// </summary>
public class EnumClass
{
    /// <summary>
    /// A GrowState field that is never assigned holds NORMALEGG, because it is the first member and
    /// has the value 0.
    /// </summary>
    public enum GrowState
    {
        NORMALEGG,  //灰色蛋
        GOLDEGG,    //金蛋
        RUBBISH,    //垃圾
        REDPACKET,  //红包
        SPACE,      //空地
    }
    
    /// <summary>
    /// 弹窗中间页面 根据玩家不同行为返回不同
    /// </summary>
    public enum ManualAccelerateTipsType
    {
        NoInterface,            // 无界面显示
        RewardRedPacket,        // 如果有红包可领
        LayingProgress,         // 母鸡下蛋进度
        DontFrequentlyClick,    // 不常点击
        Interstitial,           // 插屏
    }

    /// <summary>
    /// 弹窗类型
    /// </summary>
    public enum PopupType
    {
        FrequentlyClick,        // 常点击
        RedPacket,              // 红包
        NoPage,                 // 无界面显示
        Inster,                 // 插屏
    }

    /// <summary>
    /// 特殊主菜单标识
    /// </summary>
    public enum MenuStatus
    {
        HOME,
        TASK,
        Friend,
        MYINFO,
    }

    /// <summary>
    /// The instl member's name matches the "instl" key that Constant passes to isReadyToShow.
    /// </summary>
    public enum AdType
    {
        flow, // 流量
        reward, // 激励
        instl, // 插屏
        fullvideo, // 全屏
        splash, // 开屏
    }

    /// <summary>
    /// The values are explicit and have gaps, such as 4 and 16–20, so keep each number as given
    /// when casting to or from integer platform codes.
    /// </summary>
    public enum AdvPlatfrom
    {
        Topon = 0,
        Facebook = 1,
        Admob = 2,
        Inmobi = 3,
        Applovin = 5,
        Mintegral = 6,
        Mopub = 7,
        ylh = 8,
        Chartboost = 9,
        Tapjoy = 10,
        Ironsource = 11,
        UnityAd = 12,
        Vungle = 13,
        AdColony = 14,
        csj = 15,
        AppNext = 21,
        Baidu = 22,
        Nend = 23,
        Maio = 24,
        StartApp = 25,
        kwad = 28,
        sigmob = 29,
        MyTarget = 32,
        GoogleAdManger = 33,
        Ogury = 36,
        Fyber = 37,
        Huawei = 39,
        Helium = 40,
        Kidoz = 45,
        A4G = 48,
        MiMeng = 49,
        Pangle = 50,
        yky = 51,
    }
}
