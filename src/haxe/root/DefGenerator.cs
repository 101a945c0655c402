namespace haxe.root
{
	/// <summary>
	/// The game definitions (the parsed "defs" asset) and the player's test group. Lookups walk
	/// a key path through the definitions.
	/// </summary>
	public class DefGenerator : global::haxe.lang.HxObject
	{
		
		public DefGenerator(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public DefGenerator(object defs, string group)
		{
			global::haxe.root.DefGenerator.__hx_ctor__DefGenerator(this, defs, group);
		}
		
		
		public static void __hx_ctor__DefGenerator(global::haxe.root.DefGenerator __hx_this, object defs, string group)
		{
			__hx_this.defs = defs;
			__hx_this.group = group;
		}
		
		public object defs;
		
		public string group;
		
		public virtual void setGroup(string group)
		{
			this.group = group;
		}
		
		
		/// <summary>
		/// Follows path from the root of the definitions; a number in the path indexes an array.
		/// Any missing step gives null. Example: ["map_items", "habitat_fire", "size"].
		/// </summary>
		public virtual object searchProperty(global::haxe.root.Array<object> path)
		{
			object current = this.defs;
			int _g = 0;
			while (_g < path.length)
			{
				if (current == null)
				{
					return null;
				}
				
				string key = global::haxe.root.Std.@string(path[_g]);
				_g++;
				global::haxe.root.Array<object> arr = current as global::haxe.root.Array<object>;
				if (arr != null)
				{
					global::haxe.lang.Null<int> index = global::haxe.root.Std.parseInt(key);
					current = (index.hasValue && index.@value >= 0 && index.@value < arr.length) ? arr[index.@value] : null;
				}
				else
				{
					current = global::haxe.root.Reflect.field(current, key);
				}
				
			}
			
			return current;
		}
		
		
		/// <summary>
		/// The ids (keys) of one definitions section, e.g. every map item id for "map_items".
		/// </summary>
		public virtual global::haxe.root.Array<object> list_defs(string name)
		{
			object section = this.searchProperty(new global::haxe.root.Array<object>(new object[]{name}));
			if (section == null)
			{
				return new global::haxe.root.Array<object>();
			}
			
			return global::haxe.root.Reflect.fields(section);
		}
		
		
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			unchecked
			{
				switch (hash)
				{
					// 636370228 is the hash that SharingCommand passes for this name.
					case 1512786909:
					case 636370228:
					{
						return this.searchProperty(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[0]) ))) ));
					}
					
					
					case 2022358479:
					{
						return this.list_defs(global::haxe.lang.Runtime.toString(dynargs[0]));
					}
					
					
					case 673782845:
					{
						this.setGroup(global::haxe.lang.Runtime.toString(dynargs[0]));
						break;
					}
					
					
					default:
					{
						return base.__hx_invokeField(field, hash, dynargs);
					}
					
				}
				
				return null;
			}
		}
		
		
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			unchecked
			{
				switch (hash)
				{
					case 1114002190:
					{
						return this.defs;
					}
					
					
					case 435467071:
					{
						return this.group;
					}
					
					
					default:
					{
						return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
					}
					
				}
				
			}
		}
		
	}
}
