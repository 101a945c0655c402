/*
 * Data behind one daily-reward entry. Three display strings raise change notifications for the
 * bound view. The claim action sends the month reward command and then asks the parent
 * achievements view model to rebuild its rewards.
 */
using UnityEngine;

public class DialogDailyRewardViewModel : ViewModelBase
{
    public DialogDailyRewardViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {
    }

    /// <summary>
    /// Only settable from outside. ReceiveReward dereferences it, so it has to be assigned before a
    /// claim; OnDispose clears it.
    /// </summary>
    public DialogAchievementsViewModel ParentViewModel {private get; set;}

    private string _icon;

    public string Icon
    {
        get { return _icon; }
        set
        {
            _icon = value;
            PropertyChanged(() => Icon);
        }
    }

    private string _nameLabel;

    public string NameLabel
    {
        get { return _nameLabel; }
        set
        {
            _nameLabel = value;
            PropertyChanged(() => NameLabel);
        }
    }

    private string _countLabel;

    public string CountLabel
    {
        get { return _countLabel; }
        set
        {
            _countLabel = value;
            PropertyChanged(() => CountLabel);
        }
    }

    public void ReceiveReward()
    {
        SharedLogicCommands.GetMonthDailyReward();
        ParentViewModel.CreateDailyRewards();
    }

    protected override void OnDispose()
    {
        ParentViewModel = null;
    }
}
