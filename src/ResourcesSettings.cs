/// <summary>
/// The resources part of ApplicationSettings.json; nothing reads its fields yet.
/// </summary>
public class ResourcesSettings
{
    public ResourcesSettings()
    {

    }
}
