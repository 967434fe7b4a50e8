// Unity's part of the start: the scene "OneScene" as the game's code finds it (the objects it looks up by name
// or path that carry one of its scripts, with those scripts attached and the panels that start hidden hidden),
// and the prefabs that Resources.Load or a serialized prefab field must carry a script on.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scene
    {
        /// <summary>Objects and their scripts, in the order Unity wakes them: the canvas's panels before GameMain
        /// (MainUI.OnEnable finds no GameMain yet at load, as its check expects).</summary>
        static readonly (string path, Type[] scripts, bool active)[] objects =
        {
            ("MainCanvas", new[] { typeof(Canvas) }, true),
            ("GameMain", new[] { typeof(GameMain), typeof(GameCtrl) }, true),
            ("MySentManager", new[] { typeof(MySentManager) }, true),
            ("ObjectPool", new[] { typeof(ObjectPool) }, true),
            ("EffectsManager", new[] { typeof(EffectsManager) }, true),
            ("EcpmDataMgr", new[] { typeof(EcpmDataMgr) }, true),
            ("MainCanvas/MainUIGroup/GameMenu/MainUI", new[] { typeof(MainUI) }, true),
            ("MainCanvas/MainUIGroup/GameMenu/chicken/accelerateLayEgg", new[] { typeof(AccelerateUI) }, false),
            ("MainCanvas/MainUIGroup/GameMenu/HorseRaceLamp", new[] { typeof(HorseRaceLamp) }, true),
            ("MainCanvas/MainUIGroup/GameMenu/StealUI", new[] { typeof(StealUI) }, false),
            ("MainCanvas/MainUIGroup/FriendUI", new[] { typeof(FriendUI) }, false),
            ("MainCanvas/MainUIGroup/WithdrawUI", new Type[0], false),
            ("MainCanvas/lowBar", new Type[0], true),
            ("MainCanvas/LoadingUI", new Type[0], false),
            ("MainCanvas/EggCollectUI", new[] { typeof(EggCollectUI) }, false),
            ("MainCanvas/TurntableUI", new[] { typeof(TurntableUI) }, false),
            ("MainCanvas/CertificationUI", new[] { typeof(CertificationUI) }, false),
            ("MainCanvas/WXLoadingUI", new Type[0], false),
            ("MainCanvas/RedPacketUI", new[] { typeof(RedPacketUI) }, false),
            ("MainCanvas/RedPackeGratefultUI", new[] { typeof(RedPackeGratefulUI) }, false),
            ("MainCanvas/UpdateVersionUI", new[] { typeof(CoerceUpdate) }, false),
            ("MainCanvas/ReceiveCompleteUI", new[] { typeof(ReceiveCompleteUI) }, false),
            ("MainCanvas/GuideMask", new[] { typeof(Guide) }, false),
            ("MainCanvas/ClockInUI", new[] { typeof(ClockInUI) }, false),
            ("MainCanvas/AccelerateTipsUI", new[] { typeof(AccelerateTipsUI) }, false),
            ("MainCanvas/PrivacyPolicyUI", new[] { typeof(PrivacyPolicyUI) }, false),
            ("MainCanvas/UserAgreementUI", new Type[0], false),
            ("MainCanvas/HenhouseUI", new[] { typeof(HenHouseUI) }, false),
            ("MainCanvas/PiggyBankUI", new[] { typeof(PiggyBankUI) }, false),
            ("MainCanvas/WithdrawalsRecordUI", new Type[0], false),
            ("MainCanvas/SignInUI", new[] { typeof(SignInUI) }, false),
            ("MainCanvas/TaskUI", new[] { typeof(TaskUI) }, false),
            ("MainCanvas/TaskSpecialUI", new[] { typeof(TaskSpecialUI) }, false),
            ("MainCanvas/InviteUI", new[] { typeof(InviteUI) }, false),
            ("MainCanvas/InviteRecordUI", new[] { typeof(InviteRecordUI) }, false),
            ("MainCanvas/InviteHelpUI", new[] { typeof(InviteHelpUI) }, false),
            ("MainCanvas/ShareUI", new[] { typeof(ShareUI) }, false),
            ("MainCanvas/SettingUI", new[] { typeof(SettingUI) }, false),
            ("MainCanvas/AccountCancellationUI", new[] { typeof(AccountCancellationUI) }, false),
            ("MainCanvas/HowToPlayUI", new[] { typeof(HowToPlayUI) }, false),
            ("MainCanvas/ProtectionGuidelinesUI", new[] { typeof(ProtectionGuidelinesUI) }, false),
            ("MainCanvas/ReceiveUI", new[] { typeof(ReceiveUI) }, false),
            ("MainCanvas/TurntableCompleteUI", new[] { typeof(TurntableCompleteUI) }, false),
            ("MainCanvas/TurntableRecordUI", new[] { typeof(TurntableRecordUI) }, false),
            ("MainCanvas/TurntableHelpUI", new[] { typeof(TurntableHelpUI) }, false),
            ("MainCanvas/TurntableResetUI", new[] { typeof(TurntableResetUI) }, false),
            ("MainCanvas/SuccessUI", new Type[0], false),
            ("MainCanvas/FailUI", new Type[0], false),
            ("MainCanvas/HelpUI", new[] { typeof(HelpUI) }, true),
        };

        /// <summary>Parts of screens that the game shows when it needs them: hidden in the scene.</summary>
        static readonly string[] hidden =
        {
            "MainCanvas/HelpUI/hand", "MainCanvas/HelpUI/helpInfoGroup", "MainCanvas/HelpUI/helpInfoGroup/helpInfoGroupBgBtn",
            "MainCanvas/HelpUI/shieldBg",
            "MainCanvas/CertificationUI/tips", "MainCanvas/SettingUI/contactWay",
        };

        /// <summary>Builds the scene (Engine.SceneBuilder); Unity wakes its objects once it is all there.</summary>
        public static void Build(string sceneName)
        {
            GameObject toast = Engine.CreatePrefab("ToastUI");
            toast.AddComponent<ToastUI>();
            GameObject audio = Engine.CreatePrefab("AudioCtrl");
            audio.tag = "AudioCtrl";
            audio.AddComponent<AudioCtrl>();
            Engine.Prefabs["Prefabs/Audio/AudioCtrl"] = audio;

            foreach (var (path, scripts, active) in objects)
            {
                GameObject go = GameObject.Find(path);
                foreach (Type script in scripts) go.AddComponent(script);
                go.SetActive(active);
            }
            // The tutorial's panels and background button sit inside helpInfoGroup, which HelpUI shows and hides.
            var help = GameObject.Find("MainCanvas/HelpUI").GetComponent<HelpUI>();
            Into(help.helpInfoGroup, help.helpInfoPanelArray);
            Into(help.helpInfoGroup, help.helpInfoGroupBgBtn);
            foreach (HelpInfoPanel panel in help.helpInfoPanelArray) panel.gameObject.SetActive(false);
            foreach (string path in hidden) GameObject.Find(path).SetActive(false);
            Link(GameObject.Find("GameMain").GetComponent<GameCtrl>(), "toastUIPrf", toast);

            // GameMain's references into the home screen.
            var main = GameObject.Find("GameMain").GetComponent<GameMain>();
            Transform menu = GameObject.Find("MainCanvas/MainUIGroup/GameMenu").transform;
            Link(main, "eggArrObj", menu.Find("eggArray").gameObject);
            Into(main.eggArrObj, main.eggArray);
            Link(main, "accelerateLayEggObj", menu.Find("chicken/accelerateLayEgg").gameObject);
            Link(main, "redPacketText", menu.Find("MainUI").GetComponent<MainUI>().redpacketText);
            main.redPacketText.text = "0";
            Link(main, "accelerateVideoGuideBtn", main.accelerateLayEggObj.GetComponent<AccelerateUI>().accelerateVideoGuideBtn.gameObject);
            Link(main, "multipleGetRewardGuideBtn", GameObject.Find("MainCanvas/EggCollectUI").GetComponent<EggCollectUI>().goldMultipleGetBtn.gameObject);
            Link(main, "redPacketSureGuideBtn", GameObject.Find("MainCanvas/ReceiveCompleteUI").GetComponent<ReceiveCompleteUI>().sureBtn.gameObject);

            // The bottom bar's tabs: MainUI wires them, GameCtrl marks the chosen one; the bar stays while the
            // group slides to another page.
            var mainUI = menu.Find("MainUI").GetComponent<MainUI>();
            var gameCtrl = main.GetComponent<GameCtrl>();
            Into(GameObject.Find("MainCanvas/lowBar"), mainUI.homePageBtn, mainUI.taskBtn, mainUI.cashOutBtn, mainUI.stealEggBtn);
            Link(gameCtrl, "homePageBtn", mainUI.homePageBtn.GetComponent<Image>());
            Link(gameCtrl, "taskBtn", mainUI.taskBtn.GetComponent<Image>());
            Link(gameCtrl, "withdrwaBtn", mainUI.cashOutBtn.GetComponent<Image>());
            Link(gameCtrl, "stealEggBtn", mainUI.stealEggBtn.GetComponent<Image>());
            Link(main, "animator", menu.Find("chicken").GetComponent<Animator>());

            // Each screen's own references and parts, as the scene holds them.
            BuildEggs(main);
            BuildAds(main);
            BuildFriends(main);
            BuildInvite(main);
            BuildDaily(main);
            BuildCash(main);
        }

        static partial void BuildEggs(GameMain main);
        static partial void BuildAds(GameMain main);
        static partial void BuildFriends(GameMain main);
        static partial void BuildInvite(GameMain main);
        static partial void BuildDaily(GameMain main);
        static partial void BuildCash(GameMain main);

        /// <summary>Points a serialized field at the scene's object or a prefab, dropping the blank object that
        /// stood in for it.</summary>
        internal static void Link(Component owner, string field, object value)
        {
            var f = owner.GetType().GetField(field);
            GameObject blank = f.GetValue(owner) is Component c ? c.gameObject : f.GetValue(owner) as GameObject;
            if (blank != null && blank.transform.parent == owner.transform) UnityEngine.Object.DestroyImmediate(blank);
            f.SetValue(owner, value);
        }

        /// <summary>Puts the parts under the object that holds them.</summary>
        static void Into(GameObject holder, params UnityEngine.Object[] parts)
        {
            foreach (UnityEngine.Object part in parts)
                (part is GameObject go ? go.transform : ((Component)part).transform).SetParent(holder.transform, false);
        }
    }
}
