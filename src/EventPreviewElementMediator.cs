using UnityEngine;

/// <summary>
/// The panel of an event page in the news dialog: the event's name, icon, the news text and the
/// time left until the event ends.
/// </summary>
public class EventPreviewElementMediator : MonoBehaviour
{
	[SerializeField]
	private UILabel mNameLabel;

	[SerializeField]
	private UILabel mDescriptionLabel;

	[SerializeField]
	private UILabel mTimerLabel;

	[SerializeField]
	private TextureLoaderMediator mIcon;

	private EventDefinition mEvent;

	public void Init(IDataCenter dataCenter, IQuestHintAction questHintAction, EventDefinition eventDefinition, NewsBannerDefinition news)
	{
		mEvent = eventDefinition;
		mNameLabel.text = Locale.Instance.GetString(eventDefinition.TypeId);
		if (mDescriptionLabel != null)
		{
			string textId = !string.IsNullOrEmpty(news.TextId) ? news.TextId : news.LocaleId;
			mDescriptionLabel.text = string.IsNullOrEmpty(textId) ? string.Empty : Locale.Instance.GetString(textId);
		}
		if (mIcon != null && !string.IsNullOrEmpty(eventDefinition.IconId))
		{
			mIcon.LoadTexture(eventDefinition.IconId, false);
		}
		UpdateTimer();
	}

	private void Update()
	{
		if (mEvent != null)
		{
			UpdateTimer();
		}
	}

	private void UpdateTimer()
	{
		if (mTimerLabel == null)
		{
			return;
		}
		double left = mEvent.ExpiresDate - TimeProvider.Instance.GetTime();
		mTimerLabel.text = ToolHelper.StringifyTime(left > 0 ? left : 0, ToolHelper.SHORT_TIME_SCHEMA, 2);
	}
}
