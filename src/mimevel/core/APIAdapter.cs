/*
 * Holds three virtual hooks that reshape definitions, command parameters and change lists. In this
 * class each hook returns its argument unchanged. The dispatch overrides route reflective reads
 * and calls by hash to these hooks, which reach an override in a subclass.
 */
using System;
using haxe.lang;
namespace mimevel.core
{
	public class APIAdapter : haxe.lang.HxObject
	{
		public APIAdapter(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public APIAdapter()
		{
			unchecked
			{
				mimevel.core.APIAdapter.__hx_ctor_mimevel_core_APIAdapter(this);
			}
		}
		
		
		public static   void __hx_ctor_mimevel_core_APIAdapter(mimevel.core.APIAdapter __hx_this)
		{
		}
		
		
		/// <summary>
		/// Returns the same object reference, so callers keep working on the defs they passed in.
		/// </summary>
		public virtual   object transformDefs(object defs)
		{
			
			return defs;
		}
		
		
		/// <summary>
		/// The command name is not used in this class. An override receives it alongside the
		/// parameters.
		/// </summary>
		public virtual   object transformCommandParams(string name, object @params)
		{
			
			return @params;
		}
		
		
		/// <summary>
		/// Returns the same array instance, so later changes by the caller affect the original
		/// list.
		/// </summary>
		public virtual   haxe.root.Array<object> transformChanges(haxe.root.Array<object> changes)
		{
			
			return changes;
		}
		
		
		/// <summary>
		/// Each of the three known hashes yields a closure bound to this instance under the
		/// matching method name.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			#line default
			switch (hash)
			{
				case 2084729079:
				{
					return new haxe.lang.Closure(this, global::haxe.lang.Runtime.undecorate(global::haxe.lang.Runtime.toString("transformChanges")), 2084729079);
				}
				
				
				case 1991612901:
				{
					return new haxe.lang.Closure(this, global::haxe.lang.Runtime.undecorate(global::haxe.lang.Runtime.toString("transformCommandParams")), 1991612901);
				}
				
				
				case 1874055834:
				{
					return new haxe.lang.Closure(this, global::haxe.lang.Runtime.undecorate(global::haxe.lang.Runtime.toString("transformDefs")), 1874055834);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			#line default
		}

		
		public override   object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 2084729079:
				{
					// The untyped argument is cast to a typed Array before the call; a value that
					// is not an Array fails the cast.
					return this.transformChanges(((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (dynargs[0]) ))) ));
				}
				
				
				case 1991612901:
				{
					return this.transformCommandParams(global::haxe.lang.Runtime.toString(dynargs[0]), ((object) (dynargs[1]) ));
				}
				
				
				case 1874055834:
				{
					return this.transformDefs(((object) (dynargs[0]) ));
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
		}
		
	}
}
