// The cash-out page as the scene holds it: the withdraw page's scroll content (ContentCashLow) with its pads
// (user info, the low tier list with its tier items, the description and the withdraw button), and GameMain's
// reference to the withdraw button (where its guide hand goes).
using UnityEngine;

namespace Example
{
    public static partial class Scene
    {
        /// <summary>Tier items in the low tier list (pay/info's list; extra items hide, extra tiers drop).</summary>
        const int CashItemCount = 4;

        static partial void BuildCash(GameMain main)
        {
            var content = GameObject.Find("MainCanvas/MainUIGroup/WithdrawUI/ScrollView/Viewport/Content").AddComponent<ContentCashLow>();
            content.objUserInfoPad.AddComponent<PadUserInfo>();
            var pad = content.objCashPad.AddComponent<PadCashLow>();
            for (int i = 0; i < CashItemCount; i++)
                pad.objNormalCashList.transform.Find("item" + i).gameObject.AddComponent<NormalCashItemLow>();
            Link(main, "btnCash", content.btnCash.gameObject);
        }
    }
}
