/*
 * Tracks pending RequestLoader objects through a lazily created singleton and drops each one once
 * it reports done. Update must be called regularly to poll them.
 */
using System.Collections.Generic;

using UnityEngine;

public class AsyncMgr
{
	private static volatile AsyncMgr mCurMgr;

    private volatile List<RequestLoader> mToLoad = new List<RequestLoader>();
	
	private AsyncMgr()
	{
	}
	
	public static AsyncMgr Instance
	{
		get
		{
			if( mCurMgr == null )
			{
				mCurMgr = new AsyncMgr();
			}
			return mCurMgr;
		}
	}
	
	//Проверяем загружаются ли ещё объекты
	public void Update()
	{
		if( mToLoad.Count > 0 )
		{
			// Looping over a copy keeps the loop valid if the list changes while loaders are
			// polled; finished loaders are removed afterwards.
			List<RequestLoader> _list = new List<RequestLoader>(mToLoad);

			List<RequestLoader> _toRemove = new List<RequestLoader>();
			foreach( var _req in _list )
			{
				if( _req.Done() )
				{
                    _toRemove.Add(_req);
				}
			}

            foreach (var _req in _toRemove)
            {
                mToLoad.Remove(_req);
            }
		}
	}
	
	public void AddLoading( RequestLoader _loader )
	{
		mToLoad.Add( _loader );
	}
}
