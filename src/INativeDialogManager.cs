/// <summary>
/// Exposes an ICommonListener for native dialog actions.
/// </summary>
public interface INativeDialogManager : IServiceBase
{
	ICommonListener ActionListener { get; }
}
