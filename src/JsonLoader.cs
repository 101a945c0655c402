/*
 * Turns a finished request's UTF-8 body into a parsed JSON value held in Data, and reports an
 * empty or unparseable body as an UNSPECIFIED error.
 */
using System;
using DebugLogs;

public class JSONLoader : RequestLoader
{
    private readonly IFactory _factory;

    private AJSValue _data;

    public JSONLoader(IFactory factory)
    {
        _factory = factory;
    }

    protected override bool Parse()
    {
        var isAllDataStored = !string.IsNullOrEmpty(RawData);
        if (isAllDataStored)
        {
            try
            {
                // When the loader is reused, the previous parse result goes back to the factory
                // before it is replaced.
                if (_data != null)
                {
                    _factory.ReleaseObject(_data);
                }

                _data = Scripts.Common.Helpers.JsHelper.JSON.ToValue(RawData);
            } 
            catch (Exception ex)
            {
                D.LogWarning("Exception on JSON loading", ex);
                // A parse exception is handled like an empty body, so the error branch below sets
                // the message and code.
                isAllDataStored = false;
            }
        }

        if (!isAllDataStored)
        {
            _errorMessage = string.Format("parse JSON '{0}'", RawData);
            _errorCode = LoaderErrorCode.UNSPECIFIED;
            return false;
        }

        return true;
    }

    public AJSValue Data
    {
        get { return _data; }
    }
}
