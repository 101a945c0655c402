/*
 * Inbox of InboxData items with change and initialization notices; OpenNextItems opens a given
 * count of items in a group.
 */
using System;

public interface IInboxManager : IViewService, IServiceBase
{
	event Action OnItemsChanged;

	InboxData[] Items { get; }

	bool IsEmpty { get; }

	bool IsInitialized { get; }

	Action OnInitialized { get; set; }

	void Refresh();

	void RemoveItem(InboxData item);

	void OpenNextItems(InboxGroup group, int numToOpen);
}
