/*
 * Generic conversion of an object to a string and back to a given type.
 */
namespace Utils 
{
	public interface ISerializer 
	{
		string	Serialize<T>	( T _obj );
		T		Deserialize<T>	( string _serialized );
	}
}
