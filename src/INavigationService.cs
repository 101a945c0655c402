/*
 * Navigation across archipelagos and islands. It tracks the current archipelago and island and
 * switches archipelagos with an optional callback or without resetting the view. It selects map
 * objects by a nullable item id with an optional highlight name, and it flags switching and
 * selection in progress.
 */
using System;

public interface INavigationService : IViewService, IServiceBase, IModelService
{
	string CurrentArchipelago { get; }

	bool IsDefaultArchipelago { get; }

	int CurrentIslandId { get; set; }

	bool IslandNotSelected { get; }

	bool IsSwithchingArchipelagoProcess { get; }

	bool TryNavigateToMapObject();

	bool SelectInProgress { get; }

	bool BlockCameraMoveOnChangeScene
	{
		get;
		set;
	}

	bool SelectObject(int? itemId, string highlightElementName = "");

	void InitArchipelago(string archipelago);

	void SwitchArchipelago(string archipelago, Action callBack = null);

	void SwitchArchipelagoWithoutResettingView(string archipelago);

	void UpdateCurrentIsland();

	void AskAboutArchipelagAndTransferToMapObject(int mapItem, Action onTransfer);

	void EndLoadingScene();
}
