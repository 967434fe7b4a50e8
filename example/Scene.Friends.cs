// The friends' screens as the scene holds them: FriendUI's row prefab carrying FriendItem, and the hint hand's
// target on a friend's farm (StealUI's draw button).
using UnityEngine;

namespace Example
{
    public static partial class Scene
    {
        static partial void BuildFriends(GameMain main)
        {
            var friendUI = GameObject.Find("MainCanvas/MainUIGroup/FriendUI").GetComponent<FriendUI>();
            GameObject row = Engine.CreatePrefab("FriendItem");
            row.AddComponent<FriendItem>();
            Link(friendUI, "friendItem", row.GetComponent<FriendItem>());

            var stealUI = GameObject.Find("MainCanvas/MainUIGroup/GameMenu/StealUI").GetComponent<StealUI>();
            Link(main, "randomStealEggBtns", stealUI.randomStealEggBtn.gameObject);
        }
    }
}
