/*
 * Posts JSON payloads through MySentManager and unwraps the reply envelope, sending "data" to the
 * success callback when "code" is zero and everything else to the failure callback. Two helpers
 * wrap specific endpoints.
 */
using System;

public class RequestUtils {

    /// <summary>
    /// Private constructor, so the class is used only through its static methods.
    /// </summary>
    private RequestUtils() { }



    public static void UpdateTaskCondition(string type, string pos) {
        JSONObject data = new JSONObject();
        data.AddField("type", type);
        data.AddField("pos", pos);
        // No callbacks are passed, so the result and any failure are ignored.
        Request("condition/update", data);
    }


    public static void GetRewardType(string pos, Action<JSONObject> cbSuccess) {
        JSONObject data = new JSONObject();
        data.AddField("pos", pos);
        // On failure a toast shows the error text. On success only the "data" field reaches
        // cbSuccess.
        Request("reward/ad", data, cbSuccess, delegate (int errorCode, string err) {
            GameCtrl.GetInstance().OpenToastUI("请求奖励配置失败: " + err, "");
        });
    }



    public static void Request(
        string uri,
        JSONObject data = null,
        Action<JSONObject> cbSuccess = null,
        Action<int, string> cbFail = null
    ) {
        MySentManager.GetInstance().PostRequest(uri, data,
            delegate (JSONObject res) {
                // A null or JSON-null reply counts as a server error with code -1.
                if (res != null && !res.IsNull) {
                    if (res["code"].i == 0) {
                        if (cbSuccess != null) {
                            cbSuccess(res["data"]);
                        }
                    } else {
                        if (cbFail != null) {
                            // For example, a reply with code 5 calls cbFail(5, msg).
                            cbFail((int)res["code"].i, res["msg"].str);
                        }
                    }
                } else {
                    if (cbFail != null) {
                        cbFail(-1, "服务器错误");
                    }
                }
            },
            delegate (string err) {
                // Transport errors also use code -1, the same code as a null reply.
                if (cbFail != null) {
                    cbFail(-1, err);
                }
            }
        );
    }
}
