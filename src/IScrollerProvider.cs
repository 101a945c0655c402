using System;

/// <summary>
/// Общий интерфейс для работы со скроллируемыми элементами
/// </summary>
public interface IScrollerProvider
{
        float GetProgress();
        float GetBarSize();
        /// <summary>
        /// Progress set here is the value GetProgress reports. onMove is the callback for movement.
        /// </summary>
        void SetProgress( float _value );
        Action onMove { get; set; }
        UIScrollView DraggablePanel { get; }
}
