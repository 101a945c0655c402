namespace Guilds.Parsing
{
	/// <summary>
	/// Marks a model whose property, list and dictionary changes are reported through
	/// IModelBindingService, so views can bind to it.
	/// </summary>
	public interface INotifyingEntity
	{
	}
}
