/*
 * Builds a lookup of armor definitions keyed by id from the top-level properties of an AJSValue
 * hash, giving each entry the shared generator. It answers queries by id or by element bitmask.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class ArmorTableDefinition : BaseDefinition
{
	
	readonly Dictionary<string, ArmorDefinition> _armors;
	
	public IEnumerable<string> ArmorIds {
		get {
			return _armors.Keys;
		}
	}
	
	public ArmorDefinition GetArmor(string armorId) {
		// A missing id becomes an InvalidOperationException whose message lists every known armor
		// id.
		try {
			return _armors[armorId];
		} catch(KeyNotFoundException) {
			throw new System.InvalidOperationException(
				"Requested armor id: '" + armorId
				+ "'. All armor sets: " + string.Join(
					", ", (_armors ?? new Dictionary<string, ArmorDefinition>()).Select(x => x.Key).ToArray()
				)
			);
		}
	}
	
	/// <summary>
	/// An armor matches if it shares any bit with the mask: Elements 0b0101 matches mask 0b0100 but
	/// not 0b0010. A mask of 0 matches nothing. The result is lazy.
	/// </summary>
	public IEnumerable<ArmorDefinition> ArmorsOfElements(int elemBitmask) {
		return _armors.Values.Where((_armor) => (_armor.Elements & elemBitmask) != 0);
	}
	
	
	public ArmorTableDefinition (string typeId, AJSValue hash, IDefGenerator generator) : base (typeId, hash, generator)
	{
		_armors = new Dictionary<string, ArmorDefinition>();

		foreach(var armorId in hash.GetPropertyNames()) {
			_armors[armorId] = new ArmorDefinition(armorId, hash[armorId], generator);
		}
	}
}
