/*
 * Holds one armor's id with its attack, defense and power numbers, and lets the haxe.lang dynamic
 * runtime read and write those four fields by hash as well as directly.
 * ForgeModule.getBestArmorsInfo builds one per stored armor, sets power to attack plus defense,
 * and sorts the list by power.
 */
using System;
using mimevel;


namespace mimevel.modules
{
	public class ArmorPowerInfo : global::haxe.lang.HxObject
	{
		/// <summary>
		/// Filled from the stored item's item_id. The dynamic setters truncate non-integer input
		/// into this field.
		/// </summary>
		public int armor_id;
		
		/// <summary>
		/// Sort key for getBestArmorsInfo, which sets it to attack + defense (for example 12 and 8
		/// give 20). Nothing in this class enforces that sum.
		/// </summary>
		public double power;
		
		public double attack;
		
		public double defense;
		
		
		/// <summary>
		/// Runs no initialization, so all four fields stay at the numeric default of zero.
		/// </summary>
		public    ArmorPowerInfo(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		/// <summary>
		/// The parameter order is armor_id, attack, defense, power, which differs from the field
		/// declaration order. Callers pass power last.
		/// </summary>
		public    ArmorPowerInfo(int armor_id, double attack, double defense, double power)
		{
			global::mimevel.modules.ArmorPowerInfo.__hx_ctor_mimevel_modules_ArmorPowerInfo(this, armor_id, attack, defense, power);
		}
		
		
		public static    void __hx_ctor_mimevel_modules_ArmorPowerInfo(global::mimevel.modules.ArmorPowerInfo __hx_this, int armor_id, double attack, double defense, double power)
		{
			// The fields are zeroed first and then overwritten from the arguments, so the end
			// state is exactly the four arguments.
			__hx_this.defense = 0.0;
			__hx_this.attack = 0.0;
			__hx_this.power = 0.0;
			__hx_this.armor_id = 0;
			__hx_this.armor_id = armor_id;
			__hx_this.attack = attack;
			__hx_this.defense = defense;
			__hx_this.power = power;
		}
		
		
		/// <summary>
		/// Double-typed dynamic write. The armor_id case truncates toward zero with an int cast, so
		/// 3.9 stores 3, but the value returned is still the uncast 3.9. Unmatched hashes go to the
		/// base class.
		/// </summary>
		public override    double __hx_setField_f(string field, int hash, double value, bool handleProperties)
		{
			switch (hash)
			{
				case 509831552:
				{
					this.defense = value;
					return value;
				}
				
				
				case 1611660232:
				{
					this.attack = value;
					return value;
				}
				
				
				case 1184517125:
				{
					this.power = value;
					return value;
				}
				
				
				case 2058329307:
				{
					this.armor_id = ((int) (value) );
					return value;
				}
				
				
				default:
				{
					return base.__hx_setField_f(field, hash, value, handleProperties);
				}
				
			}

		}
		
		
		public override    object __hx_setField(string field, int hash, object value, bool handleProperties)
		{
			switch (hash)
			{
				case 509831552:
				{
					this.defense = ((double) (global::haxe.lang.Runtime.toDouble(value)) );
					return value;
				}
				
				
				case 1611660232:
				{
					this.attack = ((double) (global::haxe.lang.Runtime.toDouble(value)) );
					return value;
				}
				
				
				case 1184517125:
				{
					this.power = ((double) (global::haxe.lang.Runtime.toDouble(value)) );
					return value;
				}
				
				
				case 2058329307:
				{
					this.armor_id = ((int) (global::haxe.lang.Runtime.toInt(value)) );
					return value;
				}
				
				
				default:
				{
					return base.__hx_setField(field, hash, value, handleProperties);
				}
				
			}

		}
		
		
		public override    object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 509831552:
				{
					return this.defense;
				}
				
				
				case 1611660232:
				{
					return this.attack;
				}
				
				
				case 1184517125:
				{
					return this.power;
				}
				
				
				case 2058329307:
				{
					return this.armor_id;
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}

		}
		
		
		/// <summary>
		/// armor_id is widened to double on this path, so all four fields read back as numbers.
		/// </summary>
		public override    double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
		{
			switch (hash)
			{
				case 509831552:
				{
					return this.defense;
				}
				
				
				case 1611660232:
				{
					return this.attack;
				}
				
				
				case 1184517125:
				{
					return this.power;
				}
				
				
				case 2058329307:
				{
					return this.armor_id;
				}
				
				
				default:
				{
					return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
				}
				
			}

		}
		
		
		/// <summary>
		/// Adds this class's four field names before the base class adds its own.
		/// </summary>
		public override    void __hx_getFields(global::haxe.root.Array<object> baseArr)
		{
			baseArr.push("defense");
			baseArr.push("attack");
			baseArr.push("power");
			baseArr.push("armor_id");
			base.__hx_getFields(baseArr);
		}
		
	}
	
}
