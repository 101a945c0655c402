/*
 * Contract for the tutorial driver, which guides the player by narrowing input and pointing at
 * things. It is set up with callbacks for completion and for skipping, shows hint and NPC dialogs,
 * opens screens, moves the camera, highlights GUI elements and map views, and counts miss clicks.
 * Input is cut per layer (UI, map views, camera), each with a Disable and an Enable side, and
 * window opening, closing and button clicks can be observed.
 */
using UnityEngine;
using System;

public interface ITutorialService : IViewService, IServiceBase, IModelService
{
    void SetDefaultBehavior();

    void Init(Action tutotrCompleteAction, Action tutorSkipAction);

    void RenameDragon();

    void OnTutorialCompleted();
    void AfterTutorialComplete(bool isCompleted);

    DialogTutorialInfoMediator HintDialog { get; }
    int MissClicks { get; }
    void CloseCurrentWindow();
    void ShowMarketItem(string typeId);
    /// <summary>
    /// queued defaults to true, and the NPC lines come last as a params array, so a call can list
    /// them directly.
    /// </summary>
    void ShowNpcDialog(QuestDefinition def, bool queued = true, params string[] dialog);
    void ShowMainScreen();
    void ShowMapObjectScreen(string typeId);
    void SetHintText(string text);
    void SetHintVisibility(bool visibility);
    void RemoveHintDialog();
    bool WindowExists(string windowName);
    /// <summary>
    /// Both callbacks receive a window name; UnsubscribeOnWindowActions is the matching removal.
    /// </summary>
    void SubscribeOnWindowActions(Action<string> openWindowCallback, Action<string> closeWindowCallback);
    void UnsubscribeOnWindowActions();

    void DisableAllUiInput();
    void DisableAllUiInputExcept(string screenName, params string[] elementsNames);
    void ClearMissClicks();
    void ResetMissClickCounter();
    void RemoveMissClickCounter(); 
    void DisableAllViewInputExcept(params string[] exceptTypeId);
    void DisableCameraInput();

    void EnableUiInput();
    void EnableViewInput();
    void EnableCameraInput();
    void EnableInput();

    void MoveCameraTo(string typeId);
    void MoveCameraTo(Vector3 point);

    void SetBuyToolDefoultPosition(Vector3 position);
    void AddTutorialElement(string screenName, TutorialStageDefinition.GuiHighlightParams _params);
    void ClearAllTutorialElements();
    void SwitchArrowVisibility(bool showOrHide);

    void DisableUiElements(string windowName, params string[] elementNames);
    void EnableUiElements();
    void SubscibeOnButtonClick(string windowName, string buttonName, EventDelegate.Callback callback);
    void UnSubscibeOnButtonClick();
    void HightlightMapView(string typeId);
    void AddViewEffect(string typeId, string prefabId);
    void RemoveViewEffects();
    IMapObjectView GetMapObjectView(string typeId);
    /// <summary>
    /// Overload of AddTutorialElement that takes the GameObject itself instead of a screen name.
    /// </summary>
    void AddTutorialElement(GameObject go, TutorialStageDefinition.GuiHighlightParams _params);
}
