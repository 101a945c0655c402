/// <summary>
//	Интерфейс, фабрики классов.
//
//	Task-force: Может инстанцировать любые классы требуемые.
/// </summary>
public interface IServiceFactory : IServiceBase
{
    /// <summary>
    /// Фабрика СервисКоллов
    /// </summary>
    /// <param name="serviceId"></param>
    /// <returns></returns>
    AServiceCall GetServiceCall(CustomService serviceId);
}
