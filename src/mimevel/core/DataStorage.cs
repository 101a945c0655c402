/*
 * Keeps a nested dynamic data object and a journal of every change made through it, so a batch of
 * writes can later be committed or undone. Reads resolve dotted paths such as "a.b.c" one segment
 * at a time; writes go through search_property, which can create missing parent objects and
 * journals them as fake changes. commit and rollback both empty the journal: commit keeps the data
 * and returns the real changes, while rollback walks the journal backwards restoring old values.
 * calculate_change_hash turns the pending journal into a comparable string by way of hashOf.
 */
using System;
using global::System.Collections.Generic;
using global::haxe.root;

namespace mimevel.core
{
	public class DataStorage : global::haxe.lang.HxObject
	{
		
		public DataStorage(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public DataStorage()
		{
			global::mimevel.core.DataStorage.__hx_ctor_mimevel_core_DataStorage(this);
		}
		
		
		/// <summary>
		/// Starts with an empty data object, an empty journal and writing allowed.
		/// </summary>
		public static void __hx_ctor_mimevel_core_DataStorage(global::mimevel.core.DataStorage __hx_this)
		{
			__hx_this._data = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			__hx_this._changes = new global::haxe.root.Array<object>();
			__hx_this.writeLock = false;
		}
		
		
		/// <summary>
		/// When true, set_property and set_event throw before touching data or journal; setDump
		/// does not check it.
		/// </summary>
		public bool writeLock;
		
		/// <summary>
		/// Replaces the whole data object and drops pending changes, so a later rollback cannot
		/// reach anything recorded before the swap.
		/// </summary>
		public virtual   void setDump(object dump)
		{
			if (dump == null)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Параметр не должен быть нулевым!", null));
			}
			
			this._changes = new global::haxe.root.Array<object>();
			this._data = dump;
		}
		
		
		/// <summary>
		/// Hands out the live object itself, so edits made through it bypass the journal and cannot
		/// be rolled back.
		/// </summary>
		public virtual   object getDump()
		{
			return this._data;
		}
		
		public object _data;
		
		/// <summary>
		/// Ordered journal of Change objects since the last commit, rollback or setDump; order
		/// matters because rollback replays it in reverse.
		/// </summary>
		public global::haxe.root.Array<object> _changes;
		
		/// <summary>
		/// Default read path: the value is returned through CopyObject.copyObject rather than as
		/// the stored reference.
		/// </summary>
		public object get_property(string name)
		{
			return this.getProperty(name, true);
		}
		
		
		/// <summary>
		/// Returns the stored reference itself, so mutating it changes the data without a journal
		/// entry.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public object get_property_unsafe(string name)
		{
			return this.getProperty(name, false);
		}
		
		
		/// <summary>
		/// A path that resolves to null is treated as missing and throws, because set_property
		/// deletes a field instead of storing null.
		/// </summary>
		public virtual   object getProperty(string name, bool safe)
		{
			if (object.ReferenceEquals(name, default(string)) || name.Length == 0)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Параметр не должен быть нулевым!", null));
			}
			
			// Splits "a.b" into ["a", "b"] and walks from the root; a null or empty name has
			// already thrown above.
			object value = this.get(global::haxe.lang.StringExt.split(name, "."));
			if (value == null)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Свойство [", name), "] не найдено!"), null));
			}
			
