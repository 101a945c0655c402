using UnityEngine;

/// <summary>
/// Интерфейс для управления задачами
/// </summary>
public interface ITaskScheduler : IServiceBase
{
    /// <summary>
    /// Запускает обработку задач
    /// </summary>
    void StartScheduler();

    /// <summary>
    /// Останавливает обработку задач
    /// </summary>
    void StopScheduler();

    /// <summary>
    /// Ставит задачу в очередь
    /// </summary>
    /// <param name="_task">Задача</param>
    /// <param name="_expiredTime">Время истечения задачи</param>
    void Schedule( ATask _task, double _expiredTime );

    /// <summary>
    /// Удаляет задачу из очереди
    /// </summary>
    /// <param name="_task">Задача</param>
    void CancelTask( ATask _task );

    /// <summary>
    /// Проверяет стоит ли задача в очереди
    /// </summary>
    /// <param name="_task">Задача</param>
    /// <returns>true - задача стоит в очереди</returns>
    bool isSheduled( ATask _task );
}
