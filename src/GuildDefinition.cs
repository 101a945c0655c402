/// <summary>
/// Guild definition type that passes everything to BaseDefinition and adds no fields.
/// </summary>
public class GuildDefinition : BaseDefinition
{
    public GuildDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        
    }
}
