/*
 * Exposes whether the build_guild_house quest is complete, read from the data center's quest model
 * on each access.
 */
using UnityEngine;

public class GuildTutorialScenarioViewModel : ViewModelBase
{
    public GuildTutorialScenarioViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory){}

    public bool GuildQuestComplete
    {
        get { return Use<IDataCenter>().QuestModel.IsQuestComplete("build_guild_house"); }
    }
}
