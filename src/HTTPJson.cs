/*
 * Form field whose content is its object, serialized to JSON on each ContentToString call.
 */
using Utils;

public class HTTPJson : IHTTPField
{
	private readonly string mName;
	private readonly object mData;
	public HTTPJson(string _name, object _data)
	{
		mName = _name;
		mData = _data;
	}

	public string Name
	{
		get
		{
			return mName;
		}
	}

	public string ContentToString()
	{
		return JsonUtils.Serialize(mData);
	}
}
