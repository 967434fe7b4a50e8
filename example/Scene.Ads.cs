// The scene's parts for the ads and red packets: the feed ad's close button on the canvas, and the parts that the
// game shows when it needs them (the three reward bubbles, the online reward's cooldown mask), hidden at start.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scene
    {
        static partial void BuildAds(GameMain main)
        {
            Link(main, "flowCloseBtn", GameObject.Find("MainCanvas/flowCloseBtn").AddComponent<Button>());
            main.flowCloseBtn.gameObject.SetActive(false);

            // Three bubbles (MainUI.SetBubbleTime gives a claimed one the list's entry after the other two).
            var mainUI = GameObject.Find("MainCanvas/MainUIGroup/GameMenu/MainUI").GetComponent<MainUI>();
            for (int i = 3; i < mainUI.bubbleArr.Length; i++) UnityEngine.Object.DestroyImmediate(mainUI.bubbleArr[i].gameObject);
            Array.Resize(ref mainUI.bubbleArr, 3);
            foreach (RandomRewardBtn bubble in mainUI.bubbleArr) bubble.gameObject.SetActive(false);
            mainUI.onlineRewardIntervalMask.gameObject.SetActive(false);
        }
    }
}
