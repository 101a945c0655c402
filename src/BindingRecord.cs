/// <summary>
/// Holds one property binding: Execute reads the current value from the view model through the
/// getter and writes it into the view through the setter.
/// </summary>
public class BindingRecord<T> where T : class, IViewModel
{
    private readonly ViewBaseForViewModel<T>.Setter _viewSetter;
    private readonly ViewBaseForViewModel<T>.Getter _vmGetter;

    public BindingRecord(ViewBaseForViewModel<T>.Setter viewSetter, ViewBaseForViewModel<T>.Getter vmGetter)
    {
        _viewSetter = viewSetter;
        _vmGetter = vmGetter;
    }

    public void Execute(ViewBase view, T vm)
    {
        var newValue = _vmGetter(vm);
        _viewSetter(view, newValue);
    }
}
