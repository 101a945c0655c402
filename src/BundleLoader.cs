/*
 * Loader that exposes its request's asset bundle, skipping parsing and debug output.
 */
using UnityEngine;

public class BundleLoader : RequestLoader
{
	public AssetBundle AssetBundle
	{
		get
		{
			return _request.AssetBundle;
		}
	}
	
	override protected bool Parse()
	{
		return true; 
	}

	override protected void PrintLoadedDebug()
	{
		
	}

	public override string ToString()
	{
		return _request == null ? "empty loader" : _request.Url;
	}
}
