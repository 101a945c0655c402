/// <summary>
/// A view state of a map object: the resource path of the prefab shown for it.
/// </summary>
public class ViewStateDefinition : BaseDefinition
{
    public string Uri { get; private set; }

    public ViewStateDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        if (hash != null && hash.HasProperty("uri"))
        {
            Uri = hash["uri"].AsString;
        }
    }
}
