using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ViewCreation;

/// <summary>
/// The dialog layer: a stack of open dialogs (the last one is Current), dialogs waiting their turn
/// (ShowMethod.Queued), panel depths in stack order and a modal blocker under the top dialog.
/// </summary>
public class DialogsManager : IGuiMediatorManager
{
	public const int DepthBase = 1000;

	private const int DepthStep = 20;

	public event Action<IGuiMediatorManager, ViewBase> OnOpenGuiMediator;

	public event Action<IGuiMediatorManager, ViewBase> OnCloseGuiMediator;

	private readonly IViewFactory mViewFactory;

	private readonly GameObject mContainer;

	private readonly GameObject mUguiCanvas;

	private readonly List<ViewBase> mDialogs = new List<ViewBase>();

	private readonly Dictionary<ViewBase, ViewBase> mOwners = new Dictionary<ViewBase, ViewBase>();

	private readonly LinkedList<Action> mQueued = new LinkedList<Action>();

	private readonly GameObject mBlocker;

	private bool mQueueSuspended;

	/// <summary>Runs when the blocker under the top dialog is clicked.</summary>
	public Action MisclickHandler { get; set; }

	public DialogsManager(IViewFactory viewFactory, GameObject container, GameObject uguiCanvas, TutorialObjectRegister tutorialObjects)
	{
		mViewFactory = viewFactory;
		mContainer = container;
		mUguiCanvas = uguiCanvas;

		mBlocker = NGUITools.AddChild(container);
		mBlocker.name = "ModalBlocker";
		mBlocker.AddComponent<UIPanel>();
		NGUITools.AddWidget<UIWidget>(mBlocker, 0);
		NGUITools.AddWidgetCollider(mBlocker);
		UIEventListener.Get(mBlocker).onClick += _go =>
		{
			if (MisclickHandler != null)
			{
				MisclickHandler();
			}
		};
		mBlocker.SetActive(false);
		if (tutorialObjects != null)
		{
			tutorialObjects.RegisterObject(string.Empty, "ModalBlocker", mBlocker);
		}
	}

	public ViewBase Current
	{
		get { return mDialogs.Count > 0 ? mDialogs[mDialogs.Count - 1] : null; }
	}

	/// <summary>
	/// AddFront (Immediately) opens over the open dialogs, CloseOthers closes them first, Queued
	/// waits until no dialog is open (null is returned then and onCreated gets the dialog later).
	/// </summary>
	public T ShowDialog<T>(ViewBase owner = null, ShowMethod showMethod = ShowMethod.AddFront, Action<T> onCreated = null) where T : ViewBase
	{
		if (IsQueued(showMethod) && (Current != null || mQueueSuspended))
		{
			Enqueue(showMethod, () => ShowDialog<T>(owner, ShowMethod.AddFront, onCreated));
			return null;
		}
		T dialog = (T)ShowDialog(typeof(T), owner, showMethod, null, null);
		if (onCreated != null)
		{
			onCreated(dialog);
		}
		return dialog;
	}

	public ViewBase ShowDialog(Type type, ViewBase owner, ShowMethod showMethod, IViewModel viewModel, GameObject prefab)
	{
		if (IsQueued(showMethod) && (Current != null || mQueueSuspended))
		{
			Enqueue(showMethod, () => ShowDialog(type, owner, ShowMethod.AddFront, viewModel, prefab));
			return null;
		}
		if (showMethod == ShowMethod.CloseOthers)
		{
			mQueueSuspended = true;
			CloseAll();
			mQueueSuspended = false;
		}
		GameObject parent = UWP.UWPWrapper.HasAttribute<MediatorUguiAttribute>(type) ? mUguiCanvas : mContainer;
		ViewBase previous = Current;
		ViewBase dialog = mViewFactory.Create(type, parent, viewModel, prefab,
			CreationOptions.CreateGameObject | CreationOptions.AddRootViewComponent | CreationOptions.GuiCreation);
		dialog.CloseHandler = CloseDialog;
		if (dialog.GetComponent<UIPanel>() == null && parent == mContainer)
		{
			dialog.gameObject.AddComponent<UIPanel>();
		}
		mDialogs.Add(dialog);
		if (owner != null)
		{
			mOwners[dialog] = owner;
		}
		if (previous != null)
		{
			previous.OnBlur();
		}
		RefreshDepthWithChildPanels(dialog);
		UpdateBlocker();
		if (OnOpenGuiMediator != null)
		{
			OnOpenGuiMediator(this, dialog);
		}
		return dialog;
	}

