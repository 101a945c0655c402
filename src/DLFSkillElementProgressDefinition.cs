/// <summary>
/// Pairs an element type with a skill id. Both values are set once through the constructor and
/// cannot be changed from outside, because the setters are private.
/// </summary>
public class DLFSkillElementProgressDefinition
{
    public DLFSkillElementProgressDefinition(int _elementType, int _skillId)
    {
        this.ElementType = _elementType;
        this.SkillId = _skillId;
    }

    public int ElementType { get; private set; }
    public int SkillId { get; private set; }
}
