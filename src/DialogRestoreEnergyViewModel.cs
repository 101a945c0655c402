/*
 * Computes the refill dialog's state from the data center: energy missing to the maximum, its
 * real-currency cost, whether ads are available and how long until one is ready. Energy updates
 * re-notify count, cost and NeedClose. A 500 ms timer re-notifies the ad wait time and enabled
 * state. NeedClose turns true once nothing is left to recover, for example when
 * EnergyLeftToRecover reaches 0.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Assets.Scripts.Gui.CrossPromo;

public class DialogRestoreEnergyViewModel : ViewModelBase
{
	public DialogRestoreEnergyViewModel(IServiceContainer container, IViewModelFactory factory)
		: base(container, factory)
	{
		EnergyModel.EnergyValueUpdated += OnEnergyUpdate;
		Use<ITimersService>().Subscribe(500d, UpdateAdTime, false);
	}

	private long RealBalance
	{
		get { return this.Use<IDataCenter>().PlayerModel.RealBalance; }
	}

	public bool IsEnoughBalance
	{
		get { return RealBalance >= EnergyCost; }
	}

	public int CountEnergyForMax
	{
		get { return EnergyModel.EnergyLeftToRecover; }
	}

	private AdModel AdModel
	{
		// Takes the first configured energy ad. First throws on an empty list, so CountEnergyByAd
		// checks CanRestoreEnergyForAd before reading it.
		get { return this.Use<IDataCenter>().UnityAds.EnergyAds.First(); }
	}

	private DLFEnergyModel EnergyModel
	{
		get { return this.Use<IDataCenter>().PlayerModel.EnergyModel; }
	}

	public int CountEnergyByAd
	{
		get
		{
			if (!CanRestoreEnergyForAd)
				return 0;

			return AdModel.AdDefinition.RewardCount;
		}
	}

	public int EnergyCost
	{
		get { return EnergyModel.EnergyRecoveryCost; }
	}

	public bool CanRestoreEnergyForAd
	{
		get
		{
			// Ads are offered only when the config flag is on and at least one energy ad exists.
			return this.Use<IConfig>().AdsEnergyEnabled && this.Use<IDataCenter>().UnityAds.EnergyAds.Any();
		}
	}

	public double TimeToWait
	{
		get
		{
			if (!CanRestoreEnergyForAd)
				return 0;

			// Uses the shortest wait across all energy ads. With waits of 30 and 0 the result is
			// 0, which makes AdWidgetIsEnabled true.
			return this.Use<IDataCenter>().UnityAds.EnergyAds.Min((p) => p.TimeToWait);
		}
	}

	public bool NeedClose
	{
		get
		{
			return CountEnergyForMax <= 0;
		}
	}

	public bool AdWidgetIsEnabled
	{
		get { return TimeToWait <= 0; }
	}

	public void BuyEnergy()
	{
		DLFSharedLogicCommands.UpdateEnergy();
	}

	public void ShowAd()
	{
		this.Use<UnityAds.IUnityAdsService>().TryShowAd(AdModel.AdDefinition);
	}

	private void OnEnergyUpdate(int value)
	{
		PropertyChanged(() => CountEnergyForMax);
		PropertyChanged(() => EnergyCost);
		PropertyChanged(()=> NeedClose);
	}

	private void UpdateAdTime()
	{
		PropertyChanged(() => TimeToWait);
		PropertyChanged(() => AdWidgetIsEnabled);
	}

	protected override void OnDispose()
	{
		// Removes the energy handler added in the constructor before base disposal.
		EnergyModel.EnergyValueUpdated -= OnEnergyUpdate;
		base.OnDispose();
	}
}
