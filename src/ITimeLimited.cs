using System;

/// <summary>
/// Интерфейс для объектов со временем жизни, где для
/// отображения аттачменты информации можно использовать общие
/// трансформы.
/// </summary>
public interface ITimeLimited {
	/// <summary>
	/// Возвращает оставшееся время жизни.
	/// </summary>
	TimeSpan GetTimeLeft();
    /// <summary>
    /// Elapsed time, the counterpart to GetTimeLeft.
    /// </summary>
    TimeSpan GetTimePass();
	/// <summary>
	/// Progress as a float.
	/// </summary>
	float GetProgress();
}
