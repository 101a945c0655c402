using System;
using Garsatia.Core.Config;
using Garsatia.Gui;

/// <summary>
/// The HUD of the browser build. A building's screen opens beside it; any other screen hides it
/// while it is shown.
/// </summary>
[PlatformSpecificView(RunPlatform.Web, typeof(ScreenMainMediatorBase), "WebScreenMain")]
public class WebScreenMainMediator : ScreenMainMediatorBase
{
	public bool IsExcludedScreen(Type type)
	{
		return !IsBuildingScreen(type) && !typeof(ScreenPlayerMediator).IsAssignableFrom(type);
	}

	private static bool IsBuildingScreen(Type type)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(ScreenMapObjectMediatorViewModel<>))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>Drops the dialogs the HUD opened before it is hidden.</summary>
	public void PrepareContentToNextOpening()
	{
		GuiManager.I.Dialog.CloseOwnedBy(this);
	}

	/// <summary>Resets the HUD when the screens are taken down.</summary>
	public void Clear()
	{
		DragBlocked = false;
		PrepareContentToNextOpening();
	}
}
