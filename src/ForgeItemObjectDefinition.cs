using Assets.Scripts.GameData.Definitions;
/*!
@file ForgeItemObjectDefinition.cs
*/

/*!
@brief Descripes item that can be mixed in to item quests
@see QuestItemObjectDefinition
*/
public abstract class ForgeItemObjectDefinition : ObjectDefinition, IRarity
{
    protected ForgeItemObjectDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
    }

    /// <summary>
    /// Subclasses set these fields; this constructor leaves them at their defaults.
    /// </summary>
    public int Elements { get; protected set; }

    public Rarity Rarity { get; protected set; }
}
