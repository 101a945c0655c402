/// <summary>
/// Converts between AJSValue objects and JSON strings in both directions.
/// </summary>
public interface IJSON
{
	string ToString(AJSValue v);

	AJSValue ToValue(string json);
}
