
/// <summary>
/// Abstract definition base that only forwards its type id, hash and generator to BaseDefinition.
/// </summary>
public abstract class PublishDefinition : BaseDefinition
{
    
    protected PublishDefinition(string typeId, AJSValue hash, IDefGenerator defGenerator)
        : base(typeId, hash, defGenerator)
    {
    }
}
