
/// <summary>
/// Shows an OK dialog saying no free gifts remain, with the time until the next one. The supplied
/// function rebuilds that message from the player's current remaining time each time it is called.
/// </summary>
public static class GiftsHelper
{
    public static void ShowNoGiftsRemainingDialog(IPlayerModel player)
    {
        string title = Locale.Instance.GetString("send_gift");
        string message = Locale.Instance.GetString("no_free_gifts_remaining",
            ToolHelper.StringifyTime(player.TimeTillNextFreeGift));
        DialogYesNoMediator dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
        dialog.InitOK(title, message, "close");
        dialog.InitDynamicMessage(title, message, () => Locale.Instance.GetString("no_free_gifts_remaining",
                    ToolHelper.StringifyTime(player.TimeTillNextFreeGift)));
    }
}
