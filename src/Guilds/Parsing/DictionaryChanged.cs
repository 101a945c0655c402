/*
 * Dictionary-change callbacks: an untyped one that also names the dictionary, and a generic one
 * with typed key and item.
 */
namespace Guilds.Parsing 
{
	public delegate void DictionaryChanged(string name, DictionaryEvent @event, object key, object item);

	public delegate void DictionaryChanged<TKey, TValue>(DictionaryEvent @event, TKey key, TValue item);
}
