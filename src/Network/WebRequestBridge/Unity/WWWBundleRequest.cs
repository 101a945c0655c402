using UnityEngine;

namespace Network.WebRequestBridge.Unity
{
	/// <summary>
	/// Downloads an asset bundle with a GET. The version is part of the bundle's URL, so the
	/// download is not cached apart from it; a response that is no bundle fails with NULL_BUNDLE.
	/// </summary>
	public class WWWBundleRequest : WWWRequest
	{
		private readonly int _version;
		private readonly string _crc;
		private AssetBundle _bundle;

		public WWWBundleRequest(string url, int version, string crc, float timeout) : base(url, timeout, null, null, null)
		{
			_version = version;
			_crc = crc;
		}

		public override AssetBundle AssetBundle
		{
			get { return _bundle; }
		}

		protected override void OnLoaded()
		{
			_bundle = _www.assetBundle;
			if (_bundle == null)
			{
				Fail(LoaderErrorCode.NULL_BUNDLE, string.Format("No bundle in response (version {0}, crc {1})", _version, _crc));
				return;
			}
			InvokeDone();
		}
	}
}
