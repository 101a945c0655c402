using System.Linq;
using Garsatia.Gui;
using Garsatia.Core.Config;
using UnityEngine;

/// <summary>
/// The golden claw trader: after a golden claw is found it offers the claw's bonus on a market
/// purchase for a limited time and takes the player to the market; once the bonus was used it
/// congratulates the player instead.
/// </summary>
[PlatformSpecificView(RunPlatform.All, typeof(DialogGoldenClawTraiderMediator), "DialogGoldenClawTraider")]
public class DialogGoldenClawTraiderMediator : ViewBase
{
	[SerializeField]
	private UIButton CrossCloseButton;

	[SerializeField]
	private UILabel mTitleLabel;

	[SerializeField]
	private UILabel mDescriptionLabel;

	[SerializeField]
	private UILabel mTimerLabel;

	[SerializeField]
	private TextureLoaderMediator mClawTexture;

	[SerializeField]
	private GameObject mOfferState;

	[SerializeField]
	private GameObject mCongratulationsState;

	[SerializeField]
	private UIButton mGoToMarketButton;

	[SerializeField]
	private UIButton mOkButton;

	private ClawEventModel mClaw;

	public override ViewType ViewType
	{
		get { return ViewType.Dialog; }
	}

	public override void OnCreate()
	{
		base.OnCreate();
		Events.Map(CrossCloseButton.onClick, Close);
		Events.Map(mGoToMarketButton.onClick, OnGoToMarket);
		Events.Map(mOkButton.onClick, Close);
	}

	/// <summary>
	/// The offer of the claw event that is active now.
	/// </summary>
	public void Init()
	{
		var holder = Use<IActiveEnentHolder>();
		mClaw = holder.ActiveHiddenModels == null ? null : holder.ActiveHiddenModels.OfType<ClawEventModel>().FirstOrDefault();
		Show(false);
	}

	public void InitBuyCongratulations(ClawEventModel claw)
	{
		mClaw = claw;
		Show(true);
	}

	private void Show(bool congratulations)
	{
		NGUITools.SetActive(mOfferState, !congratulations);
		NGUITools.SetActive(mCongratulationsState, congratulations);
		Disabler.SetActive(mTimerLabel, !congratulations && mClaw != null);
		mTitleLabel.text = Locale.Instance.GetString("claw_offer_title");
		if (mClaw == null)
		{
			mDescriptionLabel.text = string.Empty;
			mGoToMarketButton.isEnabled = false;
			return;
		}
		mDescriptionLabel.text = Locale.Instance.GetString(mClaw.LocaleKey);
		mClawTexture.LoadTexture(mClaw.TradeDialogTexture, false);
		UpdateTimer();
	}

	public override void Update()
	{
		base.Update();
		if (mClaw != null && mOfferState != null && mOfferState.activeSelf)
		{
			UpdateTimer();
		}
	}

	private void UpdateTimer()
	{
		if (mTimerLabel == null)
		{
			return;
		}
		double left = mClaw.ExpiresDate - TimeProvider.Instance.GetTime();
		mTimerLabel.text = ToolHelper.StringifyTime(left > 0 ? left : 0, ToolHelper.SHORT_TIME_SCHEMA, 2);
	}

	/// <summary>
	/// The claw bonus applies to real-money treasures.
	/// </summary>
	private void OnGoToMarket()
	{
		Close();
		GuiManager.I.ShowDialog<DialogMarketMediatorBase>(null, null, ShowMethod.AddFront).Init(MarketCategories.Treasures, MarketCategoriesFilters.Reals);
	}
}
