// Stand-in for the TalkingData analytics SDK (TalkingDataGA, TDGAProfile, ProfileType): it sends nothing; it
// records and logs what the game reports, and answers a device id.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ProfileType { ANONYMOUS = 0, REGISTERED = 1 }

public static class TalkingDataGA
{
    public static readonly List<string> Events = new List<string>();
    static readonly string deviceId = Guid.NewGuid().ToString("N");
    public static void OnStart(string appId, string channelId) { Debug.Log("TalkingData OnStart " + channelId); }
    public static string GetDeviceId() { return deviceId; }
    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        Events.Add(actionId);
        Debug.Log("TalkingData OnEvent " + actionId + " (" + (parameters == null ? 0 : parameters.Count) + " fields)");
    }
}

public class TDGAProfile
{
    public string id;
    public ProfileType type;
    public static TDGAProfile SetProfile(string profileId) { return new TDGAProfile { id = profileId }; }
    public void SetProfileType(ProfileType profileType) { type = profileType; }
}
