/*
 * Implements IPlayGameServices with a CheckGifts that always reports both warnings false.
 */
using Garsatia.SocialManagement;

namespace Garsatia.SocialManagement
{
	public class PlayGameServicesEmpty : ServiceBase, IPlayGameServices
	{
		public GiftCheckResult CheckGifts()
		{
			return new GiftCheckResult();
		}
	}
}
