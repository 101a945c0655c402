using UnityEngine;


// класс фильтрирует драконов, которыми можно играть. 
// Считаем, что драконы НЕ могут быть в Storage во время игры и все.
public class BattleFilter : IDragonSelectionFilter
{
	private int mMinLevelForBattle;
	public BattleFilter(int _minLevelForBattle)
	{
		mMinLevelForBattle = _minLevelForBattle;
	}
	/// <summary>
	/// Checks run in order and the first failure is returned: level first, then storage, then any
	/// other activity. Only an idle dragon at or above the minimum level is available.
	/// </summary>
	public DragonAvailability CheckDragon(DragonObjectModel dragon)
	{
		// недоступность дракона из-за уровня
		if (dragon.Level < mMinLevelForBattle)
		{
			return DragonAvailability.Level;
		}
		
		// недоступность дракона из-за storage activity
		if (dragon.ActivityType == DragonObjectModel.Activity.Storage)
		{
			return DragonAvailability.Storage;
		}

		// недоступность дракона из за другой активности
		if(dragon.ActivityType != null)
		{
			return DragonAvailability.Activity;
		}
		
		// доступность дракона
		return DragonAvailability.Available;
	}
}
