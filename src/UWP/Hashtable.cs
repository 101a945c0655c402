/*
 * Gives a dictionary from object to object the name Hashtable in this namespace.
 */
using System.Collections.Generic;

namespace UWP {

	public class Hashtable : Dictionary<object, object> { }

}
