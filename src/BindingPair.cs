/// <summary>
/// Pairs a view-model getter with a view setter. Execute reads the value from the view model and
/// hands it, as an object, to the setter for the given view.
/// </summary>
public class BindingPair<T> : IPair<T> where T: class, IViewModel 
{
  public BindingPair(ViewBaseForViewModel<T>.Setter viewSetter, ViewBaseForViewModel<T>.Getter vmGetter)
  {
    _viewSetter = viewSetter;
    _vmGetter = vmGetter;
  }

  public void Execute(ViewBase view, T vm)
  {
    object vmValue = _vmGetter(vm);
    _viewSetter(view, vmValue);
  }

  private readonly ViewBaseForViewModel<T>.Setter _viewSetter;
  private readonly ViewBaseForViewModel<T>.Getter _vmGetter;
}
