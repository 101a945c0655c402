

/// <summary>
/// Extends the resource definition with an element count and rare and global flags from the data
/// hash. Each value defaults to 0 or false when absent. Parse overrides the base step and runs from
/// the base constructor, before _container is assigned, so it must not use the container.
/// GetMinUnlockLevel asks the shared player logic for the level this element count requires and
/// caches the answer after the first read.
/// </summary>
public class EssenceDefinition : ResourceDefinition
{
	private const string ELEMENTS_PROPERTY_NAME = "elements";
	private const string RARE_FLAG_PROPERTY_NAME = "is_rare";
    private const string GLOBAL_PROPERTY_NAME = "is_global";


    private readonly IServiceContainer _container;
    private int? _minUnlockLevel;

    public EssenceDefinition(string typeId, AJSValue hash, IDefGenerator generator, IServiceContainer container)
        : base(typeId, hash, generator)
    {
        _container = container;
    }
    
	public int Elements {get; private set;}
	public bool IsRare {get; private set;}
    public bool IsGlobal { get; private set; }
	
	protected override void Parse(AJSValue hash)
	{
		base.Parse(hash);

		Elements = hash.HasProperty(ELEMENTS_PROPERTY_NAME) ? hash[ELEMENTS_PROPERTY_NAME].AsInt : 0;
		IsRare = hash.HasProperty(RARE_FLAG_PROPERTY_NAME) ? hash[RARE_FLAG_PROPERTY_NAME].AsBool : false;
        IsGlobal = hash.HasProperty(GLOBAL_PROPERTY_NAME) ? hash[GLOBAL_PROPERTY_NAME].AsBool : false;
    }

    public int GetMinUnlockLevel
    {
        get { return _minUnlockLevel ?? (_minUnlockLevel = _container.Use<ISharedLogicQuery>().Player.GetLevelRequaredForElement(Elements)).Value; }
    }
}
