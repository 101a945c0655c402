using System;

/// <summary>
/// View-side helper for resource info and for confirming payment in real balance.
/// </summary>
public interface IResourceGUIHelper : IViewService
{
    /// <summary>
    /// Shows dialog with info about what resource you get
    /// </summary>
    /// <param name="resoirceId"> - "items.essence_0" or "player.gold"</param>
    void ShowResourceInfo(string resoirceId);

    /// <summary>
    /// Shows standard confirmation dialog with text "You sure want to pay &lt;price&gt;"
    /// </summary>
    /// <param name="realBalanceValue"> - price</param>
    /// <param name="success"> - Callback called if player confirms transaction</param>
    /// <param name="enableCheckBox"> - Show checkbox, unchecked by default</param>
    /// <param name="cancel"> - Callback called if player cancel transaction</param>
    void ShowConfirmEssenceDialog(long realBalanceValue, Action success, bool enableCheckBox = true,
        Action cancel = null);
}
