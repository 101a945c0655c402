/*
 * Service contract that checks whether a zone's ad can show, shows it, and raises AdModel state
 * changes.
 */
using System;

public interface IAdService : IServiceBase
{
	bool CheckAdCanShow(string zoneId);
	void TryToShowAd(string zoneId);
	event Action<AdModel> StateValueChanged;
}
