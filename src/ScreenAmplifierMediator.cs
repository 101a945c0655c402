/*
 * Runs the map panel of an amplifier object. Its collect button shows a countdown while the object
 * is processing, and once state 3 is reached it lets the player take or sell the essences. Init
 * wires the button and refreshes all elements. If the object is already in state 3 with a collect
 * reward defined, Init also opens the collect dialog at once. Update redraws the progress every
 * frame while the button is active and processing is under way.
 */
using System;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(ScreenAmplifierMediator), "ScreenAmplifier")]
public class ScreenAmplifierMediator : ScreenMapObjectMediator
{
	#region UI
	[SerializeField]
	protected ProgressButton mCollectButton;
	#endregion

	public override void Init(IMapObjectView mapObjectView)
	{
		base.Init(mapObjectView);

		InitButton(mCollectButton, "collect_essences_button", OnCollectClick);
		UpdateElements();

		if(mMapObjectModel.StateId == 3 && ((AmplifierDefinition)mMapObjectModel.Definition).CollectReward != null)
		{
			OnCollectClick();
		}
	}

	public override void Update()
	{
		base.Update();

		if(!mCollectButton.gameObject.activeInHierarchy)
		{
			return;
		}

		if(mProcessingModel.IsProcessing())
		{
			// Remaining time is the expiry stamp minus now; the full duration is expiry minus
			// start.
			var timeLeft = (long)(mProcessingModel.StateExpiresDate - TimeProvider.Instance.GetTime());
			UpdateCollectProgress(timeLeft, mProcessingModel.StateExpiresDate - mProcessingModel.StateStartDate);
		}
	}

	private void UpdateCollectProgress(long _timeLeft, long _duration)
	{
		// Clamps the remaining time to zero so progress stops at a full bar after expiry. Example:
		// with a duration of 600 and 150 left, progress is 1 - 150/600 = 0.75.
		if(_timeLeft < 0)
		{
			_timeLeft = 0;
		}

		mCollectButton.ProgressValue = 1f - _timeLeft / (float)_duration;
		mCollectButton.ProgressText = ToolHelper.StringifyTime(_timeLeft, ToolHelper.SHORT_TIME_SCHEMA);
	}

	private void OnCollectClick()
	{
		switch(mMapObjectModel.StateId)
		{
			// In state 2 the click only shows how long remains; nothing is sent.
			case 2:
				{
					string displayTime = ToolHelper.StringifyTime(mProcessingModel.StateExpiresDate - TimeProvider.Instance.GetTime(), ToolHelper.SHORT_TIME_SCHEMA);
					GuiManager.I.ShowDialog<DialogYesNoMediator>().InitOK(null, Locale.Get("amplifier_wait_for_collect", displayTime), "close", false);
					break;
				}
			case 3:
				{
					AmplifierDefinition amplifier = mMapObjectModel.Definition as AmplifierDefinition;

					GuiManager.I.ShowDialog<DialogEssencesMediator>(this)
						.Init(amplifier.CollectReward.Resources, Locale.Instance.GetString("amplifier_collect_title"), Locale.Instance.GetString("amplifier_collect_text"),
						() =>
						{
							SharedLogicCommands.Click(mMapObjectModel.ItemId);
						}, () =>
						{
							SharedLogicCommands.SellAmplifierEssences(mMapObjectModel.ItemId);
						});
					break;
				}
		}
	}

	protected override bool CanSell()
	{
		return mMapObjectModel.Definition.Sellable && !IsBeingBuilt() && !mMapObjectModel.IsUpgrading();
	}

	protected override void UpdateElements()
	{
		CheckSpeedUpButton();
		CheckCollectButton();
		CheckUpgradeButton();
		CheckSellButton();
		Redraw();
	}

	private void CheckCollectButton()
	{
		// The button shows with a running timer in state 2 while ticking. In state 3 it shows as a
		// full bar with no text, and only if that state defines a click action.
		bool show_ = mMapObjectModel.StateId == 2 && mMapObjectModel.IsTicking;
		bool preshow_ = mMapObjectModel.StateId == 3 && mMapObjectModel.Definition.States[3].HasOnClickAction;

		NGUITools.SetActive(mCollectButton.gameObject, show_ || preshow_);

		if(preshow_)
		{
			mCollectButton.ProgressText = string.Empty;
			mCollectButton.ProgressValue = 1f;
		}
	}
}
