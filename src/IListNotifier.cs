public partial interface IListNotifier
{
	/// <summary>
	/// Event of delegate type ListEventHandler that signals list changes.
	/// </summary>
	event ListEventHandler OnListChanged;
}
