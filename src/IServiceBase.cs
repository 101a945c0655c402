/// <summary>
/// Главный инетрфейс для всех сервисов.
///
/// Guilds: ServiceBase, ViewModelBase
/// </summary>
public interface IServiceBase
{
	/// <summary>
	/// The container is handed in first. OnContainerSet then lets the service reach other services
	/// through it.
	/// </summary>
	void SetContainer( IServiceContainer container );
	void OnContainerSet();
	/// <summary>
	/// Флаг, нужна ли выполнять диспоуз сервису
	/// </summary>
	bool IsDisposed { get; }
}

public interface IModelService : IServiceBase
{
}

public interface IViewService : IServiceBase
{
}
