// The scene's parts for the ads and red packets: the feed ad's close button on the canvas, and the parts that the
// game shows when it needs them (the reward bubbles, the online reward's cooldown mask), hidden at start.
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

            var mainUI = GameObject.Find("MainCanvas/MainUIGroup/GameMenu/MainUI").GetComponent<MainUI>();
            foreach (RandomRewardBtn bubble in mainUI.bubbleArr) bubble.gameObject.SetActive(false);
            mainUI.onlineRewardIntervalMask.gameObject.SetActive(false);
        }
    }
}
