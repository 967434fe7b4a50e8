// Stand-in for the game's Android native layer, the Java class com.teldalin.game.yqlsd.UnityBridge that
// AndroidJavaClass reaches: it answers the base request fields and device queries, and answers postMessage
// actions on a later frame the way the native layer does, through MySentManager.OnMessageReceive with
// {"handler":…, "data":{…}}. WeChat login answers with a login code; shares, copies and saves are recorded.
// getencrypteMsgBody/getdecrypteMsgBody are not reached while Constant.IsEncrypte() is false: no cipher here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.teldalin.game.yqlsd
{
    public static class UnityBridge
    {
        /// <summary>Every postMessage action's name and parameters, in order (what reached the native layer).</summary>
        public static readonly List<KeyValuePair<string, JSONObject>> Actions = new List<KeyValuePair<string, JSONObject>>();
        static readonly string androidId = Guid.NewGuid().ToString("N").Substring(0, 16);

        public static string getRequestBody()
        {
            var body = new JSONObject();
            body.AddField("app_id", "common");
            body.AddField("channel", "common");
            body.AddField("android_id", androidId);
            body.AddField("version_name", Application.version);
            body.AddField("version_code", 1);
            body.AddField("ts", DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            return body.ToString();
        }
        public static string getAndroidId() { return androidId; }
        public static bool isAdPermission() { return true; }
        public static bool isActiveAppAdPermission() { return true; }
        public static void requestActivePersmission(string pos) { }
        public static void setMaxLevel(int level) { }
        public static void appExit() { Application.Quit(); }
        public static string isRedConfig(string data) { return data; }
        public static void installAPK(AndroidJavaObject obj, string path) { Debug.Log("installAPK " + path); }
        public static void taskJump(string info) { Actions.Add(new KeyValuePair<string, JSONObject>("taskJump", new JSONObject(info))); }
        public static string getencrypteMsgBody(string body) { throw new NotSupportedException("no cipher in the stand-in"); }
        public static string getdecrypteMsgBody(string body) { throw new NotSupportedException("no cipher in the stand-in"); }

        public static void postMessage(string message)
        {
            var info = new JSONObject(message);
            string action = info["action_name"].str;
            JSONObject param = info.HasField("params_data") ? info["params_data"] : new JSONObject();
            Actions.Add(new KeyValuePair<string, JSONObject>(action, param));
            Debug.Log("UnityBridge " + action + " " + param);
            var data = new JSONObject();
            if (action == "loginWx")
            {
                data.AddField("code", "wx-code-" + androidId);
                data.AddField("state", "login");
                data.AddField("wxkey", "");
                data.AddField("ig_platform", "");
                data.AddField("confirm", 1);
            }
            if (!info.HasField("handler") || info["handler"].IsNull) return;
            var reply = new JSONObject();
            reply.AddField("handler", info["handler"].str);
            reply.AddField("data", data);
            Engine.NextFrame(() => GameObject.Find("MySentManager").SendMessage("OnMessageReceive", reply.ToString()));
        }
    }
}
