/*
 * Caches carousel avatar textures per UserInfo, in one map of finished textures and one of loaders
 * still running. LoadAvatars prunes entries whose user no longer appears in the item list, starts
 * a loader for each new user that has a photo URL, then pushes any textures already loaded to the
 * items. When a loader finishes, its handler moves the texture into the loaded map and hands it to
 * every cached item with that user, unless StopLoading has blocked pushing. Dispose disposes
 * pending loaders, destroys loaded textures and nulls both maps, which the handlers check.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CarouselAvatarController : IDisposable
{
	/// <summary>
	/// Set by StopLoading and cleared by LoadAvatars; while true, finished loads are still recorded
	/// but not pushed to items.
	/// </summary>
	private bool mCantSetAvatars;
	private IEnumerable<IAvatarCarouselItem> mCachedItems;
	private Dictionary<UserInfo, Texture> mLoadedAvatars = new Dictionary<UserInfo, Texture>();
	private Dictionary<UserInfo, AvatarLoader> mLoadingAvatars = new Dictionary<UserInfo, AvatarLoader>();

	private bool mDisposed;

	public void LoadAvatars(List<IAvatarCarouselItem> _itemList,
		Action<UserInfo> _onAvatarDestroyed = null)
	{
		mCachedItems = _itemList;

		// destroy avatars for elements which aren't presented in the list anymore
		List<UserInfo> infoList = new List<UserInfo>();
		foreach (var item in _itemList)
		{
			infoList.Add(item.UserInfo);
		}

		// Keys are gathered first and removed afterwards, because removing from a Dictionary while
		// enumerating it throws InvalidOperationException.
		List<UserInfo> loadedToRemove = new List<UserInfo>();
		List<UserInfo> loadingToRemove = new List<UserInfo>();

		foreach (var loaded in mLoadedAvatars)
		{
			// if no child has the current UserInfo then don't preload it
			if (!infoList.Contains(loaded.Key))
			{
				loadedToRemove.Add(loaded.Key);
			}
		}

		foreach (var loading in mLoadingAvatars)
		{
			// if no child has the current UserInfo then don't preload it
			if (!infoList.Contains(loading.Key))
			{
				loadingToRemove.Add(loading.Key);
			}
		}

		foreach (var key in loadedToRemove)
		{
			GameObject.Destroy(mLoadedAvatars[key]);
			mLoadedAvatars.Remove(key);

			if (_onAvatarDestroyed != null)
			{
				_onAvatarDestroyed(key);
			}
		}

		foreach (var key in loadingToRemove)
		{
			mLoadingAvatars[key].Dispose();
			mLoadingAvatars.Remove(key);
		}

		// Example: items for users A and B, loaded holds A and C, loading holds D: C's texture is
		// destroyed and reported, D's loader is disposed, B gets a new loader, and A's texture is
		// pushed to its item.
		mCantSetAvatars = false;

		// preload avatars
		TryLoadAvatars(mCachedItems);

		// set avatars with given ui state
		TrySetAvatars(mCachedItems);
	}

	private void TryLoadAvatars(IEnumerable<IAvatarCarouselItem> _itemList)
	{
		foreach (var item in _itemList)
		{
			if(mLoadingAvatars.ContainsKey(item.UserInfo) == false &&
				mLoadedAvatars.ContainsKey(item.UserInfo) == false)
			{
				CreateLoader(item.UserInfo);
			}
		}
	}

	private void CreateLoader(UserInfo _info)
	{
		if (string.IsNullOrEmpty(_info.PhotoUrl))
		{
			// NOTE: there is no photo for current user
			return;
		}

		AvatarLoader loader = AvatarLoader.Create(_info);
		// Declared null first so each lambda can refer to the other and unsubscribe both,
		// whichever one fires.
		Action<AvatarLoader> completeHandler = null;
		Action<AvatarLoader> failHandler = null;
		completeHandler = (_loader) => {
			_loader.onComplete -= completeHandler;
			_loader.onFail -= failHandler;
			List<UserInfo> loadedNow = new List<UserInfo>();
			if (mLoadingAvatars == null) return;

			foreach (var kv in mLoadingAvatars)
			{
				if (kv.Value == _loader)
				{
					if (mDisposed)
					{
						GameObject.Destroy(kv.Value.Avatar);
						return;
					}
					loadedNow.Add(kv.Key);
					mLoadedAvatars[kv.Key] = _loader.Avatar;

					if (!mCantSetAvatars)
					{
						foreach(var item in mCachedItems)
						{
							if (item.UserInfo == kv.Key)
							{
								item.SetAvatar(_loader.Avatar);
							}
						}
					}
				}
			}

			foreach (var userInfo in loadedNow)
			{
				mLoadingAvatars.Remove(userInfo);
			}
		};

		failHandler = (_loader) =>
		{
			_loader.onComplete -= completeHandler;
			_loader.onFail -= failHandler;
			if (mLoadingAvatars == null) return;
			foreach(var kv in mLoadingAvatars)
			{
				if (kv.Value != null && kv.Value == _loader)
				{
					// A failed user gets a null texture entry, and its loader stays in
					// mLoadingAvatars, so TryLoadAvatars does not start it again.
					mLoadedAvatars[kv.Key] = null;

					if (!mCantSetAvatars)
					{
						foreach (var item in mCachedItems)
						{
							if (item != null && item.UserInfo == kv.Key)
							{
								item.SetAvatar(null);
							}
						}
					}
				}
			}
		};

		loader.onComplete += completeHandler;
		loader.onFail += failHandler;

		// Registered before LoadAvatar because a loader may dispatch at once, and both handlers
		// find their entry by scanning this map.
		mLoadingAvatars[_info] = loader;
		loader.LoadAvatar();
	}

	private void TrySetAvatars(IEnumerable<IAvatarCarouselItem> _itemList)
	{
		if (mCantSetAvatars)
		{
			return;
		}

		foreach (var item in _itemList)
		{
			if (mLoadedAvatars.ContainsKey(item.UserInfo))
			{
				item.SetAvatar(mLoadedAvatars[item.UserInfo]);
			}
		}
	}

	public void StopLoading()
	{
		mCantSetAvatars = true;
	}

	public void Dispose()
	{
		mDisposed = true;

		foreach(var loader in mLoadingAvatars)
		{
			loader.Value.Dispose();
		}
		mLoadingAvatars = null;

		foreach (var item in mLoadedAvatars)
		{
			GameObject.Destroy(item.Value);
		}
		mLoadedAvatars = null;
	}
}
