/*
 * Timer button for the pack active at the player's current level: visible while such a pack
 * exists, counting down to its expiry, and exposing whether it has in-app purchase entries and its
 * first discount type id. Pack queries the definitions on every read, so each property uses the
 * current level.
 */
using System.Linq;
using Garsatia.Core.Config;

public class PackTimerButtonViewModel : TimerButtonViewModel
{
	public PackTimerButtonViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
	{ }

	public override string IconKey
	{
		get
		{
			return BuildType.Mobile.HasFlag(Use<IConfig>().BuildTypeId) ? "icon_offers_0" : "icon_offers_surprize_green";
		}
	}

	public override string Title
	{
		get
		{
			return Locale.Instance.GetString("pack_offer_button");
		}
	}

	public override string TimeLeft
	{
		get
		{
			var currentTime = Use<ITimeProvider>().GetTime();
			var pack = Use<IDataCenter>().Definitions.PacksDefinition.GetActivePack(Use<IDataCenter>().PlayerModel.Level);
			if (pack != null)
			{
				return (pack.ExpiresDate - currentTime).StringifyTime(ToolHelper.SHORT_TIME_SCHEMA, 2);
			}
			return null;
		}
	}

	public override bool IsVisible
	{
		get { return Pack != null; }
	}

	public bool IsHaveIap
	{
		get
		{
			return Pack.IapInfos.Any();
		}
	}

	public string FirstDiscont
	{
		get
		{
			// First throws when the pack has no discount type ids.
			return Pack.GetDiscountTypeIds().First();
		}
	}

	private PackDefinition Pack 
	{
		get {return Use<IDataCenter>().Definitions.PacksDefinition.GetActivePack(Use<IDataCenter>().PlayerModel.Level);}
	}
}
