/*
 * Supplies the guild list shown by GuildsListMediator. It stores a source delegate and an entity
 * whose ready flag, when it turns true, raises a FoundGuilds change. Reading FoundGuilds runs the
 * source, keeps at most _maxItemsCount entries and caches them so GetPlaceInTop can rank a guild
 * by its position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Guilds.Models;
using Guilds.Parsing;

using EntityBinding = Binder;

public class GuildsListViewModel : ViewModelBase
{

    public GuildsListViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {
    }
    

    public bool InTop { get; set; }

    internal IViewModel CreateElementVm(IGuildInfo item)
    {
        var vm = CreateChildViewModel<GuildInfoVM>();
        vm.Parents.Add(this);
        vm.GuildInfo = item;
        vm.TopPositionAvailable = InTop;
        vm.Parents.Add(this);
        return vm;
    }

    internal int GetPlaceInTop(IGuildInfo guild)
    {
        // The position is one-based, so the third cached guild gives 3 and a guild not in the list
        // gives 0; FoundGuilds must be read first, because _currentGuilds stays null until then.
        return Array.IndexOf(_currentGuilds, guild) + 1;
    }

    internal IEnumerable<IGuildInfo> FoundGuilds
    {
        get
        {
            // With no source the list is empty; with 150 results and the default cap of 100, only
            // the first 100 are kept.
            _currentGuilds = _source == null ? new IGuildInfo[0] : _source().Take(_maxItemsCount).ToArray();
            return _currentGuilds;
        }
    }

    internal void SetMaxItemsCount(int count)
    {
        _maxItemsCount = count;
    }

    internal void SetGuildsSource()
    {
        SetGuildsSource<GuildHouse>(() => Use<IDataCenter>().Guild.GuildHouse.GuildSearchResults.Select(p => p.Value).Cast<IGuildInfo>(), Use<IDataCenter>().Guild.GuildHouse, gh => gh.GuildSearchFinished);
    }

    internal void SetGuildsSource<TEntity>(Func<IEnumerable<IGuildInfo>> source, TEntity bindingEntity, System.Linq.Expressions.Expression<Func<TEntity, bool>> enityIsReadyFlag) where TEntity : INotifyingEntity
    {
        // Releases the binding on the previous entity, so only the newest source raises notices.
        if (_sourceBindingEntity != null)
        {
            Binder.Release(_sourceBindingEntity);
        }
        _source = source;
        _sourceBindingEntity = bindingEntity;
        Binder.BindProperty(bindingEntity, enityIsReadyFlag, OnInitialFlagChanged<TEntity>);
    }

    private void OnInitialFlagChanged<TEntity>(bool oldValue, bool newValue) where TEntity : INotifyingEntity 
    {
        // Only a change to true refreshes the list; clearing the flag leaves the last list in
        // place.
        if (newValue)
        {
            PropertyChanged(()=>FoundGuilds); 
        }
    }

    private int _maxItemsCount = 100;
    private Func<IEnumerable<IGuildInfo>> _source;
    private INotifyingEntity _sourceBindingEntity;

    private IGuildInfo[] _currentGuilds;
}
