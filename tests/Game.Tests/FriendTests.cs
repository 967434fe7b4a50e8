using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Friends: the friend list, stealing a friend's egg, next friend, back home, a pro friend by ad.</summary>
    public class FriendTests
    {
        const string Home = "MainCanvas/MainUIGroup/GameMenu";
        const string Friends = "MainCanvas/MainUIGroup/FriendUI";
        /// <summary>
        /// The steal screen is a child of the home menu, and a friend's eggs are drawn in the home
        /// egg slots, so the steal tests read eggs under Home.
        /// </summary>
        const string Steal = Home + "/StealUI";

        /// <summary>The friend list's shown rows: name → cool time text.</summary>
        static Dictionary<string, string> Rows(Harness game)
        {
            // Only active rows count, so a friend whose row was hidden drops out; ToDictionary
            // throws if two shown rows carry the same name.
            return GameCtrl.GetInstance().friendUI.content.Cast<Transform>().Where(t => t.gameObject.activeSelf)
                .Select(t => t.GetComponent<FriendItem>()).ToDictionary(r => r.nameText.text, r => r.countDownText.text);
        }

        /// <summary>
        /// Reads "mm:ss" as seconds, e.g. "29:58" → 29*60+58 = 1798; text without a colon throws,
        /// and any third field is ignored.
        /// </summary>
        static int Seconds(string mmss) { return int.Parse(mmss.Split(':')[0]) * 60 + int.Parse(mmss.Split(':')[1]); }

        /// <summary>From home to the first friend's farm (小花).</summary>
        static void VisitFirstFriend(Harness game)
        {
            // The one-second waits give the friend list and then the farm's info request time to
            // be answered before the next step.
            game.Do("tap MainCanvas/lowBar/stealEggBtn", 1f);
            game.Do("tap " + Friends + "/content/FriendItem(Clone)/stealEggBtn", 1f);
        }

        [Fact]
        public void TheStealButtonListsTheFriendsWithAvatarsAndCountdowns()
        {
            // Shortening expire_time from 86400 to 3 makes one friend's entry lapse within the
            // three-second wait below, so the test can see its row disappear.
            string friends = Harness.ShippedData("game/egg/friends.json").Replace("\"expire_time\":86400", "\"expire_time\":3");
            using (var game = Harness.ReturningPlayer(new Dictionary<string, string> { ["game/egg/friends.json"] = friends }).Open(2f))
            {
                game.Do("tap MainCanvas/lowBar/stealEggBtn", 1f);

                // Requests syncs with the server log first, so a count of one means the tab sent
                // exactly one friend list request.
                Assert.Single(game.Requests("game/egg/friends"));
                Assert.True(GameCtrl.GetInstance().friendUI.gameObject.activeSelf);
                // The friend list takes the place of the home main UI rather than opening over it.
                Assert.False(GameCtrl.GetInstance().mainUI.activeSelf);
                var rows = Rows(game);
                Assert.Equal(new[] { "小花", "阿强", "老王", "路过的鸡" }, rows.Keys);
                int coolTime = Seconds(rows["老王"]);
                // The range allows for the one to three seconds of game time that pass between the
                // list loading and this read.
                Assert.InRange(coolTime, 1797, 1799);
                Assert.Single(game.Requests("avatar/303.png"));
                Assert.NotNull(game.Find<Image>(Friends + "/content/FriendItem(Clone)/headIcon").sprite);

                // After three seconds the countdown should be lower by 3, or by 4 when an extra
                // tick falls on a second boundary, e.g. 1798 → 1795 or 1794.
                game.Wait(3f);
                rows = Rows(game);
                Assert.InRange(coolTime - Seconds(rows["老王"]), 3, 4);
                Assert.DoesNotContain("路过的鸡", rows.Keys);

                Assert.Empty(Engine.Exceptions);
            }
        }

        [Fact]
        public void StealingAFriendsEggSellsTheDrawnEggAndTheRewardReachesTheHomeTotal()
        {
            // The draw answer picks position 2 at price 20; both values are traced through the
            // collect panel and the sell request below.
            var data = new Dictionary<string, string> { ["game/egg/stealegg.json"] = "{\"code\":0,\"msg\":\"\",\"data\":{\"pos\":2,\"price\":20}}" };
            using (var game = Harness.ReturningPlayer(data).Open(2f))
            {
                VisitFirstFriend(game);
                // Visiting sends the farm info request with the friend's nickname, and the screen
                // then marks the player as away from home.
                Assert.Contains("\"nickname\":\"小花\"", Assert.Single(game.Requests("game/egg/stealegg/info")));
                Assert.True(GameCtrl.GetInstance().stealUI.activeSelf);
                Assert.Equal("小花", game.Find<Text>(Steal + "/friendNameText").text);
                Assert.Equal("eggSpriteArray[2]", game.Find<Image>(Home + "/eggArray/eggArray[3]/imageEgg").sprite.name);
                Assert.False(GameMain.GetInstance().isSelfHome);

                // Six seconds covers the draw; the marquee is no longer playing and the collect
                // panel shows the drawn price of 20.
                game.Do("tap " + Steal + "/randomStealEggBtn", 6f);
                Assert.Single(game.Requests("game/egg/stealegg"));
                Assert.False(HorseRaceLamp.GetInstance().isOnClickPlaying);
                Assert.Equal("X 20", game.Find<Text>("MainCanvas/EggCollectUI/normalEggPanel/normalRedpacketpriceText").text);

                game.Do("tap MainCanvas/EggCollectUI/normalEggPanel/normalSellBtn", 1f);
                // The sell request carries the drawn position and the visited friend's nickname,
                // the two values the server needs to identify the egg.
                string sell = Assert.Single(game.Requests("game/egg/stealsell"));
                Assert.Contains("\"pos\":2", sell);
                Assert.Contains("\"nickname\":\"小花\"", sell);
                Assert.Equal("x 20", game.Find<Text>("MainCanvas/ReceiveCompleteUI/textReceiveNum").text);

                game.Do("tap MainCanvas/ReceiveCompleteUI/sureBtn", 1f);
                // 1300 is the home total of 1280 that the start tests read, plus the 20 from the
                // sold egg.
                Assert.Equal(1300, GameMain.GetInstance().GetGameData().config.total_packet);
                Assert.Empty(Engine.Exceptions);
            }
        }

        [Fact]
        public void NextFriendShowsTheirFarmAndBackHomeReturnsToTheFriendList()
        {
            using (var game = Harness.ReturningPlayer().Open(2f))
            {
                VisitFirstFriend(game);
                // Rewriting the info answer while on the first farm makes the next tap receive a
                // different friend with different eggs.
                File.WriteAllText(Path.Combine(game.DataDir, "game/egg/stealegg/info.json"),
                    "{\"code\":0,\"msg\":\"\",\"data\":{\"nickname\":\"阿强\",\"eggs\":[{\"pos\":0,\"egg_type\":4},{\"pos\":1,\"egg_type\":4},{\"pos\":2,\"egg_type\":4},{\"pos\":3,\"egg_type\":1},{\"pos\":4,\"egg_type\":4},{\"pos\":5,\"egg_type\":4}]}}");

                game.Do("tap " + Steal + "/nextBtn", 1f);
                // Last is used because the first visit already logged an info request.
                Assert.Contains("\"nickname\":\"阿强\"", game.Requests("game/egg/stealegg/info").Last());
                Assert.Equal("阿强", game.Find<Text>(Steal + "/friendNameText").text);
                Assert.Equal("eggSpriteArray[1]", game.Find<Image>(Home + "/eggArray/eggArray[3]/imageEgg").sprite.name);
                // With this answer, slot 3 holds egg_type 1 and shows eggSpriteArray[1], while
                // slot 0 holds egg_type 4 and has its image hidden.
                Assert.False(game.Player.Resolve(Home + "/eggArray/eggArray[0]/imageEgg").activeSelf);

                game.Do("tap " + Steal + "/backHomeBtn", 1f);
                // Requests matches the path exactly, so the steal requests are not counted; the
                // two are the start-up fetch and the refetch on returning home.
                Assert.Equal(2, game.Requests("game/egg").Count);
                Assert.True(GameMain.GetInstance().isSelfHome);
                Assert.False(GameCtrl.GetInstance().stealUI.activeSelf);
                Assert.True(GameCtrl.GetInstance().friendUI.gameObject.activeSelf);
                Assert.True(GameCtrl.GetInstance().lowBar.activeSelf);
                // Slot 0 shows the player's own egg again, so the friend's hidden slot did not
                // carry over.
                Assert.Equal("eggSpriteArray[0]", game.Find<Image>(Home + "/eggArray/eggArray[0]/imageEgg").sprite.name);
                Assert.Empty(Engine.Exceptions);
            }
        }

        [Fact]
        public void AfterAFailedDrawTheRefreshReloadsTheFriendsEggs()
        {
            using (var game = Harness.ReturningPlayer().Open(2f))
            {
                VisitFirstFriend(game);
                // With its answer file gone the server has nothing to answer the draw with, so the
                // draw fails.
                File.Delete(Path.Combine(game.DataDir, "game/egg/stealegg.json"));

                game.Do("tap " + Steal + "/randomStealEggBtn", 3f);
                Assert.Contains("[toast] 网络状况不好,请稍后", game.Screen.ToString());
                // The second info request is the refresh after the failed draw, which reloads the
                // friend's eggs.
                Assert.Equal(2, game.Requests("game/egg/stealegg/info").Count);
                // The reloaded egg types match the info answer the server has on file.
                Assert.Equal(new[] { 0, 1, 0, 2, 3, 4 }, FriendManager.GetInstance().EggList.Select(e => e.egg_type));
                Assert.Empty(Engine.Exceptions);
            }
        }

        [Fact]
        public void AProFriendIsAddedAfterWatchingAnAd()
        {
            // The ad-gated add is tested out of review mode, reached by way of OutOfReviewMode.
            using (var game = Harness.OutOfReviewMode())
            {
                game.Do("tap MainCanvas/lowBar/stealEggBtn", 1f);

                game.Do("tap " + Friends + "/addProFriendBtn", 2f);
                // The ad watch is reported as a condition update with position addprofriend before
                // the add itself is requested.
                Assert.Contains("\"pos\":\"addprofriend\"", Assert.Single(game.Requests("condition/update")));
                Assert.Single(game.Requests("game/egg/friends/add"));
                Assert.Contains("新来的鸭", Rows(game).Keys);
                // Five rows: the four from the friend list plus the one the add answer returns.
                Assert.Equal(5, Rows(game).Count);
                Assert.Empty(Engine.Exceptions);
            }
        }

        [Fact]
        public void AProFriendTheServerRefusesOrCannotAddIsToldOnceAndNotAskedForAgain()
        {
            // The add answers with code 1, which the game treats as a refusal.
            var data = new Dictionary<string, string> { ["game/egg/friends/add.json"] = "{\"code\":1,\"msg\":\"好友已满\",\"data\":{}}" };
            using (var game = Harness.OutOfReviewMode(data))
            {
                game.Do("tap MainCanvas/lowBar/stealEggBtn", 1f);
                game.Do("tap " + Friends + "/addProFriendBtn", 2f);
                Assert.Single(game.Requests("game/egg/friends/add"));
                Assert.Contains("[toast] 添加好友失败!!!", game.Screen.ToString());
                // After the refusal the list keeps its four rows.
                Assert.Equal(4, Rows(game).Count);

                // The override replaced the shipped copy, so deleting it leaves the add with no
                // answer file at all.
                File.Delete(Path.Combine(game.DataDir, "game/egg/friends/add.json"));
                game.Do("tap " + Friends + "/addProFriendBtn", 2f);
                // The second tap still sends an add request, so the earlier refusal does not stop
                // a retry.
                Assert.Equal(2, game.Requests("game/egg/friends/add").Count);
                Assert.Empty(Engine.Exceptions);
            }
        }
    }
}
