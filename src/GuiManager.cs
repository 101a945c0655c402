using System;
using System.Collections.Generic;
using UnityEngine;
using ViewCreation;

/// <summary>
/// The GUI hub placed in the main scene: it builds the NGUI camera and the layers (screens,
/// dialogs, loading, tutorial, prerender, 3D, uGUI canvas) under its own object, and opens every
/// view through the view factory, dispatching on the view's ViewType.
/// </summary>
public class GuiManager : ServiceBaseMonoBehaviour, IGuiManager
{
	public static GuiManager I { get; private set; }

	private static Camera mCamera;

	private UIRoot mRoot;
	private UICamera mUICamera;
	private GameObject mScreensLayer;
	private GameObject mDialogsLayer;
	private GameObject mLoadingLayer;
	private GameObject mTutorialLayer;
	private GameObject mChildrenLayer;
	private GameObject mUguiCanvas;
	private GameObject mFocusEffect;

	private ViewBase mLoadingDialog;
	private readonly List<GameObject> mHiddenScreens = new List<GameObject>();
	private bool mAnyScreenInput = true;
	private bool mUguiScreenInput = true;

	public ScreensManager Screen { get; private set; }

	public DialogsManager Dialog { get; private set; }

	public TutorialGUIManager TutorGUI { get; private set; }

	public TutorialObjectRegister TutorialObjectRegister { get; private set; }

	public GameObject Camera3d { get; private set; }

	public GameObject PrerenderLayer { get; private set; }

	public bool LockBackButton { get; set; }

	public bool CloseViewOnMisclick { get; set; }

	/// <summary>Screen pixels per GUI unit (the root keeps a fixed height in GUI units).</summary>
	public float YRate
	{
		get { return (float)UnityEngine.Screen.height / mRoot.manualHeight; }
	}

	public static Camera Camera
	{
		get { return mCamera; }
	}

	/// <summary>Height of the GUI in GUI units.</summary>
	public static float Height
	{
		get { return I != null ? I.mRoot.manualHeight : UnityEngine.Screen.height; }
	}

	public static ViewBase CurrentScreen
	{
		get { return I != null && I.Screen != null ? I.Screen.Current : null; }
	}

	public static string ResolutionInfoMesaage
	{
		get
		{
			return string.Format("{0}x{1}, dpi {2}, GUI height {3}", UnityEngine.Screen.width, UnityEngine.Screen.height,
				UnityEngine.Screen.dpi, Height);
		}
	}

	/// <summary>Clicks reach the screen layer only while this is on.</summary>
	public bool AnyScreenInput
	{
		get { return mAnyScreenInput; }
		set
		{
			mAnyScreenInput = value;
			SetInput(mScreensLayer, value);
		}
	}

	public bool UguiScreenInput
	{
		get { return mUguiScreenInput; }
		set
		{
			mUguiScreenInput = value;
			mUguiCanvas.GetComponent<CanvasGroup>().blocksRaycasts = value;
		}
	}

	private void Awake()
	{
		I = this;
		CloseViewOnMisclick = true;
		// Views added under the layers take this layer, which the tutorial input switch works on.
		gameObject.layer = LayerMask.NameToLayer("GUI");
		mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
		if (mRoot == null)
		{
			mRoot = gameObject.AddComponent<UIRoot>();
		}
		GameObject cameraObject = NGUITools.AddChild(gameObject);
		cameraObject.name = "Camera";
		mCamera = cameraObject.AddComponent<Camera>();
		mUICamera = cameraObject.AddComponent<UICamera>();
		mUICamera.eventReceiverMask = 1 << LayerMask.NameToLayer("GUI") | 1 << LayerMask.NameToLayer("BlockerPanel");

		mScreensLayer = CreateLayer("Screens", 0);
		mChildrenLayer = CreateLayer("Views", 0);
		mDialogsLayer = CreateLayer("Dialogs", DialogsManager.DepthBase);
		mLoadingLayer = CreateLayer("Loading", 2000);
		mTutorialLayer = CreateLayer("Tutorial", 3000);
		PrerenderLayer = CreateLayer("Prerender", 0);
		PrerenderLayer.transform.localPosition = new Vector3(0f, 100000f, 0f);
		Camera3d = NGUITools.AddChild(gameObject);
		Camera3d.name = "Camera3d";
		Camera3d.AddComponent<Camera>();
		mUguiCanvas = new GameObject("UguiCanvas");
		mUguiCanvas.transform.SetParent(transform, false);
		mUguiCanvas.AddComponent<RectTransform>();
		mUguiCanvas.AddComponent<CanvasGroup>();

		TutorialObjectRegister = new TutorialObjectRegister();
		TutorGUI = new TutorialGUIManager(mUICamera, mTutorialLayer);
	}

