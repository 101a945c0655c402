/// <summary>
/// Form field with a fixed name whose content is its string value, returned unchanged.
/// </summary>
public class HTTPVariable : IHTTPField
{
	readonly string mName;
	readonly string mValue;
	public HTTPVariable(string _name, string _value)
	{
		mName = _name;
		mValue = _value;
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
		return mValue;
	}
}
