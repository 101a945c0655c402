/*
 * Read state of a guild message, NotRead as 0 and Read as 1.
 */
namespace Guilds.Models.Messages 
{
	public enum MessageReadState 
	{
	 	NotRead = 0,
    	Read = 1
  	};
}
