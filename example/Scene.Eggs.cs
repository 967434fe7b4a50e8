// The eggs' screens as the scene holds them: the parts of each popup inside the panel that shows them, the
// acceleration buttons' anti double-tap, the effects' prefabs with their scripts, and where coins fly to.
using UnityEngine;

namespace Example
{
    public static partial class Scene
    {
        static partial void BuildEggs(GameMain main)
        {
            // EggCollectUI: Init shows one of three panels; each holds its own price, buttons and icon.
            var collect = GameObject.Find("MainCanvas/EggCollectUI").GetComponent<EggCollectUI>();
            Into(collect.normalEggPanel, collect.normalRedpacketpriceText, collect.normalSellBtn, collect.normalMoneyIcon);
            Into(collect.goldEggPanel, collect.goldRedpacketpriceText, collect.goldMultipleGetBtn, collect.goldNormalGetBtn, collect.goldMoneyIcon);
            Into(collect.rubbishPanel, collect.nowCleanRubbishBtn, collect.closeRubbishBtn);

            // AccelerateTipsUI: the reward or progress part and the tip part, which InitUI shows one at a time.
            var tips = GameObject.Find("MainCanvas/AccelerateTipsUI").GetComponent<AccelerateTipsUI>();
            Into(tips.redOrProObj, tips.titleImg, tips.tipsTypeImg, tips.tipsTypeValueText, tips.sureGetBtn);
            Into(tips.tipObj, tips.contentImg);

            // ReceiveCompleteUI: DoClose shrinks its dialog, which pops in again each time it opens.
            GameObject.Find("MainCanvas/ReceiveCompleteUI").GetComponent<ReceiveCompleteUI>().dlg.AddComponent<DialogEnterAnim>();

            // The home screen's buttons tapped in quick runs, the ripe-now button, and the cooldown's text in its mask.
            var mainUI = GameObject.Find("MainCanvas/MainUIGroup/GameMenu/MainUI").GetComponent<MainUI>();
            mainUI.accelerateBtn.gameObject.AddComponent<AccButtonClickInterval>();
            mainUI.receiveBtn.gameObject.AddComponent<AccButtonClickInterval>();
            main.accelerateLayEggObj.GetComponent<AccelerateUI>().accelerateVideoBtn.gameObject.AddComponent<ButtonClickInterval>();
            Into(mainUI.accelerateIntervalMask.gameObject, mainUI.accelerateIntervalText);

            // EffectsManager's prefabs: the pooled energy returns itself, the coin and the "+N" text show the
            // currency; coins fly to the home screen's money icon.
            var effects = GameObject.Find("EffectsManager").GetComponent<EffectsManager>();
            GameObject energy = Engine.CreatePrefab("energy");
            energy.AddComponent<Energy>();
            Link(effects, "energyObj", energy);
            GameObject coin = Engine.CreatePrefab("imgIcon");
            coin.AddComponent<ImgIcon>();
            Link(effects, "imgIcon", coin);
            GameObject addMoneyText = Engine.CreatePrefab("addMoneyText");
            addMoneyText.AddComponent<AddMoneyText>();
            Link(effects, "addMoneyTextPrf", addMoneyText);
            Link(effects, "moneyIcon", mainUI.moneyIcon.gameObject);
        }
    }
}
