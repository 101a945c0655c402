/*
 * Holds one recorded mutation: a property path, its value before and after, a type tag and a flag
 * that marks a change as an internal side effect. Instances are built through the shared static
 * initializer so the Haxe runtime can also construct them without arguments. The override methods
 * let the runtime read and write the five fields by name, with the base class handling any other
 * name.
 */
using System;
using global::System.Collections.Generic;
using global::haxe.root;

namespace mimevel.core
{
	public class Change : global::haxe.lang.HxObject
	{
		
		/// <summary>
		/// Skips all initialization, leaving every field at its default; the runtime uses it when
		/// it fills fields itself afterwards.
		/// </summary>
		public Change(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public Change(string name, object oldValue, object newValue, string type, global::haxe.lang.Null<bool> fake)
		{
			global::mimevel.core.Change.__hx_ctor_mimevel_core_Change(this, name, oldValue, newValue, type, fake);
		}
		
		
		/// <summary>
		/// Shared by the public constructor; an unset fake argument becomes false, so only callers
		/// that pass an explicit true get a change that commit and rollback leave out of their
		/// results.
		/// </summary>
		public static void __hx_ctor_mimevel_core_Change(global::mimevel.core.Change __hx_this, string name, object oldValue, object newValue, string type, global::haxe.lang.Null<bool> fake)
		{
			bool isFake = (( ! fake.hasValue ) ? (bool) (false) : fake.@value);
			__hx_this.name = name;
			__hx_this.oldValue = oldValue;
			__hx_this.newValue = newValue;
			__hx_this.type = type;
			__hx_this.fake = isFake;
		}
		
		public string name;
		
		public object oldValue;
		
		public object newValue;
		
		public string type;
		
		/// <summary>
		/// True only for intermediate containers auto-created while resolving a path; such changes
		/// are still undone on rollback but are not reported.
		/// </summary>
		public bool fake;
		
		/// <summary>
		/// Numeric writes reach only the two value fields, since they are the only ones typed as
		/// plain objects; the double is stored boxed.
		/// </summary>
		public override   double __hx_setField_f(string field, int hash, double @value, bool handleProperties)
		{
			unchecked
			{
				switch (hash)
				{
					case 1426244337:
					{
						this.newValue = @value;
						return @value;
					}
					
					
					case 411277642:
					{
						this.oldValue = @value;
						return @value;
					}
					
					
					default:
					{
						return base.__hx_setField_f(field, hash, @value, handleProperties);
					}
					
				}
				
			}
		}
		
		
		/// <summary>
		/// Coerces the incoming value to each field's type through the runtime; the two value
		/// fields keep it as given.
		/// </summary>
		public override   object __hx_setField(string field, int hash, object @value, bool handleProperties)
		{
			unchecked
			{
				switch (hash)
				{
					case 1135983509:
					{
						this.fake = global::haxe.lang.Runtime.toBool(@value);
						return @value;
					}
					
					
					case 1292432058:
					{
						this.type = global::haxe.lang.Runtime.toString(@value);
						return @value;
					}
					
					
					case 1426244337:
					{
						this.newValue = @value;
						return @value;
					}
					
					
					case 411277642:
					{
						this.oldValue = @value;
						return @value;
					}
					
					
					case 1224700491:
					{
						this.name = global::haxe.lang.Runtime.toString(@value);
						return @value;
					}
					
					
					default:
					{
						return base.__hx_setField(field, hash, @value, handleProperties);
					}
					
				}
				
			}
		}
		
		
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			unchecked
			{
				switch (hash)
				{
					case 1135983509:
					{
						return this.fake;
					}
					
					
					case 1292432058:
					{
						return this.type;
					}
					
					
					case 1426244337:
					{
						return this.newValue;
					}
					
					
					case 411277642:
					{
						return this.oldValue;
					}
					
					
					case 1224700491:
					{
						return this.name;
					}
					
					
					default:
					{
						return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
					}
					
				}
				
			}
		}
		
		
		/// <summary>
		/// Converts the stored value to a double on read, so a non-numeric value here depends on
		/// the runtime's conversion rules.
		/// </summary>
		public override   double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
		{
			unchecked
			{
				switch (hash)
				{
					case 1426244337:
					{
						return global::haxe.lang.Runtime.toDouble(this.newValue);
					}
					
					
					case 411277642:
					{
						return global::haxe.lang.Runtime.toDouble(this.oldValue);
					}
					
					
					default:
					{
						return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
					}
					
				}
				
			}
		}
		
		
		/// <summary>
		/// Field names are added before the base class adds its own, so reflection lists this
		/// class's fields first.
		/// </summary>
		public override   void __hx_getFields(global::haxe.root.Array<object> baseArr)
		{
			baseArr.push("fake");
			baseArr.push("type");
			baseArr.push("newValue");
			baseArr.push("oldValue");
			baseArr.push("name");
			base.__hx_getFields(baseArr);
		}
		
	}
}
