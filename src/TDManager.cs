/*
 * Keeps a lazily created single instance that starts TalkingData analytics, unless GameMain's
 * isApprove is set, and registers an anonymous profile keyed by device id. It also holds daily
 * participation flags and GameMain's eggCount in PlayerPrefs, zeroing them whenever the saved day
 * differs from today. OnEvent forwards events to TalkingData and, under a condition, to the game
 * server through MySentManager. GameMain must exist before the first GetInstance call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TDManager{
	public static TDManager instance;

	public int isParttakeHighReward,isParttakeTurntable,isParttakeBubble,isParttakeGoldEgg,isParttakeNormalEgg,isParttakeSurpurse,isParttakeManualAcc,isParttakeStealEgg,isParttakeAddFriend;
	public string  yesterDay;
	public static  TDManager  GetInstance(){
		if(instance==null) {
			instance = new TDManager ();
		}
		return instance;
	}

	public TDManager(){
		if (!GameMain.GetInstance ().isApprove) {
            TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", GameMain.GetInstance().GetGameData().playerInfo.group);
		}
		TDGAProfile.SetProfile(TalkingDataGA.GetDeviceId()).SetProfileType(ProfileType.ANONYMOUS);
	
		// The day key is the local date; it is compared as a string with the day saved on the last
		// reset.
		string curDay = System.DateTime.Now.ToString ("yyyy:MM:dd");
		yesterDay = PlayerPrefs.GetString ("yesterDay");
		// On a new day, every flag and eggCount is zeroed and saved together with the new day. On
		// the same day, they are reloaded from PlayerPrefs.
		if (yesterDay != curDay) {
			
			GameMain.GetInstance().eggCount=0;

			isParttakeHighReward = 0;
			isParttakeTurntable = 0;
			isParttakeBubble = 0;
			isParttakeGoldEgg = 0;
			isParttakeNormalEgg = 0;
			isParttakeSurpurse = 0;
			isParttakeManualAcc = 0;
			isParttakeStealEgg = 0;
			isParttakeAddFriend = 0;
			PlayerPrefs.SetString ("yesterDay", curDay);
			PlayerPrefs.SetInt ("isParttakeHighReward", isParttakeHighReward);
			PlayerPrefs.SetInt ("isParttakeTurntable", isParttakeTurntable);
			PlayerPrefs.SetInt ("isParttakeBubble", isParttakeBubble);
			PlayerPrefs.SetInt("isParttakeGoldEgg",isParttakeGoldEgg);
			PlayerPrefs.SetInt("isParttakeNormalEgg",isParttakeNormalEgg);
			PlayerPrefs.SetInt("isParttakeSurpurse",isParttakeSurpurse);
			PlayerPrefs.SetInt("isParttakeManualAcc",isParttakeManualAcc);
			PlayerPrefs.SetInt("isParttakeStealEgg",isParttakeStealEgg);
			PlayerPrefs.SetInt("isParttakeAddFriend",isParttakeAddFriend);
			PlayerPrefs.SetInt("eggCount",GameMain.GetInstance().eggCount);

		} else {
			isParttakeHighReward = PlayerPrefs.GetInt ("isParttakeHighReward");
			isParttakeTurntable = PlayerPrefs.GetInt ("isParttakeTurntable");
			isParttakeBubble = PlayerPrefs.GetInt ("isParttakeBubble");
			isParttakeGoldEgg = PlayerPrefs.GetInt ("isParttakeGoldEgg");
			isParttakeNormalEgg = PlayerPrefs.GetInt ("isParttakeNormalEgg");
			isParttakeSurpurse = PlayerPrefs.GetInt ("isParttakeSurpurse");
			isParttakeManualAcc = PlayerPrefs.GetInt ("isParttakeManualAcc");
			isParttakeStealEgg = PlayerPrefs.GetInt ("isParttakeStealEgg");
			isParttakeAddFriend = PlayerPrefs.GetInt ("isParttakeAddFriend");
			GameMain.GetInstance().eggCount=PlayerPrefs.GetInt("eggCount");
		}
	}

	public void OnEvent(string eventId,JSONObject json,string channel,string adtype,string slot_id)
	{
        
		// The dictionary is built before any fields are added, so TalkingData receives only the
		// caller's fields.
		Dictionary<string,object> dictJson = json.ToDictionar();
		
		if(!GameMain.GetInstance ().isApprove){
			TalkingDataGA.OnEvent(eventId,dictJson);
		}
		// Sent to the server only when a channel is given and Constant.IsEncrypte() is true.
		if(channel != null && Constant.IsEncrypte())
		{
			JSONObject eventJson = new JSONObject();
			eventJson.AddField("action",eventId);
			eventJson.AddField("time",Constant.GetTimeStamp(true));
			JSONObject optJson = new JSONObject();
			optJson.AddField("channel",channel);
			optJson.AddField("pos",adtype);
			optJson.AddField("slot_id",slot_id);
			eventJson.AddField("opts",optJson);
			// This adds events and uid to the caller's own JSONObject, so the caller sees these
			// fields afterwards.
			json.AddField("events",eventJson);
			json.AddField("uid",GameMain.GetInstance().GetGameData().playerInfo.uid);
			MySentManager.GetInstance ().ReportData ("a",json,null,null);
		}
	
	}
}
