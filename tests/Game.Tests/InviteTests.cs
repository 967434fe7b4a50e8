using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Bridge = com.teldalin.game.yqlsd.UnityBridge;

namespace Game.Tests
{
    /// <summary>Invites and shares: the invite screen's details, the invite record, the rules and the share screen.</summary>
    public class InviteTests
    {
        const string Invite = "MainCanvas/InviteUI";
        const string Details = Invite + "/padDetails";
        const string Share = "MainCanvas/ShareUI";
        const string Radio = Share + "/shareContent/objRadioGroup";
        /// <summary>
        /// The invite link the share screen should show; the share and rules tests compare it
        /// verbatim.
        /// </summary>
        const string InviteUrl = "http://invite.example/dist/cfiles/invite.html?code=K7P2QX";

        /// <summary>A returning player on the friends screen taps "add personal friend": the invite screen opens.</summary>
        static Harness OpenInvite(Dictionary<string, string> data = null)
        {
            // Two seconds lets the start-up reach the home screen before the friends tab is
            // tapped.
            var game = Harness.ReturningPlayer(data).Open(2f);
            game.Do("tap MainCanvas/lowBar/stealEggBtn", 1f);
            game.Do("tap MainCanvas/MainUIGroup/FriendUI/addPerFriendBtn", 1f);
            return game;
        }

        /// <summary>
        /// Find returns null when the object has no Text component, so this throws instead of
        /// returning empty text.
        /// </summary>
        static string Text(Harness game, string path) { return game.Find<Text>(path).text; }

        [Fact]
        public void AddPersonalFriendOpensTheInviteWithFriendCountsTodaysGoldAndFriendSlots()
        {
            using (var game = OpenInvite())
            {
                // The info request is posted with an empty JSON body.
                Assert.Contains("POST /user/invite/info {}", Assert.Single(game.Requests("user/invite/info")));
                Assert.Equal("360", Text(game, Invite + "/textTotalGold"));
                Assert.Equal("150金币", Text(game, Details + "/textGold"));
                Assert.Equal(" (2人)", Text(game, Details + "/objTabHead/btnLevel1/objTitle/textNum"));
                Assert.Equal(" (1人)", Text(game, Details + "/objTabHead/btnLevel2/objTitle/textNum"));
                Assert.Equal("120金币", Text(game, Details + "/textTabGold"));
                // Slot paths are built by appending an index, e.g. slots + "0" names the first
                // friend slot.
                const string slots = Details + "/objFrendsInfoPad/frendsInfo";
                Assert.Equal("小花", Text(game, slots + "0/objUserInfo/textName"));
                Assert.Equal("今日：40", Text(game, slots + "1/objUserInfo/textNum"));
                Assert.NotNull(game.Find<Image>(slots + "1/objUserInfo/imgAvatar").sprite);
                // In level 1 an empty slot offers the invite button.
                Assert.True(game.Player.Resolve(slots + "2/btnInvite").activeInHierarchy);

                // Switching to the level-2 tab refills the same slots and changes the gold text
                // and the tips sprite.
                game.Do("tap " + Details + "/objTabHead/btnLevel2");
                Assert.Equal("30金币", Text(game, Details + "/textTabGold"));
                Assert.Equal("老王", Text(game, slots + "0/objUserInfo/textName"));
                Assert.True(game.Player.Resolve(slots + "1/objNone").activeInHierarchy);
                // In level 2 an empty slot shows objNone instead of an invite button.
                Assert.False(game.Player.Resolve(slots + "1/btnInvite").activeInHierarchy);
                Assert.Equal("spTabTipsL2", game.Find<Image>(Details + "/imgTabTipsBottom").sprite.name);
                Assert.Empty(Engine.Exceptions);
            }
        }

