/*
 * Web request backends, with Unity as the only value, 0.
 */
namespace Network.WebRequestBridge 
{
	public enum WebRequests 
	{
		Unity
	}
}