			if (safe)
			{
				return global::haxe.root.CopyObject.copyObject<object>(value);
			}
			else
			{
				return value;
			}
			
		}
		
		
		/// <summary>
		/// Goes by the same null rule as getProperty: a field present with a null value counts as
		/// absent.
		/// </summary>
		public virtual   bool has_property(string name)
		{
			return ! (( this.get(global::haxe.lang.StringExt.split(name, ".")) == null ));
		}
		
		
		/// <summary>
		/// Stops at the first segment that yields null and returns null; an empty path returns the
		/// root object itself.
		/// </summary>
		public virtual   object get(global::haxe.root.Array<object> path)
		{
			object target = this._data;
			int i = 0;
			while (i < path.length)
			{
				string node = global::haxe.lang.Runtime.toString(path[i]);
				++ i;
				target = global::haxe.root.Reflect.field(target, node);
				if (target == null)
				{
					break;
				}
				
			}
			
			return target;
		}
		
		
		/// <summary>
		/// The lock is checked before the name, so a locked storage reports the lock error even for
		/// an empty name.
		/// </summary>
		public virtual   void set_property(string name, object value)
		{
			if (this.writeLock)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Попытка записи данных в режиме только для чтения!", null));
			}
			
			if (object.ReferenceEquals(name, default(string)) || name.Length == 0)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Параметр не должен быть нулевым!", null));
			}
			
			// With createOnMiss set, missing parents are created and journaled before the new
			// value is compared, e.g. writing "a.b.c" on empty data first adds fake changes for
			// "a" and "a.b".
			global::mimevel.core._DataStorage.PropSearchResult result = this.search_property(this._data, name, true);
			// oldValue stays null when the leaf did not exist, which rollback later reads as
			// "delete this field".
			object oldValue = ( result.exists ? global::haxe.root.Reflect.field(result.holder, result.name) : default(object) );
			// The value is passed through copyObject before comparison and storage.
			@value = global::haxe.root.CopyObject.copyObject<object>(@value);
			// Writing a value equal to the current one records no data change.
			if (global::haxe.lang.Runtime.eq(oldValue, @value))
			{
				return;
			}
			
			this._changes.push(new global::mimevel.core.Change(name, oldValue, @value, "data", default(global::haxe.lang.Null<bool>)));
			// Null means removal: the field is deleted, so readers see it as missing rather than
			// as a null value.
			if (@value == null)
			{
				global::haxe.root.Reflect.deleteField(result.holder, result.name);
			}
			else
			{
				global::haxe.root.Reflect.setField(result.holder, result.name, @value);
			}
			
		}
		
		
		/// <summary>
		/// Records an event in the journal without touching the data; rollback reports it but
		/// restores nothing for it.
		/// </summary>
		public virtual   void set_event(string name, object @value)
		{
			if (this.writeLock)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Попытка записи данных в режиме только для чтения!", null));
			}
			
			if (object.ReferenceEquals(name, default(string)) || name.Length == 0)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Параметр не должен быть нулевым!", null));
			}
			
			object newValue = global::haxe.root.CopyObject.copyObject<object>(@value);
			this._changes.push(new global::mimevel.core.Change(name, default(object), newValue, "event", default(global::haxe.lang.Null<bool>)));
		}
		
		
		/// <summary>
		/// Builds one string from the pending journal, so two runs that made the same changes in
		/// the same order produce the same string, e.g. a data change of "x" to 5 gives
		/// "[data(x=&gt;5)]".
		/// </summary>
		public virtual   string calculate_change_hash()
		{
			string hash = string.Empty;
			global::haxe.root.Array<object> changes = this._changes;
			int i = 0;
			while (i < changes.length)
			{
				global::mimevel.core.Change change = ((global::mimevel.core.Change) (changes[i]) );
				++ i;
				// Any change whose name contains either log substring anywhere is left out of the
				// string.
				if (( global::haxe.lang.StringExt.indexOf(change.name, "turn_command_log", default(global::haxe.lang.Null<int>)) > -1 ) || ( global::haxe.lang.StringExt.indexOf(change.name, "cur_log_rec_idx", default(global::haxe.lang.Null<int>)) > -1 ))
				{
					continue;
				}
				
				// Only type, name and new value go in; the old value and the fake flag do not, so
				// fake parent creations add entries like "[data(a=>{})]".
				hash = global::haxe.lang.Runtime.concat(hash, global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("[", change.type), "("), change.name), "=>"), this.hashOf(change.newValue)), ")]"));
			}
			
			return hash;
		}
		
		
		/// <summary>
		/// Data is already written by the time of commit; this only hands back the non-fake changes
		/// in recorded order and clears the journal.
		/// </summary>
		public virtual   global::haxe.root.Array<object> commit()
		{
			global::haxe.root.Array<object> result = new global::haxe.root.Array<object>();
			global::haxe.root.Array<object> changes = this._changes;
			int i = 0;
			while (i < changes.length)
			{
				global::mimevel.core.Change change = ((global::mimevel.core.Change) (changes[i]) );
				++ i;
				if (( ! change.fake ))
				{
					result.push(change);
				}
				
			}
			
			this._changes = new global::haxe.root.Array<object>();
			return result;
		}
		
		
		/// <summary>
		/// Undoes the journal newest first, so overlapping writes unwind correctly: after x goes
		/// 1→2 then 2→3, the reverse walk restores 2 and then 1.
		/// </summary>
		public virtual   global::haxe.root.Array<object> rollback()
		{
			global::haxe.root.Array<object> result = new global::haxe.root.Array<object>();
			int i = this._changes.length;
			while (( i-- > 0 ))
			{
				global::mimevel.core.Change change = ((global::mimevel.core.Change) (this._changes[i]) );
				// The returned list holds real changes in reverse order; fake ones are still
				// undone below but not returned.
				if (( ! change.fake ))
				{
					result.push(change);
				}
				
				// Events carry no stored data, so only data changes are reverted.
				if (( ! string.Equals(change.type, "data") ))
				{
					continue;
				}
				
				// Resolves without creating anything; because fake parent changes are undone after
				// their children, parents still exist at this point.
				global::mimevel.core._DataStorage.PropSearchResult r = this.search_property(this._data, change.name, false);
				// A null old value means the field did not exist before, so it is removed rather
				// than set to null.
				if (change.oldValue == null)
				{
					global::haxe.root.Reflect.deleteField(r.holder, r.name);
				}
				else
				{
					global::haxe.root.Reflect.setField(r.holder, r.name, change.oldValue);
				}
				
			}
			
			this._changes = new global::haxe.root.Array<object>();
			return result;
		}
		
		
		/// <summary>
		/// Walks every segment except the last, returning the object that holds the leaf and the
		/// leaf name; with createOnMiss false a missing parent yields null instead.
		/// </summary>
		public virtual   global::mimevel.core._DataStorage.PropSearchResult search_property(object target, string name, bool createOnMiss)
		{
			object curr = target;
			global::haxe.root.Array<object> nodes = global::haxe.lang.StringExt.split(name, ".");
			// The last segment becomes the leaf; for "a.b.c" the leaf is "c" and nodes become
			// ["a", "b"].
			string propName = global::haxe.lang.Runtime.toString(nodes.pop().toDynamic());
			string subpath = string.Empty;
			while (nodes.length > 0)
			{
				string node = global::haxe.lang.Runtime.toString(nodes.shift().toDynamic());
				// Accumulates the dotted path walked so far ("a", then "a.b") so each fake change
				// names the container it created.
				subpath = global::haxe.lang.Runtime.concat(subpath, ( (( subpath.Length == 0 )) ? (node) : (global::haxe.lang.Runtime.concat(".", node)) ));
				if (( ! global::haxe.root.Reflect.hasField(curr, node) ))
				{
					if (createOnMiss)
					{
						// The journal records one empty object while a second, separate empty
						// object is stored in the data.
						this._changes.push(new global::mimevel.core.Change(subpath, default(object), new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "data", new global::haxe.lang.Null<bool>(true, true)));
						global::haxe.root.Reflect.setField(curr, node, new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
					}
					else
					{
						return default(global::mimevel.core._DataStorage.PropSearchResult);
					}
					
				}
				
				// Descends into the existing or newly created object for the next segment.
				curr = global::haxe.root.Reflect.field(curr, node);
			}
			
			// The leaf's existence is checked at construction time and recorded in the result.
			return new global::mimevel.core._DataStorage.PropSearchResult(curr, propName);
		}
		
		
		/// <summary>
		/// Produces a stable text form of a value: keys of plain objects are sorted, so field order
		/// does not change the result, e.g. {b: 1.234, a: true} gives "{a: true, b: 1.23}".
		/// </summary>
		public virtual   string hashOf(object target)
		{
			if (target == null)
			{
				return "null";
			}
			
			if (( target is bool ))
			{
				if (global::haxe.lang.Runtime.toBool(target))
				{
					return "true";
				}
				else
				{
					return "false";
				}
				
			}
			
			if (( target is string ))
			{
				return global::haxe.lang.Runtime.toString(target);
			}
			
			// Integer values print as they are, with no rounding.
			if (( ( ( ( target is int ) || ( target is uint ) ) || global::haxe.lang.Runtime.isInt(target) ) ))
			{
				return global::haxe.root.Std.@string(target);
			}
			
			if (( ( ( target is double ) || ( target is int ) ) || ( target is uint ) ))
			{
				// Other numbers are rounded half up to two decimals: 1.234 becomes floor(123.4 +
				// 0.5) / 100 = 1.23.
				return global::haxe.root.Std.@string((global::System.Math.Floor(( ( global::haxe.lang.Runtime.toDouble(target) * 100 ) + 0.5 )) / 100));
			}
			
			// Arrays keep element order and hash each element recursively, e.g. [1, 2] gives "[1,
			// 2]".
			if (( target is global::haxe.root.Array ))
			{
				global::haxe.root.Array a = ((global::haxe.root.Array) (target) );
				global::haxe.root.Array<object> items = new global::haxe.root.Array<object>();
				int i = 0;
				// The length is read dynamically through the runtime because the array type here
				// is untyped.
				while (( global::haxe.lang.Runtime.compare(i, global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(a, "length", 520590566, true))) < 0 ))
				{
					object item = a[i];
					++ i;
					items.push(this.hashOf(item));
				}
				
				return global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("[", items.join(", ")), "]");
			}
			
			// Anything not matched above is treated as an object and its fields enumerated by
			// reflection.
			global::haxe.root.Array<object> keys = global::haxe.root.Reflect.fields(target);
			// Sorting with Reflect.compare makes the output independent of the order fields were
			// added.
			keys.sort(new global::haxe.lang.Closure(typeof(global::haxe.root.Reflect), "compare", 57219237));
			global::haxe.root.Array<object> results = new global::haxe.root.Array<object>();
			int keyIndex = 0;
			while (keyIndex < keys.length)
			{
				string key = global::haxe.lang.Runtime.toString(keys[keyIndex]);
				++ keyIndex;
				results.push(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(key, ": "), this.hashOf(global::haxe.root.Reflect.field(target, key))));
			}
			
			return global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("{", results.join(", ")), "}");
		}
		
		
		/// <summary>
		/// Only the data object accepts a numeric write, as it is the only plain-object field; the
		/// other fields fall through to the base class.
		/// </summary>
		public override   double __hx_setField_f(string field, int hash, double @value, bool handleProperties)
		{
			unchecked
			{
				switch (hash)
				{
					case 1970565641:
					{
						this._data = @value;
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
		/// Assigning the journal goes through the runtime cast into a typed array.
		/// </summary>
		public override   object __hx_setField(string field, int hash, object @value, bool handleProperties)
		{
			unchecked
			{
				switch (hash)
				{
					case 109382276:
					{
						this._changes = global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (@value) ));
						return @value;
					}
					
					
					case 1970565641:
					{
						this._data = @value;
						return @value;
					}
					
					
					case 1349226602:
					{
						this.writeLock = global::haxe.lang.Runtime.toBool(@value);
						return @value;
					}
					
					
					default:
					{
						return base.__hx_setField(field, hash, @value, handleProperties);
					}
					
				}
				
			}
		}
		
		
		/// <summary>
		/// Method names resolve to closures bound to this instance; field names return the current
		/// field value.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			unchecked
			{
				switch (hash)
				{
					case 995001477:
					{
						return new global::haxe.lang.Closure(this, "hashOf", 995001477);
					}
					
					
					case 1487631180:
					{
						return new global::haxe.lang.Closure(this, "search_property", 1487631180);
					}
					
					
					case 522700836:
					{
						return new global::haxe.lang.Closure(this, "rollback", 522700836);
					}
					
					
					case 1194225655:
					{
						return new global::haxe.lang.Closure(this, "commit", 1194225655);
					}
					
					
					case 1088637092:
					{
						return new global::haxe.lang.Closure(this, "calculate_change_hash", 1088637092);
					}
					
					
					case 482283645:
					{
						return new global::haxe.lang.Closure(this, "set_event", 482283645);
					}
					
					
					case 1984634834:
					{
						return new global::haxe.lang.Closure(this, "set_property", 1984634834);
					}
					
					
					case 5144726:
					{
						return new global::haxe.lang.Closure(this, "get", 5144726);
					}
					
					
					case 1598899482:
					{
						return new global::haxe.lang.Closure(this, "has_property", 1598899482);
					}
					
					
					case 1378618123:
					{
						return new global::haxe.lang.Closure(this, "getProperty", 1378618123);
					}
					
					
					case 1548026151:
					{
						return new global::haxe.lang.Closure(this, "get_property_unsafe", 1548026151);
					}
					
					
					case 1632762974:
					{
						return new global::haxe.lang.Closure(this, "get_property", 1632762974);
					}
					
					
					case 351612138:
					{
						return new global::haxe.lang.Closure(this, "getDump", 351612138);
					}
					
					
					case 133610998:
					{
						return new global::haxe.lang.Closure(this, "setDump", 133610998);
					}
					
					
					case 109382276:
					{
						return this._changes;
					}
					
					
					case 1970565641:
					{
						return this._data;
					}
					
					
					case 1349226602:
					{
						return this.writeLock;
					}
					
					
					default:
					{
						return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
					}
					
				}
				
			}
		}
		
		
		public override   double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
		{
			unchecked
			{
				switch (hash)
				{
					case 1970565641:
					{
						return global::haxe.lang.Runtime.toDouble(this._data);
					}
					
					
					default:
					{
						return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
					}
					
				}
				
			}
		}
		
		
		/// <summary>
		/// Converts the untyped argument list to each method's parameter types and calls it;
		/// methods without a result fall through to a null return.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			unchecked
			{
				switch (hash)
				{
					case 995001477:
					{
						return this.hashOf(dynargs[0]);
					}
					
					
					case 1487631180:
					{
						return this.search_property(dynargs[0], global::haxe.lang.Runtime.toString(dynargs[1]), global::haxe.lang.Runtime.toBool(dynargs[2]));
					}
					
					
					case 522700836:
					{
						return this.rollback();
					}
					
					
					case 1194225655:
					{
						return this.commit();
					}
					
					
					case 1088637092:
					{
						return this.calculate_change_hash();
					}
					
					
					case 482283645:
					{
						this.set_event(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
						break;
					}
					
					
					case 1984634834:
					{
						this.set_property(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
						break;
					}
					
					
					case 5144726:
					{
						return this.get(global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[0]) )));
					}
					
					
					case 1598899482:
					{
						return this.has_property(global::haxe.lang.Runtime.toString(dynargs[0]));
					}
					
					
					case 1378618123:
					{
						return this.getProperty(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toBool(dynargs[1]));
					}
					
					
					case 1548026151:
					{
						return this.get_property_unsafe(global::haxe.lang.Runtime.toString(dynargs[0]));
					}
					
					
					case 1632762974:
					{
						return this.get_property(global::haxe.lang.Runtime.toString(dynargs[0]));
					}
					
					
					case 351612138:
					{
						return this.getDump();
					}
					
					
					case 133610998:
					{
						this.setDump(dynargs[0]);
						break;
					}
					
					
					default:
					{
						return base.__hx_invokeField(field, hash, dynargs);
					}
					
				}
				
				return default(object);
			}
		}
		
		
		/// <summary>
		/// Field names are added before the base class's own.
		/// </summary>
		public override   void __hx_getFields(global::haxe.root.Array<object> baseArr)
		{
			baseArr.push("_changes");
			baseArr.push("_data");
			baseArr.push("writeLock");
			base.__hx_getFields(baseArr);
		}
		
	}
}


