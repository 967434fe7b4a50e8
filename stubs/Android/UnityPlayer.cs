// Stand-in for Unity's Android player class com.unity3d.player.UnityPlayer, which AndroidJavaClass reaches:
// there is no Android activity here, so currentActivity is null.
using UnityEngine;

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static AndroidJavaObject currentActivity;
    }
}
