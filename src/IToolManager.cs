using System;

/// <summary>
//	Интерфейс для работы с "инструментами"
//
//	Основные фичи:
//	1)Выбор инструмента по метке
//	2)Вызов обработчика кликов текущего инструмента
//	3)Сброс таргета
/// </summary>
public interface IToolManager : IServiceBase
{
	#region EVENTS

	/// <summary>
	/// Handlers receive the manager and the new tool.
	/// </summary>
	event Action<IToolManager, AToolBase> OnToolSwitched;

	#endregion

	#region PROPERTIES

	/// <summary>
	/// The tool object. CurrentToolName holds its label.
	/// </summary>
	AToolBase CurrentTool { get; }
	/// <summary>
	/// Текущее имя инструмента
	/// </summary>
	string CurrentToolName { get; }
    /// <summary>
    /// Tells whether ConfirmTool can run now.
    /// </summary>
    bool IsConfirmReady { get; }

	/// <summary>
	/// Имя по магазину
	/// </summary>
	string MappedToolName { get; }

	#endregion

	#region METHODS

    /// <summary>
    /// Takes an AdditionalAction value.
    /// </summary>
    void AdditionalAction(AdditionalAction action);
	/// <summary>
	/// Сбрасывает инструмент
	/// </summary>
	void CancelTool();

    /// <summary>
    /// Подтверждает инструмент
    /// </summary>
    bool ConfirmTool();

	/// <summary>
	/// Возвращает инструмент по метке
	/// </summary>
	/// <param name="id">Метка инструмента</param>
	/// <returns>Инструмент соответствующий указанной метке</returns>
	AToolBase GetTool( string id );

	/// <summary>
	/// Generic lookup by label that returns the tool as T.
	/// </summary>
	T GetTool<T>(string id) where T : AToolBase;

	/// <summary>
	/// Вызрабатывает событие клика @param e для инструмента
	/// </summary>
	/// <param name="e">Событие клика</param>
	void OnClick( MouseProxyEvent e );

	/// <summary>
	/// Вызрабатывает событие отжатия кнопки мыши @param e для инструмента
	/// </summary>
	/// <param name="e">Событие отжатия кнопки мыши</param>
	void OnRelease( MouseProxyEvent e );

	/// <summary>
	/// Сбрасывает обрабатываемый инструментом объект
	/// </summary>
	void ResetTarget();

	/// <summary>
	/// Автоматическая инициализация инструмента
	/// </summary>
	/// <param name="name">Значение меки инструмента</param>
	void SetDefaultToolAndInit( string name );

	/// <summary>
	/// Устанавливает обрабатываемый инструментом объект
	/// </summary>
	/// <param name="target">Объект</param>
	void SetTarget( object target );

	/// <summary>
	/// Активирует инструмент по метке
	/// </summary>
	/// <param name="name">Метка инструмента</param>
	void SwitchTool( string name );

	#endregion
}
