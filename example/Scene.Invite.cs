// The invite and share screens as the scene holds them: DetailsPad's level tabs and friend slots, the invite
// record's list and row prefab, and the share screen's radio buttons, tabs and poster pages.
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scene
    {
        /// <summary>Friend slots under DetailsPad's objFrendsInfoPad.</summary>
        const int FrendsInfoSlots = 6;
        /// <summary>Poster pages of the share screen, and each poster's size (ShareImage draws at 61..660 x 67..167).</summary>
        const int SharePages = 2, PosterWidth = 750, PosterHeight = 1334;

        static partial void BuildInvite(GameMain main)
        {
            // InviteUI's details pad: the two level tabs under the tab head, each a tab button whose number sits in
            // its title, and the friend slots, each with its info (avatar, name, today's gold) in objUserInfo.
            var invite = GameObject.Find("MainCanvas/InviteUI").GetComponent<InviteUI>();
            var details = invite.padDetails.AddComponent<DetailsPad>();
            details.objTabHead.AddComponent<TabHead>();
            foreach (Button level in new[] { details.btnLevel1, details.btnLevel2 })
            {
                level.transform.SetParent(details.objTabHead.transform, false);
                var levelButton = level.gameObject.AddComponent<FrendsLevelButton>();
                levelButton.textNum.transform.SetParent(levelButton.objTitle.transform, false);
                var tabButton = level.gameObject.AddComponent<TabHeadButton>();
                Link(tabButton, "imgTitle", levelButton.objTitle.GetComponent<Image>());
                Link(tabButton, "textNum", levelButton.textNum);
            }
            for (int i = 0; i < FrendsInfoSlots; i++)
            {
                var slot = details.objFrendsInfoPad.transform.Find("frendsInfo" + i).gameObject.AddComponent<FrendsInfo>();
                Into(slot.objUserInfo, slot.imgAvatar, slot.textName, slot.textNum);
            }

            // InviteRecordUI: the list's content and the row prefab.
            var record = GameObject.Find("MainCanvas/InviteRecordUI").GetComponent<InviteRecordUI>();
            record.svRecord.content = (RectTransform)record.svRecord.transform.Find("content");
            GameObject recordItem = Engine.CreatePrefab("InviteRecordItem");
            recordItem.AddComponent<InviteRecordItem>();
            Link(record, "prefabRecordItem", recordItem);

            // ShareUI: the share button (it hears the radio group's first choice, so it comes first), the radio
            // buttons in ShareContent's order (friends, timeline, QR code, link) and the three tabs; the poster
            // pages show at start, the QR code and link tabs are hidden.
            var share = GameObject.Find("MainCanvas/ShareUI").GetComponent<ShareUI>();
            ShareContent content = share.shareContent;
            Transform shareBtn = share.transform.Find("btnShare");
            shareBtn.SetAsFirstSibling();
            shareBtn.gameObject.AddComponent<Button>();
            var shareButton = shareBtn.gameObject.AddComponent<ShareButton>();
            Link(shareButton, "objShareSelector", content.objRadioGroup);
            Link(shareButton, "objShareContent", content.gameObject);
            content.objRadioGroup.AddComponent<RadioGroup>();
            foreach (string radio in new[] { "radioFrends", "radioTimeline", "radioQrcode", "radioUrl" })
                content.objRadioGroup.transform.Find(radio).gameObject.AddComponent<RadioButton>();

            GameObject images = content.objShareImages;
            var pages = images.AddComponent<ScrollRect>();
            pages.content = (RectTransform)images.transform.Find("content");
            for (int i = 0; i < SharePages; i++)
            {
                var page = pages.content.Find("shareImage" + i).gameObject.AddComponent<ShareImage>();
                page.imgShareImage.sprite = Sprite.Create(new Texture2D(PosterWidth, PosterHeight) { name = "sharePoster" + i },
                    new Rect(0, 0, PosterWidth, PosterHeight), new Vector2(0.5f, 0.5f));
            }
            images.AddComponent<PageView>();
            images.AddComponent<TabShareImages>();
            images.AddComponent<ShareToFrends>();
            images.AddComponent<ShareToTimeline>();
            content.objShareQrcode.AddComponent<Image>();
            content.objShareQrcode.AddComponent<TabShareQrcode>();
            content.objShareQrcode.AddComponent<SaveQrcode>();
            content.objShareQrcode.SetActive(false);
            content.objShareUrl.AddComponent<TabShareUrl>();
            content.objShareUrl.AddComponent<CopyUrl>();
            content.objShareUrl.SetActive(false);
        }
    }
}
