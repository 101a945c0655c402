/*
 * Holds one error's message, code and location, fills them through its constructors, and exposes
 * them to the runtime's dynamic field access by hash and by name. The object accessors switch on
 * the same five hashes. The _f pair covers only the two integer fields, and any other field goes
 * to the base object. A new field has to appear in every switch and in __hx_getFields.
 */
namespace haxe.root
{
	/// <summary>
	/// The error the shared logic throws (wrapped in HaxeException): a message and an error_code,
	/// plus the type, line and column that Context.extractError fills in.
	/// </summary>
	public class Error : global::haxe.lang.HxObject
	{
		
		/// <summary>
		/// Skips __hx_ctor__Error, so every field keeps its default: null strings and zero line and
		/// column.
		/// </summary>
		public Error(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public Error(string message, string error_code)
		{
			global::haxe.root.Error.__hx_ctor__Error(this, message, error_code);
		}
		
		
		public Error(string message, global::haxe.lang.Null<object> error_code)
		{
			// An absent error_code becomes null; a present one is converted to a string.
			global::haxe.root.Error.__hx_ctor__Error(this, message, error_code.hasValue ? global::haxe.lang.Runtime.toString(error_code.@value) : null);
		}
		
		
		public static void __hx_ctor__Error(global::haxe.root.Error __hx_this, string message, string error_code)
		{
			__hx_this.message = message;
			__hx_this.error_code = error_code;
			// type starts as the empty string, not null, and line and column start at 0 until they
			// are set later.
			__hx_this.type = string.Empty;
			__hx_this.line = 0;
			__hx_this.column = 0;
		}
		
		public string message;
		
		public string error_code;
		
		public string type;
		
		public int line;
		
		public int column;
		
		public override string ToString()
		{
			// Produces "code: message", for example "not_a_farm: Not a farm: 5".
			return global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(this.error_code, ": "), this.message);
		}
		
		
		public override double __hx_setField_f(string field, int hash, double @value, bool handleProperties)
		{
			unchecked
			{
				switch (hash)
				{
					case 1183534806:
					{
						// The double is cast to int, which drops any fraction: 12.7 is stored as
						// 12.
						this.column = ((int) (@value) );
						return @value;
					}
					
					
					case 1202919412:
					{
						this.line = ((int) (@value) );
						return @value;
					}
					
					
					default:
					{
						return base.__hx_setField_f(field, hash, @value, handleProperties);
					}
					
				}
				
			}
		}
		
		
		public override object __hx_setField(string field, int hash, object @value, bool handleProperties)
		{
			unchecked
			{
				switch (hash)
				{
					case 1183534806:
					{
						// Each case converts the value to the field's type before storing it, and
						// returns the value as it was passed in.
						this.column = global::haxe.lang.Runtime.toInt(@value);
						return @value;
					}
					
					
					case 1202919412:
					{
						this.line = global::haxe.lang.Runtime.toInt(@value);
						return @value;
					}
					
					
					case 1292432058:
					{
						this.type = global::haxe.lang.Runtime.toString(@value);
						return @value;
					}
					
					
					case 1454132292:
					{
						this.error_code = global::haxe.lang.Runtime.toString(@value);
						return @value;
					}
					
					
					case 437335495:
					{
						this.message = global::haxe.lang.Runtime.toString(@value);
						return @value;
					}
					
					
					default:
					{
						return base.__hx_setField(field, hash, @value, handleProperties);
					}
					
				}
				
			}
		}
		
		
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			unchecked
			{
				switch (hash)
				{
					case 1183534806:
					{
						return this.column;
					}
					
					
					case 1202919412:
					{
						return this.line;
					}
					
					
					case 1292432058:
					{
						return this.type;
					}
					
					
					case 1454132292:
					{
						return this.error_code;
					}
					
					
					case 437335495:
					{
						return this.message;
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
			unchecked
			{
				switch (hash)
				{
					case 1183534806:
					{
						return ((double) (this.column) );
					}
					
					
					case 1202919412:
					{
						return ((double) (this.line) );
					}
					
					
					default:
					{
						return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
					}
					
				}
				
			}
		}
		
		
		public override void __hx_getFields(global::haxe.root.Array<object> baseArr)
		{
			// This class's field names are pushed before the base class adds its own.
			baseArr.push("column");
			baseArr.push("line");
			baseArr.push("type");
			baseArr.push("error_code");
			baseArr.push("message");
			base.__hx_getFields(baseArr);
		}
		
	}
}