	/// <summary>
	/// Closes the dialog and the dialogs it opened; a view the stack does not hold is only
	/// destroyed.
	/// </summary>
	public void CloseDialog(ViewBase dialog)
	{
		if (dialog == null)
		{
			return;
		}
		int index = mDialogs.IndexOf(dialog);
		if (index < 0)
		{
			mViewFactory.DestroyView(dialog);
			return;
		}
		bool wasCurrent = dialog == Current;
		mDialogs.RemoveAt(index);
		mOwners.Remove(dialog);
		CloseOwnedBy(dialog);
		if (OnCloseGuiMediator != null)
		{
			OnCloseGuiMediator(this, dialog);
		}
		mViewFactory.DestroyView(dialog);
		UpdateBlocker();
		if (wasCurrent && Current != null)
		{
			Current.OnFocuse();
		}
		ShowQueued();
	}

	public void CloseOwnedBy(ViewBase owner)
	{
		foreach (ViewBase dialog in mOwners.Where(p => p.Value == owner).Select(p => p.Key).ToList())
		{
			CloseDialog(dialog);
		}
	}

	/// <summary>Closes every open dialog, top first; clearQueue also drops the waiting ones.</summary>
	public void CloseAll(bool clearQueue = false)
	{
		if (clearQueue)
		{
			mQueued.Clear();
		}
		bool suspended = mQueueSuspended;
		mQueueSuspended = true;
		while (mDialogs.Count > 0)
		{
			CloseDialog(Current);
		}
		mQueueSuspended = suspended;
		ShowQueued();
	}

	private static bool IsQueued(ShowMethod showMethod)
	{
		return showMethod == ShowMethod.Queued || showMethod == ShowMethod.QueuedWithPriority;
	}

	private void Enqueue(ShowMethod showMethod, Action show)
	{
		if (showMethod == ShowMethod.QueuedWithPriority)
		{
			mQueued.AddFirst(show);
		}
		else
		{
			mQueued.AddLast(show);
		}
	}

	private void ShowQueued()
	{
		if (!mQueueSuspended && Current == null && mQueued.Count > 0)
		{
			Action show = mQueued.First.Value;
			mQueued.RemoveFirst();
			show();
		}
	}

	public T Find<T>() where T : ViewBase
	{
		return Find(typeof(T)) as T;
	}

	public ViewBase Find(Type type)
	{
		if (type == null)
		{
			return null;
		}
		return mDialogs.LastOrDefault(d => d != null && type.IsInstanceOfType(d));
	}

	/// <summary>Puts the panels of the object above every panel of the dialog layer.</summary>
	public void BringForward(GameObject go)
	{
		List<UIPanel> panels = SortedPanels(go);
		if (panels.Count == 0)
		{
			panels.Add(go.AddComponent<UIPanel>());
		}
		int top = mContainer.GetComponentsInChildren<UIPanel>(true).Where(p => !panels.Contains(p))
			.Select(p => p.depth).DefaultIfEmpty(DepthBase).Max();
		for (int i = 0; i < panels.Count; i++)
		{
			panels[i].depth = top + 1 + i;
		}
	}

	/// <summary>Gives the dialog's panels the depths of its place in the stack, keeping their order.</summary>
	public void RefreshDepthWithChildPanels(ViewBase dialog)
	{
		int index = mDialogs.IndexOf(dialog);
		if (index < 0)
		{
			index = mDialogs.Count;
		}
		List<UIPanel> panels = SortedPanels(dialog.gameObject);
		int depth = DepthBase + (index + 1) * DepthStep;
		for (int i = 0; i < panels.Count; i++)
		{
			panels[i].depth = depth + i;
		}
	}

	private static List<UIPanel> SortedPanels(GameObject go)
	{
		return go.GetComponentsInChildren<UIPanel>(true).OrderBy(p => p.depth).ToList();
	}

	/// <summary>The blocker sits right under the top dialog and is shown while any dialog is open.</summary>
	private void UpdateBlocker()
	{
		if (mBlocker == null)
		{
			return;
		}
		mBlocker.SetActive(Current != null);
		if (Current != null)
		{
			mBlocker.GetComponent<UIPanel>().depth = DepthBase + mDialogs.Count * DepthStep - 1;
		}
	}
}
