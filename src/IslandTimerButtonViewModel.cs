/*
 * Timer button for the player's island: GetIslandModel scans the island definitions in order and
 * returns the first model of those types that is growing or ready. While growing the button counts
 * down, when ready it shows the summon text, and it is visible only on the local map. Icon and
 * layout sprites differ for mobile build types.
 */
using System.Linq;
using Garsatia.Core.Config;

public class IslandTimerButtonViewModel : TimerButtonViewModel
{
	public IslandTimerButtonViewModel(IServiceContainer container, IViewModelFactory factory) : base(container,factory)
	{ }

	public override string IconKey
	{
		get
		{
			return BuildType.Mobile.HasFlag(Use<IConfig>().BuildTypeId) ? "icon_island" : "icon_gui_island";
		}
	}

	public override string Title
	{
		get { return string.Empty; }
	}

	public override string TimeLeft
	{
		get
		{
			var islandModel = GetIslandModel();
			if (islandModel != null)
			{
				if (islandModel.StateId == IslandState.GROWING)
				{
					// GetTimeLeft's span is converted to milliseconds for StringifyTime.
					return islandModel.GetTimeLeft().TotalMilliseconds.StringifyTime(ToolHelper.SHORT_TIME_SCHEMA,2);
				}
				if (islandModel.StateId == IslandState.READY)
				{
					return Locale.Instance.GetString("summon");
				}
			}

			return null;
		}
	}

	public override bool IsVisible
	{
		get
		{
			var model = GetIslandModel();
			var isAtIslandMap = SocialManager.Instance.MapState == MapSocialState.LOCAL_MAP;
			return model != null && isAtIslandMap;
		}
	}

	public override string LayoutSpriteName
	{
		get
		{
			return BuildType.Mobile.HasFlag(Use<IConfig>().BuildTypeId) ? "icon_gift_lent_blue" : "bg_main_gui_time_counter";
		}
	}

	public string IslandType
	{
		get
		{
			return GetIslandModel().TypeId;
		}
	}

	public bool IslandBeingBuilt
	{
		get
		{
			return GetIslandModel().StateId == IslandState.READY;
		}
	}

	private IslandObjectModel GetIslandModel()
	{
		var objPull = Use<IDataCenter>().ModelsPool;
		foreach (var island in Locator.Def.Islands)
		{
			if (objPull.HasItemOfType(island.TypeId))
			{
				var itemIds = objPull.GetItemsIdByType(island.TypeId);
				// Only the first item of a type is checked; if it is neither growing nor ready,
				// the scan moves to the next island type.
				if (itemIds.Count > 0)
				{
					var model = (IslandObjectModel)objPull.GetObjectModel(itemIds.First());
					if (model != null)
					{
						if (model.StateId == IslandState.GROWING || model.StateId == IslandState.READY)
						{
							return model;
						}
					}
				}
			}
		}
		return null;
	}
}
