/*
 * Resource loading contracts: a dispatcher with a settable queue size, count, free space, named
 * listeners, an Update call, loaded and failed events and bundle loading with an optional CRC; a
 * bundle name provider; and the reload modes.
 */
using UnityEngine;


using DLResources.Loading;

namespace DLResources.Loading
{
	#region Interfaces
	public interface IResourceDispatcher : IServiceBase
	{
		event System.Action OnFailed;

		event System.Action<OneRes>  OnLoaded;

		int QueueSize {get; set;}

		int Count {get;}

		void Uninit ();

		bool AddListener (string name, string resName, System.Action onDone);

		void Update ();

		int FreeSpace { get; }

		bool StartLoadingBundle(OneRes resource, string crc = "");//only for bundle
	}

	public interface IBundleNameProvider : IServiceBase
	{
		string GetName(string bundleName);
	}
	#endregion

	public enum ReloadType
	{
        Cached,
		CachedAfterCleanCahe,
		NonCached
	}
}
