public interface IListNotifier
{
	/// <summary>
	/// A single change event whose handler shape comes from ListEventHandler.
	/// </summary>
	event ListEventHandler OnListChanged;
}

/// <summary>
/// Receives the details of one change to an observed collection.
/// </summary>
public delegate void ListEventHandler(ListChangedEventArgs eventArgs);
