/*
 * Base view model for timed GUI buttons, plus IconInfo, a value pair of icon key and texture flag.
 * On construction it subscribes OnTick to a 500 ms timer, and each tick calls Invalidate, which
 * raises change notifications for icon, layout, title, time and visibility so bound widgets read
 * the virtual getters again. Subclasses override the getters to compute values from services and
 * may narrow Invalidate to the properties that change.
 */
using System;
using UnityEngine;
using Assets.Scripts.Gui.CrossPromo;

public struct IconInfo : IEquatable<IconInfo>
{
	public readonly string IconKey;
	public readonly bool LoadAsTexture;

	public IconInfo(bool loadAsTexture, string iconKey)
	{
		LoadAsTexture = loadAsTexture;
		IconKey = iconKey;
	}

	#region IEquatable & other

	/// <summary>
	/// Keys are compared as string values along with the flag; the hash XORs both, with a null key
	/// as 0, so equal values hash alike.
	/// </summary>
	public bool Equals(IconInfo other)
	{
		return this == other;
	}

	public override bool Equals(object obj)
	{
		return obj is IconInfo && this == (IconInfo)obj;
	}

	public override int GetHashCode()
	{
		return (IconKey != null ? IconKey.GetHashCode() : 0) ^ LoadAsTexture.GetHashCode();
	}

	public static bool operator ==(IconInfo x, IconInfo y)
	{
		return x.IconKey == y.IconKey && x.LoadAsTexture == y.LoadAsTexture;
	}

	public static bool operator !=(IconInfo x, IconInfo y)
	{
		return !(x == y);
	}

	#endregion
}

public class TimerButtonViewModel : ViewModelBase
{
	public TimerButtonViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
	{
		RecreateTimers();
	}

	public virtual string IconKey { get; set; }

	public virtual string Title { get; set; }

	public virtual string TimeLeft { get; set; }

	public virtual Color TimeColor
	{
		get { return Constants.Styles.Colors.DefaultTimeRangedTimerTextColor; }
	}

	public virtual UILabel.Effect EffectStyle
	{
		get { return Constants.Styles.LabelEffects.DefaultTimeRangedTimerTextEffect; }
	}

	public virtual bool IsVisible { get; set; }


	public virtual int TournamentRewardCounts
	{
		get
		{
			return 0;
		}
	}

	public virtual string LayoutSpriteName
	{
		get { return Constants.DEFAULT_TIME_RANGED_BUTTON_LAYOUT; }
	}

	public virtual string BackgroundSpriteName
	{
		get { return Constants.DEFAULT_TIME_RANGED_BUTTON_BACKGROUND; }
	}

	protected virtual bool LoadIcon
	{
		get { return false; }
	}

	public int Order
	{
		get { return 0; }
	}

	#region Timers

	private void RecreateTimers()
	{
		// Release other timers if exist
		Use<ITimersService>().TryRelease(this);

		// Hint: Short time of timer (boost timer) to get an illusion of running animation in front of a player
		const double short_time = 500;

		Use<ITimersService>().Subscribe(short_time, OnTick);
	}

	private void OnTick()
	{
		Invalidate();
	}

	#endregion

	#region Invalidate

	public virtual void Invalidate()
	{
		PropertyChanged(() => IconInfo);
		PropertyChanged(() => LayoutSpriteName);
		PropertyChanged(() => Title);
		PropertyChanged(() => TimeLeft);
		PropertyChanged(() => IsVisible);
	}

	public IconInfo IconInfo
	{
		// A new struct is built on every read from LoadIcon and IconKey, so subclasses change it
		// by overriding those two.
		get { return new IconInfo(LoadIcon, IconKey); }
	}

	#endregion
}
