/*
 * Presents one IGuildInfo as display strings, flags and a colour for a guild list row. Assigning
 * GuildInfo raises change notifications for the derived properties, so bound views re-read them.
 * Most getters read GuildInfo directly, so they fail with a null reference until it is assigned.
 * The place in the top is asked of the first GuildsListViewModel among Parents, so this view model
 * must sit under one. CreateDropDownVM builds a dropdown view model for the same guild.
 */
using System;
using System.Linq;
using Guilds.Models;
using Guilds.Parsing.Converters;
using UnityEngine;

public class GuildInfoVM : ViewModelBase, IEmblemHolder
{
    private const string TopIcon1 = "icon_cup_1";
    private const string TopIcon2 = "icon_cup_2";
    private const string TopIcon3 = "icon_cup_3";

    /// <summary>
    /// Chooses the screen passed to the dropdown in CreateDropDownVM: Guild when the top-position
    /// block is shown, Top otherwise.
    /// </summary>
    private Guilds.Models.Services.ScreenName Screen
    {
        get { return TopPositionAvailable ? Guilds.Models.Services.ScreenName.Guild : Guilds.Models.Services.ScreenName.Top; }
    }

    public GuildInfoVM(IServiceContainer container, IViewModelFactory factory)
        : base(container, factory)
    {
    }

    private IGuildInfo _guildInfo;

    public IGuildInfo GuildInfo
    {
        get { return _guildInfo; }

        set
        {
            // The field is assigned before any notification, so handlers that read the properties
            // below already see the new guild.
            _guildInfo = value;

            PropertyChanged(() => Name);
            PropertyChanged(() => Level);
            PropertyChanged(() => GuildType);
            PropertyChanged(() => LevelLowText);
            PropertyChanged(() => Friends);
            PropertyChanged(() => Tokens);
            PropertyChanged(() => Members);
            PropertyChanged(() => IsLevelLow);
            PropertyChanged(() => PlaceInTop);
            PropertyChanged(() => TopCupAvailable);
            PropertyChanged(() => CupSpriteName);
            PropertyChanged(() => TypeColor);
            PropertyChanged(() => Emblem);
        }
    }

    public string Name
    {
        get { return GuildInfo.Name; }
    }

    public string Level
    {
        get { return GuildInfo.Level.ToString(); }
    }

    public string GuildType
    {
        get { return Locale.Get(MessageAttribute.GetMessageByEnum(GuildInfo.GuildType)); }
    }

    public string LevelLowText
    {
        get { return Locale.Get("you_need_higher_level", GuildInfo.MinimumEntryLevel); }
    }

    public bool IsLevelLow
    {
        // The comparison is strict: a level 9 player against a minimum of 10 gets true, and a
        // level 10 player gets false.
        get { return Use<IDataCenter>().PlayerModel.Level < GuildInfo.MinimumEntryLevel; }
    }

    public string Friends
    {
        get { return GuildInfo.Friends.Count.ToString(); }
    }

    public string Members
    {
        // Combines the guild's member count with the global cap from the guild options, e.g. 12
        // members and a cap of 30 give "12/30".
        get { return GuildInfo.MembersCount + "/" + Use<IDataCenter>().Definitions.GuildOptions.MaxMembers; }
    }

    public string Tokens
    {
        get { return GuildInfo.TokensCount.ToString(); }
    }

    public Emblem Emblem
    {
        get { return GuildInfo.Emblem; }
    }

    #region Get/Set

    public bool TopPositionAvailable { get; set; }

    public string CupSpriteName
    {
        get
        {
            // Places 1 and 2 have their own cup icons. Every other value falls to TopIcon3, but
            // the view shows the cup only when TopCupAvailable holds.
            switch (PlaceInTop)
            {
                case 1:
                    return TopIcon1;
                case 2:
                    return TopIcon2;
                default:
                    return TopIcon3;
            }
        }
    }

    public int PlaceInTop
    {
        // Recomputed on every read. LINQ First throws InvalidOperationException when no
        // GuildsListViewModel is among Parents.
        get { return Parents.OfType<GuildsListViewModel>().First().GetPlaceInTop(_guildInfo); }
    }

    public bool TopCupAvailable
    {
        // True for places 1 to 3 and for any lower value the list returns.
        get { return PlaceInTop < 4; }
    }

    public bool HaveGuild
    {
        get { return Use<IDataCenter>().ModelsPool.GetObjects<GuildHouseMapObjectModel>().Any(); }
    }

    public string TypeColor
    {
        get
        {
            // A too-high entry level overrides the type colour. Colours are six-digit hex RGB
            // strings without '#', which the view converts. An unknown GuildType throws.
            if (IsLevelLow) return "ffa79e";
            switch (GuildInfo.GuildType)
            {
                case Guilds.Models.GuildType.Open:
                    return "a4f587";
                case Guilds.Models.GuildType.ByRequest:
                    return "fffc00";
                case Guilds.Models.GuildType.Closed:
                    return "5ca0f9";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    public bool FriendsEnabled
    {
        get { return GuildInfo.Friends.Count > 0; }
    }

    public DropDownGuildScenarioViewModel CreateDropDownVM()
    {
        // The dropdown carries this guild and offers only the ShowGuildInfo standard button. It
        // opens to the right of its anchor with the arrow at the top.
        DropDownGuildScenarioViewModel dropdownVM = new DropDownGuildScenarioViewModel(Screen, _container, _viewModelFactory);
        dropdownVM.Initialize(null, null, DropDownSide.Right, ArrowAlign.Top);
        dropdownVM.GuildInfo = GuildInfo;
        dropdownVM.AddStandartButtons(DropDownGuildScenarioViewModel.StandartButton.ShowGuildInfo);

        return dropdownVM;
    }

    #endregion
}
