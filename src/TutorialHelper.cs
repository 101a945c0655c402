/*
 * Controls game UI and input during tutorial steps. It blocks and unblocks UI, map-view and camera
 * input, decorates elements with arrows, bubbles, click-area scalers, blinkers and grey color
 * effects, hooks button clicks, shows hint and NPC dialogs, and counts misclicks. Most window
 * elements are found by window and element name through GuiManager.I.GetTutorialObject callbacks,
 * and map objects are found by GetMapObjectView, which takes the first item of a type. The objects
 * and subscriptions a step creates are kept in the lists below, and SetDefaultBehavior tears them
 * down. Init must run first, because it creates the event map and the skip action that other
 * methods use.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Action = System.Action;
using Component = UnityEngine.Component;
using Callback = EventDelegate.Callback;



public class TutorialHelper : ServiceBase, ITutorialService
{
    /// <summary>
    /// Undo actions for subscriptions made outside the event map. UnSubscibeOnButtonClick runs them
    /// and then clears the list.
    /// </summary>
    private readonly LinkedList<Action> _unregisterList = new LinkedList<Action>();
    /// <summary>
    /// GameObjects created for arrows, bubbles and click-area scalers. ClearAllTutorialElements
    /// destroys them.
    /// </summary>
    private readonly LinkedList<GameObject> _tutorialObjects = new LinkedList<GameObject>();
    /// <summary>
    /// Blinkers from NGUIHelper.Highlight. They are kept apart because ClearAllTutorialElements
    /// destroys them immediately instead of deferred.
    /// </summary>
    private readonly LinkedList<WidgetBlinker> _tutorialBlinkers = new LinkedList<WidgetBlinker>();
    /// <summary>
    /// Grey effects added by DisableUiElements, which EnableUiElements removes.
    /// </summary>
    private readonly LinkedList<ColorEffectElementMediator> _colorEffects = new LinkedList<ColorEffectElementMediator>();
    private Action _tutorCompleteAction;
    private Action _tutorSkipAction;
    private TutorialMissClickCounter _missClickCounter;
    /// <summary>
    /// The open and close wrappers are kept in fields because unsubscribing needs the same delegate
    /// instances that were added.
    /// </summary>
    private Action<IGuiMediatorManager, ViewBase> _closeAction;
    private Action<IGuiMediatorManager, ViewBase> _openAction;

    
    /// <summary>
    /// Cached hint dialog. HintDialog fills it lazily and RemoveHintDialog clears it.
    /// </summary>
    private DialogTutorialInfoMediator _tutorDialog;

    /// <summary>
    /// Created in Init and still null before Init runs, so button mapping and
    /// UnSubscibeOnButtonClick depend on Init having been called.
    /// </summary>
    private EventMap _events;
    /// <summary>
    /// Remembers the last SwitchArrowVisibility value so that arrows created later start shown or
    /// hidden to match it.
    /// </summary>
    private bool _isShowArrow = true;
    /// <summary>
    /// Only the most recent view given an effect is kept, so RemoveViewEffects reverts just that
    /// one view.
    /// </summary>
    private IMapObjectView _hightlightMapView;

    public TutorialHelper()
    {

    }

    /// <summary>
    /// Looks the tool up on each access. The as-cast gives null when the "click" tool is not a
    /// ClickTool.
    /// </summary>
    private ClickTool ClickTool
    {
        get { return this.Use<IToolManager>().GetTool("click") as ClickTool; }
    }

    /// <summary>
    /// Stores the completion action and wraps the skip action. The wrapper runs the caller's skip,
    /// closes every dialog, and then opens the quest dialog through AfterTutorialComplete.
    /// </summary>
    public void Init(Action tutotrCompleteAction, Action tutorSkipAction)
    {
        _tutorCompleteAction = tutotrCompleteAction;
        _events = EventMapManager.Instance.CreateEventMap();

        _tutorSkipAction = delegate
               {
                   tutorSkipAction();
                   GuiManager.I.Dialog.CloseAll(true);
                   AfterTutorialComplete(false);
               };
    }

    /// <summary>
    /// Undoes everything a tutorial step may have changed. It turns input back on, destroys
    /// decorations, removes grey effects and view effects, and unhooks buttons. It then closes an
    /// open yes/no dialog and clears the GUI's tutorial callbacks.
    /// </summary>
    public void SetDefaultBehavior()
    {
        EnableInput();
        ClearAllTutorialElements();
        EnableUiElements();
        RemoveViewEffects();
        UnSubscibeOnButtonClick();

        var dialog = GuiManager.I.Dialog.Current;
        if (dialog != null && dialog is DialogYesNoMediator)
            ((DialogYesNoMediator)dialog).OnCloseClick();
        
        GuiManager.I.ClearTutorialCallbacks();
    }

    /// <summary>
    /// Uses the model with id 2 only if it is a DragonObjectModel, and renames it with a name
    /// generated for its type id.
    /// </summary>
    public void RenameDragon()
    {
        var dragon = this.Use<IDataCenter>().ModelsPool.GetObjectModel(2) as DragonObjectModel;
        if (dragon == null)
            return;
        
        var newName = this.Use<INameGenerator>().GenerateName(dragon.TypeId);
        SharedLogicCommands.RenameDragon(dragon.ItemId, newName);
    }

    /// <summary>
    /// Resumes the main screen if it is the current screen, then runs the completion action given
    /// to Init.
    /// </summary>
    public void OnTutorialCompleted()
    {
        var DefaultScreen = GuiManager.I.Screen.Current as ScreenMainMediator;

        if (DefaultScreen != null)
            DefaultScreen.OnResume();

        if (_tutorCompleteAction != null)
            _tutorCompleteAction();
    }

    /// <summary>
    /// Opens the quest dialog focused on the quest of the first id in QuestsIds. Both First calls
    /// throw InvalidOperationException when there are no quest ids or when no view-model quest
    /// matches.
    /// </summary>
    public void AfterTutorialComplete(bool isCompleted)
    {
        var DefaultScreen = GuiManager.I.Screen.Current as ScreenMainMediator;
        if (DefaultScreen != null)
            DefaultScreen.OnResume();

        var questsModel = Locator.GlobalModel.QuestModel;
        var mainQuest = questsModel.GetQuest(questsModel.QuestsIds.First());

        var viewModel = new DialogQuestViewModel(Container, this.Use<IViewModelFactory>());
        viewModel.CurrentQuest = viewModel.Quests.First(a => a.Quest == mainQuest);
        var view = this.Use<IGuiManager>().CreateView<DialogQuestMediator>(null, null, viewModel);
        view.Init();

    }

    /// <summary>
    /// Coroutine that waits for the next fixed-update step before running the action.
    /// </summary>
    private static System.Collections.IEnumerator WaitForEndOfFrame(Action action)
    {
        yield return new WaitForFixedUpdate();
        action();
    }

    /// <summary>
    /// Lazy lookup: it returns the cached dialog, otherwise one found in the scene, otherwise a
    /// newly shown hint. It throws if all three fail.
    /// </summary>
    public DialogTutorialInfoMediator HintDialog
    {
        get
        {
            if (_tutorDialog == null)
            {
                _tutorDialog = (DialogTutorialInfoMediator) UnityEngine.Object.FindObjectOfType(typeof(DialogTutorialInfoMediator));
                if (_tutorDialog == null)
                    _tutorDialog = GuiManager.I.TutorGUI.ShowHint();
            }

            if (_tutorDialog == null)
                throw new Exception("There is no DialogTutorialInfoMediator");

            return _tutorDialog;
        }
    }
    
    /// <summary>
    /// Closes the dialog that Find&lt;ViewBase&gt; returns, if there is one.
    /// </summary>
    public void CloseCurrentWindow()
    {
        var shit = GuiManager.I.Dialog.Find<ViewBase>();
        if (shit != null)
            GuiManager.I.Dialog.CloseDialog(shit);
    }
    
    public void ShowMarketItem(string typeId)
    {
        // An empty element name resolves the DialogMarket window itself. Its mediator component
        // then shows the item, with both flags set to true.
        GuiManager.I.GetTutorialObject("DialogMarket", string.Empty, (go) =>
            {
                ShowMarketItem(go.GetComponent<DialogMarketMediatorBase>(), typeId);
            });
    }

    private void ShowMarketItem(DialogMarketMediatorBase dialog, string typeId)
    {
        dialog.ShowItem(typeId, true, true);
    }

    /// <summary>
    /// With queued true the dialog waits its turn with priority, otherwise it shows at once. The
    /// dialog gets the Init skip action and callbacks that show and hide the skip-tutorial control.
    /// </summary>
    public void ShowNpcDialog(QuestDefinition def, bool queued = true, params string[] dialog)
    {
        GuiManager.I.ShowDialog<DialogQuestNpcMediator>(null,
                                                        null,
                                                        queued
                                                            ? ShowMethod.QueuedWithPriority
                                                            : ShowMethod.Immediately,
                                                        _dialogObject =>
                                                            {
                                                                _dialogObject.Init(def,
                                                                                   dialog,
                                                                                   _tutorSkipAction,
                                                                                   GuiManager.I.TutorGUI.EnableSkipTutorialObject,
                                                                                   GuiManager.I.TutorGUI.DisableSkipTutorialObject);
                                                            });
    }

    /// <summary>
    /// Calls ShowMainScreen repeatedly and returns only once the current screen is a
    /// ScreenMainMediator.
    /// </summary>
    public void ShowMainScreen()
    {
        while (!(GuiManager.I.Screen.Current is ScreenMainMediator))
            GuiManager.I.Screen.ShowMainScreen();
    }

    /// <summary>
    /// Finds the first map object of the type and navigates to it. If the active tool is not
    /// "click", navigation waits until OnToolSwitched reports the ClickTool. For example, while the
    /// buy tool is active nothing happens until the player switches back.
    /// </summary>
    public void ShowMapObjectScreen(string typeId)
    {
        var view = GetMapObjectView(typeId);
        if (view == null)
        {
            DebugLogs.D.LogError("Common", string.Format("There is no item with type_id '{0}'", typeId));
            return;
        }

        if (this.Use<IToolManager>().CurrentToolName != "click")
        {
            // The handler is declared as null first so that the lambda can refer to itself and
            // unsubscribe after its first match.
            Action<IToolManager, AToolBase> callback = null;
            callback = (source, currentTool) =>
                {
                    if (currentTool != ClickTool)
                        return;

                    source.OnToolSwitched -= callback;
                    ShowMapObjectScreen(view);
                };
            this.Use<IToolManager>().OnToolSwitched += callback;
        }
        else
            ShowMapObjectScreen(view);
    }

    /// <summary>
    /// Selects the object by its model ItemId before asking navigation to move to it.
    /// </summary>
    private void ShowMapObjectScreen(IMapObjectView view)
    {
        this.Use<INavigationService>().SelectObject(view.Model.ItemId, string.Empty);
        this.Use<INavigationService>().TryNavigateToMapObject();
    }

    /// <summary>
    /// Treats the text as a locale key. Null or empty text leaves the hint untouched, and other
    /// text may create the hint dialog through HintDialog.
    /// </summary>
    public void SetHintText(string text)
    {
        if (!string.IsNullOrEmpty(text))
            HintDialog.SetText(Locale.Instance.GetString(text));
    }

    public void SetHintVisibility(bool visibility)
    {
        // Going through HintDialog means hiding can create the dialog if it does not exist yet.
        HintDialog.gameObject.SetActive(visibility);
    }

    /// <summary>
    /// Closes only the cached dialog. A hint that was never fetched through HintDialog is not
    /// closed here.
    /// </summary>
    public void RemoveHintDialog()
    {
        if (_tutorDialog != null)
        {
            GuiManager.I.TutorGUI.CloseHint(_tutorDialog);
            _tutorDialog = null;
        }
    }

    /// <summary>
    /// The window name is a tutorial id that IGuiMap maps to a mediator type. It matches either the
    /// current screen or an open dialog, and returns false when no GuiManager exists.
    /// </summary>
    public bool WindowExists(string windowName)
    {
        if (GuiManager.I == null)
            return false;

        return IsScreenOpened(windowName) || IsDialogOpened(windowName);
    }

    /// <summary>
    /// Needs the exact type of the current screen; a subclass of the mapped mediator type does not
    /// match.
    /// </summary>
    private bool IsScreenOpened(string tutorialId)
    {
        return GuiManager.I != null &&
               GuiManager.I.Screen != null &&
               GuiManager.I.Screen.Current != null &&
               GuiManager.I.Screen.Current.GetType() == this.Use<IGuiMap>().GetMediatorType(tutorialId);
    }

    /// <summary>
    /// A dialog counts as open only when it is found and active in the hierarchy.
    /// </summary>
    private bool IsDialogOpened(string tutorialId)
    {
        if (GuiManager.I.Dialog == null)
            return false;

        var mediator = GuiManager.I.Dialog.Find(this.Use<IGuiMap>().GetMediatorType(tutorialId));

        return mediator != null && mediator.gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Each wrapper passes only the view's PrefabName to the caller. The same two wrappers go to
    /// both the screen manager and the dialog manager.
    /// </summary>
    public void SubscribeOnWindowActions(Action<string> openWindowCallback, Action<string> closeWindowCallback)
    {
        _closeAction = (source, mediator) => closeWindowCallback(mediator.PrefabName);
        _openAction = (source, mediator) => openWindowCallback(mediator.PrefabName);

        GuiManager.I.Screen.OnOpenGuiMediator += _openAction;
        GuiManager.I.Screen.OnCloseGuiMediator += _closeAction;

        GuiManager.I.Dialog.OnOpenGuiMediator += _openAction;
        GuiManager.I.Dialog.OnCloseGuiMediator += _closeAction;
    }

    /// <summary>
    /// Removes the stored wrappers from whichever managers still exist, then forgets the wrappers.
    /// </summary>
    public void UnsubscribeOnWindowActions()
    {
        if (GuiManager.I.Screen != null)
        {
            GuiManager.I.Screen.OnOpenGuiMediator -= _openAction;
            GuiManager.I.Screen.OnCloseGuiMediator -= _closeAction;
        }

        if (GuiManager.I.Dialog != null)
        {
            GuiManager.I.Dialog.OnCloseGuiMediator -= _closeAction;
            GuiManager.I.Dialog.OnOpenGuiMediator -= _openAction;
        }

        _closeAction = null;
        _openAction = null;
    }

    /// <summary>
    /// Turns on tutorial blocking and stops misclicks from closing views or leaving the main
    /// screen. It then re-enables the modal blocker and the yes/no OK button so that those stay
    /// usable.
    /// </summary>
    public void DisableAllUiInput()
    {
        ClickTool.DisableMainScreenTransition = true;
        GuiManager.I.TutorGUI.EnableTutorialBlocking();
        GuiManager.I.CloseViewOnMisclick = false;
        GuiManager.I.GetTutorialObject(string.Empty, "ModalBlocker", EnableUIInputFor);
        GuiManager.I.GetTutorialObject("DialogYesNo", "OkButton", EnableUIInputFor);
    }

    /// <summary>
    /// With no element names the whole screen is enabled, because an empty element name is used.
    /// For example, ("DialogMarket") enables the window, while ("DialogMarket", "BuyButton")
    /// enables just that button.
    /// </summary>
    public void DisableAllUiInputExcept(string screenName, params string[] elementsNames)
    {
        DisableAllUiInput();

        if (elementsNames.Length == 0)
            GuiManager.I.GetTutorialObject(screenName, string.Empty, EnableUIInputFor);
        else
            for (int i = 0; i < elementsNames.Length; i++)
                GuiManager.I.GetTutorialObject(screenName, elementsNames[i], EnableUIInputFor);
    }

    /// <summary>
    /// Returns 0 and logs a message until ResetMissClickCounter has attached a counter.
    /// </summary>
    public int MissClicks
    {
        get
        {
            if (_missClickCounter != null)
                return _missClickCounter.Count;

            DebugLogs.D.Log("Tutorial", "missClickCounter isn't initialized");
            return 0;
        }
    }

    public void ClearMissClicks()
    {
        if (_missClickCounter != null)
            _missClickCounter.Clear();
    }

    /// <summary>
    /// Reuses the counter component on the GUI camera, or adds one if it is missing. Either way it
    /// zeroes the count.
    /// </summary>
    public void ResetMissClickCounter()
    {
        DebugLogs.D.Log("Tutorial", "ResetMissClickCounter");

        var go = GuiManager.Camera.gameObject;
        _missClickCounter = go.GetComponent<TutorialMissClickCounter>();
        if (_missClickCounter == null)
        {
            _missClickCounter = go.AddComponent<TutorialMissClickCounter>();
            DebugLogs.D.Log("Tutorial", "! missClickCounter initialized !");
        }

        ClearMissClicks();
    }

    /// <summary>
    /// Unity's Destroy takes effect at frame end, but the field is nulled at once so MissClicks
    /// reports 0 right away.
    /// </summary>
    public void RemoveMissClickCounter()
    {
        var go = GuiManager.Camera.gameObject;
        _missClickCounter = go.GetComponent<TutorialMissClickCounter>();
        if (_missClickCounter != null)
            UnityEngine.Object.Destroy(_missClickCounter);

        _missClickCounter = null;
    }

    /// <summary>
    /// Ignores a null object instead of passing it to TutorGUI.
    /// </summary>
    private void EnableUIInputFor(GameObject go)
    {
        if (go == null)
            return;

        GuiManager.I.TutorGUI.EnableTutorialObject(go);
    }

    /// <summary>
    /// With no type ids the whole view input listener is turned off. With ids the listener is left
    /// alone and the map filter is enabled instead. The filter allows only the first view of each
    /// listed type, and types with no view are skipped.
    /// </summary>
    public void DisableAllViewInputExcept(params string[] exceptTypeId)
    {
        if (exceptTypeId.Length == 0)
            this.Use<IViewInput>().Listener.Enabled = false;
        else
        {
            this.Use<IMapView>().Filter.IsEnabled = true;

            foreach (var type in exceptTypeId)
            {
                var view = GetMapObjectView(type);
                if (view != null)
                    this.Use<IMapView>().Filter.Allow(view.ViewId);
            }
        }
    }

    public void DisableCameraInput()
    {
        this.Use<IGameCamera>().Listener.Enabled = false;
    }

    /// <summary>
    /// Reverses DisableAllUiInput. TutorGUI is null-checked because it may not exist.
    /// </summary>
    public void EnableUiInput()
    {
        ClickTool.DisableMainScreenTransition = false;
        GuiManager.I.CloseViewOnMisclick = true;
        if (GuiManager.I.TutorGUI != null)
            GuiManager.I.TutorGUI.DisableTutorialBlocking();
    }

    /// <summary>
    /// Undoes both branches of DisableAllViewInputExcept: it re-enables the listener and clears and
    /// disables the filter.
    /// </summary>
    public void EnableViewInput()
    {
        this.Use<IViewInput>().Listener.Enabled = true;
        this.Use<IMapView>().Filter.ClearAndDisable();
    }

    public void EnableCameraInput()
    {
        this.Use<IGameCamera>().Listener.Enabled = true;
    }

    public void EnableInput()
    {
        EnableUiInput();
        EnableCameraInput();
        EnableViewInput();
    }

    /// <summary>
    /// Moves the camera to the first object of the type, and does nothing if there is none.
    /// </summary>
    public void MoveCameraTo(string typeId)
    {
        var view = GetMapObjectView(typeId);
        if (view != null)
            view.MoveCamera(this.Use<IGameCamera>());
    }

    public void MoveCameraTo(Vector3 point)
    {
        this.Use<IGameCamera>().MoveTo(point);
    }

    public void SetBuyToolDefoultPosition(Vector3 position)
    {
        // Does nothing when there is no BuyTool registered as "buy".
        var tool = this.Use<IToolManager>().GetTool<BuyTool>("buy");
        if (tool != null)
            tool.DefaultMapPosition = position;
    }

    public void AddTutorialElement(string screenName, TutorialStageDefinition.GuiHighlightParams _params)
    {
        // A null element name becomes empty, which targets the window itself.
        var elementName = _params.ElementName ?? string.Empty;
        GuiManager.I.GetTutorialObject(screenName,
                                       elementName,
                                       go => { AddTutorialElement(go, _params); });
    }

    /// <summary>
    /// Arrow, bubble, scaler and highlight are each optional and independent. A missing arrow
    /// orientation uses the default of its type. A new arrow is hidden if SwitchArrowVisibility
    /// last asked for hidden arrows.
    /// </summary>
    public void AddTutorialElement(GameObject go, TutorialStageDefinition.GuiHighlightParams _params)
    {
        if (_params.Arrow != null)
        {
            var arrowElement = GuiManager.I.TutorGUI.ShowArrow(go,
                                                               _params.Arrow.PrefabName,
                                                               _params.Arrow.Orientation.GetValueOrDefault(),
                                                               _params.Arrow.Offset);

            arrowElement.gameObject.SetActive(_isShowArrow);
            AddTutorialElement(arrowElement);
        }

        if (_params.Bubble != null)
            AddTutorialElement(GuiManager.I.TutorGUI.ShowBubble(go, _params.Bubble.PrefabName, _params.Bubble.SizeFactor));

        if (_params.Scaler != null)
            AddTutorialElement(GuiManager.I.TutorGUI.ScaleClickArea(go, _params.Scaler.SizeFactor));

        if (_params.HasHightlight)
            _tutorialBlinkers.AddLast(NGUIHelper.Highlight(go));
    }

    /// <summary>
    /// Stores the component's whole GameObject so that clearing destroys the object, not just the
    /// component.
    /// </summary>
    private void AddTutorialElement(Component component)
    {
        if (component != null)
            _tutorialObjects.AddLast(component.gameObject);
    }

    /// <summary>
    /// Destroy is deferred to frame end, while DestroyImmediate removes blinkers at once.
    /// </summary>
    public void ClearAllTutorialElements()
    {
        foreach (var go in _tutorialObjects)
            UnityEngine.Object.Destroy(go);

        foreach (var blinker in _tutorialBlinkers)
            UnityEngine.Object.DestroyImmediate(blinker);
    }

    /// <summary>
    /// The flag is stored even when no arrow exists. Only the first live arrow is toggled, because
    /// Unity's null check skips destroyed objects.
    /// </summary>
    public void SwitchArrowVisibility(bool showOrHide)
    {
        var arrow = _tutorialObjects.FirstOrDefault(x => x != null && x.GetComponent<TutorialArrowElement>() != null);

        _isShowArrow = showOrHide;

        if (arrow == null)
            return;

        arrow.SetActive(showOrHide);
    }

    /// <summary>
    /// Greys out each named element and records the effect so EnableUiElements can remove it later.
    /// </summary>
    public void DisableUiElements(string windowName, params string[] elementNames)
    {
        foreach (var elementName in elementNames)
            GuiManager.I.GetTutorialObject(windowName,
                                           elementName,
                                           _go => _colorEffects.AddLast(ColorEffectElementMediator.SetColorEffect(_go, Color.gray, null)));
    }

    public void EnableUiElements()
    {
        foreach (var effect in _colorEffects)
            ColorEffectElementMediator.RemoveColorEffect(effect);
    }

    /// <summary>
    /// Resolves the named button, then attaches the callback once the object arrives.
    /// </summary>
    public void SubscibeOnButtonClick(string windowName, string buttonName, Callback callback)
    {
        GuiManager.I.GetTutorialObject(windowName, buttonName, go => { RegisterButtonCallback(go, callback); });
    }

    /// <summary>
    /// Searches the object and its children, including inactive ones. A DragonSelectionListMediator
    /// wins over a UIButton. The selection list gets a plain event subscription whose removal is
    /// queued in the unregister list. A button is mapped through the event map. If neither is
    /// found, nothing is hooked.
    /// </summary>
    private void RegisterButtonCallback(GameObject go, Callback action)
    {
        if (action == null)
            throw new ArgumentNullException("action");

        var components = go.GetComponentsInChildren<Component>(true);
        var selectableList = GetComponent<DragonSelectionListMediator>(components);

        if (selectableList != null) // dragon selection
        {
            Action<DragonSelectionListMediator> callback = obj => action();
            _unregisterList.AddLast(() => selectableList.OnElementSelectChanged -= callback);
            selectableList.OnElementSelectChanged += callback;
        }
        else
        {
            var btn = GetComponent<UIButton>(components);
            if (btn == null)
                return;

            _events.Map(btn.onClick, action);
        }
    }

    /// <summary>
    /// Returns the first component of type T in array order, or null if there is none.
    /// </summary>
    private T GetComponent<T>(Component[] components) where T : Component
    {
        for (int i = 0; i < components.Length; i++)
        {
            var component = components[i] as T;
            if (component != null)
                return component;
        }

        return null;
    }

    /// <summary>
    /// Clears event-map bindings first, then runs the queued removals for direct subscriptions.
    /// </summary>
    public void UnSubscibeOnButtonClick()
    {
        _events.UnmapAll();
        foreach (var action in _unregisterList)
            action();

        _unregisterList.Clear();
    }

    /// <summary>
    /// Logs an error and returns when the type has no view. Nothing here turns the highlight off
    /// again.
    /// </summary>
    public void HightlightMapView(string typeId)
    {
        var view = GetMapObjectView(typeId);
        if (view == null)
        {
            DebugLogs.D.LogError("Common", string.Format("No view for hightlight with type_id '{0}'", typeId));
            return;
        }

        view.SetTutorHighlight(true);
    }

    /// <summary>
    /// Remembers this view for RemoveViewEffects and replaces any earlier one, which then can no
    /// longer be reverted here.
    /// </summary>
    public void AddViewEffect(string typeId, string prefabId)
    {
        var view = GetMapObjectView(typeId);
        if (view == null)
        {
            DebugLogs.D.LogError("Common", string.Format("No view for add effect with type_id '{0}'", typeId));
            return;
        }

        _hightlightMapView = view;
        view.AddTutorialViewEffect(prefabId);
    }

    public void RemoveViewEffects()
    {
        // Clears the field before removing effects, so a second call does nothing.
        var view = _hightlightMapView;
        if (view == null)
            return;

        _hightlightMapView = null;
        view.RemoveTutorialViewEffects();
    }

    /// <summary>
    /// Uses only the first item id of the type. It returns null when there is no item or the view
    /// is not an IMapObjectView.
    /// </summary>
    public IMapObjectView GetMapObjectView(string typeId)
    {
        var allBuildings = this.Use<IDataCenter>().ModelsPool.GetItemsIdByType(typeId);
        if (allBuildings == null || allBuildings.Count == 0)
            return null;

        return this.Use<IMapView>().GetView(allBuildings[0]) as IMapObjectView;
    }
}
