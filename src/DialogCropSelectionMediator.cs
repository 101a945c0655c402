/*
 * Dialog that shows a farm's crop list and tries to buy whichever crop the player taps. Init must
 * be called after creation. It hands the farm to the view model, subscribes to the list's
 * selection event, sets the list's farm definition and optionally highlights one crop. A selection
 * either buys the crop or, if the purchase fails, opens a not-enough-resources prompt that leads
 * to the market; the dialog closes either way. OnDispose unsubscribes from the list, clears it and
 * destroys it.
 */
using System.Linq.Expressions;
using Assets.Scripts.GameData.ViewModels;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof (DialogCropSelectionMediator), "DialogCropSelection")]
public class DialogCropSelectionMediator : ViewBaseForViewModel<DialogCropSelectionViewModel>
{
    [SerializeField]
    private UIButton mCloseButton;

    [SerializeField]
    private CropSelectionListMediator mCropsList;

    [SerializeField]
    private UILabel mHeaderLabel;

    /// <summary>
    /// Set by the first selection, so any further taps that arrive before the dialog closes are
    /// ignored.
    /// </summary>
    private bool mSelected;
 
    public void Init(FarmMapObjectModel farm, string cropTypeId = null)
    {
        ViewModel.Init(farm, cropTypeId);
        mCropsList.OnItemSelected += OnItemSelected;
        mCropsList.Clear();
        mCropsList.ViewModel.FarmDef = ViewModel.Farm.Definition as FarmDefinition;
        if (cropTypeId != null)  mCropsList.HightLightItem(cropTypeId);
        // Raises the list's widget depth above this dialog's, so the list draws on top of it.
        NGUITools.AdjustDepth(mCropsList.gameObject, NGUITools.CalculateNextDepth(gameObject));
        gameObject.SendMessage("Update");
    }

    private void OnItemSelected(ICropElementData item)
    {
        if (mSelected) return;
        mSelected = true;
        TutorialLogger.Instance.LogEvent(ViewModel.GetEventId(item.TypeId));
        mHeaderLabel.text = Locale.Instance.GetString("choose_food");
        Debug.LogWarning("Item for Crop Selected: " + item.TypeId);
        if (!ViewModel.TryBuyCrop(item.TypeId))
        {
            Debug.LogWarning("Cant buy crop: " + item.TypeId);
            PrepareBuyRealSuggest(item.TypeId);
        }
        Close();
    }

    private void PrepareBuyRealSuggest(string typeId)
    {
        var cost = ViewModel.CropCostValueType(typeId);
        // Confirming the prompt opens the market on Treasures, filtered by the crop's cost type.
        // The cancel action is null, so nothing else happens on cancel.
        var notEnoughResourceDialog = MarketController.CreateYesNoDialog(() =>
        {
            OnConfirmBuyResources(cost);
        }, null, false);
        notEnoughResourceDialog.InitNotEnoughResource(ViewModel.CropCost(typeId), string.Empty);
    }

    private void OnConfirmBuyResources(string costType)
    {
        var marketDialog = GuiManager.I.ShowDialog<DialogMarketMediatorBase>();
        marketDialog.Init(
               MarketCategories.Treasures,
               costType,
               null, true);
    }

    protected override void OnDispose()
    {
        if (mCropsList != null)
        {
            mCropsList.OnItemSelected -= OnItemSelected;
            mCropsList.Clear();
            NGUITools.Destroy(mCropsList.gameObject);
        }
        base.OnDispose();
    }

    public override ViewType ViewType
    {
        get { return ViewType.Dialog; }
    }

    public override void OnCreate()
    {
        Events.Map(mCloseButton.onClick, Close);
	    base.OnCreate();
    }
}
