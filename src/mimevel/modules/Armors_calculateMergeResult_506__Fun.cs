using System;

namespace mimevel.modules
{
	/// <summary>
	/// For an element count, picks at random one armor type of the merge rarity that has exactly
	/// that many elements, all of them among the two source pieces' elements, and may be a merge
	/// result. Returns null when no type fits.
	/// </summary>
	public class Armors_calculateMergeResult_506__Fun : global::haxe.lang.Function
	{
		
		public Armors_calculateMergeResult_506__Fun(int mergeResultElementTypes, object allArmors, object armor2Def, object armor1Def, global::haxe.root.Array<object> result) : base(1, 0)
		{
			this.mergeResultElementTypes = mergeResultElementTypes;
			this.allArmors = allArmors;
			this.armor2Def = armor2Def;
			this.armor1Def = armor1Def;
			this.result = result;
		}
		
		
		public override object __hx_invoke1_o(double __fn_float1, object __fn_dyn1)
		{
			int count = ((__fn_dyn1 == global::haxe.lang.Runtime.undefined) ? ((int) (__fn_float1) ) : global::haxe.lang.Runtime.toInt(__fn_dyn1));
			global::haxe.root.Array<object> suitable = new global::haxe.root.Array<object>(new object[]{});
			int _g = 0;
			while (_g < this.result.length)
			{
				string armor = global::haxe.lang.Runtime.toString(this.result[_g]);
				_g++;
				object armorDef = global::haxe.root.Reflect.field(this.allArmors, armor);
				int armorElementTypes = ((int) (global::haxe.lang.Runtime.getField_f(armorDef, "element_types", 880876406, true)) );
				if ((((this.mergeResultElementTypes & armorElementTypes) ^ armorElementTypes) != 0))
				{
					continue;
				}
				
				if (global::mimevel.modules.Dragons.countElements(armorElementTypes) != count)
				{
					continue;
				}
				
				if ((!global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(armorDef, "can_be_merge_result", 857904273, true))))
				{
					continue;
				}
				
				suitable.push(armor);
			}
			
			if (suitable.length == 0)
			{
				return null;
			}
			
			return suitable[((int) (((double) (global::haxe.root.globals.context.random.get_random()) * suitable.length) ))];
		}
		
		
		public int mergeResultElementTypes;
		
		public object allArmors;
		
		public object armor2Def;
		
		public object armor1Def;
		
		public global::haxe.root.Array<object> result;
		
	}
}
