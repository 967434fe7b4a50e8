/*
 * Exercises the daily screens through the harness. Several of them play an ad before their request
 * goes out, so taps are followed by waits of one to four and a half seconds. Some tests change
 * server replies mid-run by rewriting files in the session's data directory, and later requests
 * get the new content. This lets one test walk a refused and then an accepted reply, or a server
 * state that moves on between visits. Shipped data is edited by exact string replacement, and a
 * fragment that no longer matches is left unchanged without any error.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The daily screens: sign-in, clock-in, the lucky wheel, tasks, hen house and piggy bank.</summary>
    public class DailyTests
    {
        const string Home = "MainCanvas/MainUIGroup/GameMenu/MainUI";

        /// <summary>
        /// Button states are told apart by sprite name. Null is returned when the image has no
        /// sprite.
        /// </summary>
        static string Sprite(Harness game, string path) { return game.Find<Image>(path).sprite?.name; }

        [Fact]
        public void SignInAndTheOnlineRewardAreClaimedAfterAnAd()
        {
            using (var game = Harness.OutOfReviewMode())
            {
                const string ui = "MainCanvas/SignInUI";
                game.Do("tap " + Home + "/signInBtn");
                Assert.Equal("signinbtn", Sprite(game, ui + "/signInBtn"));

                // Signing in waits out its ad, sends one signin request and swaps to the signed
                // sprite, but must not also claim the online reward.
                game.Do("tap " + ui + "/signInBtn", 1.5f);
                Assert.Single(game.Requests("game/egg/signin"));
                Assert.Equal("alreadysigninbtn", Sprite(game, ui + "/signInBtn"));
                Assert.Empty(game.Requests("game/egg/online"));

                game.Do("tap " + ui + "/getBtn", 1.5f);
                Assert.Single(game.Requests("game/egg/online"));
                Assert.Equal("alreadygetbtn", Sprite(game, ui + "/getBtn"));
                // The sign-in and the online claim each report one ecpm reward, two in all.
                Assert.Equal(2, game.Requests("game/ad/ecpm/reward").Count);
                Assert.Empty(Engine.Exceptions);
            }
        }

        [Fact]
        public void APlayerEnrolsInTheClockInThenChecksInAndTheWithdrawPageShowsTheClockInDays()
        {
            // gold_eggs is raised from 2 to 10 in the shipped relateconfig for this run only.
            var data = new Dictionary<string, string>
            {
                ["game/relateconfig.json"] = Harness.ShippedData("game/relateconfig.json").Replace("\"gold_eggs\":2", "\"gold_eggs\":10"),
            };
            using (var game = Harness.OutOfReviewMode(data))
            {
                const string ui = "MainCanvas/ClockInUI";
                game.Do("tap " + Home + "/clockInBtn", 1f);
                Assert.True(game.Player.Resolve(ui + "/ruleObj").activeSelf);
                Assert.Equal("当前3200人报名，预计每人可分3.1元", game.Find<Text>(ui + "/ruleObj/enrollText").text);

                // An enrol the server refuses is told and leaves the button as it was.
                File.WriteAllText(Path.Combine(game.DataDir, "game/carve/status.json"), "{\"code\":1,\"msg\":\"本期报名已结束\",\"data\":{}}");
                // The toast is the client's own failure text, not the msg from the reply.
                game.Do("tap " + ui + "/ruleObj/enrollBtn", 1f);
                Assert.Contains("[toast] 报名失败!!!", game.Screen.ToString());
                Assert.Equal("立即报名", game.Find<Text>(ui + "/ruleObj/enrollBtn/enrollBtnText").text);

                // With the shipped status reply restored, the second enrol succeeds and its
                // request carries status 1.
                File.WriteAllText(Path.Combine(game.DataDir, "game/carve/status.json"), Harness.ShippedData("game/carve/status.json"));
                game.Do("tap " + ui + "/ruleObj/enrollBtn", 1f);
                Assert.Contains("\"status\":1", game.Requests("game/carve/status").Last());
                Assert.Equal("已报名", game.Find<Text>(ui + "/ruleObj/enrollBtn/enrollBtnText").text);

                // The check-in day: the server's info now says enrolled and not yet checked in.
                File.WriteAllText(Path.Combine(game.DataDir, "game/carve/info.json"),
                    "{\"code\":0,\"msg\":\"\",\"data\":{\"issue\":12,\"status\":2,\"date\":\"20250601\",\"amount\":100,\"applicants\":40,\"punch\":0,\"eliminate\":10}}");
                // Leaving and reopening the screen must pick up the rewritten info (status 2,
                // amount 100, 40 applicants, 10 eliminated), so the clock-in panel replaces the
                // rules panel.
                game.Do("tap " + ui + "/backBtn");
                game.Do("tap " + Home + "/clockInBtn", 1f);
                Assert.False(game.Player.Resolve(ui + "/ruleObj").activeSelf);
                // The estimate keeps its rich-text size tags, so the whole string, markup
                // included, is compared.
                Assert.Equal("预计可分 <size=50>3.3</size>元", game.Find<Text>(ui + "/clockInObj/estimateText").text);

                game.Do("tap " + ui + "/clockInObj/clockInBtn", 1.5f);
                // Checking in sends status 2, against status 1 for enrolling.
                Assert.Contains("\"status\":2", game.Requests("game/carve/status").Last());
                Assert.Equal("已打卡", game.Find<Text>(ui + "/clockInObj/clockInBtn/clockInBtnText").text);

                game.Do("tap " + ui + "/backBtn");
                // The withdraw tab opened from the bottom bar has its own clock-in pad, showing a
                // two-day streak and today's requirement of two videos.
                game.Do("tap MainCanvas/lowBar/cashOutBtn", 1f);
                const string pad = "MainCanvas/MainUIGroup/WithdrawUI/PadClockIn";
                Assert.Equal("已连续打卡：2天", game.Find<Text>(pad + "/textClockInInfo").text);
                Assert.Equal("今日打卡：观看任意位置视频2次可达成", game.Find<Text>(pad + "/textClockInDesc").text);
                Assert.Empty(Engine.Exceptions);
            }
        }

        [Fact]
        public void TheLuckyWheelSpinsAfterAnAdToItsPrizeAndShowsRulesHistoryAndReset()
        {
            // The info reply is replaced so can_reset is true, the state in which the reset flow
            // at the end runs.
            var data = new Dictionary<string, string>
            {
                ["game/turntable/info.json"] = "{\"code\":0,\"msg\":\"\",\"data\":{\"can_reset\":true}}",
            };
            using (var game = Harness.OutOfReviewMode(data))
            {
                const string ui = "MainCanvas/TurntableUI";
                game.Do("tap " + Home + "/turnTableBtn");
                Assert.Equal("10", game.Find<Text>(ui + "/surplusCountText").text);

                // 4.5 s covers the ad, the wheel request and the spin. The request carries cost
                // 300, the prize of 66 appears in the shared receive popup, and the remaining
                // count drops from 10 to 9.
                game.Do("tap " + ui + "/startTurnBackBtn", 4.5f);
                Assert.Contains("\"cost\":300", Assert.Single(game.Requests("game/packet/wheel")));
                Assert.True(GameCtrl.GetInstance().receiveCompleteUI.activeSelf);
                Assert.Equal("x 66", game.Find<Text>("MainCanvas/ReceiveCompleteUI/textReceiveNum").text);
                Assert.Equal("9", game.Find<Text>(ui + "/surplusCountText").text);

                game.Do("tap " + ui + "/btnHelp");
                Assert.StartsWith("1.每观看一次视频可转动一次转盘", game.Find<Text>("MainCanvas/TurntableHelpUI/textContent").text);
                game.Do("tap MainCanvas/TurntableHelpUI/btnClose");

                game.Do("tap " + ui + "/btnRecord", 1f);
                // Rows are read in hierarchy order and joined as reward name plus amount, so the
                // order of the canned history is checked as well.
                var rows = game.Player.Resolve("MainCanvas/TurntableRecordUI").GetComponentsInChildren<TurntableRecordItem>();
                Assert.Equal(new[] { "中红包 66", "小红包 20", "大红包 888" }, rows.Select(r => r.textReward.text + " " + r.textNum.text));
                game.Do("tap MainCanvas/TurntableRecordUI/btnClose");

                game.Do("tap " + ui + "/btnReset");
                // Confirming sends one reset request, shows the confirmation toast and closes the
                // confirm popup.
                game.Do("tap MainCanvas/TurntableResetUI/btnOk", 1f);
                Assert.Single(game.Requests("game/turntable/reset"));
                Assert.Contains("[toast] 已为您重置抽奖周期，请记得按时来抽奖哦", game.Screen.ToString());
                Assert.False(GameCtrl.GetInstance().turntableResetUI.activeSelf);
                Assert.Empty(Engine.Exceptions);
            }
        }

        [Fact]
        public void TheTaskScreenListsTheTasksRunsOneWithAnAdThenClaimsItAndOpensASpecialTask()
        {
            // Wraps a single task row in the list reply envelope, so the list can be swapped for
            // one task.
            static string List(string row) { return "{\"code\":0,\"msg\":\"\",\"data\":{\"list\":[" + row + "]}}"; }
            // watched is the first task, finished at 3 of 3 with status 1. special has action_type
            // 2, and its action string is what the jump must forward.
            const string watched = "{\"id\":1,\"name\":\"观看视频3次\",\"count\":3,\"config\":{\"count\":3,\"action\":\"watch_ad\"},\"reward\":{\"gold\":100},\"show_cycle_count\":0,\"cycle_count\":0,\"status\":1}";
            const string special = "{\"id\":4,\"name\":\"下载并试玩应用\",\"count\":0,\"config\":{\"count\":1,\"action_type\":2,\"action\":\"com.example.game\"},\"reward\":{\"gold\":500},\"show_cycle_count\":0,\"cycle_count\":0,\"status\":0}";
            using (var game = Harness.OutOfReviewMode())
            {
                // row is the path of a TaskItem clone under the list. After each reload below the
                // list holds only one clone, so the path is unambiguous.
                const string ui = "MainCanvas/TaskUI", row = ui + "/objTaskList/TaskItem(Clone)";
                game.Do("tap MainCanvas/lowBar/taskBtn", 1f);
                Assert.True(GameCtrl.GetInstance().taskUI.activeSelf);
                var items = game.Player.Resolve(ui).GetComponentsInChildren<TaskItem>();
                // The shipped list gives four tasks with their progress, and the unfinished watch
                // task's button shows the watch-ad sprite.
                Assert.Equal(new[] { "观看视频3次 1/3", "偷好友的蛋2次 2/2", "收取金蛋1次 1/1", "下载并试玩应用 0/1" },
                    items.Select(i => i.textTitle.text + " " + i.textProgress.text));
                Assert.Equal("spBgBtnWatchAd", Sprite(game, row + "/btnReceive"));

                // Run: the first task is watching an ad; once seen, the list reloads with it done.
                File.WriteAllText(Path.Combine(game.DataDir, "task/list.json"), List(watched));
                // After the ad the list is fetched a second time. It now holds the rewritten task
                // at 3/3, and the button shows the claim sprite.
                game.Do("tap " + row + "/btnReceive", 1.5f);
                Assert.Equal(2, game.Requests("task/list").Count);
                Assert.Single(game.Player.Resolve(ui).GetComponentsInChildren<TaskItem>());
                Assert.Equal("3/3", game.Find<Text>(row + "/textProgress").text);
                Assert.Equal("spBgBtnReceive", Sprite(game, row + "/btnReceive"));

                // Claim it; the reloaded list has a special task, which opens its own popup.
                File.WriteAllText(Path.Combine(game.DataDir, "task/list.json"), List(special));
                // Claiming posts to reward with id 1, shows the success toast and reloads, which
                // brings in the special task.
                game.Do("tap " + row + "/btnReceive", 1f);
                Assert.Contains("\"id\":1", Assert.Single(game.Requests("reward")));
                Assert.Contains("[toast] 领取成功", game.Screen.ToString());
                Assert.Equal("下载并试玩应用", game.Find<Text>(row + "/textTitle").text);

                // A special task's button opens its own popup instead of claiming. Running it
                // sends the action string over the bridge as taskJump and closes the popup.
                game.Do("tap " + row + "/btnReceive");
                Assert.Equal("下载并试玩应用", game.Find<Text>("MainCanvas/TaskSpecialUI/textTitle").text);
                game.Do("tap MainCanvas/TaskSpecialUI/btnToRun");
                var jump = com.teldalin.game.yqlsd.UnityBridge.Actions.Single(a => a.Key == "taskJump").Value;
                Assert.Equal("com.example.game", jump["action"].str);
                Assert.False(GameCtrl.GetInstance().taskSpecialUI.activeSelf);

                game.Do("tap " + ui + "/btnBack", 1f);
                Assert.False(GameCtrl.GetInstance().taskUI.activeSelf);
                Assert.True(GameCtrl.GetInstance().mainUI.activeSelf);
                Assert.Empty(Engine.Exceptions);
            }
        }

        [Fact]
        public void TheHenHouseShowsTheLayingCountdownAndThePiggyBankOpensItsRecordAndCloses()
        {
            // egg_now_grow_time becomes 125, so the hen house label reads 02:05 (2 × 60 + 5
            // seconds).
            var data = new Dictionary<string, string>
            {
                ["game/egg.json"] = Harness.ShippedData("game/egg.json").Replace("\"egg_now_grow_time\":0", "\"egg_now_grow_time\":125"),
            };
            using (var game = Harness.OutOfReviewMode(data))
            {
                game.Do("tap " + Home + "/henHouseBtn");
                Assert.Equal("02:05", game.Find<Text>("MainCanvas/HenhouseUI/layTimeText").text);
                game.Do("tap MainCanvas/HenhouseUI/closeBtn");
                Assert.False(GameCtrl.GetInstance().henHouseUI.activeSelf);

                game.Do("tap " + Home + "/piggyBankBtn");
                Assert.True(GameCtrl.GetInstance().piggyBankUI.activeSelf);
                // The piggy bank's record button opens the same withdrawals record screen as the
                // cash tab, and the piggy bank still closes with it open.
                game.Do("tap MainCanvas/PiggyBankUI/recordBtn");
                Assert.True(GameCtrl.GetInstance().withdrawalsRecordUI.activeSelf);
                game.Do("tap MainCanvas/PiggyBankUI/closeBtn");
                Assert.False(GameCtrl.GetInstance().piggyBankUI.activeSelf);
                Assert.Empty(Engine.Exceptions);
            }
        }
    }
}
