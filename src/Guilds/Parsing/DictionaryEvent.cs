/*
 * Kinds of dictionary change passed to the DictionaryChanged callbacks, from creation to clearing
 * and nulling.
 */
namespace Guilds.Parsing 
{
	public enum DictionaryEvent 
	{
		Created,
		Updated,
		ItemAdded,
		ItemRemoved,
		ItemUpdated,
		Cleared,
		Nulled,
	}
}
