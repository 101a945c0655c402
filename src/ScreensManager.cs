/*
 * Keeps track of GUI screens: one current screen, at most one suspended screen hidden behind it,
 * and a list of permanent screens shown alongside. ShowScreen either reuses a matching screen or
 * builds a new one through the view factory, then decides whether the old current screen is
 * suspended or closed. CloseScreen destroys a view, and when that view is the current screen it
 * brings the suspended screen back. OpenScreen and CloseScreen raise the open and close events.
 * The main web screen is shown or hidden before each new screen is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ViewCreation;

public class ScreensManager : IGuiMediatorManager
{
	public event Action<IGuiMediatorManager, ViewBase> OnOpenGuiMediator;

	public event Action<IGuiMediatorManager, ViewBase> OnCloseGuiMediator;

	private readonly GameObject mContainer;

	private readonly IViewFactory _mViewFactory;

	private ViewBase mCurrentScreen;

	/// <summary>
	/// Non-null only while ShowScreen swaps out a non-suspendable current screen. During that time
	/// CloseScreen does not promote the suspended screen, so the new screen can take its place.
	/// </summary>
	private ViewBase mScreenToShow;

	/// <summary>
	/// A single slot: suspending another screen closes whatever screen is already stored here.
	/// </summary>
	private ISuspendableScreenMediator mSuspendedScreen;

	private List<ViewBase> mPermanentScreens = new List<ViewBase>();

	private WebScreenMainMediator mainScreen;

	private GameObject uguiCanvas;

	public bool RecreateScreenAvailable { get; set; }

	public ScreensManager(IViewFactory viewFactory, GameObject _container, GameObject _uguiCanvas)
	{
		this._mViewFactory = viewFactory;
		this.mContainer = _container;
		this.uguiCanvas = _uguiCanvas;
	}

	/// <summary>
	/// Does nothing without a container. Otherwise it clears the main screen and deactivates every
	/// direct child of the container without destroying any of them.
	/// </summary>
	public void Uninit()
	{
		if (this.mContainer == null)
		{
			return;
		}
		if (this.mainScreen != null)
		{
			this.mainScreen.Clear();
		}
		foreach (Transform transform in this.mContainer.transform)
		{
			transform.gameObject.SetActive(false);
		}
	}

	public void CloseAll(bool _closePermanent = false)
	{
		if (this.mSuspendedScreen != null)
		{
			this.CloseScreen(this.mSuspendedScreen as ViewBase);
		}
		if (this.mCurrentScreen != null)
		{
			this.CloseScreen(this.mCurrentScreen);
		}
		// Both slots are reset here because closing the current screen can move the suspended
		// screen into the current slot.
		this.mCurrentScreen = null;
		this.mSuspendedScreen = null;
		if (this.mPermanentScreens == null)
		{
			return;
		}
		// Walks backwards so that RemoveAt does not shift entries not yet visited. Null entries
		// are always pruned. Other entries are closed and removed only when _closePermanent is
		// set; otherwise they are just hidden.
		for (int i = this.mPermanentScreens.Count; --i >= 0; )
		{
			ViewBase viewBase = this.mPermanentScreens[i];
			if (viewBase != null)
			{
				if (_closePermanent)
				{
					this.CloseScreen(viewBase);
					this.mPermanentScreens.RemoveAt(i);
				}
				else
				{
					viewBase.gameObject.SetActive(false);
				}
			}
			else
			{
				this.mPermanentScreens.RemoveAt(i);
			}
		}
	}

	[Obsolete("Use GuiManager.CreateView")]
	public T ShowScreen<T>(bool permanent = false, IViewModel viewModel = null) where T : ViewBase
	{
		return this.ShowScreen(typeof(T), viewModel, permanent) as T;
	}

	[Obsolete("Use GuiManager.CreateView")]
	public ViewBase ShowScreen(Type type, IViewModel viewModel, bool permanent = false)
	{
		ViewBase viewBase = this.FindExisting(type);
		if (viewBase != null)
		{
			// A match is reused unless recreation is allowed and the request is not permanent; in
			// that case the match is closed and rebuilt. If the match is the suspended screen,
			// closing the current screen resumes it as current before it is opened.
			if (!this.RecreateScreenAvailable || permanent)
			{
				if (viewBase == this.mSuspendedScreen as ViewBase)
				{
					this.CloseScreen(this.mCurrentScreen);
				}
				return this.OpenScreen(viewBase);
			}
			this.CloseScreen(viewBase);
		}
		this.PrepareMainScreenBeforeOpening(type);
		GameObject container = this.mContainer;
		// Views marked for uGUI are parented to the uGUI canvas instead of the default container.
		if (UWP.UWPWrapper.HasAttribute<MediatorUguiAttribute>(type))
		{
			container = this.uguiCanvas;
		}
		viewBase = this._mViewFactory.Create(type, container, viewModel, null, CreationOptions.CreateGameObject | CreationOptions.AddRootViewComponent | CreationOptions.GuiCreation);
		if (type == typeof(WebScreenMainMediator))
		{
			this.mainScreen = (viewBase as WebScreenMainMediator);
		}
		viewBase.CloseHandler = new Action<ViewBase>(this.CloseScreen);
		// Example: A (suspendable) is current and B is opened, so A is suspended and B becomes
		// current. Opening C while B is not suspendable closes B and makes C current, and A stays
		// suspended. Closing C later resumes A. Permanent screens never touch these slots.
		if (permanent)
		{
			this.mPermanentScreens.Add(viewBase);
		}
		else if (this.mCurrentScreen != null)
		{
			ISuspendableScreenMediator suspendableScreenMediator = this.mCurrentScreen as ISuspendableScreenMediator;
			if (suspendableScreenMediator != null)
			{
				suspendableScreenMediator.OnSuspend();
				this.mCurrentScreen.gameObject.SetActive(false);
				if (this.mSuspendedScreen != null)
				{
					this.CloseScreen(this.mSuspendedScreen as ViewBase);
				}
				this.mSuspendedScreen = suspendableScreenMediator;
				this.mCurrentScreen = viewBase;
			}
			else
			{
				// Setting the pending screen first makes CloseScreen skip resuming the suspended
				// screen, so C rather than A ends up current.
				this.mScreenToShow = viewBase;
				this.CloseScreen(this.mCurrentScreen);
				this.mCurrentScreen = viewBase;
				this.mScreenToShow = null;
			}
		}
		else
		{
			this.mCurrentScreen = viewBase;
		}
		return this.OpenScreen(viewBase);
	}

	public void ExitFullScreen()
	{
	}

	private void PrepareMainScreenBeforeOpening(Type type)
	{
		if (this.mainScreen == null)
		{
			return;
		}
		// Screens excluded by the main screen hide it, and its content is prepared for the next
		// time it opens.
		bool isMainScreenVisible = !this.mainScreen.IsExcludedScreen(type);
		if (!isMainScreenVisible)
		{
			this.mainScreen.PrepareContentToNextOpening();
		}
		this.mainScreen.gameObject.SetActive(isMainScreenVisible);
	}

	private ViewBase OpenScreen(ViewBase screen)
	{
		// Permanent player screens are re-enabled only when the screen was inactive. The open
		// event fires in every case.
		if (!screen.gameObject.activeSelf)
		{
			screen.gameObject.SetActive(true);
			this.EnablePermanentScreens(true);
		}
		if (this.OnOpenGuiMediator != null)
		{
			this.OnOpenGuiMediator(this, screen);
		}
		return screen;
	}

	public T FindExisting<T>() where T : ViewBase
	{
		return this.FindExisting(typeof(T)) as T;
	}

	private ViewBase FindExisting(Type type)
	{
		// Searches the current screen, then the suspended screen, then the permanent screens, with
		// Union dropping repeats. It returns the first screen whose type is the requested type or
		// derives from it.
		return (from a in new ViewBase[] { this.Current, this.mSuspendedScreen as ViewBase }.Union(this.mPermanentScreens)
		where a != null && type.IsAssignableFrom(a.GetType())
		select a).FirstOrDefault<ViewBase>();
	}

	private void EnablePermanentScreens(bool enable = true)
	{
		foreach (ViewBase viewBase in this.mPermanentScreens)
		{
			if (viewBase is ScreenPlayerMediator)
			{
				viewBase.gameObject.SetActive(enable);
			}
		}
	}

	public void CloseScreen(ViewBase mediator)
	{
		if (mediator == null)
		{
			return;
		}
		// Closing the current screen resumes the suspended screen when it exists and is not
		// disposed; otherwise the current slot becomes empty. Closing any other screen leaves both
		// slots unchanged.
		if (this.mScreenToShow == null && this.mCurrentScreen == mediator)
		{
			ViewBase viewBase = this.mSuspendedScreen as ViewBase;
			if (viewBase != null && !viewBase.IsDisposed)
			{
				this.mCurrentScreen = viewBase;
				viewBase.gameObject.SetActive(true);
				this.EnablePermanentScreens(true);
				this.mSuspendedScreen.OnResume();
				this.mSuspendedScreen = null;
			}
			else
			{
				this.mCurrentScreen = null;
			}
		}
		if (this.OnCloseGuiMediator != null)
		{
			this.OnCloseGuiMediator(this, mediator);
		}
		this._mViewFactory.DestroyView(mediator);
		UIDrawCall.ReleaseInactive();
	}

	public ViewBase Current
	{
		get
		{
			return this.mCurrentScreen;
		}
	}

	public ViewBase ScreenToShow
	{
		get
		{
			return this.mScreenToShow;
		}
	}

	public void SwitchRoomCompleted()
	{
		if (this.mCurrentScreen != null)
		{
			this.mCurrentScreen.SwitchRoomCompleted();
		}
		if (this.mSuspendedScreen != null)
		{
			(this.mSuspendedScreen as ViewBase).SwitchRoomCompleted();
		}
		foreach (ViewBase viewBase in this.mPermanentScreens)
		{
			if (viewBase != null)
			{
				viewBase.SwitchRoomCompleted();
			}
		}
	}

	public void ShowMainScreen()
	{
		if (this.Current == null)
		{
			return;
		}
		// A non-main current screen is closed, which may resume a suspended main screen. A hidden
		// main screen is resumed in place along with every permanent screen.
		if (!(this.Current is ScreenMainMediator))
		{
			this.CloseScreen(this.Current);
		}
		else if (!this.Current.gameObject.activeInHierarchy)
		{
			this.mSuspendedScreen = null;
			this.mCurrentScreen.gameObject.SetActive(true);
			(this.mCurrentScreen as ISuspendableScreenMediator).OnResume();
			foreach (ViewBase viewBase in this.mPermanentScreens)
			{
				viewBase.gameObject.SetActive(true);
				if (viewBase is ScreenPlayerMediator)
				{
					(viewBase as ScreenPlayerMediator).SwitchRoomCompleted();
				}
			}
		}
	}
}
