/*
 * Wraps a service response object and reads its service id, result and error state from fixed
 * property names.
 */
using System;

public class ServiceData
{
  private AJSValue _object;
  private string _errorCode;

  public ServiceData(AJSValue _data)
  {
    _object = _data;
  }

  public string ErrorCode
  {
    get
    {
      return _errorCode;
    }
  }

  public AJSValue Object
  {
    get { return _object; }
  }

  public AJSValue ClientParams {
    set {
      _object.SetProperty("client_params", value);
    }
  }

  public bool HaveServiceId
  {
    get
    {
      return _object.HasProperty("service_id");
    }
  }

  public CustomService ServiceId
  {
    get
    {
      string id = _object["service_id"].AsString;
      return MessageAttribute.GetEnumByMessage<CustomService>(id);
    }
  }

  public AJSValue Result
  {
    get
    {
      return _object["result"];
    }
  }

  public bool Error
  {
    get
    {
      // Reading Error sets ErrorCode as a side effect, so ErrorCode stays null until Error has
      // been read. "error" is checked before "error_code", and {"error": false} returns false but
      // still sets the code to "UNKNOWN".
      if (_object.HasProperty("error"))
      {
        _errorCode = "UNKNOWN";
        return _object["error"].AsBool;
      }
      else if (_object.HasProperty("error_code"))
      {
        _errorCode = _object.GetProperty("error_code").AsString;
        return true;
      }
      return false;
    }
  }
}
