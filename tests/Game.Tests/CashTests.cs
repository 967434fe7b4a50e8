/*
 * Drives the cash-out and settings screens end to end through the harness. Each test taps scene
 * objects by hierarchy path, sometimes waiting some seconds for ads, animations and requests to
 * finish, then checks UI text, the requests logged per endpoint, the toasts in the screen dump,
 * the actions sent over the native bridge and the engine's exception list. OutOfReviewMode
 * sessions start past review mode and can take canned server replies overridden by file name.
 * ReturningPlayer().Open sessions stay in review mode, which the contact-line test relies on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Cash-out and settings: tiers, balance, withdraw, sign-in, record; agreement, privacy policy,
    /// account cancellation; the protection notice and how to play.</summary>
    public class CashTests
    {
        /// <summary>
        /// Paths are absolute from the canvas root, and the withdraw constants nest down to the
        /// tier list so each row resolves as Items plus "/itemN".
        /// </summary>
        const string MainUI = "MainCanvas/MainUIGroup/GameMenu/MainUI";
        const string Content = "MainCanvas/MainUIGroup/WithdrawUI/ScrollView/Viewport/Content";
        const string Pad = Content + "/objCashPad";
        const string Items = Pad + "/objNormalCashList";

        [Fact]
        public void TheWithdrawTabShowsTiersAndBalanceAndWithdrawsThePickedTier()
        {
            using (var game = Harness.OutOfReviewMode())
            {
                // The one-second wait lets the tab fill in its balance and tier list before any
                // text is read.
                game.Do("tap " + MainUI + "/withdrawBtn", 1f);

                // With the canned data the balance is 0.5 and the four tiers run from 0.3 upward,
                // which the refused and accepted withdrawals below depend on.
                Assert.Equal("0.5元", game.Find<Text>(Content + "/objUserInfoPad/textMoney").text);
                Assert.Equal("1280", game.Find<Text>(Content + "/objUserInfoPad/textCoin").text);
                Assert.Equal(new[] { "0.3元", "1元", "5元", "20元" },
                    Enumerable.Range(0, 4).Select(i => game.Find<Text>(Items + "/item" + i + "/textMoney").text));
                Assert.Equal("-3000", game.Find<Text>(Items + "/item0/textCoin").text);
                Assert.StartsWith("1.每天可提现1次\n2.", game.Find<Text>(Content + "/textCashDesc").text);

                // Tier 1 (1元) is more than the 0.5 balance, so the withdraw must stop at a toast
                // and never reach pay/start.
                game.Do("tap " + Items + "/item1/btnCash");
                game.Do("tap " + Content + "/btnCash");
                Assert.Contains("[toast] 红包不足", game.Screen.ToString());
                Assert.Empty(game.Requests("pay/start"));

                // Tier 0 (0.3元) fits within 0.5. The two-second wait covers the pay-guide call
                // that comes before pay/start, whose body must carry id 1.
                game.Do("tap " + Items + "/item0/btnCash");
                game.Do("tap " + Content + "/btnCash", 2f);
                Assert.Single(game.Requests("game/egg/payguide"));
                Assert.Contains("\"id\":1", Assert.Single(game.Requests("pay/start")));
                Assert.Contains("[toast] 提现成功", game.Screen.ToString());

                // One sign request must leave the label ending in 2 of 5.
                game.Do("tap " + Pad + "/btnSignIn");
                Assert.Single(game.Requests("user/pay/sign"));
                Assert.EndsWith("当前签到：2 / 5", game.Find<Text>(Pad + "/signInText").text);

                game.Do("tap " + Pad + "/btnCashRecord");
                Assert.True(GameCtrl.GetInstance().withdrawalsRecordUI.activeSelf);
                game.Do("tap MainCanvas/WithdrawalsRecordUI/closeBtn");
                Assert.False(GameCtrl.GetInstance().withdrawalsRecordUI.activeSelf);
                // Passing the screen dump as the message makes a failure show what was on screen
                // when an exception was logged.
                Assert.True(Engine.Exceptions.Count == 0, game.Screen.ToString());
            }
        }

        [Fact]
        public void AWithdrawalThatNeedsAuthorisationOpensWeChatLoginInsteadOfAToast()
        {
            // Only pay/start is overridden. A reply with code 20513 must make the client send
            // loginWx over the bridge and show neither the reply's message nor the success toast.
            var data = new Dictionary<string, string> { ["pay/start.json"] = "{\"code\":20513,\"msg\":\"需要授权\",\"data\":{}}" };
            using (var game = Harness.OutOfReviewMode(data))
            {
                game.Do("tap " + MainUI + "/withdrawBtn", 1f);
                game.Do("tap " + Content + "/btnCash", 2f);

                Assert.Single(game.Requests("pay/start"));
                Assert.Contains(com.teldalin.game.yqlsd.UnityBridge.Actions, a => a.Key == "loginWx");
                Assert.DoesNotContain("[toast] 需要授权", game.Screen.ToString());
                Assert.DoesNotContain("[toast] 提现成功", game.Screen.ToString());
            }
        }

        [Fact]
        public void SettingsOpenTheAgreementThePrivacyPolicyAndAccountCancellation()
        {
            using (var game = Harness.OutOfReviewMode())
            {
                game.Do("tap " + MainUI + "/settingBtn");
                // Out of review mode the settings panel shows the app version and hides the
                // contact line, the reverse of the review-mode test below.
                Assert.Equal(Application.version, game.Find<Text>("MainCanvas/SettingUI/versionText").text);
                Assert.False(game.Player.Resolve("MainCanvas/SettingUI/contactWay").activeSelf);
                game.Do("tap MainCanvas/SettingUI/userAgreementBtn");
                Assert.True(GameCtrl.GetInstance().userAgreementUI.activeSelf);
                game.Do("tap MainCanvas/UserAgreementUI/closeBtn");

                game.Do("tap MainCanvas/SettingUI/privacyPolicyBtn");
                string policy = game.Find<Text>("MainCanvas/PrivacyPolicyUI/infoText").text;
                // The policy must name the game, with its {gamename} placeholder filled in.
                Assert.Contains("一起来领蛋", policy);
                Assert.DoesNotContain("{gamename}", policy);
                game.Do("tap MainCanvas/PrivacyPolicyUI/closeBtns");

                game.Do("tap MainCanvas/SettingUI/accountCancellationBtn");
                game.Do("tap MainCanvas/AccountCancellationUI/accountCancellationBtn");
                // Single() also proves that no other bridge action was sent earlier in this
                // session.
                Assert.Equal("removeAccount", com.teldalin.game.yqlsd.UnityBridge.Actions.Single().Key);
                // The agreement and policy panels opened earlier must still be closed after the
                // cancellation flow.
                Assert.False(GameCtrl.GetInstance().userAgreementUI.activeSelf);
                Assert.False(GameCtrl.GetInstance().privacyPolicyUI.activeSelf);
                Assert.True(Engine.Exceptions.Count == 0, game.Screen.ToString());
            }
        }

        [Fact]
        public void InReviewModeSettingsShowTheContactLineInsteadOfAccountCancellationAndSignOut()
        {
            // This session stays in review mode, where settings show the contact line and hide
            // cancellation and sign-out.
            using (var game = Harness.ReturningPlayer().Open(2f))
            {
                game.Do("tap " + MainUI + "/settingBtn");
                Assert.True(game.Player.Resolve("MainCanvas/SettingUI/contactWay").activeSelf);
                Assert.False(game.Player.Resolve("MainCanvas/SettingUI/accountCancellationBtn").activeSelf);
                Assert.False(game.Player.Resolve("MainCanvas/SettingUI/signoutBtn").activeSelf);
            }
        }

        [Fact]
        public void TheProtectionNoticeAndHowToPlayOpenFromTheHomeScreen()
        {
            using (var game = Harness.ReturningPlayer().Open(2f))
            {
                game.Do("tap " + MainUI + "/protectionGuidelinesBtn");
                Assert.True(GameCtrl.GetInstance().protectionGuidelinesUI.activeSelf);
                game.Do("tap MainCanvas/ProtectionGuidelinesUI/okBtn");
                Assert.False(GameCtrl.GetInstance().protectionGuidelinesUI.activeSelf);
                // Acknowledging the notice stores isProtocolOK as 1 in PlayerPrefs.
                Assert.Equal(1, PlayerPrefs.GetInt("isProtocolOK"));

                game.Do("tap " + MainUI + "/howToPlayBtn");
                string rules = game.Find<Text>("MainCanvas/HowToPlayUI/textContent").text;
                Assert.StartsWith("玩法说明", rules);
                Assert.Contains("1.\u00A0", rules);
                game.Do("tap MainCanvas/HowToPlayUI/btnClose");
                Assert.False(GameCtrl.GetInstance().howToPlayUI.activeSelf);
                Assert.True(Engine.Exceptions.Count == 0, game.Screen.ToString());
            }
        }
    }
}
