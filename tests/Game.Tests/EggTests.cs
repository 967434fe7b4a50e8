/*
 * Covers what the home screen does with eggs. Tapping an egg slot asks the server for the egg's
 * info and opens the collect popup. Selling posts gainsell, then the shared receive popup adds the
 * amount to the red-packet total once its animation ends. A laying hen shows the accelerate
 * overlay instead, where accelerate taps, the receive bar and the ripe-now ad work through
 * accelerate and mature requests. ReturningPlayer sessions stay in review mode, which closes the
 * ad options, and sounds are checked through AudioSource.Played after clearing it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Eggs on the home screen: harvest and sell, gold eggs, rubbish, manual accelerate, ripe now, the
    /// receive bar, effects and sound.</summary>
    public class EggTests
    {
        const string Home = "MainCanvas/MainUIGroup/GameMenu";
        const string Collect = "MainCanvas/EggCollectUI";
        /// <summary>
        /// The canned total is 1280, the base for every sum checked below.
        /// </summary>
        const string Total = Home + "/MainUI/redpacketText";

        /// <summary>The hen still laying: 70 s of 600 left, no eggs to collect.</summary>
        static Dictionary<string, string> Laying()
        {
            // Both replacements must match the shipped JSON exactly, or the hen stays in its
            // shipped laid state.
            return new Dictionary<string, string>
            {
                ["game/egg.json"] = Harness.ShippedData("game/egg.json").Replace("\"is_layed\":true", "\"is_layed\":false")
                    .Replace("\"egg_now_grow_time\":0", "\"egg_now_grow_time\":70"),
            };
        }

        [Fact]
        public void ARipeEggIsHarvestedAndSoldAndTheTotalGrowsByItsPrice()
        {
            using (var game = Harness.ReturningPlayer().Open(2f))
            {
                // Slot 0 holds a normal egg (egg_type 0). Opening it sends one info request with
                // its position and type before the normal panel shows.
                game.Do("tap " + Home + "/eggArray/eggArray[0]");
                Assert.Contains("\"pos\":0,\"egg_type\":0", Assert.Single(game.Requests("game/egg/gain/info")));
                Assert.True(game.Player.Resolve(Collect + "/normalEggPanel").activeInHierarchy);
                Assert.False(game.Player.Resolve(Collect + "/goldEggPanel").activeSelf);
                Assert.Equal("X 50", game.Find<Text>(Collect + "/normalEggPanel/normalRedpacketpriceText").text);

                // Selling without an ad sends is_ad false, closes the collect popup and hands the
                // 50 to the receive popup.
                game.Do("tap " + Collect + "/normalEggPanel/normalSellBtn");
                Assert.Contains("\"pos\":0,\"egg_type\":0,\"is_ad\":false", Assert.Single(game.Requests("game/egg/gainsell")));
                Assert.False(GameCtrl.GetInstance().eggCollectUI.activeSelf);
                Assert.Equal("x 50", game.Find<Text>("MainCanvas/ReceiveCompleteUI/textReceiveNum").text);

                // The 2.5 s wait lets the receive animation finish before the total is read: 1280
                // + 50 = 1330. The sold slot's egg image is then hidden.
                game.Do("tap MainCanvas/ReceiveCompleteUI/sureBtn", 2.5f);
                Assert.False(GameCtrl.GetInstance().receiveCompleteUI.activeSelf);
                Assert.Equal("1330", game.Find<Text>(Total).text);
                Assert.False(game.Player.Resolve(Home + "/eggArray/eggArray[0]/imageEgg").activeSelf);
                Assert.True(Engine.Exceptions.Count == 0, game.Screen.ToString());
            }
        }

        [Fact]
        public void AGoldEggsDoubleIsClosedInReviewModeAndItsPlainCollectPaysWithTheSaleSound()
        {
            using (var game = Harness.ReturningPlayer().Open(2f))
            {
                // Cleared first, so only sounds from this test count.
                AudioSource.Played.Clear();
                game.Do("tap " + Home + "/eggArray/eggArray[1]");
                Assert.Contains("\"egg_type\":1", Assert.Single(game.Requests("game/egg/gain/info")));
                Assert.Equal(" 50", game.Find<Text>(Collect + "/goldEggPanel/goldRedpacketpriceText").text);
                // In review mode the gold panel's plain collect button starts hidden, and the
                // double button only toasts and sends no sale.
                Assert.False(game.Player.Resolve(Collect + "/goldEggPanel/goldNormalGetBtn").activeSelf);

                game.Do("tap " + Collect + "/goldEggPanel/goldMultipleGetBtn", 1.5f);
                Assert.Contains("[toast] 功能暂未开放", game.Screen.ToString());
                Assert.Empty(game.Requests("game/egg/gainsell"));

                game.Do("tap " + Collect + "/goldEggPanel/goldNormalGetBtn");
                Assert.Contains("\"pos\":1,\"egg_type\":1,\"is_ad\":false", Assert.Single(game.Requests("game/egg/gainsell")));
                game.Do("tap MainCanvas/ReceiveCompleteUI/sureBtn", 2.5f);
                Assert.Equal("1330", game.Find<Text>(Total).text);
                // With the shipped data the clock-in config's gold_eggs reads 3.
                Assert.Equal(3, GameMain.GetInstance().GetGameData().gameConfig.clockin_config.gold_eggs);
                Assert.Contains("sellApple", AudioSource.Played);
                Assert.True(Engine.Exceptions.Count == 0, game.Screen.ToString());
            }
        }

        [Fact]
        public void RubbishIsClearedAfterAnAdAndItsSlotEmpties()
        {
            using (var game = Harness.OutOfReviewMode())
            {
                // Slot 4 holds rubbish. Tapping it opens the rubbish panel directly, with no info
                // request.
                game.Do("tap " + Home + "/eggArray/eggArray[4]");
                Assert.True(game.Player.Resolve(Collect + "/rubbishPanel").activeInHierarchy);
                Assert.Empty(game.Requests("game/egg/gain/info"));

                // Cleaning plays an ad (2 s) and reports the cleanrubbish condition. It then sells
                // the slot as egg_type 2, which closes the popup and empties the slot.
                game.Do("tap " + Collect + "/rubbishPanel/nowCleanRubbishBtn", 2f);
                Assert.Contains("\"pos\":\"cleanrubbish\"", Assert.Single(game.Requests("condition/update")));
                Assert.Contains("\"pos\":4,\"egg_type\":2", Assert.Single(game.Requests("game/egg/gainsell")));
                Assert.False(GameCtrl.GetInstance().eggCollectUI.activeSelf);
                Assert.False(game.Player.Resolve(Home + "/eggArray/eggArray[4]/imageEgg").activeSelf);
                Assert.True(Engine.Exceptions.Count == 0, game.Screen.ToString());
            }
        }

        [Fact]
        public void EightTapsOnTheAccelerateButtonShortenTheLayingAndTheEggsAreLaid()
        {
            var data = Laying();
            // The 60/40 odds between tips states 1 and 0 become state 1 at 100, so the drawn tap
            // always opens the reward tips. Replace changes every copy of that fragment in the
            // file, the receive bar's popups included.
            data["game/relateconfig.json"] = Harness.ShippedData("game/relateconfig.json")
                .Replace("{\"acc_tips_state\":1,\"probability\":60},{\"acc_tips_state\":0,\"probability\":40}", "{\"acc_tips_state\":1,\"probability\":100}");
            using (var game = Harness.ReturningPlayer(data))
            {
                PlayerPrefs.SetInt("manual_random_value", 3); // the tap that opens the tips, drawn in the last session
                game.Open(2f);
                // While the hen is laying, the accelerate overlay shows on the chicken.
                Assert.True(game.Player.Resolve(Home + "/chicken/accelerateLayEgg").activeSelf);

                // After three taps the tips popup offers 30, and accepting it lifts the total to
                // 1280 + 30 = 1310.
                for (int i = 0; i < 3; i++) game.Do("tap " + Home + "/MainUI/accelerateBtn", 0.2f);
                Assert.True(GameCtrl.GetInstance().accelerateTipsUI.gameObject.activeSelf);
                Assert.Equal("30", game.Find<Text>("MainCanvas/AccelerateTipsUI/redOrProObj/tipsTypeValueText").text);
                game.Do("tap MainCanvas/AccelerateTipsUI/redOrProObj/sureGetBtn", 2.5f);
                Assert.Equal("1310", game.Find<Text>(Total).text);

                // Taps four to eight complete the run. After the wait, a single accelerate request
                // carries accelerate_times 75 and the 30 paid, and the eggs are laid, with slot 0
                // showing sprite 1.
                for (int i = 3; i < 8; i++) game.Do("tap " + Home + "/MainUI/accelerateBtn", 0.2f);
                game.Wait(2.5f);
                Assert.Contains("\"accelerate_times\":75,\"red_packet\":\"30\"", Assert.Single(game.Requests("game/egg/accelerate")));
                Assert.False(game.Player.Resolve(Home + "/chicken/accelerateLayEgg").activeSelf);
                Assert.True(game.Player.Resolve(Home + "/eggArray").activeSelf);
                Assert.Equal("eggSpriteArray[1]", game.Find<Image>(Home + "/eggArray/eggArray[0]/imageEgg").sprite.name);
                // Each tap's energy burst came from the pool and went back to it.
                var energies = game.Player.Resolve("EffectsManager/energyParentObj").GetComponentsInChildren<Energy>(true);
                // The true argument includes inactive objects, so every pooled burst is counted
                // and each one must be inactive again.
                Assert.True(energies.Length >= 10 && energies.All(e => !e.gameObject.activeSelf));

                // The receive bar's popup then pays its own reward, not the accelerate tips' 30.
                int total = int.Parse(game.Find<Text>(Total).text);
                // Taps the receive bar at most eight times and stops as soon as its popup opens.
                for (int i = 0; i < 8 && !GameCtrl.GetInstance().accelerateTipsUI.gameObject.activeSelf; i++)
                    game.Do("tap " + Home + "/MainUI/receiveBtn", 0.2f);
                Assert.Equal("50", game.Find<Text>("MainCanvas/AccelerateTipsUI/redOrProObj/tipsTypeValueText").text);
                game.Do("tap MainCanvas/AccelerateTipsUI/redOrProObj/sureGetBtn", 2.5f);
                // The receive bar's payout sends accelerate_times 0 with its 50, and the total
                // rises by exactly that amount.
                Assert.Contains("\"accelerate_times\":0,\"red_packet\":\"50\"", game.Requests("game/egg/accelerate").Last());
                Assert.Equal((total + 50).ToString(), game.Find<Text>(Total).text);
                Assert.True(Engine.Exceptions.Count == 0, game.Screen.ToString());
            }
        }

        [Fact]
        public void TheAccelerateCooldownCountsOneSecondASecondWhenTheLayingStateIsRefreshedAgain()
        {
            var data = Laying();
            data["game/egg.json"] = data["game/egg.json"].Replace("\"egg_now_grow_time\":70", "\"egg_now_grow_time\":590");
            using (var game = Harness.ReturningPlayer(data).Open(2f))
            {
                // The refresh event is emitted again after opening, and the cooldown must still
                // drop one second per second.
                EventBus.GetInstance().Emit(EventDef.REFRESH_LAY_EGG_STATE);
                game.Wait(3f);
                string left = game.Find<Text>(Home + "/MainUI/accelerateIntervalMask/accelerateIntervalText").text;
                // The label is mm:ss. After the 3 s wait its seconds must be 45 to 47, which
                // allows for frame timing, and a countdown running faster would fall below that
                // range.
                Assert.InRange(int.Parse(left.Split(':')[1]), 45, 47);
                Assert.True(Engine.Exceptions.Count == 0, game.Screen.ToString());
            }
        }

        [Fact]
        public void InReviewModeRipeNowOnlyToasts()
        {
            using (var game = Harness.ReturningPlayer(Laying()).Open(2f))
            {
                game.Do("tap " + Home + "/chicken/accelerateLayEgg/accelerateVideoBtn");
                Assert.Contains("[toast] 功能暂未开放", game.Screen.ToString());
                Assert.Empty(game.Requests("game/egg/mature"));
            }
        }

        [Fact]
        public void RipeNowPlaysAnAdAndTheEggsRipen()
        {
            using (var game = Harness.OutOfReviewMode(Laying()))
            {
                AudioSource.Played.Clear();
                // Out of review mode the button plays an ad (2 s), reports the ripenow condition
                // and sends mature. The overlay hides, slot 3 gets the laid sprite and the win
                // sound plays.
                game.Do("tap " + Home + "/chicken/accelerateLayEgg/accelerateVideoBtn", 2f);
                Assert.Contains("\"pos\":\"ripenow\"", Assert.Single(game.Requests("condition/update")));
                Assert.Single(game.Requests("game/egg/mature"));
                Assert.False(game.Player.Resolve(Home + "/chicken/accelerateLayEgg").activeSelf);
                Assert.True(game.Player.Resolve(Home + "/eggArray").activeSelf);
                Assert.Equal("eggSpriteArray[1]", game.Find<Image>(Home + "/eggArray/eggArray[3]/imageEgg").sprite.name);
                Assert.Contains("win", AudioSource.Played);
                Assert.True(Engine.Exceptions.Count == 0, game.Screen.ToString());
            }
        }

        [Fact]
        public void TheReceiveBarsRandomTapPaysItsCoinsAndTheFullBarReportsThem()
        {
            var data = new Dictionary<string, string>
            {
                ["game/relateconfig.json"] = Harness.ShippedData("game/relateconfig.json")
                    .Replace("{\"reward\":50,\"popups\":[{\"acc_tips_state\":1,\"probability\":60},{\"acc_tips_state\":0,\"probability\":40}]}",
                             "{\"reward\":50,\"popups\":[{\"acc_tips_state\":2,\"probability\":100}]}"),
            };
            using (var game = Harness.ReturningPlayer(data).Open(2f))
            {
                // Seven taps send nothing. The eighth fills the bar, shows a +50 effect and sends
                // one accelerate request.
                for (int i = 0; i < 7; i++) game.Do("tap " + Home + "/MainUI/receiveBtn", 0.2f);
                Assert.Empty(game.Requests("game/egg/accelerate"));

                game.Do("tap " + Home + "/MainUI/receiveBtn", 0.2f);
                Assert.Contains("\"+50\"", game.Show("EffectsManager"));
                Assert.Contains("\"accelerate_times\":0,\"red_packet\":\"50\"", Assert.Single(game.Requests("game/egg/accelerate")));
                game.Wait(2.5f);
                // Once the effect ends the total is 1280 + 50 and the used-times counter is 1. The
                // current popup reward then reads 30, not the 50 just paid.
                Assert.Equal("1330", game.Find<Text>(Total).text);
                Assert.Equal(1, GameMain.GetInstance().GetGameData().config.egg_accelerate_used_times);
                Assert.Equal(30, AccelerateManager.GetInstance().CurPopupReward.reward);
                Assert.True(Engine.Exceptions.Count == 0, game.Screen.ToString());
            }
        }

        [Fact]
        public void ASaleTheServerRefusesClosesThePopupKeepsTheTotalAndRefetches()
        {
            // gainsell replies with code 1. The client shows its network toast and closes both
            // popups. It fetches the packet once and the egg state a second time, and leaves the
            // total at 1280 with slot 2's egg still shown.
            var data = new Dictionary<string, string> { ["game/egg/gainsell.json"] = "{\"code\":1,\"msg\":\"egg gone\",\"data\":{}}" };
            using (var game = Harness.ReturningPlayer(data).Open(2f))
            {
                game.Do("tap " + Home + "/eggArray/eggArray[2]");
                game.Do("tap " + Collect + "/normalEggPanel/normalSellBtn", 2.5f);
                Assert.Contains("[toast] 网络状况不好,请稍后", game.Screen.ToString());
                Assert.False(GameCtrl.GetInstance().eggCollectUI.activeSelf);
                Assert.False(GameCtrl.GetInstance().receiveCompleteUI.activeSelf);
                Assert.Single(game.Requests("user/packet"));
                Assert.Equal(2, game.Requests("game/egg").Count);
                Assert.Equal("1280", game.Find<Text>(Total).text);
                Assert.True(game.Player.Resolve(Home + "/eggArray/eggArray[2]/imageEgg").activeSelf);
            }
        }
    }
}
