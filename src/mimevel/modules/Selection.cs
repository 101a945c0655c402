/*
 * Chooses the offspring type for two parent dragons by a weighted random draw over map item
 * definitions. A definition qualifies only when all of its element bits lie within the parents'
 * combined bits. Definitions and the random source come from the shared global context.
 */
using System;

namespace mimevel.modules
{
	/// <summary>
	/// Picks the type of the egg that two parent dragons breed.
	/// </summary>
	public class Selection : haxe.lang.HxObject
	{
		
		/// <summary>
		/// Skips initialization; the class keeps no state, so this behaves the same as the normal
		/// constructor.
		/// </summary>
		public Selection(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public Selection()
		{
			global::mimevel.modules.Selection.__hx_ctor_mimevel_modules_Selection(this);
		}
		
		
		public static void __hx_ctor_mimevel_modules_Selection(global::mimevel.modules.Selection __hx_this)
		{
		}
		
		
		/// <summary>
		/// Candidates are the map_items with a non-empty "selection" whose element_types are all
		/// among the parents' elements; each is weighted by selection.weight (1 when absent). With
		/// no candidate the first parent's type is bred.
		/// </summary>
		public virtual string breed(object dragon_1, object dragon_2, double time)
		{
			string type_1 = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon_1, "type_id", 2027188096, true));
			string type_2 = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon_2, "type_id", 2027188096, true));
			// The union of both parents' bits: parents with 1 and 2 give 3.
			int elements = this.getElements(type_1) | this.getElements(type_2);
			global::haxe.root.Array<object> candidates = new global::haxe.root.Array<object>();
			global::haxe.root.Array<double> weights = new global::haxe.root.Array<double>();
			double total = ((double) (0) );
			// Scans every map_items id in orderedKeys order. That order fixes which slice of the
			// roll each candidate owns.
			global::haxe.root.Array<object> ids = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items"})));
			int _g = 0;
			while (_g < ids.length)
			{
				string id = global::haxe.lang.Runtime.toString(ids[_g]);
				_g++;
				object selection = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", id, "selection"}));
				if (selection == null || global::haxe.root.Reflect.fields(selection).length == 0)
				{
					continue;
				}
				
				int own = this.getElements(id);
				// Rejects definitions with no element bits, and those with any bit the parents
				// lack. With elements 3, own 2 passes while own 4 or 5 fails.
				if (own == 0 || (own & ~elements) != 0)
				{
					continue;
				}
				
				double weight = global::haxe.root.Reflect.hasField(selection, "weight") ? global::haxe.lang.Runtime.toDouble(global::haxe.root.Reflect.field(selection, "weight")) : ((double) (1) );
				// A zero or negative weight drops the candidate, so it never takes part in the
				// roll.
				if (weight <= 0)
				{
					continue;
				}
				
				candidates.push(id);
				weights.push(weight);
				total += weight;
			}
			
			if (candidates.length == 0)
			{
				return type_1;
			}
			
			// The roll is scaled by the total weight, and subtracting weights in order picks the
			// slice it lands in. Example: weights 1 and 3 give total 4, and random 0.5 gives roll
			// 2. After subtracting 1 the roll is 1, after 3 it is -2, so the second candidate is
			// chosen.
			double roll = global::haxe.root.globals.context.random.get_random() * total;
			int _g1 = 0;
			while (_g1 < candidates.length)
			{
				roll -= weights[_g1];
				if (roll < 0)
				{
					return global::haxe.lang.Runtime.toString(candidates[_g1]);
				}
				
				_g1++;
			}
			
			// Reached only if the roll never drops below zero, for example when it equals total;
			// the last candidate is returned then.
			return global::haxe.lang.Runtime.toString(candidates[candidates.length - 1]);
		}
		
		
		public virtual int getElements(string type_id)
		{
			// A missing element_types reads as 0, which breed treats as having no elements.
			object elements = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", type_id, "element_types"}));
			return (elements == null) ? 0 : global::haxe.lang.Runtime.toInt(elements);
		}
		
	}
}
