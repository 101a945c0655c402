/*
 * Runs the gift-for-review flow from the player's GiftForReview model. Each status change to
 * StartAction, outside the old tutorial, queues a DialogRateUsMediator filled with the gift's
 * icons and message. Its OK reports GetGift, going through an info dialog and a storage highlight
 * first when no dragon definition or free nursery egg place is found. The same dialog type, filled
 * with rate-us texts, reports RateUs on OK or DontWantRateUs on any other close. Results go back
 * only through SharedLogicCommands.ActionStatusReport, and the helper keeps no state beyond its
 * event subscriptions.
 */
using System;
using UnityEngine;

public class GiftsForReviewHelper : ServiceBase
{
  public GiftsForReviewHelper()
  {
  }

  public override void OnContainerSet()
  {
    // Subscribed here and removed in OnDispose; a new delegate to the same method on the same
    // instance compares equal, so the removal matches.
    this.Use<IDataCenter>().PlayerModel.GiftForReview.OnStatusCanged += new Action(this.PlayerActionStatusChangeHendler);
  }

  protected override void OnDispose()
  {
    this.Use<IDataCenter>().PlayerModel.GiftForReview.OnStatusCanged -= new Action(this.PlayerActionStatusChangeHendler);
  }

  public bool ShouldShowGiftDialog()
  {
    // Only StartAction counts, and even then the dialog waits until TutorialModel.InTutorialOld is
    // false.
    if (this.Use<IDataCenter>().PlayerModel.GiftForReview.CurrentStatus == GiftForReviewModel.Status.StartAction)
      return !TutorialModel.InTutorialOld;
    return false;
  }

  public void ShowGiftDialog()
  {
    GuiManager.I.ShowDialog<DialogRateUsMediator>(null, null, ShowMethod.Queued, new Action<DialogRateUsMediator>(this.InitDialogForGift));
  }

  public bool ShouldShowRateUsDialog()
  {
    return this.Use<IDataCenter>().PlayerModel.GiftForReview.CurrentStatus == GiftForReviewModel.Status.ShowRateUs;
  }

  public void ShowRateUsDialog()
  {
    this.Use<IGuiManager>().ShowDialog<DialogRateUsMediator>(null, null, ShowMethod.Queued, new Action<DialogRateUsMediator>(this.InitRateUsDialog));
  }

  private void PlayerActionStatusChangeHendler()
  {
    // Called on every status change, so any status other than StartAction is ignored here.
    if (!this.ShouldShowGiftDialog())
      return;
    this.ShowGiftDialog();
  }

  private void InitDialogForGift(DialogRateUsMediator dialog)
  {
    IPlayerModel playerModel = this.Use<IDataCenter>().PlayerModel;
    // OK is the only path that reports the gift; closing the gift dialog another way reports
    // nothing from this handler.
    dialog.OkClicked += new Action<DialogRateUsMediator>(this.OkGiftDialogClickeHandler);
    dialog.Init(playerModel.GiftForReview.IconId, playerModel.GiftForReview.NpcIconId, playerModel.GiftForReview.Message, "gift_dialog_title", "gift_dialog_button_ok", false);
  }

