/*
 * Analytics logging for tracked event ids, in-app purchases by price, currency and amount, and
 * level-ups.
 */
namespace Garsatia.Core.Log
{
	public interface IEventTrackerLogger
	{
		void LogEvent(EventTracker.EventsIds id);

		void LogIAP(float price, string currency, int amount);

		void LogLevelUp(int level);
	}
}
