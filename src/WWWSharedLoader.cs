using System;
using System.Collections.Generic;
using UnityEngine;

internal abstract class WWWSharedLoader
{
	protected TimerWithInterval mTimer;

	protected class WWWData
	{
		public WWW loader;
		public String url;
        public string redirectUrl;
    }

	protected List<WWWData> mPool = new List<WWWData>();
	/// <summary>
	/// Keyed by URL; a URL stays here until its download is reported, so requests made while it
	/// loads join the same acceptor list.
	/// </summary>
	protected Dictionary<String, List<IWWWAcceptor>> mToLoad = new Dictionary<String, List<IWWWAcceptor>>();

	protected int mMaxLoadres;

	protected WWWSharedLoader (int _maxLoadres)
	{
		mMaxLoadres = _maxLoadres;
    }

	public virtual void Load (String _url, IWWWAcceptor _acceptor)
	{
        List<IWWWAcceptor> _acceptors;
        
		if (!mToLoad.TryGetValue(_url, out _acceptors))
		{
			_acceptors = new List<IWWWAcceptor>();
			mToLoad.Add(_url, _acceptors);
		}

		_acceptors.Add(_acceptor);
		
		// TryLoad starts at most one download per call, so each Load adds at most one.
		TryLoad();
	}

	public virtual void CancelLoad(String _url, IWWWAcceptor acceptor)
	{
		if (_url == null)
			return;
		var _acceptors = null as List<IWWWAcceptor>;
		if (mToLoad.TryGetValue(_url, out _acceptors))
		{
			_acceptors.Remove(acceptor);
			if (_acceptors.Count == 0)
			{
				mToLoad.Remove(_url);
				for (var _i = 0; _i < mPool.Count; _i++)
				{
					var _item = mPool[_i];
					if (_item.url == _url)
						mPool.RemoveAt(_i);
				}
			}
		}
	}

	void TryLoad ()
	{
		if (mPool.Count < mMaxLoadres && mToLoad.Count > 0)
		{
			String _url 	= FindUnloadedUrl();
			
			// An empty string means every requested URL already has a download in the pool.
			if (_url != string.Empty)
			{
				if (mTimer == null)
				{
					mTimer 			= Timer.Create<TimerWithInterval>();
					mTimer.Interval	= 30;
				}
				
				mPool.Add(new WWWData()
				          { url = _url, loader = new WWW(_url) });
				
				// Removing before adding keeps a single subscription however many downloads start.
				mTimer.OnTick -= TickHandler;
				mTimer.OnTick += TickHandler;
				
			}
		}
	}

	private String FindUnloadedUrl ()
	{
		if (mPool.Count == 0) 
		{
			foreach (KeyValuePair<String, List<IWWWAcceptor>> pair in mToLoad)
			{
				return pair.Key; 
			}
		}

		foreach (KeyValuePair<String, List<IWWWAcceptor>> pair in mToLoad)
		{
			var _isLoading = false;

			foreach (WWWData _wwwData in mPool)
			{
				if (_wwwData.url == pair.Key)
				{
					_isLoading = true;
					break;
				}
			}

			if (_isLoading == false)
			{
				return pair.Key;
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Walks the pool from the end and stops at the first item the subclass reports as handled, so
	/// each tick finishes at most one download; when one finishes, TryLoad fills the freed slot.
	/// </summary>
	void TickHandler (Timer _timer, float _time)
	{
		bool _isFriendsLoaded = false;
		for (int i = mPool.Count - 1; i >= 0; i--)
		{
			_isFriendsLoaded |= HandleWWWLoaded(mPool[i]);
            if (_isFriendsLoaded)
            {
                break;
            }
		}

		if (mPool.Count == 0)
		{
			mTimer.Stop();
			mTimer.OnTick -= TickHandler;
			mTimer = null;
		}

        if (_isFriendsLoaded)
		{
			TryLoad();
		}
	}

	protected abstract Boolean HandleWWWLoaded (WWWData _item);

}

internal class WebClientWWWSharedLoader : WWWSharedLoader
{
	public WebClientWWWSharedLoader (int _maxLoadres) : base(_maxLoadres)
	{
	}

	public override void Load(string _url, IWWWAcceptor _acceptor)
	{
		// Asks the endpoint for JSON describing the target instead of a redirect; CancelLoad
		// appends the same suffix so the keys match.
		_url += "&redirect=false";

		base.Load(_url, _acceptor);
	}

	public override void CancelLoad(string _url, IWWWAcceptor acceptor)
	{
		base.CancelLoad(_url == null ? null : _url + "&redirect=false", acceptor);
	}

	protected override Boolean HandleWWWLoaded (WWWData _item)
	{
		var _hasError = _item.loader.error != null;
			
		if (_item.loader != null && ( _item.loader.isDone || _hasError ))
		{
			// A successful response from the graph host is JSON whose data.url names the target;
			// the item stays in the pool with a new WWW for that URL, and a later tick delivers it
			// if that URL does not start with the same host.
			if (!_hasError &&  _item.loader.url.StartsWith("https://graph.facebook.com"))
			{
                var _jsonDock = null as Dictionary <String, System.Object>;

                try
				{
					_jsonDock = Utils.JsonUtils.Deserialize(_item.loader.text) as Dictionary <String, System.Object>;
				}
				catch(System.Exception e)
				{
					foreach (var h in _item.loader.responseHeaders)
					{
						UnityEngine.Debug.Log(h.Key + " = " + h.Value);
					}
					UnityEngine.Debug.Log(_item.loader.url);
					UnityEngine.Debug.Log(_item.loader.texture);
					DebugLogs.D.LogError("Common", _item.url + " " + _item.loader.text);
					// Reported to the acceptors as an error after the headers and body are logged.
					mToLoad[_item.url].ForEach(_acceptor => _acceptor.ErrorHandler());
					mToLoad.Remove(_item.url);
					mPool.Remove(_item);
					return true;
				}
				var _data = _jsonDock["data"] as Dictionary <String, System.Object>;
				_item.redirectUrl = (String)_data["url"];

                _item.loader.Dispose();
                _item.loader = new WWW(_item.redirectUrl);
			}
			else
			{
                mToLoad[_item.url].ForEach(_acceptor =>
                {
                    if (_hasError)
                        _acceptor.ErrorHandler();
                    else
                        _acceptor.LoadCompleteHandler(_item.loader);
                });

                mToLoad.Remove(_item.url);
                mPool.Remove(_item);

                return true;
            }			
		}

		return false;
	}
}
