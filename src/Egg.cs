/*
 * Drives one egg slot: it shows the sprite and glow for the slot's grow state, reacts to taps,
 * asks the server to harvest, and opens the collect, red packet or rubbish UI. InitData sets fItem
 * and GROW_STATE from an EggItem, and ChangeState brings the visuals in line with that state. A
 * tap is then routed by home, guide progress and state to Harvest or to a panel. Each panel is
 * given a close handler that marks the slot SPACE both here and in the shared config, hides the
 * image and removes the glow.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

public class Egg : MonoBehaviour
{
    /// <summary>
    /// 可收取的蛋，与 egg_type 比较（灰色蛋、金蛋）
    /// </summary>
    public enum EggType
    {
        /// <summary>
        /// The members take their values from GrowState, so casting between the two enums keeps the
        /// number.
        /// </summary>
        NormalEggs = EnumClass.GrowState.NORMALEGG,
        RipeChicken = EnumClass.GrowState.GOLDEGG,
    }
    public Image imageEgg;//蛋图片
    public List<Sprite> eggSpriteArray;
    public EnumClass.GrowState GROW_STATE;
    public GameData.EggItem fItem;
    private bool isStopGrow;
    public GameObject effect1;
    public GameObject effect2;
    /// <summary>
    /// Sell sets this value, and the UIs receive it only while the player is visiting another home.
    /// Harvest and the panels reuse whatever Sell last stored.
    /// </summary>
    private string nickName;
    void Start()
    {
        transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClickEgg();
        });
        PlayEggScaleAnimation();
    }

    void OnClickEgg()
    {
        Debug.Log("点击蛋" + GROW_STATE + "  pos:" + fItem.pos);
        // The checks run in a fixed order. An empty slot ignores taps, a visit to another home
        // only shows the steal hint, and before the guide is complete the collect UI opens with
        // just the state and no server call.
        if (GROW_STATE == EnumClass.GrowState.SPACE)
        {
            return;
        }
        if (!GameMain.GetInstance().isSelfHome)
        {
            GameMain.GetInstance().StealShowFinger();
            return;
        }

        if (!GameMain.GetInstance().isCompleteNoviceGuide)
        {
            HelpUI.GetInstance().CheckHelp(HelpUI.HelpState.HelpStep4);
            UIParams p = Params.GetParamsInstance();
            p.growState = (int)GROW_STATE;
            GameCtrl.GetInstance().OpenEggCollectUI(p);
            return;
        }

        if (GROW_STATE == EnumClass.GrowState.NORMALEGG || GROW_STATE == EnumClass.GrowState.GOLDEGG)
        {
            Harvest(GROW_STATE);
        }
        else if (GROW_STATE == EnumClass.GrowState.REDPACKET)
        {
            // When isApprove is set, a red packet is harvested as a normal egg, which matches the
            // normal-egg sprite ChangeState shows for it.
            if (GameMain.GetInstance().isApprove)
            {
                Harvest(EnumClass.GrowState.NORMALEGG);
            }
            else
            {
                ShowRedOrRubPanel(GROW_STATE);
            }
        }
        else if (GROW_STATE == EnumClass.GrowState.RUBBISH)
        {
            ShowRedOrRubPanel(GROW_STATE);
        }
    }

    public void Sell(JSONObject json, string nickname = null)
    {
        nickName = nickname;
        // Unlike a tap, Sell builds the collect UI from a response the caller already holds
        // instead of posting a harvest request. Red packets and rubbish are routed the same way as
        // in OnClickEgg.
        if (GROW_STATE == EnumClass.GrowState.NORMALEGG || GROW_STATE == EnumClass.GrowState.GOLDEGG)
        {
            UIParams p = SetEggCollectParam(json);
            GameCtrl.GetInstance().OpenEggCollectUI(p, !GameMain.GetInstance().isSelfHome ? nickName : null);
        }
        else if (GROW_STATE == EnumClass.GrowState.REDPACKET)
        {
            if (GameMain.GetInstance().isApprove)
            {
                Harvest(EnumClass.GrowState.NORMALEGG);
            }
            else
            {
                ShowRedOrRubPanel(GROW_STATE);
            }
        }
        else if (GROW_STATE == EnumClass.GrowState.RUBBISH)
        {
            ShowRedOrRubPanel(GROW_STATE);
        }
    }
    /// <summary>
    /// 显示红包或者垃圾界面
    /// </summary>
    /// <param name="growState">Grow state.</param>
    void ShowRedOrRubPanel(EnumClass.GrowState growState)
    {
        // Both branches build their parameters with SetRubbishParam, so no price is set. The red
        // packet opens its own UI with the visitor nickname, while rubbish opens the collect UI.
        if (growState == EnumClass.GrowState.REDPACKET)
        {
            UIParams p = SetRubbishParam();
            GameCtrl.GetInstance().OpenRedPacketUI(p, growState, !GameMain.GetInstance().isSelfHome ? nickName : null);
        }
        else if (growState == EnumClass.GrowState.RUBBISH)
        {
            UIParams p = SetRubbishParam();
            GameCtrl.GetInstance().OpenEggCollectUI(p);
        }
    }

    /// <summary>
    /// 请求收割蛋的接口
    /// </summary>
    public void Harvest(EnumClass.GrowState growState)
    {
        JSONObject jsonObject = new JSONObject();
        // The request carries the player's token and uid, this slot's pos and the state as an
        // integer. A red packet under isApprove arrives here as NORMALEGG.
        jsonObject.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        jsonObject.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        jsonObject.AddField("ip", "192.168.1.1");
        jsonObject.AddField("pos", fItem.pos);
        jsonObject.AddField("egg_type", (int)growState);
        MySentManager.GetInstance().PostRequest("game/egg/gain/info", jsonObject, (JSONObject jo) =>
        {
            // A code of 0 means success, and only gold and normal eggs then open the collect UI,
            // with the same parameters for both. Any other code, or a request error, shows a toast
            // instead.
            if (jo["code"].ToInt() == 0)
            {
                if (growState == EnumClass.GrowState.GOLDEGG)
                {
                    UIParams p = SetEggCollectParam(jo);
                    GameCtrl.GetInstance().OpenEggCollectUI(p, !GameMain.GetInstance().isSelfHome ? nickName : null);
                }
                else if (growState == EnumClass.GrowState.NORMALEGG)
                {
                    UIParams p = SetEggCollectParam(jo);
                    GameCtrl.GetInstance().OpenEggCollectUI(p, !GameMain.GetInstance().isSelfHome ? nickName : null);
                }
            }
            else
            {
                GameMain.GetInstance().OpenToast();
            }
        }, (string error) =>
        {
            Debug.LogError("FRUIT_GAIN_INFO error：" + error);
            GameMain.GetInstance().OpenToast();
        });
    }
    /// <summary>
    /// 修改 蛋奖励界面的参数
    /// </summary>
    /// <param name="jo">Jo.</param>
    UIParams SetEggCollectParam(JSONObject jo)
    {
        UIParams p = Params.GetParamsInstance();
        // The price is read from data.egg_price in the player's own home but from the top-level
        // price field when visiting.
        if (GameMain.GetInstance().isSelfHome)
        {
            p.eggPrice = jo["data"]["egg_price"].ToFloat();
        }
        else
        {
            p.eggPrice = jo["price"].ToFloat();
        }
        p.pos = fItem.pos;
        if (GameMain.GetInstance().isApprove && fItem.egg_type == (int)EnumClass.GrowState.REDPACKET)
        {
            p.growState = (int)EnumClass.GrowState.NORMALEGG;
        }
        else
        {
            p.growState = fItem.egg_type;
        }
        // The handler reads p.pos when the UI closes, not when it is built. It shows reward if
        // that field exists, otherwise sold_packet, and then empties the slot, stores the new
        // egg_gain_rate_times, hides the image and clears the glow.
        p._closeHandler = ((AppleCollectUICloseType closeType, JSONObject treeJo) =>
        {
            Debug.Log("---------------------OpenAppleCollectUI succ " + closeType + " treeJo  " + treeJo);
            if (treeJo.HasField("reward"))
            {
                GameCtrl.GetInstance().OpenReceiveCompleteUI(treeJo["reward"].ToString(), false);
            }
            else
            {
                GameCtrl.GetInstance().OpenReceiveCompleteUI(treeJo["sold_packet"].ToString(), false);
            }
            RefreshEggPosState(p.pos);
            GameMain.GetInstance().GetGameData().config.egg_gain_rate_times = treeJo["egg_gain_rate_times"].ToInt();
            imageEgg.gameObject.SetActive(false);
            ClearEffect();

        });
        return p;
    }
    /// <summary>
    /// 奖励垃圾界面的参数
    /// </summary>
    UIParams SetRubbishParam()
    {
        UIParams p = Params.GetParamsInstance();
        p.pos = fItem.pos;
        p.growState = fItem.egg_type;
        // The rubbish variant shows no reward screen and instead asks GameMain to refresh all UI
        // after emptying the slot.
        p._closeHandler = ((AppleCollectUICloseType closeType, JSONObject treeJo) =>
        {
            RefreshEggPosState(p.pos);
            GameMain.GetInstance().RefreshAllUI();
            imageEgg.gameObject.SetActive(false);
            ClearEffect();
        });
        return p;
    }

    /// <summary>
    /// 初始化蛋的类型
    /// </summary>
    /// <param name="eggItem">Egg item.</param>
    public void InitData(GameData.EggItem eggItem)
    {
        fItem = eggItem;
        GROW_STATE = (EnumClass.GrowState)eggItem.egg_type;
        ChangeState(GROW_STATE);
    }
    /// <summary>
    /// 改变蛋的状态
    /// </summary>
    /// <param name="growState">Grow state.</param>
    public void ChangeState(EnumClass.GrowState growState)
    {
        // The object is activated for every state, including SPACE, which only hides the image and
        // clears the glow.
        gameObject.SetActive(true);
        if (growState != EnumClass.GrowState.SPACE)
        {
            imageEgg.gameObject.SetActive(true);
            if (growState == EnumClass.GrowState.GOLDEGG || growState == EnumClass.GrowState.NORMALEGG)
            {
                ShowEffect();
            }
            else
            {
                ClearEffect();
            }
            if (growState == EnumClass.GrowState.REDPACKET && GameMain.GetInstance().isApprove)
            {
                // Sprites are picked by the GrowState number, so eggSpriteArray needs an entry at
                // each state's integer value. A red packet under isApprove borrows the NORMALEGG
                // sprite.
                imageEgg.sprite = eggSpriteArray[(int)EnumClass.GrowState.NORMALEGG];
            }
            else
            {
                imageEgg.sprite = eggSpriteArray[(int)growState];
            }
            imageEgg.SetNativeSize();
            // A state other than gold or normal has just been removed from the ripe list by
            // ClearEffect, and it is added back here unless it is rubbish or a red packet.
            if (growState != EnumClass.GrowState.RUBBISH && growState != EnumClass.GrowState.REDPACKET)
                GameMain.GetInstance().AddRipeEggList(this);//添加展示大光环
        }
        else
        {
            imageEgg.gameObject.SetActive(false);
            ClearEffect();
        }
    }

    void ShowEffect()
    {
        effect1.SetActive(true);
        effect2.SetActive(true);
    }

    void ClearEffect()
    {
        GameMain.GetInstance().RemoveRipeEggList(this);
        effect1.SetActive(false);
        effect2.SetActive(false);
    }

    void PlayEggScaleAnimation()
    {
        // Grows the image to 1.1 over 1 second and back to 1 over 1 second, then calls itself
        // again, so the pulse repeats every 2 seconds for as long as the tweens complete.
        LeanTween.scale(imageEgg.gameObject, Vector3.one * 1.1f, 1f).setOnComplete(() =>
        {
            LeanTween.scale(imageEgg.gameObject, Vector3.one, 1f).setOnComplete(() =>
            {
                PlayEggScaleAnimation();
            });
        });
    }

    /// <summary>
    /// 刷新蛋位和状态
    /// </summary>
    /// <param name="index">Index.</param>
    void RefreshEggPosState(int index)
    {
        Debug.Log("刷新  " + index + " 蛋位");
        // The loop treats pos as a list index, so pos 2 clears eggs[2]. If no index matches, only
        // the local GROW_STATE becomes SPACE.
        for (int i = 0; i < GameMain.GetInstance().GetGameData().config.eggs.Count; i++)
        {
            if (index == i)
            {
                // Marks the slot empty in the shared config too, alongside SPACE set locally.
                GameMain.GetInstance().GetGameData().config.eggs[i].egg_type = (int)EnumClass.GrowState.SPACE;
                break;
            }
        }
        GROW_STATE = EnumClass.GrowState.SPACE;
    }
}
