/*
 * Each test builds a fresh DialogsManager over a "Dialogs" object and records the order of its
 * open and close events in mLog. xUnit creates a new instance for every test, so no state carries
 * over. A local factory adds each view as a bare component on a new child object, so the manager's
 * own stacking, queueing, modal blocker and panel depths are what get checked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ViewCreation;
using Xunit;

public class DialogsManagerTests
{
	/// <summary>
	/// A plain dialog type, with a subclass that tells entries apart in the log and in Find.
	/// </summary>
	public class TestDialog : ViewBase
	{
		public override ViewType ViewType { get { return ViewType.Dialog; } }
	}

	public class OtherDialog : TestDialog
	{
	}

	/// <summary>Builds views on bare objects, as the real factory does for a blank prefab.</summary>
	private class Factory : ServiceBase, IViewFactory
	{
		public T CreateView<T>(GameObject parent = null, GameObject prefab = null, IViewModel viewModel = null) where T : ViewBase
		{
			return (T)CreateView(typeof(T), parent, prefab, viewModel);
		}

		public ViewBase CreateView(Type type, GameObject parent = null, GameObject prefab = null, IViewModel viewModel = null)
		{
			return Create(type, parent, viewModel, prefab, CreationOptions.CreateGameObject);
		}

		public ViewBase Create(Type type, GameObject parent, IViewModel viewModel, GameObject prefab, CreationOptions creationOptions)
		{
			// The prefab, view model and creation options are not used. Each view is the requested
			// component on a new child named after its type.
			GameObject go = NGUITools.AddChild(parent);
			go.name = type.Name;
			return (ViewBase)go.AddComponent(type);
		}

		public void DestroyView(ViewBase viewBase)
		{
			// Dispose runs before the object is destroyed, which is why the tests can check
			// IsDisposed on a closed dialog.
			viewBase.Dispose();
			UnityEngine.Object.Destroy(viewBase.gameObject);
		}

		public ViewType GetViewType(Type type)
		{
			// Every type counts as a dialog here.
			return ViewType.Dialog;
		}
	}

	private readonly GameObject mContainer = new GameObject("Dialogs");
	private readonly DialogsManager mDialogs;
	private readonly List<string> mLog = new List<string>();

	public DialogsManagerTests()
	{
		// mContainer is the layer the manager puts dialogs and its ModalBlocker under.
		mDialogs = new DialogsManager(new Factory(), mContainer, new GameObject("Canvas"), new TutorialObjectRegister());
		mDialogs.OnOpenGuiMediator += (m, v) => mLog.Add("open " + v.GetType().Name);
		mDialogs.OnCloseGuiMediator += (m, v) => mLog.Add("close " + v.GetType().Name);
	}

	[Fact]
	public void DialogOpensUnderTheLayerAndClosesThroughItsView()
	{
		TestDialog dialog = mDialogs.ShowDialog<TestDialog>();

		Assert.Same(dialog, mDialogs.Current);
		Assert.Same(mContainer.transform, dialog.transform.parent);
		// While a dialog is open, the ModalBlocker child is active. Closing the last dialog hides
		// it again.
		Assert.True(mContainer.transform.Find("ModalBlocker").gameObject.activeSelf);

		dialog.Close();

		Assert.Null(mDialogs.Current);
		Assert.True(dialog.IsDisposed);
		Assert.False(mContainer.transform.Find("ModalBlocker").gameObject.activeSelf);
		Assert.Equal(new[] { "open TestDialog", "close TestDialog" }, mLog);
	}

	[Fact]
	public void QueuedDialogWaitsUntilTheOpenOnesClose()
	{
		TestDialog first = mDialogs.ShowDialog<TestDialog>();
		OtherDialog created = null;

		// A queued show while another dialog is open returns null and holds back the callback
		// until the open dialog closes.
		Assert.Null(mDialogs.ShowDialog<OtherDialog>(null, ShowMethod.Queued, d => created = d));
		Assert.Null(created);

		mDialogs.CloseDialog(first);

		Assert.NotNull(created);
		Assert.Same(created, mDialogs.Current);
		Assert.Same(created, mDialogs.Find<OtherDialog>());
	}

	[Fact]
	public void CloseAllClosesTopFirstAndCanDropTheQueue()
	{
		mDialogs.ShowDialog<TestDialog>();
		mDialogs.ShowDialog<OtherDialog>();
		mDialogs.ShowDialog<OtherDialog>(null, ShowMethod.Queued);

		// The true argument drops the queue, so the queued OtherDialog never opens. Closing goes
		// from the top down.
		mDialogs.CloseAll(true);

		Assert.Null(mDialogs.Current);
		Assert.Equal(new[] { "open TestDialog", "open OtherDialog", "close OtherDialog", "close TestDialog" }, mLog);
	}

	[Fact]
	public void DialogsOpenedByAViewCloseWithIt()
	{
		TestDialog owner = mDialogs.ShowDialog<TestDialog>();
		// Passing the owner view ties the new dialog to it, so closing the owner disposes it too.
		OtherDialog child = mDialogs.ShowDialog<OtherDialog>(owner);

		mDialogs.CloseDialog(owner);

		Assert.True(child.IsDisposed);
		Assert.Null(mDialogs.Current);
	}

	[Fact]
	public void LaterDialogsGetDeeperPanels()
	{
		TestDialog first = mDialogs.ShowDialog<TestDialog>();
		TestDialog second = mDialogs.ShowDialog<TestDialog>();

		// Each later dialog's UIPanel gets a greater depth than the one before.
		Assert.True(second.GetComponent<UIPanel>().depth > first.GetComponent<UIPanel>().depth);
	}
}
