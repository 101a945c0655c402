/*
 * Holds per-friend gift, wish and help state and answers timing questions using the current time
 * from the container's time provider. The intervals are static, so each construction overwrites
 * them for all friends with values from the gifts definition. Confirmed raises OnConfirm only when
 * it changes to true.
 */
using System;
using Tools;
using Guilds.Models;

public class FriendInfo
{
	public FriendInfo(UserId userId, IServiceContainer container)
	{
		UserId = userId;
		FreeGiftInterval = Locator.Def.GiftsDefinition.GiftRegenTime;
		FreeWishInterval = Locator.Def.GiftsDefinition.WishRegenTime;
		Help = new HelpInfo();
		_container = container;
	}
	/// <summary>
	/// Default values used until the first FriendInfo is constructed.
	/// </summary>
	public static long FreeGiftInterval = 86400000;
	public static long FreeWishInterval = 86400000;

	public long LastFreeGiftTime { get; set; }
	public long LastWishTime { get; set; }
	public string LastWishGiftId { get; set; }
	public long IncomingWishTime { get; set; }
	public string IncomingWishGiftId { get; set; }
	public HelpInfo Help { get; set; }
	public UserId UserId { get; private set; }

	private bool _confirmed;
	private IServiceContainer _container;
	public event Action<FriendInfo> OnConfirm;
	public bool Confirmed
	{
		get { return _confirmed; }
		set
		{
			if (_confirmed == value)
				return;
			_confirmed = value;
			if (OnConfirm != null && value)
				OnConfirm(this);
		}
	}

	public bool CanSendFreeGiftByTime()
	{
		return LastFreeGiftTime + FreeGiftInterval <= (long)_container.Use<ITimeProvider>().GetTime();
	}

	public bool CanSendWish()
	{
		// Reads WishRegenTime from the definition directly rather than the static
		// FreeWishInterval.
		return _container.Use<ITimeProvider>().GetTime() >= LastWishTime + Locator.Def.GiftsDefinition.WishRegenTime;
	}

	public bool IncomingWishActive()
	{
		var isWish = IncomingWishTime + Locator.Def.GiftsDefinition.WishActiveTime > _container.Use<ITimeProvider>().GetTime();
		// Needs both an incoming wish inside its active window and a free gift allowed now; e.g.
		// wish at 1000 with active time 500 counts up to time 1499.
		return CanSendFreeGiftByTime() && isWish;
	}

	public long TimeTillNextGift()
	{
		// Goes negative once a gift is allowed, e.g. last gift 0, interval 100 and now 150 give
		// -50.
		return LastFreeGiftTime + FreeGiftInterval - (long)_container.Use<ITimeProvider>().GetTime();
	}

	public long TimeTillNextWish()
	{
		return LastWishTime + FreeWishInterval - (long)_container.Use<ITimeProvider>().GetTime();
	}
}
