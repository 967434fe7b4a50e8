/// <summary>
/// Names the events passed to EventBus as string keys, and a listener hears an event only if it
/// registered under exactly the same string. Every value here is distinct, so no two names share
/// listeners. The static readonly fields are read at run time, while the const ones are
/// compile-time constants that can also serve as switch case labels or attribute arguments. A new
/// event needs a field with a new unique string, and that same field should be used on both the
/// emitting side and the listening side.
/// </summary>
public class EventDef
{
   public static readonly string WX_LOGIN_SUCCESS = "--wx-login-success--";
   public static readonly string WX_LOGIN_FAIL = "--wx-login-fail--";
   public static readonly string UPDATE_USER_WX_INFO = "--update-user-wx-info--";
   public static readonly string UPDATE_USER_COIN = "--update-user-coin--";
   public static readonly string UPDATE_USER_MONEY = "--update-user-money--";
   public static readonly string UPDATE_MONEY_EXCHANGE_RATE = "--update-money-exchange-rate--";
   public static readonly string UPDATE_CLOCK_IN_INFO = "--update-clock-in-info--";
   public static readonly string REFRESH_ALL_UI = "--refresh-all-ui--";
   public static readonly string UPDATE_CASH_PAD = "--update-cash-pad--";
   public static readonly string RELAYOUT_CASH_SV = "--relayout-cash-scrollview--";
   public static readonly string REFRESH_TASK_DATA = "--refresh-task-data--";
   public static readonly string LOAD_TASK_DATA_SUCCESS = "--load-task-data-success--";
   public static readonly string REFRESH_CASH_DATA = "--refresh-cash-data--";
   public static readonly string LOAD_CASH_DATA_SUCCESS = "--load-cash-data-success--";
   public static readonly string REFRESH_FRIEND_DATA = "--refresh-friend-data--";
   public static readonly string REFRESH_STEALEGG_DATA = "--refresh-stealegg-data--";
   public static readonly string REFRESH_TURNTABLE_DATA = "--refresh-turntable-data--";
   public static readonly string LOAD_TURNTABLE_DATA_SUCCESS = "--load-turntable-data-success--";
   public static readonly string NATIVE_TASK_SUCCESS = "--native-task-success--";
   public static readonly string NATIVE_TASK_FAIL = "--native-task-fail--";
   public static readonly string PLAY_INSTER_AD = "play-inster-ad";
   public static readonly string START_GAME = "--start-game--";
   public static readonly string RENDER_USER_COIN = "--render-user-coin--";
   public static readonly string RENDER_USER_MONEY = "--render-user-money--";
   public static readonly string RENDER_MONEY_EXCHANGE_RATE = "--render-money-exchange-rate--";
   public static readonly string RENDER_CLOCK_IN_INFO = "--render-clock-in-info--";
   public static readonly string RENDER_CASH_PAD = "--render-cash-pad--";
   public static readonly string LOAD_INVITE_DATA_SUCCESS = "--load-invite-data-success--";

   public const string H5_CALLBACK_REFRESHALLUI = "--h5-callback-refreshallui--";
   public const string CHECK_HAS_OPEN_2LEVEL_UI = "--check-has-open-2level-ui--";
   public const string REFRESH_LAY_EGG_STATE = "--refresh-lay-egg-state--";
   public const string NOTICE_IS_PLAY = "--notice-is-play--";
   public const string REFRESH_MONEY_COUNT = "--refresh-money-count--";
   public const string RESET_REDPACKET_TIME = "--reset-redpacket-time--";
   public const string REFRESH_AGE_IMG = "--refresh-age-img--";
   public const string AD_CLOSE = "--ad-close--";
   public const string REWARD_LOAD_SUCCESS = "--reward-load-success--";
   public const string REWARD_LOAD_FAIL = "--reward-load-fail--";
}
