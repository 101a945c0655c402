/*
 * Builds the ordered list of help-request items the player can ask the guild for, and reacts when
 * the player loses the guild. The constructor binds CurrentGuild to GuildChanged and computes
 * HelpItems once. When the guild becomes null, the timers held for this model are released and
 * OnLostGuild runs.
 */
using Assets.Scripts.GameData.Definitions;
using Assets.Scripts.GameData.Definitions.GuildHelp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorraLin.GarsaTia.Guild.HelpRequest
{
	public class HelpRequestViewModel : ViewModelBase
	{
		public HelpRequestViewModel(IServiceContainer container, IViewModelFactory factory)
			: base(container, factory)
		{
			Binder.BindProperty(Use<IDataCenter>().Guild, p => p.CurrentGuild, GuildChanged);
			var dataCenter = Use<IDataCenter>();
			var playerLevel = dataCenter.PlayerModel.Level;
			// Items whose maximum level is below the player level are dropped. Within each
			// ResourceId group, only items with the group's lowest MinimumLevelAvailable are kept.
			// For example, food items with minimums 5 and 10 keep only the 5, and ties are all
			// kept.
			var helpItems = dataCenter.Definitions.HelpRequestItemDefinition.Items
				.Where(item => item.Value.MaximumLevelAvailable >= playerLevel)
				.GroupBy(item => item.Value.ResourceId, (key, item) => item)
				.SelectMany(resourceGroup => resourceGroup, (a, item) => new {a, item})
				.Where(a => a.item.Value.MinimumLevelAvailable == a.a.Min(g => g.Value.MinimumLevelAvailable))
				.Select(a => a.item.Value);
			// Descending resource order puts food first, then game_balance, then energy, and
			// unknown ids (IndexOf gives -1) last. Next come essences by ascending unlock level,
			// and finally ResourceId descending.
			HelpItems = helpItems.OrderByDescending(i => i, new ResourceGroupComparer()).ThenBy(i => i, new EssenceComparer(_container)).ThenByDescending(i => i.ResourceId).ToList();
		}

		internal void OnLostGuild()
		{
			InvokeAction(OnLostGuild);
		}

		private void GuildChanged(Guilds.Models.Guild oldGuild, Guilds.Models.Guild newGuild)
		{
			if(newGuild != null)
				return;

			Use<Assets.Scripts.Gui.CrossPromo.ITimersService>().TryRelease(this);
			OnLostGuild();
		}

		internal IEnumerable<HelpRequestItemDefinition.Item> HelpItems { get; private set; }

		private class ResourceGroupComparer : IComparer<HelpRequestItemDefinition.Item>
		{
			private readonly string[] _order = { "energy", "game_balance", "food" };

			public int Compare(HelpRequestItemDefinition.Item x, HelpRequestItemDefinition.Item y)
			{
				// Ids missing from _order both get -1 and compare as equal.
				var ix = Array.IndexOf(_order, x.ResourceId);
				var iy = Array.IndexOf(_order, y.ResourceId);
				return ix.CompareTo(iy);
			}
		}

		private class EssenceComparer : IComparer<HelpRequestItemDefinition.Item>
		{
			private Dictionary<string, int> _essenceToUnlockLevelMap = new Dictionary<string, int>();

			public EssenceComparer(IServiceContainer container)
			{
				// Only resources that are EssenceDefinition go into the map, keyed by resource id
				// with their minimum unlock level.
				_essenceToUnlockLevelMap = container.Use<IDataCenter>().Definitions.Resources.Resources
					.Select(r => new {Key = r.Key, Value = r.Value as EssenceDefinition})
					.Where(e => e.Value != null)
					.ToDictionary(e => e.Key, e => e.Value.GetMinUnlockLevel);
			}

			public int Compare(HelpRequestItemDefinition.Item x, HelpRequestItemDefinition.Item y)
			{
				// Ids that are not essences count as int.MaxValue, so they sort after every
				// essence and tie with each other.
				var minLevelForX = _essenceToUnlockLevelMap.ContainsKey(x.ResourceId) ? _essenceToUnlockLevelMap[x.ResourceId] : int.MaxValue;
				var minLevelForY = _essenceToUnlockLevelMap.ContainsKey(y.ResourceId) ? _essenceToUnlockLevelMap[y.ResourceId] : int.MaxValue;
				return minLevelForX.CompareTo(minLevelForY);
			}
		}
	}

	internal class SimplySpeedUpCompatible : ISpeedUpCompatible
	{
		public TimeSpan WaitTime { get; set; }
		public int Cost { get; set; }
	}
}