	private GameObject CreateLayer(string name, int depth)
	{
		GameObject layer = NGUITools.AddChild(gameObject);
		layer.name = name;
		layer.AddComponent<UIPanel>().depth = depth;
		return layer;
	}

	/// <summary>The layers that create views need the factory, which comes with the container.</summary>
	public override void OnContainerSet()
	{
		base.OnContainerSet();
		if (Screen != null)
		{
			return;
		}
		IViewFactory factory = Use<IViewFactory>();
		Screen = new ScreensManager(factory, mScreensLayer, mUguiCanvas);
		Dialog = new DialogsManager(factory, mDialogsLayer, mUguiCanvas, TutorialObjectRegister);
		Dialog.MisclickHandler = OnMisclick;
		// Dialogs opened by a screen go with it.
		Screen.OnCloseGuiMediator += (manager, view) => Dialog.CloseOwnedBy(view);
	}

	private void OnMisclick()
	{
		if (CloseViewOnMisclick && Dialog.Current != null)
		{
			Dialog.Current.Close();
		}
	}

	public T ShowDialog<T>(ViewBase owner = null, object lockSettings = null, ShowMethod ShowMethod = ShowMethod.AddFront, Action<T> onCreated = null) where T : ViewBase
	{
		return Dialog.ShowDialog<T>(owner, ShowMethod, onCreated);
	}

	public T ShowDialog<T>(ViewBase owner, ShowMethod showMethod, Action<T> onCreated = null) where T : ViewBase
	{
		return Dialog.ShowDialog<T>(owner, showMethod, onCreated);
	}

	/// <summary>A screen shown without hiding the others stays beside them, as a permanent one does.</summary>
	public T ShowScreen<T>(bool permanent = false, bool hideOthers = true) where T : ViewBase
	{
#pragma warning disable 618
		return Screen.ShowScreen(typeof(T), null, permanent || !hideOthers) as T;
#pragma warning restore 618
	}

	public T CreateView<T>(GameObject parent = null, GameObject prefab = null, IViewModel viewModel = null) where T : ViewBase
	{
		return CreateView(typeof(T), parent, prefab, viewModel) as T;
	}

	/// <summary>
	/// Screens and dialogs go to their layers; child components under the parent (or the views
	/// layer); scenarios get a bare object of their own; other kinds go through the factory.
	/// </summary>
	public ViewBase CreateView(Type type, GameObject parent = null, GameObject prefab = null, IViewModel viewModel = null)
	{
		IViewFactory factory = Use<IViewFactory>();
		ViewBase view;
		switch (GetViewTypeByView(type))
		{
			case ViewType.Screen:
#pragma warning disable 618
				view = Screen.ShowScreen(type, viewModel, false);
#pragma warning restore 618
				break;
			case ViewType.Dialog:
			case ViewType.DropDownDialog:
				view = Dialog.ShowDialog(type, null, ShowMethod.AddFront, viewModel, prefab);
				break;
			case ViewType.ChildComponent:
				view = factory.Create(type, parent != null ? parent : mChildrenLayer, viewModel, prefab,
					CreationOptions.CreateGameObject | CreationOptions.AddRootViewComponent | CreationOptions.GuiCreation);
				view.CloseHandler = factory.DestroyView;
				break;
			case ViewType.Scenario:
				view = factory.Create(type, parent, viewModel, prefab, CreationOptions.AddRootViewComponent);
				if (parent == null)
				{
					view.transform.SetParent(transform, false);
				}
				view.CloseHandler = factory.DestroyView;
				break;
			default:
				return factory.CreateView(type, parent, prefab, viewModel);
		}
		if (IsRegistred<IScenarioService>())
		{
			Use<IScenarioService>().OnViewCreated(view);
		}
		return view;
	}

	/// <summary>The kind of the class that a requested base type is mapped to on this platform.</summary>
	public ViewType GetViewTypeByView(Type type)
	{
		Type mapped = Use<IGuiMap>().GetMediatorType(type);
		return Use<IViewFactory>().GetViewType(mapped ?? type);
	}

