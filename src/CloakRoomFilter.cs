/*
 * Decides whether a dragon can take the given armor at a battle level. Checks run in a fixed order
 * and the first failure is returned: element overlap, fight ability, level, and whether it already
 * wears that armor.
 */
using Garsatia.Core.Config;
using System.Linq.Expressions;

class CloakRoomFilter : IDragonSelectionFilter
{
    private readonly int mBattleLevel;
	private ArmorModel mArmor;

    public CloakRoomFilter(int _battleLevel, ArmorModel _armor)
    {
        mBattleLevel = _battleLevel;
        mArmor = _armor;
    }

    public DragonAvailability CheckDragon(DragonObjectModel dragon)
    {            
		var dragonDefinition = dragon.Definition;
        // Passes only when the armor and dragon share at least one element bit.
        if((mArmor.Elements & dragonDefinition.ElementTypes) == 0)
        {
             return DragonAvailability.InconsistentElement;
        }
        else if (!dragonDefinition.CanFight)
        {
			return DragonAvailability.Activity;
		}
        else if(dragon.Level < mBattleLevel)
        {
	        return DragonAvailability.Level;
		}
        else if(mArmor.ItemId == dragon.ArmorId)
        {
            return DragonAvailability.Other;
        }

        return DragonAvailability.Available;
	}
}
