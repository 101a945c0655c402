/// <summary>
/// Clones and converts AJSValue data and reads an enum's index and parameters.
/// </summary>
public interface IJSValueUtil
{
	AJSValue Clone(AJSValue value);

	AJSValue ConvertToJsValue(object value);

	int GetEnumIndex(AJSValue enumValue);

	AJSValue GetEnumParams(AJSValue enumValue);
}
