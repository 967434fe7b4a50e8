/*
 * Drives a draw animation: in Update a halo hops from slot to slot every rewardTime seconds,
 * idling at 0.2 seconds per hop. OnClickDrawFun takes the server's winning slot and starts a
 * coroutine that speeds the hops up, holds, then slows them before allowing a stop. The halo halts
 * on its next landing at the winning slot and, unless GameMain's isSelfHome is set, sells the egg
 * at that index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HorseRaceLamp : MonoBehaviour
{
    private static HorseRaceLamp instance;                      // 跑马灯实例

    public Transform HaloImgTransform;                          // 光圈图片Transform
    public Transform[] rewardTransArr;                          // 每个坑位的Transform


    private bool isInitState = true;                            // 用于初始化的bool
    private bool drawEnd = false;                               // 本次抽奖是否结束
    private bool drawWinning = false;                           // 本次抽奖是否获奖

    private float rewardTiming = 0;                             // 抽奖计时
    private float rewardTime = 0.8f;                            // 抽奖时间
    /// <summary>
    /// This is the slot the halo is on, and it wraps to 0 after the last slot.
    /// </summary>
    private int haloIndex = 0;                                  // 抽奖个数，超过上限则数量数组
    private int rewardIndex = 0;                                // 本次获奖的坑位ID
    public bool isOnClickPlaying = false;                       // 用于判断是否允许抽奖

    private JSONObject json;
    private string nickName;

    //获取单例
    public static HorseRaceLamp GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        rewardTime = 0.2f;
        rewardTiming = 0;
        drawEnd = false;
        drawWinning = false;
        isOnClickPlaying = false;
    }

    void Update()
    {
        if (drawEnd)
        {
            return;
        }

        rewardTiming += Time.deltaTime;

        if (rewardTiming >= rewardTime)
        {

            rewardTiming = 0;

            haloIndex += 1;

            if (haloIndex >= rewardTransArr.Length)
            {
                haloIndex = 0;
            }

            SetHaloPos(haloIndex);
        }
    }

    /// <summary>
    /// The stop happens only on a landing after drawWinning is set, so the halo may pass the
    /// winning slot several times first. pos must be a slot index in range, or the halo never
    /// matches and keeps cycling.
    /// </summary>
    void SetHaloPos(int index)
    {
        HaloImgTransform.position = rewardTransArr[index].position;

        //当抽奖结束，并且所在位置坑位为获奖坑位
        if (drawWinning && index == rewardIndex)
        {
            isOnClickPlaying = false;
            drawEnd = true;
            Debug.Log("恭喜您中奖，中奖物品索引是：" + index + "号");

            if (!GameMain.GetInstance().isSelfHome)
                GameMain.GetInstance().eggArray[index].Sell(json, nickName);
        }
    }

    /// <summary>
    /// 抽奖点击事件
    /// </summary>
    /// <param name="json">服务器端返回的数据，pos 为随机出来的坑位索引</param>
    public void OnClickDrawFun(JSONObject json,string nickname)
    {
       
        // The payload and name are stored even while a draw is running, so a second call replaces
        // what Sell later receives without restarting the spin.
        nickName = nickname;
        this.json = json;

        ShowHaloImg();
 

        if (isOnClickPlaying == false)
        {
            rewardIndex = json["pos"].ToInt();
            Debug.Log("开始抽奖，本次抽奖随机到的ID是：" + rewardIndex);
            isOnClickPlaying = true;
            drawEnd = false;
            drawWinning = false;
            StartCoroutine(StartDrawAni());
        }
    }

    /// <summary>
    /// 抽奖动画
    /// </summary>
    IEnumerator StartDrawAni()
    {

        // Hop interval trace: 0.8 falls by 0.1 seven times to about 0.1 over 0.7 seconds, holds
        // for 2 seconds, then rises twice to about 0.3 before the stop is allowed.
        rewardTime = 0.8f;

        //抽奖播放的动画，先快后慢
        for (int i = 0; i < 7; i++)
        {
            yield return new WaitForSeconds(0.1f);
            rewardTime = rewardTime - 0.1f;
        }

        //抽奖播放的动画停留效果
        yield return new WaitForSeconds(2f);

        //抽奖播放的动画，先慢后快
        for (int i = 0; i < 2; i++)
        {
            yield return new WaitForSeconds(0.1f);
            rewardTime = rewardTime + 0.1f;
        }

        drawWinning = true;
    }


    /// <summary>
    /// 显示光圈
    /// </summary>
    public void ShowHaloImg()
    {
        HaloImgTransform.gameObject.SetActive(true);
    }
    /// <summary>
    /// 隐藏光圈
    /// </summary>
    public void HideHaloImg()
    {
        HaloImgTransform.gameObject.SetActive(false);
    }
}
