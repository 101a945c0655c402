/*
 * A service whose one declared call checks for gifts and returns a GiftCheckResult.
 */
using Prime31;

namespace Garsatia.SocialManagement
{
	public interface IPlayGameServices : IServiceBase
	{
		GiftCheckResult	CheckGifts	();
	}
}
