/*
 * Egg-smashing mini game that leads into a rewarded video. Each tap fills a scrollbar by one
 * eighth, plays a smash animation and restarts requce. requce removes one tap per second and
 * resets the egg visuals once the count reaches zero. When the count equals a random target drawn
 * in OnEnable, a video is requested with pos "grateful". On success, VideoRedPacketSuccess posts
 * to game/egg/gainsell if InitData supplied params, otherwise to game/packet/reward, then opens
 * the special ReceiveCompleteUI layout. Reaching eight taps closes the dialog with a toast
 * instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RedPackeGratefulUI : MonoBehaviour
{
    public Scrollbar scrollbar;
    /// <summary>
    /// Counts taps in the current streak; scrollbar.size is kept at tapCount / 8.
    /// </summary>
    private int tapCount;
    public Button addBtn;
    public Button giveupBtn;
    int adTapCount;
    public Text extraText;
    public Image eggImg;
    public Image eggImg2;
    public Sprite[] goldEggSprite;
    public Animator animator;
    public Animator animator2;

    // 传参
    private UIParams _uiParams = null;
    void Start()
    {
        addBtn.onClick.AddListener(OnClickEnergy);
        giveupBtn.onClick.AddListener(OnClickGiveupBtn);

        // The bonus text is set once in Start, so it reflects grateful_config.reward at first
        // activation only.
        extraText.text = GameMain.GetInstance().GetGameData().gameConfig.grateful_config.reward.ToString();

    }

    void OnClickGiveupBtn()
    {
        GameCtrl.GetInstance().CloseRedPakcetGratefulUI();
    }

    private void OnEnable()
    {
        // Resets on every opening. adTapCount is 3 to 6 because the int overload of Range
        // excludes its maximum.
        scrollbar.size = 0;
        tapCount = 0;
        // goldEggSprite needs at least three entries. Index 2 is the sprite that every reset
        // returns to.
        eggImg.sprite = goldEggSprite[2];
        adTapCount = UnityEngine.Random.Range(3, 7);
        eggImg.gameObject.SetActive(true);
        animator.enabled = false;
        eggImg2.gameObject.SetActive(false);
        animator2.enabled = false;

    }

    void OnDisable()
    {
        _uiParams = null;
    }

    /// <summary>
    /// OnDisable clears this value, so InitData must be called again for each opening. Without it,
    /// VideoRedPacketSuccess uses the packet-reward request.
    /// </summary>
    public void InitData(UIParams uiParams)
    {
        _uiParams = uiParams;
    }

    public void OnClickEnergy()
    {   
        // The first tap plays smashEgg and, through ienumerator, swaps to the second egg after one
        // second. Later taps replay smashEgg1 there, and Update(0) applies it in the same frame.
        if (tapCount == 0)
        {
            animator.enabled = true;
            animator.Play("smashEgg");
            StartCoroutine("ienumerator");

        }
        else
        {

            animator2.enabled = true;
            animator2.Play("smashEgg1");
            animator2.Update(0);


        }
        tapCount++;
        // Three taps give a size of 0.375, and eight taps fill the bar.
        scrollbar.size = tapCount / 8f;
        // Restarting by name keeps a single decay loop running and makes the one-second wait count
        // from the latest tap.
        StopCoroutine("requce");
        StartCoroutine("requce");
        // The check is equality. With a target of 4 the video is requested on the fourth tap, and
        // again if the count decays below 4 and climbs back.
        if (tapCount == adTapCount)
        {

            JSONObject json = new JSONObject();
            json.AddField("pos", "grateful");
            MySentManager.GetInstance().ADVideo(json, VideoRedPacketSuccess);
        }
        else if (tapCount == 8)
        {
            // This is reached only by tapping past the target, since the target is at most 6.
            GameCtrl.GetInstance().CloseRedPakcetGratefulUI();
            GameCtrl.GetInstance().OpenToastUI("暂无广告播放!!!");
        }
               
    }

    private void VideoRedPacketSuccess(JSONObject json)
    {

        JSONObject jo = new JSONObject();
        jo.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        jo.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        jo.AddField("packet_type", 5);
        jo.AddField("reward_times", 1);
        // The ad's reward, when present, is forwarded as cost.
        if (json.HasField("reward"))
        {
            jo.AddField("cost", json["reward"]);
        }

        if (_uiParams != null)
        {
            jo.AddField("pos", _uiParams.pos);
            jo.AddField("egg_type", 5);
            jo.AddField("is_ad", true);
            MySentManager.GetInstance().PostRequest("game/egg/gainsell", jo, (res) =>
            {
                // Success needs code 0. The shown amount is the ad's reward, else
                // data.sold_packet, and the caller's close handler receives sellSuccess with the
                // response.
                if (res != null && res["code"].ToInt() == 0)
                {
                    Debug.Log("---------------------Redpacket - jo " + res);
                    if (json.HasField("reward"))
                    {
                        GameCtrl.GetInstance().OpenReceiveCompleteUI(json["reward"].ToString(),true);
                    }
                    else
                    {
                        GameCtrl.GetInstance().OpenReceiveCompleteUI(res["data"]["sold_packet"].ToString(),true);
                    }
                    _uiParams._closeHandler(AppleCollectUICloseType.sellSuccess, res);
                    GameCtrl.GetInstance().CloseRedPakcetGratefulUI();
                }
                else
                {
                    GameCtrl.GetInstance().CloseRedPakcetGratefulUI();
                    GameMain.GetInstance().OpenToast();
                }
            }, (error) =>
            {
                GameCtrl.GetInstance().CloseRedPakcetGratefulUI();
                GameMain.GetInstance().OpenToast();
            });
        }
        else {
            MySentManager.GetInstance().PostRequest("game/packet/reward", jo, (res) =>
            {
                // This path closes the dialog first and then opens the result with the ad's
                // reward, else data.price.
                GameCtrl.GetInstance().CloseRedPakcetGratefulUI();
                if (res != null && res["code"].ToInt() == 0)
                {
                    if (json.HasField("reward"))
                        GameCtrl.GetInstance().OpenReceiveCompleteUI(json["reward"].ToString(),true);
                    else
                        GameCtrl.GetInstance().OpenReceiveCompleteUI(res["data"]["price"].ToString(), true);
                }
                else {
                    GameMain.GetInstance().OpenToast();
                }
            }, (error) =>
            {
                GameCtrl.GetInstance().CloseRedPakcetGratefulUI();
                GameMain.GetInstance().OpenToast();
            });
        }
        // Runs as soon as the request is sent, without waiting for its response.
        GameMain.GetInstance().SetWindFallTimeInterval();

    }

    IEnumerator requce()
    {
        // Starting from three taps, the loop takes three seconds to reach zero and disables both
        // animators at each step. It then restores the first egg with sprite 2.
        while (tapCount > 0)
        {

            yield return new WaitForSeconds(1f);
            tapCount--;
            Debug.Log("-" + tapCount);
            scrollbar.size = tapCount / 8f;
            animator.enabled = false;
            animator2.enabled = false;
        }

        StopCoroutine("requce");


        eggImg.gameObject.SetActive(true);
        eggImg2.gameObject.SetActive(false);
        eggImg.sprite = goldEggSprite[2];
        eggImg2.sprite = goldEggSprite[2];
        animator.enabled = false;
        animator2.enabled = false;
    }

    IEnumerator ienumerator()
    {
        // One second after the first tap, the second egg replaces the first and the first animator
        // is re-enabled.
        yield return new WaitForSeconds(1f);

        eggImg.gameObject.SetActive(false);
        animator.enabled = false;
        eggImg2.gameObject.SetActive(true);
        animator.enabled = true;
        StopCoroutine("ienumerator");

    }
}
