/*
 * Shows the accelerate result popup and applies its reward when the player confirms. One of the
 * two InitUI overloads is called first. The EggAccelerateRewards overload picks red packet, laying
 * progress or a frequent-click warning, and stores the reward in rewardValue. The PopupReward
 * overload clears rewardValue and picks its layout from AccelerateManager's current popup.
 * OnClickSureGetBtn then uses rewardValue to choose which path pays out: adding coins to
 * total_packet, or cutting the egg's grow time, before telling AccelerateManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AccelerateTipsUI : MonoBehaviour {

	//用来判断弹出是什么
	public Image titleImg;//标题
	public Image tipsTypeImg;//内容
	public Text tipsTypeValueText;
	public Button sureGetBtn;//红包
	public Button sureBtn;//关闭
	public Sprite titleGetRedPacketSp;//红包标题
	public Sprite titleLayingProgressSp;//进度标题

	public Sprite contentGetRedPacketSp;//红包内容
	public Sprite contentLayingProgressSp;//进度内容
	[HideInInspector]
	public EnumClass.ManualAccelerateTipsType manualAcceletateTipsType;//手动点击红包，进度，或者提示频繁操作
	public GameObject redOrProObj;//红包或者进度父节点

	public GameObject tipObj;//提示

	/// <summary>
	/// Counts PopupReward initialisations; when there is no current popup, its parity picks which
	/// contentSp sprite is shown.
	/// </summary>
	private int count;
	public Sprite[] contentSp;
	public Image contentImg;
	void Start(){
		sureGetBtn.onClick.AddListener (OnClickSureGetBtn);
		sureBtn.onClick.AddListener (OnClickSureBtn);
	}

	/// <summary>
	/// Set only by InitUI(PopupReward); the else branch of OnClickSureGetBtn reads its reward.
	/// </summary>
	private PopupReward popupReward;

	private  void OnClickSureGetBtn(){
		// The popup is closed before the reward is applied, so the fly and text effects start from
		// this transform's position after closing.
		GameCtrl.GetInstance ().CloseAccelerateTipsUI ();


		// rewardValue is set only by InitUI(EggAccelerateRewards); when it is 0, the coins come from the
		// PopupReward passed to the other InitUI.
		if (rewardValue != 0) {
			switch (manualAcceletateTipsType) {

			case EnumClass.ManualAccelerateTipsType.RewardRedPacket:
				{
					EffectsManager.GetInstance().PlayFlyEggOrCoin(transform.position, true, () =>
						{
							GameMain.GetInstance().PlayCoinNumTextJumpAnimation(rewardValue, () =>
								{
								});
							EffectsManager.GetInstance().PlayAddCoinTextEffect(rewardValue, null);
						});
					GameMain.GetInstance().GetGameData().config.total_packet += rewardValue;
					GameMain.GetInstance().RefreshAllUI(null, 0.0f);

				}
				break;

			case EnumClass.ManualAccelerateTipsType.LayingProgress:
				{
					// The grow time divided by the manual energy total is rounded to an int and
					// then doubled; for example 600 / 10 gives 60, so 120 is taken off the current
					// grow time.
					int  progress=Mathf.RoundToInt(GameMain.GetInstance().GetGameData().config.egg_grow_time /AccelerateManager.GetInstance().manual_add_energy_total_value)*2;
					GameMain.GetInstance().GetGameData().config.egg_now_grow_time-=progress;
					// The progress bar is refreshed only while grow time remains.
					if(GameMain.GetInstance().GetGameData().config.egg_now_grow_time>0)
					{
						GameMain.GetInstance().RefreshLayProgress();
					}

					// The amount removed is sent to AccelerateManager; AddEnergySuccess closes the
					// popup again once that is done.
					AccelerateManager.GetInstance().SentMsg(progress,AddEnergySuccess);

				}
				break;
			}
		} else {
			AccelerateManager.GetInstance ().SentMsg(AddEnergySuccess);


			EffectsManager.GetInstance().PlayFlyEggOrCoin(transform.position, true, () =>
				{
					GameMain.GetInstance().PlayCoinNumTextJumpAnimation(popupReward.reward, () =>
						{
						});
					EffectsManager.GetInstance().PlayAddCoinTextEffect(popupReward.reward, null);
				});
			GameMain.GetInstance().GetGameData().config.total_packet += popupReward.reward;
			GameMain.GetInstance().RefreshAllUI(null, 0.2f);

		}

	
	}
	private void AddEnergySuccess(){
		GameCtrl.GetInstance().CloseAccelerateTipsUI();
	}

	/// <summary>
	/// Puts the popup back into its no-interface state.
	/// </summary>
	public void ResetManualAccelerateTipsType()
	{
		this.manualAcceletateTipsType = EnumClass.ManualAccelerateTipsType.NoInterface;
	}

	private  void OnClickSureBtn(){
		GameCtrl.GetInstance().CloseAccelerateTipsUI();
	}



	public void  InitUI(EggAccelerateRewards info){
		// The server's acc_tips_state integer is cast straight to the enum.
		manualAcceletateTipsType = (EnumClass.ManualAccelerateTipsType)info.acc_tips_state;

		if (manualAcceletateTipsType == EnumClass.ManualAccelerateTipsType.LayingProgress ||
			manualAcceletateTipsType == EnumClass.ManualAccelerateTipsType.RewardRedPacket)
		{
			redOrProObj.SetActive (true);
			tipObj.SetActive (false);
			// Both sprite lookups throw for other types, but this branch admits only the two types
			// they handle.
			titleImg.sprite = GetTitleImgByValue ();
			tipsTypeImg.sprite = GetContentImgByValue ();
			// Resizes the content image to fit the newly assigned sprite.
			tipsTypeImg.SetNativeSize ();
			if (manualAcceletateTipsType == EnumClass.ManualAccelerateTipsType.LayingProgress) {
				tipsTypeValueText.text = "两倍进度";
			} else
				tipsTypeValueText.text = info.rewards.ToString ();
		
			// If rewards is 0, the confirm click takes the PopupReward path instead of the switch.
			rewardValue = info.rewards;

		} else if (manualAcceletateTipsType == EnumClass.ManualAccelerateTipsType.DontFrequentlyClick) {
			tipObj.SetActive (true);
			redOrProObj.SetActive (false);
		
		}

	}

	private int rewardValue;
	/// <summary>
	/// Clearing rewardValue makes the next confirm click pay popupReward.reward.
	/// </summary>
	public void InitUI(PopupReward popupReward)
	{
		this.popupReward = popupReward;
		rewardValue = 0;
		count++;
		if (AccelerateManager.GetInstance ().CurPopup != null) {
			if (AccelerateManager.GetInstance ().CurPopup.acc_tips_state == 1) {
				redOrProObj.SetActive (true);
				tipObj.SetActive (false);
				tipsTypeValueText.text = popupReward.reward.ToString ();
			} else if (AccelerateManager.GetInstance ().CurPopup.acc_tips_state == 0) {
				tipObj.SetActive (true);
				redOrProObj.SetActive (false);
				// Sprite 1 is shown only while fewer accelerations have been used than finger_tap
				// has entries; otherwise the previous sprite stays.
				if (GameMain.GetInstance ().GetGameData ().config.egg_accelerate_used_times < GameMain.GetInstance ().GetGameData ().gameConfig.finger_tap.Count) {
					contentImg.sprite = contentSp [1];
				}
			}
		}
		else {
			tipObj.SetActive (true);
			redOrProObj.SetActive (false);
			// The first call gives count 1 and sprite 1, the next gives sprite 0, and so on, so
			// contentSp needs at least two entries.
			contentImg.sprite = contentSp [count % 2];

		}

	}

	private Sprite GetTitleImgByValue()
	{
		switch (manualAcceletateTipsType)
		{
		case EnumClass.ManualAccelerateTipsType.RewardRedPacket:
			{
				return titleGetRedPacketSp;
			}
		case EnumClass.ManualAccelerateTipsType.LayingProgress:
			{
				return titleLayingProgressSp;
			}
		}
		throw new Exception("Unsupported sign in status.");
	}

	private Sprite GetContentImgByValue()
	{
		switch (manualAcceletateTipsType)
		{
		case EnumClass.ManualAccelerateTipsType.RewardRedPacket:
			{
				return contentGetRedPacketSp;
			}
		case EnumClass.ManualAccelerateTipsType.LayingProgress:
			{
				return contentLayingProgressSp;
			}	
	
		}
		throw new Exception("Unsupported sign in status.");
	}

}
