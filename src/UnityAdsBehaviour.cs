/*
 * Binds one ad zone's UI to the container's IAdService. Once the container is set, it subscribes
 * to state changes and asks whether the zone can show an ad. Updates for its own zone are copied
 * into the streak and time labels, and TryToShowAd passes the zone to the service.
 */
using Assets.SpaceAds.UnityAds;
using UnityEngine;

public class UnityAdsBehaviour : ServiceBaseMonoBehaviour
{
	[SerializeField] private UIButton _button;
	[SerializeField] private UILabel _streakLabel;
	[SerializeField] private UILabel _timeLabel;
	[SerializeField] private string _zoneId;

	private IAdService _service;

	public UnityAdsBehaviour(IServiceContainer container) : base(container) { }

	public override void OnContainerSet()
	{
		base.OnContainerSet();
		_service = Container.Use<IAdService>();
		DebugLogs.D.Log("UnityAds", "Service created " + _service);
		// Subscribing before the check means any state change that the check raises reaches
		// StateChanged.
		_service.StateValueChanged += StateChanged;
		_service.CheckAdCanShow(_zoneId);
	}

	private void StateChanged(AdModel obj)
	{
		// The service is shared across zones, so updates for other zones are ignored.
		if (obj.ZoneId != _zoneId) return;
		UpdateView(obj.Streak.ToString(), obj.StringTime);
	}

	private void UpdateView(string streak, string time)
	{
		_streakLabel.text = streak;
		_timeLabel.text = time;
	}

	void OnDestroy()
	{
		// Unsubscribes so the service stops calling into this destroyed component.
		_service.StateValueChanged -= StateChanged;
	}

	public void TryToShowAd()
	{
		_service.TryToShowAd(_zoneId);
	}
}