	/// <summary>
	/// The loading dialog comes from its resource path and sits above all other layers; only one is
	/// kept at a time.
	/// </summary>
	public T CreateLoadingDialog<T>() where T : ViewBase
	{
		CloseLoadingDialog();
		string path = ResourcePathAttribute.GetResourcePath(typeof(T));
		GameObject prefab = path != null ? Resources.Load(path) as GameObject : null;
		ViewBase view = Use<IViewFactory>().Create(typeof(T), mLoadingLayer, null, prefab,
			CreationOptions.CreateGameObject | CreationOptions.AddRootViewComponent | CreationOptions.GuiCreation);
		if (view.GetComponent<UIPanel>() == null)
		{
			view.gameObject.AddComponent<UIPanel>();
		}
		view.CloseHandler = CloseLoadingDialog;
		mLoadingDialog = view;
		return (T)view;
	}

	public void CloseLoadingDialog()
	{
		if (mLoadingDialog != null)
		{
			CloseLoadingDialog(mLoadingDialog);
		}
	}

	private void CloseLoadingDialog(ViewBase view)
	{
		if (mLoadingDialog == view)
		{
			mLoadingDialog = null;
		}
		Use<IViewFactory>().DestroyView(view);
	}

	/// <summary>
	/// Puts an already loaded dialog prefab on the dialog layer without the factory (used before the
	/// content is loaded); the caller creates and closes it.
	/// </summary>
	public T AddToDialog<T>(GameObject prefab) where T : ViewBase
	{
		GameObject go = NGUITools.AddChild(mDialogsLayer, prefab);
		T view = go.GetComponent<T>();
		if (view == null)
		{
			view = go.AddComponent<T>();
		}
		if (Container != null)
		{
			view.SetContainer(Container);
		}
		Dialog.BringForward(go);
		return view;
	}

	public void GetTutorialObject(string screen, string key, Action<GameObject> callback)
	{
		TutorialObjectRegister.Get(screen, key, callback);
	}

	public void ClearTutorialCallbacks()
	{
		TutorialObjectRegister.ClearCallbacks();
	}

	public RenderTexture CreateRenderTexture()
	{
		return new RenderTexture(UnityEngine.Screen.width, UnityEngine.Screen.height, 24);
	}

	/// <summary>Hides the screens (the permanent ones too unless told otherwise).</summary>
	public void HideScreenLayer(bool hidePermanent = true)
	{
		foreach (Transform child in mScreensLayer.transform)
		{
			GameObject go = child.gameObject;
			if (!go.activeSelf || (!hidePermanent && go.GetComponent<ScreenPlayerMediator>() != null))
			{
				continue;
			}
			go.SetActive(false);
			mHiddenScreens.Add(go);
		}
	}

	public void ShowScreenLayer()
	{
		foreach (GameObject go in mHiddenScreens)
		{
			if (go != null)
			{
				go.SetActive(true);
			}
		}
		mHiddenScreens.Clear();
	}

	/// <summary>A dark full-screen layer between the screens and the dialogs.</summary>
	public void EnableFocuseEffect()
	{
		if (mFocusEffect == null)
		{
			mFocusEffect = NGUITools.AddChild(mDialogsLayer);
			mFocusEffect.name = "FocusEffect";
			UIWidget widget = NGUITools.AddWidget<UIWidget>(mFocusEffect, 0);
			widget.color = new Color(0f, 0f, 0f, 0.5f);
		}
		mFocusEffect.SetActive(true);
	}

	public void DisableFocuseEffect()
	{
		if (mFocusEffect != null)
		{
			mFocusEffect.SetActive(false);
		}
	}

	/// <summary>Called once the main screen is up.</summary>
	public void Init()
	{
		AnyScreenInput = true;
		UguiScreenInput = true;
		LockBackButton = false;
		ShowScreenLayer();
	}

	/// <summary>A scene switch closes every dialog, the loading one and every screen.</summary>
	public void Reset()
	{
		Dialog.CloseAll(true);
		CloseLoadingDialog();
		Screen.CloseAll(true);
		ClearTutorialCallbacks();
	}

	/// <summary>A room switch closes the dialogs of the room left.</summary>
	public void OnSwitchRoom()
	{
		Dialog.CloseAll(true);
	}

	public void SwitchRoomCompleted()
	{
		Screen.SwitchRoomCompleted();
	}

	private static void SetInput(GameObject layer, bool enabled)
	{
		foreach (Collider collider in layer.GetComponentsInChildren<Collider>(true))
		{
			collider.enabled = enabled;
		}
	}

	protected virtual void OnDestroy()
	{
		if (I == this)
		{
			I = null;
			mCamera = null;
		}
	}
}
