/// <summary>
/// Versioned byte cache keyed by outer name, with reads by name or by name and version, version
/// lookup, writes and clearing per name or entirely.
/// </summary>
public interface ICacheProvider : IServiceBase
{
    void ClearCache();

    void ClearCache(string outerName);

    byte[] GetBytes(string outerName);

    byte[] GetBytes(string outerName, int version);

    int GetVersion(string outerName);

    void SetBytes(string outerName, int version, byte[] data);
}
