/*
 * Looks up a dragon definition by name and exposes its icon id, rarity and space-split name,
 * announcing all three after Initialize. The getters read _definition, so Initialize has to have
 * run first.
 */
using System;

public class DragonItemInfoViewModel : ViewModelBase
{
    private DragonDefinition _definition;

    public DragonItemInfoViewModel(IServiceContainer container, IViewModelFactory factory)
        : base(container, factory)
    {
    }

    public void Initialize(string dragonName)
    {
        _definition = Use<IDataCenter>().Definitions.GetDefinition(dragonName) as DragonDefinition;

        PropertyChanged(() => DragonIcon);
        PropertyChanged(() => DragonName);
        PropertyChanged(() => Rarity);
    }

    public string DragonIcon
    {
        get { return _definition.IconNameId; }
    }

    public Rarity Rarity
    {
        get { return _definition.Rarity; }
    }

    public string[] DragonName
    {
        get { return _definition.Name.Split(' '); }
    }
}