namespace mimevel.core._DataStorage
{
	/// <summary>
	/// Result of a path lookup: the object holding the leaf, the leaf's name and whether it existed
	/// when looked up.
	/// </summary>
	public class PropSearchResult : global::haxe.lang.HxObject
	{
		
		public PropSearchResult(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public PropSearchResult(object target, string propName)
		{
			global::mimevel.core._DataStorage.PropSearchResult.__hx_ctor_mimevel_core__DataStorage_PropSearchResult(this, target, propName);
		}
		
		
		public static void __hx_ctor_mimevel_core__DataStorage_PropSearchResult(global::mimevel.core._DataStorage.PropSearchResult __hx_this, object target, string propName)
		{
			__hx_this.holder = target;
			__hx_this.name = propName;
			// Computed once here; later set or delete calls do not update it.
			__hx_this.exists = global::haxe.root.Reflect.hasField(target, propName);
		}
		
		
		public bool exists;
		
		public string name;
		
		public object holder;
		
		/// <summary>
		/// The three accessors act directly on holder and name, without any journal entry.
		/// </summary>
		public object get()
		{
			return global::haxe.root.Reflect.field(this.holder, this.name);
		}
		
		
		public void set(object value)
		{
			global::haxe.root.Reflect.setField(this.holder, this.name, value);
		}
		
		
		public void delete()
		{
			global::haxe.root.Reflect.deleteField(this.holder, this.name);
		}
		
		
		public override   double __hx_setField_f(string field, int hash, double @value, bool handleProperties)
		{
			unchecked
			{
				switch (hash)
				{
					case 1179070316:
					{
						this.holder = @value;
						return @value;
					}
					
					
					default:
					{
						return base.__hx_setField_f(field, hash, @value, handleProperties);
					}
					
				}
				
			}
		}
		
		
		public override   object __hx_setField(string field, int hash, object @value, bool handleProperties)
		{
			unchecked
			{
				switch (hash)
				{
					case 1179070316:
					{
						this.holder = @value;
						return @value;
					}
					
					
					case 1224700491:
					{
						this.name = global::haxe.lang.Runtime.toString(@value);
						return @value;
					}
					
					
					case 1071652316:
					{
						this.exists = global::haxe.lang.Runtime.toBool(@value);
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
					case 1792589867:
					{
						return new global::haxe.lang.Closure(this, "delete", 1792589867);
					}
					
					
					case 5741474:
					{
						return new global::haxe.lang.Closure(this, "set", 5741474);
					}
					
					
					case 5144726:
					{
						return new global::haxe.lang.Closure(this, "get", 5144726);
					}
					
					
					case 1179070316:
					{
						return this.holder;
					}
					
					
					case 1224700491:
					{
						return this.name;
					}
					
					
					case 1071652316:
					{
						return this.exists;
					}
					
					
					default:
					{
						return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
					}
					
				}
				
			}
		}
		
		
		public override   double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
		{
			unchecked
			{
				switch (hash)
				{
					case 1179070316:
					{
						return global::haxe.lang.Runtime.toDouble(this.holder);
					}
					
					
					default:
					{
						return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
					}
					
				}
				
			}
		}
		
		
		/// <summary>
		/// Dispatches the three accessors by hash for the runtime's dynamic calls; set and delete
		/// return null.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			unchecked
			{
				switch (hash)
				{
					case 1792589867:
					{
						this.delete();
						break;
					}
					
					
					case 5741474:
					{
						this.set(dynargs[0]);
						break;
					}
					
					
					case 5144726:
					{
						return this.get();
					}
					
					
					default:
					{
						return base.__hx_invokeField(field, hash, dynargs);
					}
					
				}
				
				return default(object);
			}
		}
		
		
		/// <summary>
		/// Field names are added before the base class's own.
		/// </summary>
		public override   void __hx_getFields(global::haxe.root.Array<object> baseArr)
		{
			baseArr.push("holder");
			baseArr.push("name");
			baseArr.push("exists");
			base.__hx_getFields(baseArr);
		}
		
	}
}
