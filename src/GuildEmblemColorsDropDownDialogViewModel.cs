/*
 * Supplies the guild emblem color list read from the data center's definitions; it is fetched anew
 * on each access, not cached.
 */
using System.Collections.Generic;

public class GuildEmblemColorsDropDownDialogViewModel : DropDownDialogViewModel
{
    public GuildEmblemColorsDropDownDialogViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {
    }

    public List<string> ColorsStrings
    {
        get { return Use<IDataCenter>().Definitions.GuildEmblemTextures.Colors; }
    }
}
