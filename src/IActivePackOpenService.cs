/// <summary>
/// Service exposing only AllowShow, a read-only flag.
/// </summary>
public interface IActivePackOpenService : IServiceBase
{
    bool AllowShow { get; }
}
