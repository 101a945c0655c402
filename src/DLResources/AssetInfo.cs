/*
 * Holds an asset's name, the Bundle that lists it, and a local path that stays empty unless the
 * bundle was built as local.
 */
namespace DLResources
{
	public class AssetInfo
	{
	    public AssetInfo(string name, Bundle bundle, string localPath = "")
	    {
	        Name = name;
	        Bundle = bundle;
	        LocalPath = localPath;
	    }

	    public string Name { get; private set; }
	    public Bundle Bundle { get; private set; }
	    public string LocalPath { get; private set; }
	    public override string ToString()
		{
			return "AssetInfo :: " + Name;
		}
	}
}
