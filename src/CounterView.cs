/*
 * Shows a numeric badge bound to CounterViewModel.Value; the view hides itself when the count is
 * zero or negative.
 */
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.Develop | RunPlatform.Android | RunPlatform.iOS | RunPlatform.Amazon | RunPlatform.Wp,
    typeof(CounterView), "Counter")]
public class CounterView : ViewBaseForViewModel<CounterViewModel>
{
    [SerializeField]
    private UILabel _value;

    private int _count;

    public int Value
    {
        get { return _count; }
        set
        {
            _count = value;
            // Visibility is updated before the label null check, so the badge still hides and
            // shows even with no label assigned.
            gameObject.SetActive(value > 0);
            if (_value == null)
            {
                return;
            }
            // Only the displayed text is capped at 99; the stored count keeps the real value.
            _value.text = value > 99 ? 99.ToString() : value.ToString();
        }
    }

    public override ViewType ViewType
    {
        get { return ViewType.ChildComponent; }
    }

    protected override void PrepareBindings()
    {
        base.PrepareBindings();
        this.Bind(() => Value, vm => vm.Value);
    }
}

public class CounterViewModel : ViewModelBase
{
    private int _value;

    public CounterViewModel(IServiceContainer container, IViewModelFactory factory)
        : base(container, factory)
    {
    }

    public int Value
    {
        get { return _value; }
        set
        {
            _value = value;
            // Notifies the binding so the view's Value setter runs with the new count.
            PropertyChanged(() => Value);
        }
    }
}
