/// <summary>
/// A material resource: locale keys of its title and description and the place its action leads
/// to ("league", "tournament"). Missing keys read as empty.
/// </summary>
public class MaterialDefinition : ResourceDefinition
{
    private const string TITLE_PROPERTY_NAME = "title";
    private const string DESCRIPTION_PROPERTY_NAME = "description";
    private const string ACTION_PARAMS_PROPERTY_NAME = "action_params";

    public MaterialDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
    }

    public string GetTitle { get; private set; }
    public string GetDescription { get; private set; }
    public string GetActionParams { get; private set; }

    protected override void Parse(AJSValue hash)
    {
        base.Parse(hash);

        GetTitle = hash.HasProperty(TITLE_PROPERTY_NAME) ? hash[TITLE_PROPERTY_NAME].AsString : Name;
        GetDescription = hash.HasProperty(DESCRIPTION_PROPERTY_NAME) ? hash[DESCRIPTION_PROPERTY_NAME].AsString : string.Empty;
        GetActionParams = hash.HasProperty(ACTION_PARAMS_PROPERTY_NAME) ? hash[ACTION_PARAMS_PROPERTY_NAME].AsString : string.Empty;
    }
}
