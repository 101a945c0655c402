/// <summary>
/// Timer button for the first active event in the definitions: it shows while such an event exists,
/// counts down to that event's expiry with the short schema to two units, and gives null time when
/// none exists. Icon, background and layout names are null and LoadIcon is true, while Invalidate
/// only notifies the time and the visibility. CreateNewsVm creates a child news view model pointed
/// at that same first active event.
/// </summary>
public class EventTimerButtonViewModel : TimerButtonViewModel
{
	public EventTimerButtonViewModel(IServiceContainer container, IViewModelFactory factory)
		: base(container, factory)
	{
	}

	public override string IconKey
	{
		get
		{
			return null;
		}
	}

	public override bool IsVisible
	{
		get
		{
			return Locator.Def.GetFirstActiveEvent() != null;
		}
	}

	protected override bool LoadIcon
	{
		get
		{
			return true;
		}
	}

	public override string Title
	{
		get
		{
			return Locale.Instance.GetString("pack_offer_button");
		}
	}

	public override string BackgroundSpriteName
	{
		get
		{
			return null;
		}
	}

	public override string LayoutSpriteName
	{
		get
		{
			return null;
		}
	}

	public override string TimeLeft
	{
		get
		{
			var currentTime = Use<ITimeProvider>().GetTime();
			var firstActiveEvent = Use<IDataCenter>().Definitions.GetFirstActiveEvent();
			if (firstActiveEvent != null)
			{
				return (firstActiveEvent.ExpiresDate - currentTime).StringifyTime(ToolHelper.SHORT_TIME_SCHEMA, 2);
			}
			
			return null;
		}
	}

	public override void Invalidate()
	{
		PropertyChanged(() => TimeLeft);
		PropertyChanged(() => IsVisible);
	}

	public IViewModel CreateNewsVm()
	{
		var newsVm = CreateChildViewModel<DialogNewsViewModel>();
		newsVm.ActiveEventId = Use<IDataCenter>().Definitions.GetFirstActiveEvent();
		return newsVm;
	}
}
