/// <summary>
/// Builds a BaseDefinition subtype from a type id and an AJSValue hash, and exposes the build type
/// and CDN URL.
/// </summary>
public interface IDefGenerator : IServiceBase
{
    T GenerateDefinition<T>(string typeId, AJSValue hash) where T : BaseDefinition;

    Garsatia.Core.Config.BuildType BuildTypeId { get; }

    string CdnURL { get; }
}
