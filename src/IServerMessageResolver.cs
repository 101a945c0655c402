using System;
/// <summary>
/// Интерфейс сервиса обработки сообщений
/// </summary>
public interface IServerMessageResolver : IServiceBase
{
	/// <summary>
	///  Обработка сообщения
	/// </summary>
	/// <param name="data">Объект с данными сообщения</param>
	void ResolveMessage( AJSValue data, Action<bool> continueCallback );
}
