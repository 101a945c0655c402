using System;
using System.Linq;

[InstantiateAtRegister]
public class ResourceGUIHelper: ServiceBase, IResourceGUIHelper
{
    public static IResourceGUIHelper I;

    private IQuestHintPool _questHintPool { get { return Use<IQuestHintPool>(); } }
    private Definitions _definitions { get { return Use<IDataCenter>().Definitions; } }

    public override void OnContainerSet()
    {
        base.OnContainerSet();
        I = this;
    }

    #region Implementation of IResourceGUIHelper

    public void ShowConfirmEssenceDialog(long realBalanceValue, Action success, bool enableCheckBox = true, Action cancel = null)
    {
        // The dialog shows when the preference asks for confirmation, or whenever the checkbox is
        // disabled, since the user then has no way to opt out. Otherwise success runs at once with
        // no dialog.
        if (PlayerPreferences.BuyConfirmation || !enableCheckBox)
            SecondShowConfirmEssenceDialog(realBalanceValue, success, enableCheckBox, cancel);
        else
            success();
    }

    public void ShowResourceInfo(string resoirceId)
    {
        // The dictionary indexer is used, so an unknown id throws instead of showing nothing.
        var resource = _definitions.Resources[resoirceId];

        var essence = resource as EssenceDefinition;
        if (essence != null)
            Use<IGuiManager>().ShowDialog<DialogEssencesInfoMediator>().Init(resource.Name);

        // Both type checks run independently; a material whose action parameter is neither league
        // nor tournament shows nothing.
        var material = resource as MaterialDefinition;
        if (material != null)
            switch (material.GetActionParams)
            {
                case "league":
                    ShowMaterialGoCloseDialog(material, true);
                    break;
                case "tournament":
                    ShowMaterialGoCloseDialog(material);
                    break;
            }
    }


    #region Private methods

    private void ShowOkDialog(string titleLocale, string textLocale)
    {
        var caption = Locale.Instance.GetString(titleLocale);
        var text = Locale.Instance.GetString(textLocale);

        var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
        dialog.InitOK(caption, text);
    }

    private void SecondShowConfirmEssenceDialog(long realBalanceValue, Action success, bool enableCheckBox = true, Action cancel = null)
    {
        var buttonTitle = Locale.Instance.GetString("buy_button");
        var confirmationText = Locale.Instance.GetString("confirmation_essences_1");
        var buyForText = Locale.Instance.GetString("buy_for_text");
        var confirmationAsk = Locale.Instance.GetString("confirmation_ask_description");

        var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
        dialog.InitYesNo(buttonTitle, confirmationText, buyForText, realBalanceValue,
                         DialogYesNoMediator.CostType.RealBalance, enableCheckBox ? confirmationAsk : null, true);
        // The checkbox value is written to BuyConfirmation, which ShowConfirmEssenceDialog reads
        // next time to decide whether to ask again.
        dialog.OnConfirm += _dontAsk =>
        {
            PlayerPreferences.BuyConfirmation = _dontAsk;
            success();
        };

        // The cancel handler is attached only when one is given; without it, cancelling just
        // closes the dialog.
        if (cancel != null)
            dialog.OnCancel += () => cancel();
    }

    private void ShowMaterialGoCloseDialog(MaterialDefinition material, bool forceToLeague = false)
    {
        var acceptBtnText = Locale.Instance.GetString("go_to");
        var cancelBtnText = Locale.Instance.GetString("close");

        var title = Locale.Instance.GetString(material.GetTitle);
        var description = Locale.Instance.GetString(material.GetDescription);

        var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
        dialog.InitYesNo(title, description, acceptBtnText, cancelBtnText);

        if (forceToLeague)
        {
            dialog.OnConfirm += (bool dontAsk) =>
            {
                // Every open dialog is closed before the league screen opens, so none stays on top
                // of it.
                Use<IGuiManager>().Dialog.CloseAll(true);
                Use<IScreenMapServices>().ShowLeague();
            };
        }
        else
        {
            // Tournament status is read when the dialog opens, not when the player confirms, so
            // the choice of confirm handler is fixed at that moment.
            if (Locator.Player.Tournament.Model.Status != DLFTournament.Status.ACTIVE)
            {
                dialog.OnConfirm += (bool dontAsk) => ShowOkDialog("tournament_not_started_title", "tournament_not_started_content");
            }
            else
            {
                dialog.OnConfirm += (bool dontAsk) =>
                {
                    Use<IGuiManager>().Dialog.CloseAll(true);
                    Use<IScreenMapServices>().ShowMapTournament();
                };
            }
        }
    }

    private void ShowMagicLab(string essenceId)
    {
        var query = new ObjectViewQuery();
        query.GetMapObjects().WithMapItemType("magic_lab");
        var foundViews = query.Result;

        // With no magic lab on the map, the market opens filtered to the magic lab building
        // instead.
        if (foundViews.Count == 0)
        {
            GuiManager.I.ShowDialog<DialogMarketMediatorBase>(null, null, ShowMethod.CloseOthers).Init(MarketCategories.Buildings,
                                                                     MarketCategoriesFilters.Other,
                                                                     "magic_lab");
            return;
        }

        // Labs that are crafting or still being built are left out of the preferred set.
        var validViews = foundViews.Where(view => view.Model.StateId != (int)ItemState.Crafting && view.Model.StateId != (int)ItemState.BeingBuilt).ToList();
        GuiManager.I.Dialog.CloseAll(true);

        if (_questHintPool == null)
            throw new Exception("Alarm! QuestHitntPool initialisation failed!");

        // Dragon selection is shown only for a usable lab, and the cast expects the current screen
        // to be the magic lab screen; it throws otherwise. Without a usable lab, the camera still
        // moves to the nearest lab in any state.
        if (validViews.Count > 0)
        {
            _questHintPool.ShowMapObjectView(validViews);
            var elementId = ((EssenceDefinition) _definitions.Resources[essenceId]).Elements;
            ((ScreenMagicLabMediator) GuiManager.I.Screen.Current).ShowDragonSelection(elementId);
        }
        else
        {
            _questHintPool.ShowMapObjectView(foundViews);
        }
    }

    #endregion

    #endregion
}
