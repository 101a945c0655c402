/// <summary>
/// Интерфейс управления состоянием экрана тренировочного центра
/// </summary>
public interface ITrainingCenterScreenController {
	/// <summary>
	/// Загрузить FX для скилла
	/// </summary>
	/// <param name="_skillDefinition">Скилл</param>
	void LoadFXForSkill( DLFSkillDefiition _skillDefinition );
	/// <summary>
	/// Оповестить об открытии
	/// </summary>
	/// <param name="_mainCamera">Главная камера тренировочного центра</param>
	void ScreenOpened( UnityEngine.Camera _mainCamera );
	/// <summary>
	/// Оповестить о закрытии
	/// </summary>
	/// <param name="_mainCamera">Главная камера тренировочного центра</param>
	void ScreenClosed( UnityEngine.Camera _mainCamera );
	/// <summary>
	/// Обработать смену дракона
	/// </summary>
	/// <param name="_dragonModel">Данные дракона</param>
	void DragonChanged( DragonObjectModel _dragonModel );
}
