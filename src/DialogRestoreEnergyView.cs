/*
 * The energy refill dialog offers two routes: watching an ad or paying real currency. Bindings
 * push view model values into the two EnergyRestoreWidgets and close the dialog when energy is
 * full. A paid click either buys right away or, when the balance is short, opens a
 * not-enough-resources dialog that leads to the market. The dialog keeps a reference to that child
 * dialog so it can rebuild it when the price changes and close it along with itself.
 */
using System.Linq;
using Garsatia.Gui;
using Assets.Scripts.Gui.CrossPromo;
using Garsatia.Core.Config;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DialogRestoreEnergyView), ViewName.DialogRestoreEnergy)]
internal class DialogRestoreEnergyView : ViewBaseForViewModel<DialogRestoreEnergyViewModel>
{
	[SerializeField]
	private EnergyRestoreWidget _adWidget;

	[SerializeField]
	private EnergyRestoreWidget _realWidget;

	[SerializeField]
	private UIButton _closeButton;

	[SerializeField]
	private GameObject _adTimerRoot;

	private DialogYesNoMediator _notEnoughResourceDialog;

	public override ViewType ViewType
	{
		get { return ViewType.Dialog; }
	}

	public override void OnCreate()
	{
		base.OnCreate();
		AddButtonAction(_closeButton, Close);
		_adWidget.Click += ShowAd;
		_realWidget.Click += BuyEnergy;

        // Logs an analytics event each time the dialog opens.
        UserEventLog.LogEvent(UserEventType.UnityAds,1f,"buy_energy", "ad_open", "window");
    }

	protected override void PrepareBindings()
	{
		Bind( () => NeedClose,              (vm) => vm.NeedClose);
		Bind( () => RealWidgetCount,        (vm) => vm.CountEnergyForMax);  
		Bind( () => RealWidgetCost,         (vm) => vm.EnergyCost);  
		Bind( () => AdWidgetIsEnabled,      (vm) => vm.AdWidgetIsEnabled);  
		Bind( () => AdWidgetTimeToWait,     (vm) => vm.TimeToWait);  
		Bind( () => AdWidgetCount,          (vm) => vm.CountEnergyByAd);
		Bind( () => AdWidgetVisible,        (vm) => vm.CanRestoreEnergyForAd);
	}

	private int RealWidgetCount
	{
		get { return ViewModel.CountEnergyForMax; }
		set { _realWidget.RewardCount = value;  }
	}

	private int RealWidgetCost
	{
		get { return ViewModel.EnergyCost; }
		set
		{
			_realWidget.ButtonText = Locale.Get("get_for_real_balance", value);
			// A price change rebuilds any open shortage dialog so it shows the new cost.
			RecreateNotEnoughResourcesDialog();
		}
	}

	private bool AdWidgetIsEnabled
	{
		get { return ViewModel.AdWidgetIsEnabled; }
		set
		{
			_adWidget.IsEnabled = value;
			// The countdown is shown only while the ad button is disabled.
			_adTimerRoot.SetActive(!value);
		}
	}

	private double AdWidgetTimeToWait
	{
		get { return ViewModel.TimeToWait; }
		set { _adWidget.TimeToWait = value; }
	}

	private int AdWidgetCount
	{
		get { return ViewModel.CountEnergyByAd; }
		set { _adWidget.RewardCount = value; }
	}

	private bool AdWidgetVisible
	{
		get { return ViewModel.CanRestoreEnergyForAd; }
		set { NGUITools.SetActive(_adWidget.gameObject, value); }
	}

	private bool NeedClose
	{
		get { return ViewModel.NeedClose; }
		set
		{
			if (value)
				Close();
		}
	}

	private void ShowAd()
	{
		ViewModel.ShowAd();
	}

	private void BuyEnergy()
	{
		if (ViewModel.IsEnoughBalance)
			ViewModel.BuyEnergy();
		else
			ShowNotEnoughResourcesDialog();
	}

	private void ShowNotEnoughResourcesDialog()
	{
		// Opens the dialog with this view as parent. The returned instance is kept for later
		// rebuilding and closing.
		_notEnoughResourceDialog = this.Use<IGuiManager>().ShowDialog<DialogYesNoMediator>(this);
		_notEnoughResourceDialog.InitNotEnoughResource(GameCurrency.FromRealBalance(ViewModel.EnergyCost), "");
		_notEnoughResourceDialog.OnConfirm += OnBuyRealBalanceConfirm;
	}

	private void RecreateNotEnoughResourcesDialog()
	{
		// Acts only while a shortage dialog is open. If the new cost is now affordable, the dialog
		// stays closed.
		if (_notEnoughResourceDialog != null && !_notEnoughResourceDialog.IsDisposed)
		{
			_notEnoughResourceDialog.Close();
			if (!ViewModel.IsEnoughBalance)
				ShowNotEnoughResourcesDialog();
		}
	}

	private void OnBuyRealBalanceConfirm(bool answer)
	{
        // The answer value is not checked: any OnConfirm callback opens the market on the
        // treasures category filtered to real currency.
        this.Use<IGuiManager>().ShowDialog<DialogMarketMediatorBase>(null).Init(MarketCategories.Treasures, MarketCategoriesFilters.Reals);
	}

	public override void Close()
	{
		// Closes the child shortage dialog first so it does not outlive this one.
		if (_notEnoughResourceDialog!=null && !_notEnoughResourceDialog.IsDisposed)
			_notEnoughResourceDialog.Close();
		base.Close();
	}
}
