// The callers name IGuiManager without a using line of its namespace.
global using ClientGame.GameServices;

using System;
using UnityEngine;

namespace ClientGame.GameServices
{
	/// <summary>
	/// The GUI hub: opens screens, dialogs and other views through the view factory and keeps the
	/// layers they live in.
	/// </summary>
	public interface IGuiManager : IViewService, IResettable
	{
		ScreensManager Screen { get; }

		DialogsManager Dialog { get; }

		TutorialGUIManager TutorGUI { get; }

		TutorialObjectRegister TutorialObjectRegister { get; }

		GameObject Camera3d { get; }

		bool AnyScreenInput { set; }

		bool UguiScreenInput { set; }

		bool LockBackButton { set; }

		T ShowDialog<T>(ViewBase owner = null, object lockSettings = null, ShowMethod ShowMethod = ShowMethod.AddFront, Action<T> onCreated = null) where T : ViewBase;

		T ShowDialog<T>(ViewBase owner, ShowMethod showMethod, Action<T> onCreated = null) where T : ViewBase;

		T ShowScreen<T>(bool permanent = false, bool hideOthers = true) where T : ViewBase;

		T CreateView<T>(GameObject parent = null, GameObject prefab = null, IViewModel viewModel = null) where T : ViewBase;

		ViewBase CreateView(Type type, GameObject parent = null, GameObject prefab = null, IViewModel viewModel = null);

		ViewType GetViewTypeByView(Type type);

		T CreateLoadingDialog<T>() where T : ViewBase;

		void CloseLoadingDialog();

		RenderTexture CreateRenderTexture();

		void ShowScreenLayer();

		void HideScreenLayer(bool hideDialogs = true);

		void Init();

		void OnSwitchRoom();

		void SwitchRoomCompleted();
	}
}
