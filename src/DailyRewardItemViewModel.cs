/*
 * Holds the state of one daily reward cell and derives the flags its mediator binds to. RewardData
 * fills the icon, name, count, position and size from the reward's definition. RewardIndex,
 * compared with the month daily reward model's CurrentStep, decides whether the day is received,
 * current or still waiting on a timer. While the current day is blocked, a timers-service
 * subscription keeps re-raising the timer text until the reward becomes available and the
 * subscription is released. Collecting and building the result dialog are delegated to
 * DialogAchievementsViewModel, which must be assigned before either is called.
 */
using System;
using System.Linq.Expressions;
using Assets.Scripts.Gui.CrossPromo;
using Assets.Scripts.Gui.Dialog;


public class DailyRewardItemViewModel : ViewModelBase
{
    #region Nested Descriptor

    /// <summary>
    /// Description used for random rewards in place of a looked-up definition: fixed name and
    /// description strings, no icon, the Help info type and no info definition.
    /// </summary>
    private class RandomDescriptor : IObjectDefinitionDescription
    {
        #region Implementation of IObjectDefinitionDescription

        public string Name
        {
            get { return "random_reward_helper_title"; }
        }

        public string Description
        {
            get { return "random_reward_helper_description"; }
        }

        public string IconId
        {
            get { return string.Empty; }
        }

        public InfoType InfoType
        {
            get { return InfoType.Help; }
        }

        public IBaseDefinition InfoDefinition
        {
            get { return null; }
        }

        #endregion
    } ;

    #endregion

    private bool _scrollPremium;
    private float _setSecondsToUp;

    #region services

    private readonly MonthDailyReward.MonthDailyRewardModel _monthDailyRewardModel;
    #endregion

    private IObjectDefinitionDescription _def;
    private bool _visibleInfoButton;
    private bool _randomIcon;
    private int _translateY;
    private MonthDailyReward.RawardData _reward;
    private int _rewardIndex;
    private string _icon;
    private string _nameLabel;
    private int _count;
    private bool _largeSize;
    private bool _shining;

    public DailyRewardItemViewModel(IServiceContainer container, IViewModelFactory factory)
        : base(container, factory)
    {
        // The reward model is fetched once from the player model here, so every derived flag reads
        // that same instance.
        _monthDailyRewardModel = this.Use<IDataCenter>().PlayerModel.MonthDailyRewardModel;
    }

    public MonthDailyReward.RawardData RewardData
    {
        private get { return _reward; }
        set
        {
            _reward = value;
            SetProperties();
        }
    }

    private void SetProperties()
    {
        // Set before the lookup, so the random flag updates even when the definition is not an
        // IObjectDefinitionDescription and the method returns early, leaving the other display
        // properties at their previous values.
        RandomIcon = _reward.Type == MonthDailyReward.RewardType.RandomReward;

        BaseDefinition baseDefinition = this.Use<IDataCenter>().Definitions.GetDefinition(_reward.DefName);
        IObjectDefinitionDescription infoDefinition = baseDefinition as IObjectDefinitionDescription;
        if (infoDefinition == null)
        {
            return;
        }

        Def = infoDefinition;
        Icon = infoDefinition.IconId;

        // SimpleResource shows no name, Resource shows the name passed through Locale, and any
        // other def type shows the definition's Name unchanged.
        switch (_reward.DefType)
        {
            case MonthDailyReward.RewardDefType.SimpleResource:
                NameLabel = string.Empty;
                break;
            case MonthDailyReward.RewardDefType.Resource:
                NameLabel = Locale.Instance.GetString(infoDefinition.Name);
                break;
            default:
                NameLabel = infoDefinition.Name;
                break;
        }

        Count = _reward.Count;

        // Only SimpleResource and Armor rewards set the icon offset to -18; other types do not
        // reset it, so an earlier value stays.
        if (_reward.Type == MonthDailyReward.RewardType.SimpleResource || _reward.Type == MonthDailyReward.RewardType.Armor)
        {
            PositionY = -18;
        }

        LargeSize = _reward.Type == MonthDailyReward.RewardType.Egg;
    }

    public DialogAchievementsViewModel DialogAchievementsViewModel { private get; set; }

    public string Icon
    {
        get { return _icon; }
        set
        {
            if (_icon == value)
            {
                return;
            }

            _icon = value;
            PropertyChanged(() => Icon);
        }
    }

    public bool RandomIcon
    {
        get { return _randomIcon; }
        set
        {
            if (_randomIcon == value)
            {
                return;
            }

            _randomIcon = value;
            PropertyChanged(() => RandomIcon);
        }
    }

    public string NameLabel
    {
        get { return _nameLabel; }
        set
        {
            if (_nameLabel == value)
            {
                return;
            }

            _nameLabel = value;
            PropertyChanged(() => NameLabel);
        }
    }

    public int Count
    {
        get { return _count; }
        set
        {
            if (_count == value)
            {
                return;
            }

            _count = value;
            PropertyChanged(() => Count);
        }
    }

    public bool LargeSize
    {
        get { return _largeSize; }
        set
        {
            if (_largeSize == value)
            {
                return;
            }

            _largeSize = value;
            PropertyChanged(() => LargeSize);
        }
    }

    public int PositionY
    {
        get { return _translateY; }
        set
        {
            if (_translateY == value)
            {
                return;
            }

            _translateY = value;
            PropertyChanged(() => PositionY);
        }
    }

