/*
 * Implements IInboxManager with nothing to show. Items returns a new empty array on each read, the
 * inbox reports itself empty and never initialized, OnItemsChanged and OnInitialized are never
 * raised, and every method does nothing.
 */
using System;

public class InboxManagerStub : ServiceBase, IInboxManager
{
    #region Public Methods
    public event Action OnItemsChanged;

    #region Properties
    public InboxData[] Items { get { return new InboxData[0]; } }
    public bool IsEmpty { get { return true; } }
    public bool IsInitialized { get { return false; } }
    public string GUID { get { return Guid.Empty.ToString(); } }

    public Action OnInitialized { get; set; }
    #endregion

    #region Methods
    public void Refresh() { }

	public void RemoveItem(InboxData item) { }
    public void Uninit() { }
    public void Init() { }
    public void OpenNextItems(InboxGroup group, int numToOpen) { }
    #endregion
    #endregion
}
