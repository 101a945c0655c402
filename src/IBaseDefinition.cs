/// <summary>
/// Shared definition fields: type id, weight, category, filter and accessible version.
/// </summary>
public interface IBaseDefinition
{
    string TypeId { get; }

    int Weight { get; }

    string Category { get; }

    string Filter { get; }

    Version AccessibleVersion { get; }
}
