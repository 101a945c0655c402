/*
 * Feeds a perk info dialog for one dragon. Init stores the dragon and an optional perk type that
 * GetPerkItems passes on as a filter. ResetPerks sends a reset_perks action for a dragon id, and
 * two helpers compute attack multipliers from amulet effects and tokens.
 */
using System.Collections.Generic;

namespace Assets.Scripts.GameData.ViewModels
{
	public class DialogPerkInfoViewModel : ViewModelBase
	{
		private DragonObjectModel _dragonObjectModel;
		private string _perkType;
		public DialogPerkInfoViewModel(Container container, IViewModelFactory factory) : base(container, factory)
		{
		}

		public void Init(DragonObjectModel dom, string perkType = null)
		{
			_dragonObjectModel = dom;
			_perkType = perkType;
		}

		public List<PerkViewInfo> GetPerkItems()
		{
			return _dragonObjectModel.GetPerkViewInfos(_perkType);
		}

		public void ResetPerks(int dragonId)
		{
			var param = new Dictionary<string, object>
			{
				{"item_id", dragonId}
			};
			Use<ISharedController>().OnAction ("reset_perks", param, false);
		}

		public bool IsRandomEgg(DragonDefinition dragonDef)
		{
			var gameDef = Use<IDataCenter>().Definitions;
			return gameDef.IsRandomEgg(dragonDef); 
		}

		public double GetAttackAmuletMultiplier(ArmorModel armorModel)
		{
			// The effects multiply together: starting at 1, each critical damage effect multiplies
			// the total by 1 plus its value. For example, 0.1 and 0.2 give 1.1 × 1.2 = 1.32, and
			// an empty list gives 1.
			double totalBonus = 1;
			armorModel.EffectsList.CriticalDamage.ForEach(
				(effect) =>
				{
					totalBonus *= 1 + effect.Value;
				}
			);
			return totalBonus;
		}
		
		public double GetAttackTokenMultiplier(DragonObjectModel dragonObjectModel)
		{
			// The token bonus is one additive factor plus one, so a bonus of 0.15 gives 1.15.
			return Use<ISharedLogicQuery>().Tokens.GetBonusModifierForDragon(dragonObjectModel.TypeId, "bonus_damage_percent") + 1;
		}
	}
}
