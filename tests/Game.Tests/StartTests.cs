using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The start: visit, certification, WeChat bind, version check, tutorial, quitting.</summary>
    public class StartTests
    {
        const string Home = "MainCanvas/MainUIGroup/GameMenu";

        [Fact]
        public void WithNoServerTheVisitFailsWithItsToastAndTheSceneReloads()
        {
            // Without a server the GAME_SERVER port has no listener, so the visit request fails.
            using (var game = new Harness(withServer: false))
            {
                game.Player.Open();
                var first = GameMain.GetInstance();
                // A short wait is enough for the failed visit to show its toast and reload the
                // scene.
                game.Wait(0.2f);

                Assert.Contains("[toast] 网络链接不好，请重新进入", game.Screen.ToString());
                // A reload creates a new GameMain, so a different instance proves it happened.
                Assert.NotSame(first, GameMain.GetInstance());
                Assert.Empty(Engine.Exceptions);
            }
        }

        [Fact]
        public void AReturningPlayerReachesTheHomeScreenWithTheServersEggsAndTotal()
        {
            using (var game = Harness.ReturningPlayer().Open(2f))
            {
                // Each start-up request is sent exactly once on a normal start.
                foreach (var path in new[] { "user/visit", "ad/conf", "client/version", "game/relateconfig", "user/tutorial/status", "game/egg" })
                    Assert.Single(game.Requests(path));
                Assert.Equal("1280", game.Find<Text>(Home + "/MainUI/redpacketText").text);
                Assert.Equal("eggSpriteArray[1]", game.Find<Image>(Home + "/eggArray/eggArray[1]/imageEgg").sprite.name);
                // Slot 5 has its egg image hidden with the shipped egg answer.
                Assert.False(game.Player.Resolve(Home + "/eggArray/eggArray[5]/imageEgg").activeSelf);
                Assert.False(GameCtrl.GetInstance().loadingUI.activeSelf);
                Assert.Empty(Engine.Exceptions);
            }
        }

        [Fact]
        public void AnUnverifiedPlayerCertifiesAndTheStartGoesOn()
        {
            // Setting is_verified to 0 makes the start stop at the certification screen.
            string visit = Harness.ShippedData("user/visit.json").Replace("\"is_verified\":1", "\"is_verified\":0");
            using (var game = Harness.ReturningPlayer(new Dictionary<string, string> { ["user/visit.json"] = visit }).Open())
            {
                const string ui = "MainCanvas/CertificationUI";
                Assert.True(game.Player.Resolve(ui).activeSelf);
                Assert.False(game.Player.Resolve(ui + "/tips").activeSelf);
                // The start is held: ad config and version check are not sent until certification
                // passes.
                Assert.Empty(game.Requests("ad/conf"));
                Assert.Empty(game.Requests("client/version"));

                game.Do("tap " + ui + "/agreeBtn");
                // Agreeing with an empty name is refused on the client with a toast.
                Assert.Contains("[toast] 姓名不可为空！！！", game.Screen.ToString());
                game.Do("type " + ui + "/nameInput 张三");
                game.Do("type " + ui + "/numInput 11010519491231002X");
                game.Do("tap " + ui + "/agreeBtn");
                // Without the agreement toggle checked, the tips show and no verify request is
                // sent.
                Assert.True(game.Player.Resolve(ui + "/tips").activeSelf);
                Assert.Empty(game.Requests("user/verify"));

                game.Do("toggle " + ui + "/toggle");
                // A refusal is told and the screen stays, with the start held.
                File.WriteAllText(Path.Combine(game.DataDir, "user/verify.json"), "{\"code\":1,\"msg\":\"身份信息不匹配\",\"data\":{}}");
                game.Do("tap " + ui + "/agreeBtn", 2f);
                Assert.Contains("[toast] 实名认证失败：身份信息不匹配", game.Screen.ToString());
                Assert.True(game.Player.Resolve(ui).activeSelf);
                Assert.Empty(game.Requests("ad/conf"));

                // Restoring the shipped verify answer lets the retry succeed; Last skips the
                // refused request.
                File.WriteAllText(Path.Combine(game.DataDir, "user/verify.json"), Harness.ShippedData("user/verify.json"));
                game.Do("tap " + ui + "/agreeBtn", 2f);
                Assert.Contains("\"id_no\":\"11010519491231002X\"", game.Requests("user/verify").Last());
                Assert.False(game.Player.Resolve(ui).activeSelf);
                // Once certified, the held start resumes and each later request is sent once.
                Assert.Single(game.Requests("ad/conf"));
                Assert.Single(game.Requests("client/version"));
                Assert.Single(game.Requests("game/egg"));
            }
        }

        [Fact]
        public void APlayerWhoHasNotBoundWeChatLogsInFromTheLoadingScreen()
        {
            // A plain Harness never sets IsBindWx, so the player counts as not yet bound.
            using (var game = new Harness().Open())
            {
                // A scene reload visits again; the login still binds once.
                GameMain.GetInstance().ReloadGame();
                game.Wait(1f);
                // The reload visits again, so there are two visits, while the WeChat loading
                // screen still blocks the egg fetch.
                Assert.Equal(2, game.Requests("user/visit").Count);
                Assert.True(GameCtrl.GetInstance().wXLoadingUI.activeSelf);
                Assert.Empty(game.Requests("game/egg"));

                game.Do("tap MainCanvas/WXLoadingUI/wxLoginBtn", 2f);
                // Single proves the login sent exactly one bridge action.
                Assert.Equal("loginWx", com.teldalin.game.yqlsd.UnityBridge.Actions.Single().Key);
                Assert.Contains("\"code\":\"wx-code-", Assert.Single(game.Requests("user/wx/bind")));
                Assert.False(GameCtrl.GetInstance().wXLoadingUI.activeSelf);
                // A successful bind stores IsBindWx = 1 and lets the start go on to the egg fetch.
                Assert.Equal(1, PlayerPrefs.GetInt("IsBindWx"));
                Assert.Single(game.Requests("game/egg"));
                Assert.Equal("1280", game.Find<Text>(Home + "/MainUI/redpacketText").text);
            }
        }

        [Fact]
        public void ANewerVersionOpensTheForcedUpdateWhichDownloadsAndInstalls()
        {
            var data = new Dictionary<string, string>
            {
                ["client/version.json"] = "{\"code\":0,\"msg\":\"\",\"data\":{\"version_name\":\"1.1.0\",\"app_version_code\":2,\"download_url\":\"http://cdn.config.example/apk/eggs-1.1.0.apk\"}}",
                ["apk/eggs-1.1.0.apk"] = "APK",
            };
            using (var game = Harness.ReturningPlayer(data))
            {
                game.Player.Open();
                // isApprove is cleared after Awake and before Start, so the version check runs
                // outside review mode.
                GameMain.GetInstance().isApprove = false;
                game.Wait(1f);

                // The answered version code 2 counts as newer here, so the forced update opens and
                // holds the egg fetch.
                Assert.True(GameCtrl.GetInstance().versionUpdateUI.activeSelf);
                Assert.Equal("http://cdn.config.example/apk/eggs-1.1.0.apk", CoerceUpdate.DownLoadApkUrl);
                Assert.Empty(game.Requests("game/egg"));

                game.Do("tap MainCanvas/UpdateVersionUI/btnUpdate");
                Assert.Single(game.Requests("apk/eggs-1.1.0.apk"));
                // The download is written to update.apk under persistentDataPath and the install
                // call is logged to the screen.
                Assert.Equal("APK", File.ReadAllText(Path.Combine(Application.persistentDataPath, "update.apk")));
                Assert.Contains("installAPK", game.Screen.ToString());
            }
        }

        [Fact]
        public void InReviewModeTheVersionCheckNeverAsksForAnUpdate()
        {
            // Review mode stays on here, so even version code 9 does not trigger an update.
            var data = new Dictionary<string, string>
            {
                ["client/version.json"] = "{\"code\":0,\"msg\":\"\",\"data\":{\"version_name\":\"9.0.0\",\"app_version_code\":9,\"download_url\":\"http://cdn.config.example/apk/x.apk\"}}",
            };
            using (var game = Harness.ReturningPlayer(data).Open())
            {
                Assert.False(GameCtrl.GetInstance().versionUpdateUI.activeSelf);
                Assert.Single(game.Requests("game/egg"));
            }
        }

        [Fact]
        public void ANewPlayerIsGuidedThroughTheTutorialToItsFinish()
        {
            var data = new Dictionary<string, string>
            {
                ["user/tutorial/status.json"] = "{\"code\":0,\"msg\":\"\",\"data\":{\"is_tutorial\":false,\"tutorial_packet\":50}}",
            };
            const string Group = "MainCanvas/HelpUI/helpInfoGroup";
            using (var game = Harness.ReturningPlayer(data).Open(2f))
            {
                Assert.Empty(game.Requests("game/egg"));
                Assert.Equal(HelpUI.HelpState.HelpStep1, HelpUI.StepNum);
                Assert.True(game.Player.Resolve(Group + "/helpInfoPanelArray[0]").activeInHierarchy);

                // Each tap advances exactly one tutorial step, from step 1 to step 5.
                game.Do("tap " + Group + "/helpInfoGroupBgBtn");
                Assert.Equal(HelpUI.HelpState.HelpStep2, HelpUI.StepNum);
                game.Do("tap " + Home + "/chicken/accelerateLayEgg/accelerateVideoGuideBtn", 1.5f);
                Assert.Equal(HelpUI.HelpState.HelpStep3, HelpUI.StepNum);
                game.Do("tap " + Home + "/eggArray/eggArray[1]");
                Assert.Equal(HelpUI.HelpState.HelpStep4, HelpUI.StepNum);
                game.Do("tap MainCanvas/EggCollectUI/goldEggPanel/goldMultipleGetBtn");
                Assert.Equal(HelpUI.HelpState.HelpStep5, HelpUI.StepNum);
                game.Do("tap MainCanvas/ReceiveCompleteUI/sureBtn", 2f);

                // The last confirm reports the finish and hides the tutorial panels.
                Assert.Single(game.Requests("game/egg/tutorial/finish"));
                Assert.False(game.Player.Resolve(Group + "/helpInfoPanelArray[5]").activeInHierarchy);
                Assert.False(game.Player.Resolve(Group + "/helpInfoGroupBgBtn").activeInHierarchy);
                Assert.True(GameMain.GetInstance().isCompleteNoviceGuide);
                // After the tutorial the total matches the normal home total of 1280.
                Assert.Equal(1280, GameMain.GetInstance().GetGameData().config.total_packet);
                Assert.Equal("eggSpriteArray[1]", game.Find<Image>(Home + "/eggArray/eggArray[3]/imageEgg").sprite.name);
                // The message puts the screen log into the failure output.
                Assert.True(Engine.Exceptions.Count == 0, game.Screen.ToString());
            }
        }

        [Fact]
        public void TheBottomTabsSlideToTheFriendsPageAndBackHome()
        {
            using (var game = Harness.ReturningPlayer().Open(2f))
            {
                game.Do("tap MainCanvas/lowBar/stealEggBtn", 1f);
                Assert.True(GameCtrl.GetInstance().friendUI.gameObject.activeSelf);
                Assert.False(GameCtrl.GetInstance().mainUI.activeSelf);
                Assert.Equal("stealeggbtnchoose", game.Find<Image>("MainCanvas/lowBar/stealEggBtn").sprite.name);

                game.Do("tap MainCanvas/lowBar/homePageBtn", 1f);
                Assert.True(GameCtrl.GetInstance().mainUI.activeSelf);
                Assert.False(GameCtrl.GetInstance().friendUI.gameObject.activeSelf);
                Assert.Equal("homepagechoose", game.Find<Image>("MainCanvas/lowBar/homePageBtn").sprite.name);
            }
        }

        [Fact]
        public void AFailedEggFetchIsToldAndTriedAgainLaterAndARefusalWithoutDataIsShownOnce()
        {
            using (var game = Harness.ReturningPlayer())
            {
                // Deleting the egg answer before opening makes the first fetch fail with the
                // network toast.
                File.Delete(Path.Combine(game.DataDir, "game/egg.json"));
                game.Open(1f);
                Assert.Contains("[toast] 网络状况不好,请稍后", game.Screen.ToString());
                Assert.Single(game.Requests("game/egg"));

                // A refusal with code 1 and no data is shown as its message when the retry comes.
                File.WriteAllText(Path.Combine(game.DataDir, "game/egg.json"), "{\"code\":1,\"msg\":\"登录已过期\"}");
                game.Wait(2f);
                Assert.Contains("[toast] 登录已过期", game.Screen.ToString());
                game.Wait(3f);
                // Two requests in all: after the refusal, three more seconds bring no further
                // fetch.
                Assert.Equal(2, game.Requests("game/egg").Count);
            }
        }

        [Fact]
        public void TheTaskPageClosesWhenAnotherTabOpensAndATaskTapBeforeASlideLocksNoTab()
        {
            using (var game = Harness.OutOfReviewMode())
            {
                // Opening another tab closes the task page and resets the task button sprite.
                game.Do("tap MainCanvas/lowBar/taskBtn", 1f);
                Assert.True(GameCtrl.GetInstance().taskUI.activeSelf);
                game.Do("tap MainCanvas/lowBar/stealEggBtn", 1f);
                Assert.False(GameCtrl.GetInstance().taskUI.activeSelf);
                Assert.Equal("taskbtnnormal", game.Find<Image>("MainCanvas/lowBar/taskBtn").sprite.name);
                Assert.True(GameCtrl.GetInstance().friendUI.gameObject.activeSelf);

                // Execute does not wait, so the task tap lands while the slide home is still
                // running; it leaves the main UI up and locks no tab.
                game.Player.Execute("tap MainCanvas/lowBar/homePageBtn");
                game.Do("tap MainCanvas/lowBar/taskBtn", 1f);
                Assert.True(GameCtrl.GetInstance().mainUI.activeSelf);
                game.Do("tap MainCanvas/lowBar/stealEggBtn", 1f);
                Assert.True(GameCtrl.GetInstance().friendUI.gameObject.activeSelf);
                Assert.Empty(Engine.Exceptions);
            }
        }

        [Fact]
        public void AListenerThatRemovesItselfWhileItsEventRunsLetsTheOthersRun()
        {
            // The listener refers to itself through a variable declared first, so it can remove
            // itself.
            var heard = new List<string>();
            System.Action<object> once = null;
            once = p => { heard.Add("once"); EventBus.GetInstance().RemoveListener("--test-event--", once); };
            EventBus.GetInstance().AddListener("--test-event--", once);
            EventBus.GetInstance().AddListener("--test-event--", p => heard.Add("other"));
            // The first emit runs both listeners even though one removes itself mid-run; the
            // second runs only the other.
            EventBus.GetInstance().Emit("--test-event--");
            EventBus.GetInstance().Emit("--test-event--");
            // The event name is unique, so the listener left behind cannot fire in other tests.
            Assert.Equal(new[] { "once", "other", "other" }, heard);
        }

        [Fact]
        public void TappingTheChickPlaysItsAnimation()
        {
            using (var game = Harness.ReturningPlayer().Open())
            {
                game.Do("tap " + Home + "/chicken");
                Assert.Equal("chick_small", game.Find<Animator>(Home + "/chicken").currentState);
            }
        }

        [Fact]
        public void BackTwiceQuitsAndBackOnceOnlyWarns()
        {
            // Three seconds lets the start finish before the back key is pressed.
            using (var game = Harness.ReturningPlayer().Open(3f))
            {
                game.Do("back");
                Assert.Contains("[toast] 再次点击后退键退出游戏!", game.Screen.ToString());
                // The first back only warns; the second back requests quit.
                Assert.False(Engine.QuitRequested);
                game.Do("back");
                Assert.True(Engine.QuitRequested);
            }
        }
    }
}
