/// <summary>
/// Service with one method that attempts to show the rate-us dialog.
/// </summary>
public interface IRateUsShowSerivce : IServiceBase
{
    void TryShowRateUsDialog();
}
