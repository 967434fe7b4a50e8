/*
 * Lists invite history by paging the server. Each enable resets the count and requests page 1,
 * every non-empty page is rendered and the next page requested, and the first empty, null or
 * failed page ends the chain. Rows stay as children of the scroll content and are reused across
 * openings, with new rows instantiated only when a page needs more. RenderEnd destroys rows left
 * over beyond what was filled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InviteRecordUI : MonoBehaviour
{
    private static readonly string _strGoldFmt = "好友总贡献：{n}金币";

    public Button btnClose;
    public Text textGold;
    public ScrollRect svRecord;
    public GameObject prefabRecordItem;
    public Sprite spTagLevel1;      // 一级好友对应的标签Sprite
    public Sprite spTagLevel2;      // 二级好友对应的标签Sprite

    /// <summary>
    /// This counts the rows filled so far in this opening, and a page's items start at this child
    /// index.
    /// </summary>
    private int _itemCount = 0;     // 成员记录Item的数量

    private void OnEnable()
    {
        _itemCount = 0;
        LoadInviteRecord(1);
    }

    // Start is called before the first frame update
    void Start()
    {
        btnClose.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().CloseInviteRecordUI();
        });
    }

    private void LoadInviteRecord(int page)
    {
        Debug.Log("LoadInviteRecord, page: " + page);

        JSONObject data = new JSONObject();
        data.AddField("page", page);

        RequestUtils.Request("user/invite/history", data, (JSONObject res) =>
        {
            if (res != null && !res.IsNull)
            {
                // The total gold label is rewritten from every successful page.
                textGold.text = _strGoldFmt.Replace("{n}", $"{res["gold"].i}");
                JSONObject jsonItems = res["items"];
                RenderInviteRecordItems(jsonItems, page);
                if (jsonItems != null && !jsonItems.IsNull && jsonItems.Count > 0)
                {
                    LoadInviteRecord(page + 1);
                }
            }
            else
            {
                RenderInviteRecordItems(null, page);
            }
        }, (int errCode, string err) =>
        {
            RenderInviteRecordItems(null, page);
        });
    }

    private void RenderInviteRecordItems(JSONObject items, int page)
    {
        Debug.Log("RenderInviteRecordItems, page: " + page);

        // This is the only path to RenderEnd, so trimming happens once, when the paging chain
        // stops.
        if (items == null || items.IsNull || items.Count == 0)
        {
            RenderEnd();
            return;
        }

        // 确保 content 中包含的 InviteRecordItem 个数足够
        int neededCount = _itemCount + items.Count;
        int childCount = svRecord.content.transform.childCount;
        if (neededCount > childCount)
        {
            int delta = neededCount - childCount;
            for (int i = 0; i < delta; i++)
            {
                Instantiate(prefabRecordItem, svRecord.content.transform);
            }
        }

        // 依次设置 item 内的成员信息
        for (int i = 0; i < items.Count; i++)
        {
            Transform item = svRecord.content.transform.GetChild(_itemCount + i);
            JSONObject jsonItem = items[i];
            item.GetComponent<InviteRecordItem>().Init(jsonItem["time"].i, jsonItem["name"].str, GetTagSprite((int)jsonItem["category"].i), (int)jsonItem["count"].i);
        }

        _itemCount += items.Count;
    }

    private void RenderEnd()
    {
        Transform content = svRecord.content.transform;
        // Example: 15 rows from a previous opening with 10 filled now leaves 5 to remove.
        // DestroyImmediate is used because Destroy is deferred, so childCount would not drop and
        // the loop would not end.
        while (content.childCount > _itemCount)
        {
            DestroyImmediate(content.GetChild(content.childCount - 1).gameObject);
        }
    }

    /// <summary>
    /// 获取对应级别的Tag图片
    /// </summary>
    /// <param name="category">关系等级 (一级朋友=1;二级朋友=2)</param>
    /// <returns></returns>
    private Sprite GetTagSprite(int category)
    {
        switch (category)
        {
            case 1:
                return spTagLevel1;
            case 2:
                return spTagLevel2;
            default:
                return null;
        }
    }
}
