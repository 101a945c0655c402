using System;
using System.Collections.Generic;

/// <summary>
/// Интерфейс для описания вкладки.
/// </summary>
public interface ITabContent : IDisposable
{
    /// <summary>
    /// Delegates invoked around Resume.
    /// </summary>
    List<EventDelegate> onResumeComplete { get; }
    bool Visible { get; set; }
    /// <summary>
    /// Filters the tab by text. LastSearchPattern holds the last pattern.
    /// </summary>
    void ApplySearch(string searchText);
    string LastSearchPattern { get; set; }

    /// <summary>
    /// Вызывается для открытия содержимого вкладки.
    /// </summary>
    void Resume();
    /// <summary>
    /// Вызывается для закрытия содержимого вкладки.
    /// </summary>
    void Suspend();
}
