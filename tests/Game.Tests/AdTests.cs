/*
 * Drives the game's ad and red-packet features end to end through Harness: each test starts the
 * game out of review mode, on the shipped data or on copies edited by Config, then taps scene
 * paths and lets seconds pass with game.Do and game.Wait. Results are read back from the requests
 * the game sent to each endpoint, from which panels are active, and from the texts and sprites
 * those panels show. Config edits only relateconfig.json, and a test that needs another file adds
 * it to the same dictionary. Every test ends by requiring Engine.Exceptions to be empty, with the
 * screen text as the failure message.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Ads and red packets: the reward ad, red packets, bubbles, the online reward, the interstitial and
    /// the feed ad. Review mode hides them, so each test turns it off once the scene has woken.</summary>
    public class AdTests
    {
        /// <summary>
        /// Scene paths from the root; the tests append child names to them. Grateful is the panel a
        /// given-up packet leads to, and Receive is the panel a claim leads to.
        /// </summary>
        const string MainUI = "MainCanvas/MainUIGroup/GameMenu/MainUI";
        const string RedPacket = "MainCanvas/RedPacketUI";
        const string Grateful = "MainCanvas/RedPackeGratefultUI";
        const string Receive = "MainCanvas/ReceiveCompleteUI";

        /// <summary>The shipped game config with some of its values replaced.</summary>
        static Dictionary<string, string> Config(params (string from, string to)[] edits)
        {
            // Starts from the shipped text, so a test's config differs from the real one only by
            // its edits.
            string text = Harness.ShippedData("game/relateconfig.json");
            foreach (var (from, to) in edits)
            {
                // Fails the test if the snippet is no longer in the text, so an edit that matches
                // nothing cannot pass unnoticed. Replace then changes every occurrence, and each
                // later edit sees the earlier ones.
                Assert.Contains(from, text);
                text = text.Replace(from, to);
            }
            // Keyed by data path, the form in which the tests pass data to
            // Harness.OutOfReviewMode. The login-packet test adds game/egg.json to it.
            return new Dictionary<string, string> { ["game/relateconfig.json"] = text };
        }

        /// <summary>
        /// Uses activeInHierarchy, so a panel under an inactive parent counts as hidden.
        /// </summary>
        bool Shown(Harness game, string path) { return game.Player.Resolve(path).activeInHierarchy; }

        [Fact]
        public void AWatchedRewardAdIsReportedAndItsRewardReachesTheCallerWithinTheDailyCapAndCooldown()
        {
            // With day_times 1 and day_limit 2, the first ad plays, the next one waits, and the
            // one after the wait is the second and last of the day. Every interval of 300 in the
            // config becomes 1, which includes the online reward's cooldown.
            var data = Config(("\"ecpm_config\":{\"day_times\":30,\"day_limit\":100", "\"ecpm_config\":{\"day_times\":1,\"day_limit\":2"),
                ("\"interval\":300", "\"interval\":1"));
            using (var game = Harness.OutOfReviewMode(data))
            {
                // The online reward is the caller: its own cooldown is cut to 1 s.
                game.Do("tap " + MainUI + "/onLineRewardBtn", 1f);
                // The ad is logged against the online reward, the feature that asked for it.
                Assert.Contains("\"pos\":\"onlinereward\"", Assert.Single(game.Requests("condition/update")));
                string report = Assert.Single(game.Requests("game/ad/ecpm/reward"));
                // An ecpm of 15 is under the 20 named below, so the 5 s wait applies once
                // day_times is passed.
                Assert.Contains("\"ecpm\":\"15\"", report);
                Assert.Contains("\"trans_uuid\":\"show-", report);
                Assert.Contains("\"slot_id\":\"reward\"", report);
                // The packet reward carries this ad's cost of 300.
                Assert.Contains("\"cost\":300", Assert.Single(game.Requests("game/packet/reward")));
                game.Do("tap " + Receive + "/sureBtn", 1f);

                // Past day_times an ad under 20 waits 5 s; after that it plays.
                game.Do("tap " + MainUI + "/onLineRewardBtn", 1f);
                Assert.Contains("[toast] 广告播放过于频繁，请稍后5s后再试", game.Screen.ToString());
                // Still one report, so the refused tap played no ad.
                Assert.Single(game.Requests("game/ad/ecpm/reward"));
                game.Wait(5f);
                game.Do("tap " + MainUI + "/onLineRewardBtn", 1f);
                // The count reaches 2, the edited day_limit, so the next tap is refused.
                Assert.Equal(2, game.Requests("game/ad/ecpm/reward").Count);
                game.Do("tap " + Receive + "/sureBtn", 1f);

                // day_limit ads a day.
                game.Do("tap " + MainUI + "/onLineRewardBtn", 1f);
                Assert.Contains("[toast] 视频观看已达上限，请明天再播！", game.Screen.ToString());
                Assert.Equal(2, game.Requests("game/ad/ecpm/reward").Count);
                Assert.True(Engine.Exceptions.Count == 0, game.Screen.ToString());
            }
        }

        [Fact]
        public void ASurpriseEggsPacketPlaysAnAdAndSellsTheEggForTheAdsReward()
        {
            using (var game = Harness.OutOfReviewMode())
            {
                game.Do("tap MainCanvas/MainUIGroup/GameMenu/eggArray/eggArray[3]", 1f);
                Assert.True(Shown(game, RedPacket));
                // Egg slot 3 opens the packet with the fourth title sprite, index 3.
                Assert.Equal("titleSpriteArr[3]", game.Find<Image>(RedPacket + "/titleImg").sprite.name);

                game.Do("tap " + RedPacket + "/getBtn", 1f);
                string sell = Assert.Single(game.Requests("game/egg/gainsell"));
                // The sale names slot 3 and egg type 3, marks it paid by ad and carries the ad's
                // cost of 300, which the receive panel shows as x 300.
                Assert.Contains("\"pos\":3,\"egg_type\":3,\"is_ad\":true,\"cost\":300", sell);
                Assert.False(Shown(game, RedPacket));
                Assert.Equal("x 300", game.Find<Text>(Receive + "/textReceiveNum").text);
                // The dialog's scale is back at one within the second the tap step allowed.
                Assert.Equal(Vector3.one, game.Find<ReceiveCompleteUI>(Receive).dlg.transform.localScale);
                // activeSelf checks the egg image itself, so this shows the sold egg is gone from
                // its slot.
                Assert.False(game.Player.Resolve("MainCanvas/MainUIGroup/GameMenu/eggArray/eggArray[3]/imageEgg").activeSelf);
                Assert.True(Engine.Exceptions.Count == 0, game.Screen.ToString());
            }
        }

        [Fact]
        public void TheNewUsersLoginPacketAndTheWindfallPacketAreClaimedThroughThePacketReward()
        {
            // login_reward goes to false here and is_new_user to 2 in egg.json below, and with
            // these edits the login packet is up as soon as the game wakes. The windfall interval
            // drops from 180 to 2 s.
            var data = Config(("\"login_reward\":true", "\"login_reward\":false"), ("\"windfall_config\":{\"interval\":180}", "\"windfall_config\":{\"interval\":2}"));
            data["game/egg.json"] = Harness.ShippedData("game/egg.json").Replace("\"is_new_user\":0", "\"is_new_user\":2");
            using (var game = Harness.OutOfReviewMode(data))
            {
                Assert.True(Shown(game, RedPacket));
                Assert.Equal("titleSpriteArr[0]", game.Find<Image>(RedPacket + "/titleImg").sprite.name);
                game.Do("tap " + RedPacket + "/getBtn", 1f);
                // packet_type 1 is the login packet, claimed once for 300.
                Assert.Contains("\"packet_type\":1,\"reward_times\":1,\"cost\":300", Assert.Single(game.Requests("game/packet/reward")));
                Assert.Equal("x 300", game.Find<Text>(Receive + "/textReceiveNum").text);
                game.Do("tap " + Receive + "/sureBtn", 1f);
                Assert.False(Shown(game, RedPacket));

                // Matches the edited windfall interval of 2 s. The next packet has title sprite 1
                // and packet_type 2.
                game.Wait(2f);
                Assert.True(Shown(game, RedPacket));
                Assert.Equal("titleSpriteArr[1]", game.Find<Image>(RedPacket + "/titleImg").sprite.name);
                game.Do("tap " + RedPacket + "/getBtn", 1f);
                // Uses Last, since the login claim already made one packet reward request.
                Assert.Contains("\"packet_type\":2,", game.Requests("game/packet/reward").Last());
                Assert.True(Shown(game, Receive));
                Assert.True(Engine.Exceptions.Count == 0, game.Screen.ToString());
            }
        }

        [Fact]
        public void EveryNthPacketIsTheGratefulGoldenEggWhoseTapsPlayAnAdForItsExtraReward()
        {
            // With grateful interval 2 and windfall 1 s, a packet is up at start, and giving it up
            // brings the grateful panel.
            var data = Config(("\"grateful_config\":{\"interval\":5", "\"grateful_config\":{\"interval\":2"), ("\"windfall_config\":{\"interval\":180}", "\"windfall_config\":{\"interval\":1}"));
            using (var game = Harness.OutOfReviewMode(data))
            {
                Assert.True(Shown(game, RedPacket));
                game.Do("tap " + RedPacket + "/giveupBtn", 1.5f);
                Assert.False(Shown(game, RedPacket));
                Assert.True(Shown(game, Grateful));
                // The extra amount on the grateful panel reappears on the receive panel as
                // extraText below.
                Assert.Equal("100", game.Find<Text>(Grateful + "/extraText").text);

                // Taps addBtn every 0.3 s, at most 6 times, and stops as soon as a packet reward
                // request is sent, so the test does not depend on an exact tap count.
                for (int i = 0; i < 6 && game.Requests("game/packet/reward").Count == 0; i++)
                    game.Do("tap " + Grateful + "/addBtn", 0.3f);
                game.Wait(1f);
                // packet_type 5 is the grateful packet. The receive panel shows x 200 with an
                // extra of 100.
                Assert.Contains("\"packet_type\":5,", Assert.Single(game.Requests("game/packet/reward")));
                Assert.False(Shown(game, Grateful));
                Assert.Equal("x 200", game.Find<Text>(Receive + "/textReceiveNum").text);
                Assert.Equal("100", game.Find<Text>(Receive + "/extraText").text);
                Assert.True(Engine.Exceptions.Count == 0, game.Screen.ToString());
            }
        }

        [Fact]
        public void ABubbleShowsWhenItsTimeComesItsPacketIsClaimedThroughAnAdAndItComesBackAtItsNextTime()
        {
            // The first list entry drops from 30 to 1 and the fourth from 120 to 2, while 60 and
            // 90 stay.
            var data = Config(("\"list\":[30,60,90,120,", "\"list\":[1,60,90,2,"));
            using (var game = Harness.OutOfReviewMode(data))
            {
                // One second matches the edited first entry of the list.
                game.Wait(1f);
                Assert.True(Shown(game, MainUI + "/bubbleArr[0]"));
                Assert.False(Shown(game, MainUI + "/bubbleArr[1]"));
                game.Do("tap " + MainUI + "/bubbleArr[0]/randomRewardBtn", 1f);
                Assert.Equal("titleSpriteArr[2]", game.Find<Image>(RedPacket + "/titleImg").sprite.name);
                game.Do("tap " + RedPacket + "/getBtn", 1f);
                Assert.Contains("\"packet_type\":3,", Assert.Single(game.Requests("game/packet/reward")));
                Assert.Equal("x 300", game.Find<Text>(Receive + "/textReceiveNum").text);
                Assert.False(Shown(game, MainUI + "/bubbleArr[0]"));
                // used_times is read from the live game config through GameMain, and one claim has
                // raised it to 1.
                Assert.Equal(1, GameMain.GetInstance().GetGameData().gameConfig.bubble_config.used_times);
                // Two seconds matches the fourth list entry, which was edited to 2.
                game.Wait(2f);
                Assert.True(Shown(game, MainUI + "/bubbleArr[0]"));
                Assert.False(Shown(game, MainUI + "/bubbleArr[1]"));
                Assert.True(Engine.Exceptions.Count == 0, game.Screen.ToString());
            }
        }

        [Fact]
        public void ASecondBubbleResetKeepsOneCountdownAndABubbleClaimedNearTheDailyCapStaysGone()
        {
            // day_times drops from 10 to 3, and the first three list entries become 1, 4 and 60.
            var data = Config(("\"bubble_config\":{\"day_times\":10,\"used_times\":0,\"list\":[30,60,90,", "\"bubble_config\":{\"day_times\":3,\"used_times\":0,\"list\":[1,4,60,"));
            using (var game = Harness.OutOfReviewMode(data))
            {
                // A second reset of the bubble timer. Only one countdown may follow it, so after
                // 1.5 s bubble 0 alone is up.
                EventBus.GetInstance().Emit(EventDef.RESET_REDPACKET_TIME);
                game.Wait(1.5f);
                Assert.True(Shown(game, MainUI + "/bubbleArr[0]"));
                Assert.False(Shown(game, MainUI + "/bubbleArr[1]"));

                game.Do("tap " + MainUI + "/bubbleArr[0]/randomRewardBtn", 1f);
                game.Do("tap " + RedPacket + "/getBtn", 1f);
                Assert.Equal(1, GameMain.GetInstance().GetGameData().gameConfig.bubble_config.used_times);
                // After 2 more seconds, bubble 1 is up while the just-claimed bubble 0 and bubble
                // 2 stay hidden.
                game.Wait(2f);
                Assert.True(Shown(game, MainUI + "/bubbleArr[1]"));
                Assert.False(Shown(game, MainUI + "/bubbleArr[0]"));
                Assert.False(Shown(game, MainUI + "/bubbleArr[2]"));
                Assert.True(Engine.Exceptions.Count == 0, game.Screen.ToString());
            }
        }

        [Fact]
        public void TheOnlineRewardPaysTheServersPriceThenCoolsDownUntilItsDailyTimesAreUsed()
        {
            // Allows one online reward a day. The 300 s cooldown is left as shipped.
            var data = Config(("\"online_config\":{\"day_times\":5", "\"online_config\":{\"day_times\":1"));
            using (var game = Harness.OutOfReviewMode(data))
            {
                game.Do("tap " + MainUI + "/onLineRewardBtn", 1f);
                Assert.Contains("\"packet_type\":4,", Assert.Single(game.Requests("game/packet/reward")));
                // 88 is the price the server pays for this reward, not the 300 seen in the other
                // rewards.
                Assert.Equal("x 88", game.Find<Text>(Receive + "/textReceiveNum").text);
                Assert.True(Shown(game, MainUI + "/onlineRewardIntervalMask"));
                // The shipped 300 s cooldown less the 1 s of the tap step leaves 299 s, which
                // shows as 04:59.
                Assert.Equal("04:59", game.Find<Text>(MainUI + "/onlineRewardIntervalText").text);
                game.Do("tap " + Receive + "/sureBtn", 1f);

                game.Do("tap " + MainUI + "/onLineRewardBtn", 1f);
                Assert.Contains("[toast] 在线奖励今日已领取完毕！", game.Screen.ToString());
                // Still the one ad report from the first tap, so the refused claim played no ad.
                Assert.Single(game.Requests("game/ad/ecpm/reward"));
                Assert.True(Engine.Exceptions.Count == 0, game.Screen.ToString());
            }
        }

        [Fact]
        public void ARewardPopupBringsTheInterstitialThenTheFeedAdWhoseCloseButtonTakesItDown()
        {
            using (var game = Harness.OutOfReviewMode())
            {
                // The short 0.3 s step shows the state before the feed ad's close button appears.
                game.Do("tap " + MainUI + "/onLineRewardBtn", 0.3f);
                Assert.True(Shown(game, Receive));
                Assert.False(Shown(game, "MainCanvas/flowCloseBtn"));
                game.Wait(1f);
                // Within the following second the interstitial has closed and the feed ad's close
                // button is up.
                Assert.Contains("插屏关闭", game.Screen.ToString());
                Assert.True(Shown(game, "MainCanvas/flowCloseBtn"));

                game.Do("tap MainCanvas/flowCloseBtn");
                Assert.False(Shown(game, "MainCanvas/flowCloseBtn"));
                // isReadyToShow reports the flow slot ready again after the close.
                Assert.True(MySentManager.GetInstance().isReadyToShow("flow"));
                Assert.True(Engine.Exceptions.Count == 0, game.Screen.ToString());
            }
        }
    }
}
