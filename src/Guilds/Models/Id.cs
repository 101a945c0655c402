/*
 * Two internal id contracts, one yielding an int value and one yielding a string value.
 */
namespace Guilds.Models
{
	internal interface Id
	{
		int GetValue();
	}

	internal interface SId
	{
		string GetValue();
	}
}
