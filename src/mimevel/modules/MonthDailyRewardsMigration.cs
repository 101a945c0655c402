/*
 * Migration step that deletes the player's old daily reward record from storage, and does nothing
 * when the record is absent.
 */
namespace mimevel.modules
{
	using haxe.root;
	using mimevel.modules;
	
	public class MonthDailyRewardsMigration : global::haxe.lang.HxObject
	{
		public MonthDailyRewardsMigration(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public MonthDailyRewardsMigration()
		{
			global::mimevel.modules.MonthDailyRewardsMigration.__hx_ctor_mimevel_modules_MonthDailyRewardsMigration(this);
		}
		
		
		public static void __hx_ctor_mimevel_modules_MonthDailyRewardsMigration(global::mimevel.modules.MonthDailyRewardsMigration __hx_this)
		{
		}
		
		
		public static void removeOldDailyReward()
		{
			if ( ! (global::haxe.root.globals.context.storage.has_property("player.daily_reward")) ) 
			{
				return;
			}
			
			// Clears the record by storing null; the guard above keeps the write from happening
			// when nothing is stored.
			global::haxe.root.globals.context.storage.set_property("player.daily_reward", default(object));
		}
	}
}
