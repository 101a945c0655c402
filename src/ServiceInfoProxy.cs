using System;
using System.Collections;
using System.Collections.Generic;
using Garsatia;

/// <summary>
/// Прокси для отложенных сервисов.
/// </summary>
/// <typeparam name="T">Тип отложенного сервиса.</typeparam>
public class ServiceInfoProxy<T> : IEnumerable<T>
  where T : ServiceInfo
{
  #region MEMBERS

  // Обработчик применения данных.
  private Action<T> mUseHandler;
  // Обработчик добавления данных.
  private Action<T> mAddhandler;
  // Список сервисов index -> data.
  private Dictionary<string, T> mServiceInfos = new Dictionary<string, T>();

  #endregion MEMBERS

  #region METHODS

  /// <summary>
  /// Конструктор.
  /// </summary>
  /// <param name="_addHandler">Обработчик добавления данных.</param>
  /// <param name="_useHandler">Обработчик применения данных.</param>
  public ServiceInfoProxy(Action<T> _addHandler = null, Action<T> _useHandler = null)
  {
    mAddhandler = _addHandler;
    mUseHandler = _useHandler;
  }

  /// <summary>
  /// Получить перечислитель.
  /// </summary>
  /// <returns></returns>
  IEnumerator IEnumerable.GetEnumerator()
  {
    return mServiceInfos.Values.GetEnumerator();
  }

  /// <summary>
  /// Приобразавать к перечислителю.
  /// </summary>
  /// <returns></returns>
  public IEnumerator<T> GetEnumerator()
  {
    return mServiceInfos.Values.GetEnumerator();
  }

  /// <summary>
  /// Количество данных.
  /// </summary>
  /// <returns>Количество данных сервисов.</returns>
  public int Count
  {
    get { return mServiceInfos.Count; }
  }

  /// <summary>
  /// Получить данные сервиса.
  /// </summary>
  /// <param name="_operationId">Идентификатор операции.</param>
  /// <returns>Данные сервиса.</returns>
  public T GetServiceInfo(int _operationId)
  {
    T result;
    if (mServiceInfos.TryGetValue(_operationId.ToString(), out result))
    {
      return result;
    }
    return null;
  }

  /// <summary>
  /// Добавить данные сервиса.
  /// </summary>
  /// <param name="_serviceInfo">Данные сервиса.</param>
  public void AddServiceInfo(T _serviceInfo)
  {
    // Keyed by the operation id as a string; a second info with the same id replaces the first,
    // whose Used subscription stays.
    mServiceInfos[_serviceInfo.OperationId.ToString()] = _serviceInfo;
    // регистрация обработчика вызова сервиса
    _serviceInfo.Used += UseServiceInfoHandler;
    if (mAddhandler != null)
      mAddhandler(_serviceInfo);
  }

  /// <summary>
  /// Применить данные сервиса.
  /// </summary>
  /// <param name="_operationId">Идентификатор операции.</param>
  public void UseServiceInfo(int _operationId)
  {
    T result;
    if (!mServiceInfos.TryGetValue(_operationId.ToString(), out result))
      return;
    // Unknown ids are ignored; removal happens through the Used event, not here.
    result.Use();
  }

  /// <summary>
  /// Обработчик применения данных серивиса.
  /// </summary>
  /// <param name="_source">Применяемые данные сервиса.</param>
  private void UseServiceInfoHandler(ServiceInfo _source)
  {
    // Unsubscribing before removal keeps a second Use on the same info from reaching this proxy.
    _source.Used -= UseServiceInfoHandler;
    mServiceInfos.Remove(_source.OperationId.ToString());
    if (mUseHandler != null)
      mUseHandler(_source as T);
  }

  /// <summary>
  /// Очистить все сервисы.
  /// </summary>
  public void Clear()
  {
    // Clearing keeps the Used subscriptions, so using a cleared info still calls the use handler.
    mServiceInfos.Clear();
  }

  #endregion METHODS
}
