/*
 * Holds one dragon's combat figures: its id, health, physical and higher-element skill damage, and
 * a combined power value. It also exposes these five fields to the Haxe runtime's dynamic field
 * access. The public constructor routes through the static initializer, which zeroes every field
 * and then copies in the arguments. The set and get overrides switch on the hash the runtime
 * passes, read or write the matching field, and hand any other hash to the base class. The
 * comparator closure in this document sorts instances by power.
 */
using System.Runtime.CompilerServices;
using System;
using mimevel.modules;
using haxe.ds;
using haxe.lang;
namespace mimevel.modules
{
	public class DragonPowerInfo : global::haxe.lang.HxObject
	{
		/// <summary>
		/// Does no initialization, so every field keeps its CLR default of 0 until something
		/// assigns it.
		/// </summary>
		public DragonPowerInfo(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public DragonPowerInfo(int dragon_id, double health_points, double physical_skill_damage, double higher_element_skill_damage, double power)
		{
			global::mimevel.modules.DragonPowerInfo.__hx_ctor_mimevel_modules_DragonPowerInfo(this, dragon_id, health_points, physical_skill_damage, higher_element_skill_damage, power);
		}
		
		
		public static void __hx_ctor_mimevel_modules_DragonPowerInfo(global::mimevel.modules.DragonPowerInfo __hx_this, int dragon_id, double health_points, double physical_skill_damage, double higher_element_skill_damage, double power)
		{
			__hx_this.power = 0;
			__hx_this.health_points = 0;
			__hx_this.higher_element_skill_damage = 0;
			__hx_this.physical_skill_damage = 0;
			__hx_this.dragon_id = 0;
			__hx_this.dragon_id = dragon_id;
			__hx_this.physical_skill_damage = physical_skill_damage;
			__hx_this.higher_element_skill_damage = higher_element_skill_damage;
			__hx_this.health_points = health_points;
			__hx_this.power = power;
		}
		
		
		/// <summary>
		/// This is the only integer field; every write path narrows the incoming number to int.
		/// </summary>
		public int dragon_id;
		
		public double physical_skill_damage;
		
		public double higher_element_skill_damage;
		
		public double health_points;
		
		/// <summary>
		/// The fight comparator orders dragons by this value alone, highest first.
		/// </summary>
		public double power;
		
		/// <summary>
		/// This is the write path for numbers. It returns the caller's value unchanged rather than
		/// the stored one, so setting dragon_id to 7.5 stores 7 but returns 7.5.
		/// </summary>
		public override double __hx_setField_f(string field, int hash, double value, bool handleProperties)
		{
{
				switch (hash)
				{
					case 1184517125:
					{
						this.power = ((double) (value) );
						return value;
					}
					
					
					case 1911654054:
					{
						this.health_points = ((double) (value) );
						return value;
					}
					
					
					case 993165424:
					{
						this.higher_element_skill_damage = ((double) (value) );
						return value;
					}
					
					
					case 510999301:
					{
						this.physical_skill_damage = ((double) (value) );
						return value;
					}
					
					
					case 27282887:
					{
						this.dragon_id = ((int) (value) );
						return value;
					}
					
					
					default:
					{
						return base.__hx_setField_f(field, hash, value, handleProperties);
					}
					
				}
				
			}
		}
		
		
		public override object __hx_setField(string field, int hash, object value, bool handleProperties)
		{
{
				switch (hash)
				{
					case 1184517125:
					{
						this.power = global::haxe.lang.Runtime.toDouble(value);
						return value;
					}
					
					
					case 1911654054:
					{
						this.health_points = global::haxe.lang.Runtime.toDouble(value);
						return value;
					}
					
					
					case 993165424:
					{
						this.higher_element_skill_damage = global::haxe.lang.Runtime.toDouble(value);
						return value;
					}
					
					
					case 510999301:
					{
						this.physical_skill_damage = global::haxe.lang.Runtime.toDouble(value);
						return value;
					}
					
					
					case 27282887:
					{
						this.dragon_id = global::haxe.lang.Runtime.toInt(value);
						return value;
					}
					
					
					default:
					{
						return base.__hx_setField(field, hash, value, handleProperties);
					}
					
				}
				
			}
		}
		
		
		/// <summary>
		/// Returns the field boxed as object. Unknown names go to the base class, together with
		/// throwErrors and isCheck, so the base decides whether a miss throws.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
{
				switch (hash)
				{
					case 1184517125:
					{
						return this.power;
					}
					
					
					case 1911654054:
					{
						return this.health_points;
					}
					
					
					case 993165424:
					{
						return this.higher_element_skill_damage;
					}
					
					
					case 510999301:
					{
						return this.physical_skill_damage;
					}
					
					
					case 27282887:
					{
						return this.dragon_id;
					}
					
					
					default:
					{
						return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
					}
					
				}
				
			}
		}
		
		
		public override double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
		{
{
				switch (hash)
				{
					case 1184517125:
					{
						return this.power;
					}
					
					
					case 1911654054:
					{
						return this.health_points;
					}
					
					
					case 993165424:
					{
						return this.higher_element_skill_damage;
					}
					
					
					case 510999301:
					{
						return this.physical_skill_damage;
					}
					
					
					case 27282887:
					{
						// Widens the integer id to double so that this numeric read path can serve
						// all five fields.
						return ((double) (this.dragon_id) );
					}
					
					
					default:
					{
						return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
					}
					
				}
				
			}
		}
		
		
		/// <summary>
		/// Pushes these five names before calling the base, so the class's own fields come ahead of
		/// any inherited names in the list.
		/// </summary>
		public override void __hx_getFields(global::haxe.root.Array<object> baseArr)
		{
			baseArr.push("power");
			baseArr.push("health_points");
			baseArr.push("higher_element_skill_damage");
			baseArr.push("physical_skill_damage");
			baseArr.push("dragon_id");
			base.__hx_getFields(baseArr);
		}
		
	}
}
