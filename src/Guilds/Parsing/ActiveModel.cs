
/*
 * Base for models that reach services through an injected container: Use forwards to it, and
 * Binder is built once, on first access, from the model-binding service.
 */
namespace Guilds.Parsing
{
	/// <summary>
	/// A base class for all models
	/// </summary>
	public abstract class ActiveModel : INotifyingEntity
	{
		Binder _binder;

		protected ActiveModel(IServiceContainer container)
		{
			Container = container;
		}

		protected IServiceContainer Container { get; private set; }

		protected Binder Binder
		{
			get
			{
				if (_binder == null)
				{
					_binder = new Binder(Use<IModelBindingService>());
				}
				return _binder;
			}
		}

		protected T Use<T>() where T : class, IModelService
		{
			return Container.Use<T>();
		}
	}
}
