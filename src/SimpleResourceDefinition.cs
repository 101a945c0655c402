/*
 * Holds one resource's display name and icon and serves them through the description and reward
 * interfaces; Description is always empty and InfoDefinition is the definition itself.
 */
using Assets.Scripts.Gui.Dialog;

/// <summary>
/// A plain resource such as game_balance, real_balance, food or xp: its name key and icon.
/// </summary>
public class SimpleResourceDefinition : BaseDefinition, IObjectDefinitionDescription, IRewardSource
{
    public string Name { get; private set; }
    public string IconId { get; private set; }

    public SimpleResourceDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        // The type id is the fallback name, kept when the hash is null or has no "name" key.
        Name = typeId;
        if (hash == null)
        {
            return;
        }
        if (hash.HasProperty("name"))
        {
            Name = hash["name"].AsString;
        }
        IconId = hash.HasProperty("icon_id") ? hash["icon_id"].AsString : null;
    }

    public string Description { get { return string.Empty; } }

    public InfoType InfoType { get { return InfoType.None; } }

    public IBaseDefinition InfoDefinition { get { return this; } }

    public string RewardIconKey
    {
        get { return IconId; }
    }
}