        [Fact]
        public void TheInviteRecordListsPageAfterPageUntilAnEmptyOne()
        {
            // Page 1 holds two rows, categories 1 and 2, with the totals the record screen reads
            // back.
            const string rows = "{\"code\":0,\"msg\":\"\",\"data\":{\"gold\":360,\"items\":[" +
                "{\"time\":1765713600,\"name\":\"小花\",\"category\":1,\"count\":80}," +
                "{\"time\":1765627200,\"name\":\"老王\",\"category\":2,\"count\":30}]}}";
            using (var game = OpenInvite(new Dictionary<string, string> { ["user/invite/history.json"] = rows }))
            {
                // Page 1 is answered as the tap sends it; from page 2 on the server has no more rows.
                game.Player.Execute("tap " + Details + "/btnHistory");
                // Execute does not wait, so the file is rewritten before the next page is
                // requested; the shipped history then answers page 2.
                File.WriteAllText(Path.Combine(game.DataDir, "user/invite/history.json"), Harness.ShippedData("user/invite/history.json"));
                game.Wait(1f);

                var pages = game.Requests("user/invite/history");
                // Two requests means an empty page stops the paging: page 1, then page 2, and no
                // page 3.
                Assert.Equal(2, pages.Count);
                Assert.Contains("{\"page\":2}", pages[1]);
                const string list = "MainCanvas/InviteRecordUI/svRecord/content";
                Assert.Equal("好友总贡献：360金币", Text(game, "MainCanvas/InviteRecordUI/textGold"));
                // Only the two rows from page 1 are listed.
                Assert.Equal(2, game.Player.Resolve(list).transform.childCount);
                var second = game.Player.Resolve(list).transform.GetChild(1).GetComponent<InviteRecordItem>();
                Assert.Equal("12月13日", second.textDate.text);
                Assert.Equal("老王", second.textName.text);
                Assert.Equal("30", second.textGold.text);
                // The second row has category 2, which picks the spTagLevel2 tag, and a count of
                // 30 for its gold text.
                Assert.Equal("spTagLevel2", second.imgLevel.sprite.name);
                Assert.Empty(Engine.Exceptions);
            }
        }

        [Fact]
        public void TheRulesShareButtonOpensTheShareWithTheInviteLink()
        {
            using (var game = OpenInvite())
            {
                game.Do("tap " + Invite + "/btnHelp");
                Assert.True(GameCtrl.GetInstance().inviteHelpUI.activeSelf);

                // The invite button inside the rules screen opens the same share screen as the
                // main invite button.
                game.Do("tap MainCanvas/InviteHelpUI/btnInvite", 1f);
                Assert.True(GameCtrl.GetInstance().shareUI.activeSelf);
                Assert.Equal(InviteUrl, game.Find<TabShareUrl>(Share + "/shareContent/objShareUrl").textShareUrl.text);
                Assert.NotNull(game.Find<Image>(Share + "/shareContent/objShareImages/content/shareImage0/imgQrcode").sprite);
                Assert.Empty(Engine.Exceptions);
            }
        }

        [Fact]
        public void TheShareSendsThePosterToFriendsAndTimelineSavesTheQrcodeAndCopiesTheLink()
        {
            using (var game = OpenInvite())
            {
                // The one-second wait lets the share screen build its poster and QR code.
                game.Do("tap " + Invite + "/btnInvite", 1f);
                string poster = Application.persistentDataPath + "/share.jpg", qrcode = Application.persistentDataPath + "/qrcode.jpg";

                // With the default radio the first share goes to friends (type 1); after selecting
                // timeline the second share is type 2.
                game.Do("tap " + Share + "/btnShare");
                game.Do("tap " + Radio + "/radioTimeline/btn");
                game.Do("tap " + Share + "/btnShare");
                var shares = Bridge.Actions.Where(a => a.Key == "shareApp").Select(a => a.Value).ToList();
                Assert.Equal(new[] { 1, 2 }, shares.Select(s => (int)s["type"].i));
                // Both shares send the same poster file as their icon.
                Assert.All(shares, s => Assert.Equal(poster, s["icon"].str));
                // The poster: the page's background with the QR code drawn at its bottom right.
                var image = new Texture2D(2, 2);
                Assert.True(image.LoadImage(File.ReadAllBytes(poster)));
                Assert.Equal(750, image.width);
                // Unity texture rows count from the bottom, so pixels on the diagonal from (560,
                // 67) to (659, 166) sit at the bottom right, where at least one must be dark.
                Assert.Contains(Enumerable.Range(0, 100), i => image.GetPixel(560 + i, 67 + i).r < 0.5f);
                // A pixel from the light background checks that the page image was drawn under the
                // code.
                Assert.True(image.GetPixel(300, 600).r > 0.9f);

                game.Do("tap " + Radio + "/radioQrcode/btn");
                game.Do("tap " + Share + "/btnShare");
                // The QR code option saves a separate 256-pixel-wide image to the album instead of
                // sharing the poster.
                Assert.Equal(qrcode, Bridge.Actions.Single(a => a.Key == "saveImageToAlbum").Value["pic_path"].str);
                Assert.True(image.LoadImage(File.ReadAllBytes(qrcode)));
                Assert.Equal(256, image.width);

                game.Do("tap " + Radio + "/radioUrl/btn");
                game.Do("tap " + Share + "/btnShare");
                // The link option copies the invite link as text.
                Assert.Equal(InviteUrl, Bridge.Actions.Single(a => a.Key == "copyText").Value["text"].str);
                Assert.Empty(Engine.Exceptions);
            }
        }
    }
}
