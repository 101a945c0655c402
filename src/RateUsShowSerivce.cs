/*
 * Offers the rate-us dialog on level-ups once the player is at level 8 or above, no sooner than a
 * stored date, and doubles the waiting interval after each showing. It subscribes to
 * PlayerModel.OnLevelUp when the container is set and unsubscribes on dispose.
 */
using System;

public class RateUsShowSerivce : ServiceBase, IRateUsShowSerivce
{
    public override void OnContainerSet()
    {
        base.OnContainerSet();

        Use<IDataCenter>().PlayerModel.OnLevelUp += TryShowRateUsDialog;
    }

    public void TryShowRateUsDialog()
    {
        var playerModel = Use<IDataCenter>().PlayerModel;
        if (playerModel.Level < 8)
            return;

        var date = (int)(ToolHelper.DateTimeToUnix(DateTime.Now) / 1000);
        if (PlayerPreferences.DateForRateUsDialog < date && playerModel.GiftForReview.CanShowRateUsDialog)
            ShowRateUsDialog();
    }

    private void ShowRateUsDialog()
    {
        Use<INativeDialogManager>().ActionListener.ShowRateUsDialog();

        var unixTimestamp = (int)(ToolHelper.DateTimeToUnix(DateTime.Now) / 1000);
        // The next allowed date is stored in Unix seconds. With an interval of 3 days it is now
        // plus 259200 seconds, and the interval then becomes 6.
        PlayerPreferences.DateForRateUsDialog = unixTimestamp + (PlayerPreferences.DaysIntervalForRateUs * 24 * 60 * 60);
        PlayerPreferences.DaysIntervalForRateUs *= 2;
    }

    protected override void OnDispose()
    {
        base.OnDispose();

        if (Use<IDataCenter>() != null)
            Use<IDataCenter>().PlayerModel.OnLevelUp -= TryShowRateUsDialog;
    }
}
