/*
 * Shows the wheel draw history. Each enable requests game/turntable/history and hides the scroll
 * view when the reply is null or empty. Otherwise it makes the list hold exactly one row per
 * entry, fills each row, and rebuilds the layout after a short delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurntableRecordUI : MonoBehaviour
{
    public GameObject objRecordList;

    public GameObject objRecordListSV;

    public Button btnClose;

    public GameObject prefabRecordItem;

    private void OnEnable()
    {
        btnClose.onClick.AddListener(delegate
        {
            GameCtrl.GetInstance().CloseTurntableRecordUI();
        });
        RequestUtils.Request("game/turntable/history", null, delegate(JSONObject res)
        {
            RenderTurntableRecordItems(res);
        }, delegate (int errorCode, string err)
        {
            GameCtrl.GetInstance().OpenToastUI("获取抽奖记录失败：" + err, "");
        });
    }

    private void OnDisable()
    {
        btnClose.onClick.RemoveAllListeners();
    }

    public void RenderTurntableRecordItems(JSONObject jo)
    {
        if (jo == null || jo.IsNull)
        {
            objRecordListSV.gameObject.SetActive(false);
        }
        else if (jo == null || jo.IsNull || jo.Count <= 0)
        {
            objRecordListSV.gameObject.SetActive(false);
        }
        else
        {
            CreateRecordItems(jo);
            InitRecordItems(jo);
            // The rebuild is delayed by 0.1 seconds. The ContentSizeFitter then resizes the list
            // vertically to fit its rows.
            LeanTween.delayedCall(0.1f, delegate
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(objRecordList.GetComponent<RectTransform>());
                objRecordList.GetComponent<ContentSizeFitter>().SetLayoutVertical();
            });
        }
    }

    private void CreateRecordItems(JSONObject listData)
    {
        objRecordListSV.gameObject.SetActive(true);
        // Example: 5 entries with 3 existing rows adds 2 rows; 2 entries with 5 rows removes the
        // first row 3 times.
        int missingRows = listData.Count - objRecordList.transform.childCount;
        if (missingRows > 0)
        {
            for (int i = 0; i < missingRows; i++)
            {
                Object.Instantiate(prefabRecordItem, objRecordList.transform);
            }
        }
        else
        {
            for (int i = 0; i < -missingRows; i++)
            {
                // DestroyImmediate detaches the child right away, so GetChild(0) returns a new row
                // on each pass and InitRecordItems sees the final child count. A deferred Destroy
                // would hit the same child each time.
                Object.DestroyImmediate(objRecordList.transform.GetChild(0).gameObject);
            }
        }
    }

    private void InitRecordItems(JSONObject listData)
    {
        // Entry i fills child i, using the create_time, name and count read from that entry.
        for (int i = listData.Count - 1; i >= 0; i--)
        {
            JSONObject entry = listData[i];
            long time = entry["create_time"].i;
            string reward = entry["name"].str;
            int count = (int)entry["count"].i;
            objRecordList.transform.GetChild(i).gameObject.GetComponent<TurntableRecordItem>().Init(time, reward, count);
        }
    }
}
