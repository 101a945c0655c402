/// <summary>
/// Holds a name and resource path, set once by the constructor and read-only outside.
/// </summary>
public class GUIPrefabInfo {


    public GUIPrefabInfo(string _name, string _resourcePath) {
        Name = _name;
        ResourcePath = _resourcePath;
    }


    public string Name { get; private set; }

    public string ResourcePath { get; private set; }
}
