using Guilds.Parsing;

/// <summary>
/// The model binder that view models and models create by this short name; see
/// ModelBindingService.Binder.
/// </summary>
public class Binder : ModelBindingService.Binder
{
	public Binder(IModelBindingService service) : base(service)
	{
	}
}
