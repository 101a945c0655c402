/// <summary>
/// Receives the details of one change to an observed collection.
/// </summary>
public delegate void ListEventHandler(ListChangedEventArgs eventArgs);

/// <summary>
/// Notify about changes in collections.
/// </summary>
public partial interface IListNotifier
{
	event ListEventHandler CollectionChanged;
}
