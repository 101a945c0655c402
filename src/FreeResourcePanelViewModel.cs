/*
 * Serves as the base for the free-resource panel view models; subclasses supply Visible and
 * TimeToWait. A timer subscription with interval 500 keeps raising TimeToWaitText changes so the
 * countdown refreshes. Tutorial activity changes raise Visible, and ShouldBeHidden reports whether
 * a tutorial is active.
 */
using Garsatia.Gui;
using UnityEngine;

public abstract class FreeResourcePanelViewModel : ViewModelBase
{
    protected FreeResourcePanelViewModel(IServiceContainer container, IViewModelFactory factory)
        : base(container, factory)
    {
        Use<Assets.Scripts.Gui.CrossPromo.ITimersService>().Subscribe(500, UpdateAdTime);
        Use<IDataCenter>().TutorialModel.OnTutorialActivityChange += TutorialModelOnOnTutorialActivityChange;
    }


    public abstract bool Visible { get; }
    public abstract double TimeToWait { get; }

    protected bool ShouldBeHidden
    {
        get { return Use<IDataCenter>().TutorialModel.InTutrotial; }
    }


    /// <summary>
    /// A positive TimeToWait yields the "free_timer" string with the formatted time, while zero or
    /// less yields "free_available"; for example, an invisible panel reports 0 and reads as
    /// available.
    /// </summary>
    public string TimeToWaitText
    {
        get
        {

            if (TimeToWait > 0)
            {
                var waitTime = ToolHelper.StringifyTime(TimeToWait);
                return Locale.Get("free_timer", waitTime);
            }
            return Locale.Get("free_available");
        }
    }

    private void TutorialModelOnOnTutorialActivityChange(bool isInTutorial)
    {
        PropertyChanged(() => Visible);
    }

    private void UpdateAdTime()
    {
        PropertyChanged(() => TimeToWaitText);
    }


    protected override void OnDispose()
    {
        Use<IDataCenter>().TutorialModel.OnTutorialActivityChange -= TutorialModelOnOnTutorialActivityChange;
        base.OnDispose();
    }
}
