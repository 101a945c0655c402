using System;

namespace mimevel.modules
{
	/// <summary>
	/// Calendar parts of a time in ms since the epoch, in UTC.
	/// </summary>
	public class TimeHelperModule : haxe.lang.HxObject
	{
		
		public TimeHelperModule(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public TimeHelperModule()
		{
		}
		
		
		/// <summary>
		/// Day of the month, 1 to 31.
		/// </summary>
		public static int getDay(double time)
		{
			return global::System.DateTimeOffset.FromUnixTimeMilliseconds(((long) (time) )).UtcDateTime.Day;
		}
		
		
		/// <summary>
		/// Month of the year, 0 (January) to 11, as Haxe's Date.getMonth counts.
		/// </summary>
		public static int getMonth(double time)
		{
			return global::System.DateTimeOffset.FromUnixTimeMilliseconds(((long) (time) )).UtcDateTime.Month - 1;
		}
		
	}
}
