/*
 * Shows the population navigator dialog, a list of single dragons taken from its view model, each
 * with a go-to button. Pressing go-to asks the navigation service to handle the move to the
 * dragon's current location. Only in that service's callback are the dragon book and this dialog
 * closed and the view model told to go to the dragon.
 */
using System.Collections.Generic;
using Garsatia.Gui;
using Scripts.Gui.Dialog.Wrappers;
using UnityEngine;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(DialogDragonPopulationNavigatorView), "DialogDragonPopulationNavigator")]
public class DialogDragonPopulationNavigatorView : ViewBaseForViewModel<DialogDragonPopulationNavigatorViewModel>
{
    [SerializeField]
    private UIButton CrossCloseButton;

    [SerializeField]
    private DragonSelectionListMediator List;

    [SerializeField]
    private UIWidget ListContainer;

    private float _listSPosition;

    public override ViewType ViewType
    {
        get
        {
            return ViewType.Dialog;
        }
    }

    public override void OnCreate()
    {
        Events.Map(CrossCloseButton.onClick, new EventDelegate.Callback(this.OnPressCloseButton));
        List.SetSize(ListContainer.width, ListContainer.height);
        List.SetIsRankLabelVisible(true);
        List.isShowElemets = false;
        List.isShowGotoButton = true;
        List.ClickGotoButton += OnClickGotoButton;
        // Remembers the list's starting x, so UpdateListElements can put a scrolled list back
        // there after refilling it.
        _listSPosition = List.transform.localPosition.x;
        UpdateListElements();
    }

    private void UpdateListElements()
    {
        List<IDragonElementData> list = ViewModel.DragonList;
        List.Init(list.ToArray());
        List.ClearSelected();
        List.transform.localPosition = new Vector2(_listSPosition, List.transform.localPosition.y);
    }

    private void OnPressCloseButton()
    {
        Close();
    }

    private void OnClickGotoButton(DragonSelectionListElementMediator element)
    {
        IDragonElementData dragon = element.DragonData;
        // The book and this dialog close only when the navigation service invokes this callback,
        // and they close before GotoDragon runs.
        Use<INavigationService>().AskAboutArchipelagAndTransferToMapObject( dragon.CurrentLocationId, () =>
        {
            CloseBookAndDialog();
            ViewModel.GotoDragon(dragon);
        });

    }

    private void CloseBookAndDialog()
    {
        var book = Use<IGuiManager>().Dialog.Find<DialogDragonBookView>();
        if (book != null)
        {
            book.Close();
        }
        Close();
    }
}
