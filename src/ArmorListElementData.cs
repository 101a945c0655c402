/// <summary>
/// One armour in the armour carousel of the team dialog; Selected follows its cell's state.
/// </summary>
public class ArmorListElementData
{
    public ArmorDefinition mArmorDef;
    public bool Selected;

    public ArmorListElementData(ArmorDefinition armorDef)
    {
        mArmorDef = armorDef;
    }
}