  private void OkGiftDialogClickeHandler(DialogRateUsMediator source)
  {
    // The handler removes itself first, so one dialog instance reports the gift at most once.
    source.OkClicked -= new Action<DialogRateUsMediator>(this.OkGiftDialogClickeHandler);
    DragonDefinition definition = this.Use<IDataCenter>().Definitions.GetDefinition<DragonDefinition>(this.Use<IDataCenter>().PlayerModel.GiftForReview.TypeId);
    // Takes the pool object with id 1; a null result or a model that is not a
    // NurseryMapObjectModel leads to the info-dialog branch.
    NurseryMapObjectModel mapObjectModel = this.Use<IDataCenter>().ModelsPool.GetObjectModel(1) as NurseryMapObjectModel;
    // GetGift is reported at once only when the gift's TypeId resolves to a DragonDefinition and
    // the nursery can still take an egg.
    if (definition != null && mapObjectModel != null && mapObjectModel.CanPlaceEgg)
    {
      SharedLogicCommands.ActionStatusReport(GiftForReviewModel.Status.GetGift);
    }
    else
    {
      // AddFront shows the info dialog ahead of queued ones; the reference is captured so the
      // close handler can ignore every other view that closes.
      DialogYesNoMediator infoDialog = this.Use<IGuiManager>().ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront, null);
      Action<IGuiMediatorManager, ViewBase> closeAction = null;
      // closeAction is declared as null first so the lambda can refer to itself and unsubscribe.
      closeAction = (manager, closedView) =>
      {
        if (!(closedView == infoDialog))
          return;
        manager.OnCloseGuiMediator -= closeAction;
        // Reporting waits until the info dialog closes, and after it the ItemStorage widget on
        // ScreenMain gets highlighted.
        SharedLogicCommands.ActionStatusReport(GiftForReviewModel.Status.GetGift);
        GuiManager.I.GetTutorialObject("ScreenMain", "ItemStorage", new Action<GameObject>(this.CreateHightlight));
      };
      this.Use<IGuiManager>().Dialog.OnCloseGuiMediator += closeAction;
      infoDialog.InitOK(Locale.Instance.GetString("place_to_storage_dialog_title"), Locale.Instance.GetString("place_to_storage_dialog_message"), "close", false);
    }
  }

  private void CreateHightlight(GameObject go)
  {
    Action<IGuiMediatorManager, ViewBase> action = null;
    WidgetBlinker wb = NGUIHelper.Highlight(go);
    // The blink lasts until the next screen or dialog opens; the handler then removes itself from
    // both managers and destroys the blinker.
    action = (manager, openedView) =>
    {
      this.Use<IGuiManager>().Screen.OnOpenGuiMediator -= action;
      this.Use<IGuiManager>().Dialog.OnOpenGuiMediator -= action;
      UnityEngine.Object.Destroy(wb);
    };
    this.Use<IGuiManager>().Screen.OnOpenGuiMediator += action;
    this.Use<IGuiManager>().Dialog.OnOpenGuiMediator += action;
  }

  private void InitRateUsDialog(DialogRateUsMediator dialog)
  {
    // Listens to every dialog close, not only this dialog's; HandleCloseGuiMediator filters by
    // type.
    this.Use<IGuiManager>().Dialog.OnCloseGuiMediator += new Action<IGuiMediatorManager, ViewBase>(this.HandleCloseGuiMediator);
    dialog.OkClicked += new Action<DialogRateUsMediator>(this.OkRateUsDialogClickeHandler);
    dialog.Init("rate_us_picture_0", this.Use<IDataCenter>().PlayerModel.GiftForReview.NpcIconId, "rate_us_dialog_message", "rate_us_dialog_title", "rate_us_dialog_ok_button", true);
  }

  private void HandleCloseGuiMediator(IGuiMediatorManager source, ViewBase d)
  {
    if (d == null)
      throw new ArgumentNullException("d");
    // A DialogRateUsMediator that closes without its OK having unsubscribed this handler means the
    // player declined, so both subscriptions are dropped and DontWantRateUs is reported.
    DialogRateUsMediator dialogRateUsMediator = d as DialogRateUsMediator;
    if (!(dialogRateUsMediator != null))
      return;
    this.UninitRateUsDialog(dialogRateUsMediator);
    SharedLogicCommands.ActionStatusReport(GiftForReviewModel.Status.DontWantRateUs);
  }

  private void OkRateUsDialogClickeHandler(DialogRateUsMediator source)
  {
    // Unsubscribing before reporting keeps the later close of this dialog from also reporting
    // DontWantRateUs.
    this.UninitRateUsDialog(source);
    SharedLogicCommands.ActionStatusReport(GiftForReviewModel.Status.RateUs);
    this.Use<IHardwareInfo>().OpenRateUsView();
  }

  private void UninitRateUsDialog(DialogRateUsMediator dialog)
  {
    this.Use<IGuiManager>().Dialog.OnCloseGuiMediator -= new Action<IGuiMediatorManager, ViewBase>(this.HandleCloseGuiMediator);
    dialog.OkClicked -= new Action<DialogRateUsMediator>(this.OkRateUsDialogClickeHandler);
  }
}
