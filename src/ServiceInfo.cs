/*
 * Holds a deferred service operation as a dictionary of named values, seeded with the service id
 * string and the operation id. Use applies it through SharedLogicCommands and then raises Used,
 * which ServiceInfoProxy handles by removing the entry from its list.
 */
using System;
using System.Collections.Generic;
using Garsatia;

/// <summary>
/// Информация о сервисе. Базовый класс для операиций с сервисами.
/// </summary>
public abstract class ServiceInfo
{
  #region Serice arguments

  public const string SERVICE_ID_PROPERTY_NAME = "service_id";
  public const string OPERATION_ID_PROPERTY_NAME = "operation_id";

  #endregion Serice arguments

  #region MEMBERS

  private Dictionary<string, object> mDataSet;

  #endregion MEMBERS

  #region INIT

  public ServiceInfo(CustomService id, int operationId, Dictionary<string, object> args)
  {
    // The two ids are written first and args are copied over them afterwards, so an args entry
    // named service_id or operation_id replaces them.
    mDataSet = new Dictionary<string, object>()
    {
      { SERVICE_ID_PROPERTY_NAME, MessageAttribute.GetMessageByEnum(id) },
      { OPERATION_ID_PROPERTY_NAME, operationId}
    };

    if (args != null)
    {
      foreach (var arg in args)
      {
        mDataSet[arg.Key] = arg.Value;
      }
    }
  }

  #endregion INIT

  #region Service params

  public string Id { get { return GetData<string>(SERVICE_ID_PROPERTY_NAME); } }

  public int OperationId { get { return GetData<int>(OPERATION_ID_PROPERTY_NAME); } }

  /// <summary>
  /// Returns the live dictionary rather than a copy, so edits through it show in the typed
  /// properties.
  /// </summary>
  public Dictionary<string, object> Args { get { return mDataSet; } }

  #endregion Service params

  #region Data manipulation methods

  public event Action<ServiceInfo> Used;

  /// <summary>
  /// Получить данные отклика.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="_id"></param>
  /// <returns></returns>
  protected T GetData<T>(string _id)
  {
    object data;
    // A missing key or a value of another type yields default(T); for example, an operation_id
    // stored as the string "7" makes OperationId return 0.
    if (mDataSet.TryGetValue(_id, out data) && data is T)
      return (T)data;
    else
      return default(T);
  }

  /// <summary>
  /// Установить данные отклика.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="_id"></param>
  /// <param name="_data"></param>
  protected void SetData<T>(string _id, T _data)
  {
    mDataSet[_id] = _data;
  }

  /// <summary>
  /// Применить данные.
  /// </summary>
  public virtual void Use()
  {
    SharedLogicCommands.UseServiceResult(this);
    if (Used != null)
      Used(this);
  }

  #endregion Data manipulation methods
}
