/*
 * Disposable view model that notifies changes, invokes actions and links parents and children.
 */
using System;


public interface IViewModel : 
	System.IDisposable,
	IListNotifier , 
	IPropertyChanged, 
	IActionInvoker
{
	void AddChild (IViewModel child);
	void AddParent (IViewModel parent);
    bool CanRefreshBingings { get;}
}
