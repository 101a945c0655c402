/// <summary>
//	Интерфейс для сервиса, который занимается подбором сервис-колов, и их выполнением.
//
//	Task-Force: Выставление целей, выбор сервис-колла, колбэки от его в модель и контроллер
/// </summary>
public interface IServiceCenter : IServiceBase
{
    /// <summary>
    /// Метод, возвращающий инстанс СервисКолла
    /// </summary>
    /// <param name="serviceId"></param>
    /// <returns></returns>
    AServiceCall GetServiceCall(CustomService serviceId);
}
