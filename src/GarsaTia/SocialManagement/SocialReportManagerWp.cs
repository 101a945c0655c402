/*
 * Abstract device social reporter with nothing of its own beyond a protected constructor.
 */
namespace Garsatia.SocialManagement
{
    internal abstract class SocialReportManagerWp : SocialReportManagerDevices
    {
        protected SocialReportManagerWp() { }
    }
}
