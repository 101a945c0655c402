namespace Guilds.Parsing
{
	/// <summary>
	/// Marks a model whose member changes the model binding service reports to the bound callbacks.
	/// </summary>
	public interface INotifyingEntity
	{
	}
}
