/// <summary>
/// Exposes one event, typed PropertyEventHandler, for property-change notifications.
/// </summary>
public interface IPropertyChanged
{
    event PropertyEventHandler OnPropertyChanged;
}