    /// <summary>
    /// For a random reward, a fresh RandomDescriptor is returned on each read and the stored
    /// definition is ignored.
    /// </summary>
    public IObjectDefinitionDescription Def
    {
        get
        {
            IObjectDefinitionDescription descriptor;
            if (_reward.Type == MonthDailyReward.RewardType.RandomReward)
            {
                descriptor = new RandomDescriptor();
            }
            else
            {
                descriptor = _def;
            }

            return descriptor;
        }
        set
        {
            _def = value;
            // Visibility is computed from the stored definition, and the VisibleInfoButton setter
            // then forces it on for random rewards.
            VisibleInfoButton = this.Use<IInfoDialogService>().CanShowInfoDialog(_def);
        }
    }

    public bool VisibleInfoButton
    {
        get { return _visibleInfoButton; }
        set
        {
            // Random rewards always show the info button, because with a RandomReward type an
            // incoming false becomes true.
            value |= _reward.Type == MonthDailyReward.RewardType.RandomReward;
            if (_visibleInfoButton == value)
            {
                return;
            }

            _visibleInfoButton = value;
            PropertyChanged(() => VisibleInfoButton);
        }
    }

    public string TimeToUnblock
    {
        get
        {
            // Reading this has a side effect: once the day is no longer blocked, the NewDay
            // subscription is released and an empty string is returned, so the binding's own reads
            // end the timer.
            double ms = _monthDailyRewardModel.TimeForReward.TotalMilliseconds;
            if (!BlockedByTimer)
            {
                this.Use<ITimersService>().TryRelease(this, NewDay);
                return string.Empty;
            }

            return ToolHelper.StringifyTime(ms);
        }
    }

    public bool ScrollPremium
    {
        get { return _scrollPremium; }
        set
        {
            if (_scrollPremium == value)
            {
                return;
            }

            _scrollPremium = value;
            PropertyChanged(() => ScrollPremium);
        }
    }

    public bool Current
    {
        get { return _monthDailyRewardModel.CurrentStep == _rewardIndex; }
    }

    public string Day
    {
        // The localized format receives the day number, which is one more than the zero-based
        // index, so index 0 shows day 1.
        get { return string.Format(Locale.Instance.GetString("daily_reward_day_number"), _rewardIndex + 1); }
    }

    public bool Shining
    {
        get { return _shining; }
        set
        {
            if (_shining == value)
            {
                return;
            }

            _shining = value;
            PropertyChanged(() => Shining);
        }
    }

    public bool CurrentHighlited
    {
        get { return (Current && !BlockedByTimer); }
    }

    /// <summary>
    /// Only the current day can be blocked, and only while the model reports NotReady.
    /// </summary>
    public bool BlockedByTimer
    {
        get { return (Current && _monthDailyRewardModel.CheckCurrentRewardStatus() == MonthDailyReward.RewardStatus.NotReady); }
    }

    public bool Received
    {
        // Every index below CurrentStep counts as received; with CurrentStep 3, indices 0 to 2 are
        // received and index 3 is current.
        get { return _rewardIndex < _monthDailyRewardModel.CurrentStep; }
    }

    public TimeSpan TimeForReward
    {
        get { return _monthDailyRewardModel.TimeForReward; }
    }

    public int RewardIndex
    {
        private get { return _rewardIndex; }
        set
        {
            _rewardIndex = value;
            SetRewardState();
            SetScrollType();
            SetScrollShining();
        }
    }

    private void SetRewardState()
    {
        PropertyChanged(() => Current);
        PropertyChanged(() => Received);
        PropertyChanged(() => BlockedByTimer);
        PropertyChanged(() => CurrentHighlited);
        PropertyChanged(() => Day);
        PrepareTimerIfNeed();
    }

    private void SetScrollType()
    {
        // Every fifth day gets the premium scroll: index 4 gives 5 % 5 == 0, so day 5 is premium,
        // as are days 10, 15, 20 and so on.
        ScrollPremium = (_rewardIndex + 1) % 5 == 0 && (_rewardIndex != 0);
    }

    private void SetScrollShining()
    {
        // Only index 24, the twenty-fifth day, shines.
        Shining = _rewardIndex == 24;
    }

    /// <summary>
    /// Subscribes only when the day is blocked, and the first TimeToUnblock notification fills the
    /// label at once instead of waiting for the timer.
    /// </summary>
    private void PrepareTimerIfNeed()
    {
        if (!BlockedByTimer)
        {
            return;
        }

        PropertyChanged(() => TimeToUnblock);
        this.Use<ITimersService>().Subscribe(500, NewDay);
    }

    /// <summary>
    /// Timer callback that re-raises the values depending on time, letting the binding refresh the
    /// countdown and notice when the block ends.
    /// </summary>
    private void NewDay()
    {
        PropertyChanged(() => TimeToUnblock);
        PropertyChanged(() => BlockedByTimer);
        PropertyChanged(() => CurrentHighlited);
    }

    private bool IsRandomEgg(DragonDefinition def)
    {
        return this.Use<IDataCenter>().Definitions.IsRandomEgg(def);
    }

    public bool TryCollectReward()
    {
        // Collection needs this to be the current day and the model's status to be Ready; any
        // other case returns false without touching DialogAchievementsViewModel.
        if (!Current || _monthDailyRewardModel.CheckCurrentRewardStatus() != MonthDailyReward.RewardStatus.Ready)
        {
            return false;
        }

        DialogAchievementsViewModel.ConvertRandomReward();

        return true;
    }

    public DialogDailyRewardViewModel CreateDialogDailyRewardViewModel()
    {
        return DialogAchievementsViewModel.CreateDialogDailyRewardViewModel();
    }
}
