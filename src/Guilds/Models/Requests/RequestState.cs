/*
 * States of a guild request: pending, accepted, rejected, auto-rejected or unavailable, valued 0
 * to 4.
 */
namespace Guilds.Models.Requests 
{
	public enum RequestState 
	{
		Pending			= 0,
		Accepted		= 1,
		Rejected		= 2,
		AutoRejected	= 3,
		Unavailable		= 4,
	};
}
