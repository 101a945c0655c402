using System;

using UnityEngine;


/// <summary>
/// A friend row showing the gift that friend wished for, with a button to send it while the wish
/// is active and has not been answered yet.
/// </summary>
public class WishGiftFriendState : MonoBehaviour, IDisposable
{
	[SerializeField]
	public FriendSNWidget FriendAvatarWidget;

	[SerializeField]
	public UIButton GiftButton;

	private FriendVO _friend;

	public GiftsDefinition.Gift WishedGfit { get; private set; }

	public void Init(FriendVO friend)
	{
		_friend = friend;
		FriendAvatarWidget.SetUserInfo(friend, false);
		UpdateState();
	}

	/// <summary>
	/// Reads the friend's current wish again and shows or hides the gift button.
	/// </summary>
	public void UpdateState()
	{
		if (_friend == null)
		{
			return;
		}
		WishedGfit = null;
		string giftId = _friend.FriendInfo.IncomingWishGiftId;
		if (!string.IsNullOrEmpty(giftId))
		{
			GiftsDefinition.Gift gift;
			if (Locator.Def.GiftsDefinition.Gifts.TryGetValue(giftId, out gift))
			{
				WishedGfit = gift;
			}
		}
		NGUITools.SetActive(GiftButton.gameObject, !isBlocked());
	}

	/// <summary>
	/// Blocked while there is no active wish to answer.
	/// </summary>
	public bool isBlocked()
	{
		return _friend == null || WishedGfit == null || !_friend.FriendInfo.IncomingWishActive();
	}

	/// <summary>
	/// Drops the friend's wish once it has been answered.
	/// </summary>
	public void DisposeWish()
	{
		if (_friend == null)
		{
			return;
		}
		SharedLogicCommands.DisposeWish(_friend.FriendInfo.UserId);
		UpdateState();
	}

	public void Dispose()
	{
		FriendAvatarWidget.Dispose();
	}
}
