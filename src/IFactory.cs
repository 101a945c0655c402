/// <summary>
/// Creates AJSValue objects from CLR objects or from a named script function called with AJSValue
/// arguments, and releases or protects such objects.
/// </summary>
public interface IFactory
{
	AJSValue CreateValue(object obj);

	AJSValue CreateValue(string script, string funcName, params AJSValue[] args);

	void ReleaseObject(AJSValue obj);

	void ProtectObject(AJSValue obj);
}
