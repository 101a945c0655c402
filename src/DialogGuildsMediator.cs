/*
 * Drives the guilds dialog's views. Four content GameObjects are shown or hidden through
 * properties bound to the view model. The search and create tabs switch their two panels locally,
 * without the view model. Awake wires the close button and the tab handlers and starts on the
 * search panel. The close button and the back button both close the whole dialog.
 */
using Garsatia.Gui;
using Garsatia.Core.Config;
using UnityEngine;

/// <summary>
/// The guilds dialog. With no guild it shows the search and create tabs; otherwise a guild's
/// info, its editing or the emblem editor, as the view model's ContentCases says. The content
/// views below it take their view models as children of this dialog's.
/// </summary>
[PlatformSpecificView(RunPlatform.Develop | RunPlatform.Android | RunPlatform.iOS | RunPlatform.Amazon | RunPlatform.Wp, typeof(DialogGuildsMediator), "DialogGuilds")]
public class DialogGuildsMediator : GuiMediatorBaseVM<DialogGuildsViewModel>, IBackButtonHandler
{
    [SerializeField]
    private UIButton _closeButton;

    [SerializeField]
    private RefactoredTabMediator _searchTab;

    [SerializeField]
    private RefactoredTabMediator _createTab;

    [SerializeField]
    private GameObject _joinContent;

    [SerializeField]
    private GameObject _searchContent;

    [SerializeField]
    private GameObject _createContent;

    [SerializeField]
    private GameObject _infoContent;

    [SerializeField]
    private GameObject _editContent;

    [SerializeField]
    private GameObject _emblemContent;

    public UIButton CloseButton
    {
        get { return _closeButton; }
    }

    public RefactoredTabMediator CreateTab
    {
        get { return _createTab; }
    }

    public void Awake()
    {
        Events.Map(_closeButton.onClick, Close);
        _searchTab.onChangeHandler += () => ShowJoinTab(false);
        _createTab.onChangeHandler += () => ShowJoinTab(true);
        // Starts on search, so exactly one of the two join panels is active before any tab is
        // touched.
        ShowJoinTab(false);
    }

    public bool IsJoinVisible
    {
        // Each visibility property reads and writes the active flag of its own GameObject, so the
        // bindings act on the scene objects directly.
        get { return _joinContent.activeSelf; }
        set { _joinContent.SetActive(value); }
    }

    public bool IsInfoVisible
    {
        get { return _infoContent.activeSelf; }
        set { _infoContent.SetActive(value); }
    }

    public bool IsEditVisible
    {
        get { return _editContent.activeSelf; }
        set { _editContent.SetActive(value); }
    }

    public bool IsEmblemVisible
    {
        get { return _emblemContent.activeSelf; }
        set { _emblemContent.SetActive(value); }
    }

    protected override void PrepareBindings()
    {
        base.PrepareBindings();
        // Ties each visibility property to the view model's property of the same name.
        Bind(() => IsJoinVisible, vm => vm.IsJoinVisible);
        Bind(() => IsInfoVisible, vm => vm.IsInfoVisible);
        Bind(() => IsEditVisible, vm => vm.IsEditVisible);
        Bind(() => IsEmblemVisible, vm => vm.IsEmblemVisible);
    }

    private void ShowJoinTab(bool create)
    {
        // The two panels are always opposite: create = true shows only the create panel, and false
        // shows only the search panel.
        _searchContent.SetActive(!create);
        _createContent.SetActive(create);
    }

    public void OnBackButton()
    {
        // Back closes the whole dialog, not just the current tab.
        Close();
    }
}
