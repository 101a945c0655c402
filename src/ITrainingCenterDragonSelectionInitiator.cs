/// <summary>
/// Интерфейс тренировочного центра для выбора драконов
/// </summary>
public interface ITrainingCenterDragonSelectionInitiator {
	/// <summary>
	/// Возвращает данные о выбранном драконе
	/// </summary>
	DragonObjectModel CurrentDragon { get; }
	/// <summary>
	/// Обрабатывает выбор другого дракона
	/// </summary>
	/// <param name="_dragonModel">Выбранный дракон</param>
	void OnDragonSelected( DragonObjectModel _dragonModel );
}
