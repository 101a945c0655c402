/*
 * Gathers shared helpers and two command classes. Utils holds static routines for editing arrays,
 * rounding, hashing strings, deep matching and patching of dynamic objects, and checking integer
 * arguments; the checks throw a Russian message, optionally prefixed by a label from the caller.
 * ActionPointOfEntryCommand runs a named command through the Executors registry with quest hooks
 * around it, and it rejects development-only and guild-only commands outside their context.
 * ClearNewTokensCounterCommand checks an optional time argument and resets the stored new-token
 * counter.
 */
#pragma warning disable 109, 114, 219, 429, 168, 162
namespace mimevel {
	
	/// <summary>
	/// Stateless: every member is static and instances carry nothing.
	/// </summary>
	public class Utils : global::haxe.lang.HxObject {
		
		public Utils(global::haxe.lang.EmptyObject empty) {
		}
		
		public Utils() {
			global::mimevel.Utils.__hx_ctor_mimevel_Utils(this);
		}
		
		public static void __hx_ctor_mimevel_Utils(global::mimevel.Utils __hx_this) {
		}
		
		/// <summary>
		/// Sorts in place using ordinal comparison, so order follows UTF-16 code units: uppercase
		/// letters sort before lowercase and no culture rules apply. The sort acts on the array's
		/// internal __a store, limited to the first length slots.
		/// </summary>
		public static void sortStringArray(global::haxe.root.Array<object> a) {
			global::System.Array.Sort(((global::System.Array) (global::haxe.lang.Runtime.getField(a, "__a", 4745537, true)) ), 0, a.length, ((global::System.Collections.IComparer) (global::System.StringComparer.@Ordinal) ));
		}
		
		/// <summary>
		/// Rounds to precision decimal places, or 2 when precision is absent, by scaling, rounding
		/// to an integer and scaling back: 3.14159 with 2 gives 314.159, then 314, then 3.14. A
		/// negative precision makes the factor a fraction, so it rounds to tens and above. The
		/// result is still a double, so values like 3.14 remain binary approximations.
		/// </summary>
		public static double round(double value, global::haxe.lang.Null<int> precision) {
			int _precision = ( (! (precision.hasValue) ) ? (2) : (precision.@value) );
			double factor = global::System.Math.Pow(((double) (10) ), ((double) (_precision) ));
			return ( global::haxe.root.Math.round(( value * factor )) / factor );
		}
		
		/// <summary>
		/// Rounds to two decimals as round does, then the int cast drops the fraction toward zero,
		/// so the rounding step only matters close to an integer. For example, 2.999 gives 300 /
		/// 100 = 3, while 2.994 gives 2.99 and then 2. Negative values are also cut toward zero:
		/// -2.5 gives -250, then -2.5, then -2.
		/// </summary>
		public static int round_and_clip(double value) {
			double factor = global::System.Math.Pow(((double) (10) ), ((double) (2) ));
			return ((int) (( global::haxe.root.Math.round(( value * factor )) / factor )) );
		}
		
		/// <summary>
		/// Empties the array in place with splice, so every holder of the same array sees it empty.
		/// </summary>
		public static void clearArray<T_c>(global::haxe.root.Array<T_c> array) {
			array.splice(0, array.length);
		}
		
		/// <summary>
		/// Returns a new array with every element equal to value by Runtime.eq left out, keeping
		/// order; the input is never changed. A null array gives a new empty array, and an absent
		/// value gives a copy. Example: [1, 2, 1, 3] without 1 gives [2, 3].
		/// </summary>
		public static global::haxe.root.Array<T_c> remove_from_array<T_c>(global::haxe.root.Array<T_c> array, T_c value) {
			if (( array == default(global::haxe.root.Array<T_c>) )) {
				return new global::haxe.root.Array<T_c>(new T_c[]{});
			}
			global::haxe.root.Array<T_c> new_array = new global::haxe.root.Array<T_c>(new T_c[]{});
			{
				int index = 0;
				global::haxe.root.Array<T_c> source = array;
				while (( index < source.length )) {
					T_c elem = source[index];
					++index;
					if (( ! (global::haxe.lang.Runtime.eq(((object) (elem) ), ((object) (value) ))) )) {
						new_array.push(((T_c) (elem) ));
					}
				}
			}
			return new_array;
		}
		
		/// <summary>
		/// Folds the characters as hash * 31 + char code, since (hash &lt;&lt; 5) - hash equals 31
		/// * hash; int arithmetic wraps on overflow in the default unchecked context. Example: "ab"
		/// gives 97, then 97 * 31 + 98 = 3105. The empty string gives 0, and a null string throws
		/// at str.Length.
		/// </summary>
		public static int hashString(global::System.String str) {
			int hash = 0;
			{
				int index = ((int) (0) );
				int length = str.Length;
				while (( index < length )) {
					int i = index++;
					hash = ( ( ( hash << 5 ) - hash ) + ((int) (str[i]) ) );
				}
			}
			return hash;
		}
		
		/// <summary>
		/// Strict deep comparison: at the top level the object may not carry fields the pattern
		/// lacks. Nested levels are compared non-strictly, because matchObject passes no strict
		/// flag when it recurses.
		/// </summary>
		public static bool equals(object object1, object object2) {
			return global::mimevel.Utils.matchObject(((object) (object1) ), ((object) (object2) ), new global::haxe.lang.Null<bool>(true, true));
		}
		
		/// <summary>
		/// Tests whether object fits pattern, picking the rule by the pattern's ValueType index: 1
		/// TInt, 2 TFloat, 3 TBool, 4 TObject, 6 TClass. A null object matches only a null pattern.
		/// A null pattern against a non-null object, and functions, enums and unknown values, all
		/// reach the default and fail. Example: pattern {a: 1} matches {a: 1, b: 2} when not
		/// strict, and fails when strict because b is left over.
		/// </summary>
		public static bool matchObject(object pattern, object @object, global::haxe.lang.Null<bool> strict) {
			bool _strict = ( (! (strict.hasValue) ) ? (false) : (strict.@value) );
			if (( @object == default(object) )) {
				return ( pattern == default(object) );
			}
			global::haxe.root.ValueType pattern_type = global::haxe.root.Type.@typeof(((object) (pattern) ));
			switch (pattern_type.index) {
				case 1:case 3:
				{
					return global::haxe.lang.Runtime.eq(((object) (@object) ), ((object) (pattern) ));
				}
				
				
				// NaN never equals itself, so a NaN pattern is matched by testing the object for
				// NaN instead.
				case 2:
				{
					double v = global::haxe.lang.Runtime.toDouble(((object) (pattern) ));
					if (double.IsNaN(v)) {
						return double.IsNaN(global::haxe.lang.Runtime.toDouble(((object) (@object) )));
					}
					else {
						return global::haxe.lang.Runtime.eq(((object) (@object) ), ((object) (pattern) ));
					}
					
				}
				
				
				case 4:
				{
					// fields starts as the object's field names, and each pattern field found is
					// removed from it, so the names left afterwards are the extra fields that
					// strict mode rejects.
					global::haxe.root.Array<object> fields = global::haxe.root.Reflect.fields(((object) (@object) ));
					{
						int field_index = 0;
						global::haxe.root.Array<object> pattern_fields = global::haxe.root.Reflect.fields(((object) (pattern) ));
						while (( field_index < pattern_fields.length )) {
							object f = pattern_fields[field_index];
							++field_index;
							global::System.String fieldName = ((global::System.String) (f) );
							// A pattern field missing on the object fails at once; remove reports
							// whether the name was present.
							if (( ! (fields.@remove(((object) (fieldName) ))) )) {
								return false;
							}
							if (( ! (global::mimevel.Utils.matchObject(((object) (global::haxe.root.Reflect.field(pattern, fieldName))), ((object) (global::haxe.root.Reflect.field(@object, fieldName))), default(global::haxe.lang.Null<bool>))) )) {
								return false;
							}
						}
					}
					if (( _strict && ( ((int) (fields.length) ) > 0 ) )) {
						return false;
					}
					return true;
				}
				
				
				// Only Array<object> and String classes are compared; an instance of any other
				// class never matches, not even itself.
				case 6:
				{
					global::System.Type class_type = ((global::System.Type) (pattern_type.@params[0]) );
					if (global::System.Object.ReferenceEquals(class_type, typeof(global::haxe.root.Array<object>))) {
						global::haxe.root.Array patternArray = ((global::haxe.root.Array) (pattern) );
						global::haxe.root.Array objectArray = ((global::haxe.root.Array) (@object) );
						int length = ((int) (global::haxe.lang.Runtime.getField_f(patternArray, "length", 520590566, true)) );
						if (( ((int) (length) ) != ( ((int) (global::haxe.lang.Runtime.getField_f(objectArray, "length", 520590566, true)) ) ) )) {
							return false;
						}
						
						// Walks from the last index to the first: index takes the old length while
						// length is decremented, so with length 3 the body compares slots 2, 1 and
						// 0, then stops when index reaches 0. Elements are compared non-strictly.
						while (true) {
							int index = length--;
							if (( ! (( index > 0 )) )) {
								break;
							}
							
							if (( ! (global::mimevel.Utils.matchObject(((object) (patternArray[length])), ((object) (objectArray[length])), default(global::haxe.lang.Null<bool>))) )) {
								return false;
							}
						}
						
						return true;
					}
					else if (global::System.Object.ReferenceEquals(class_type, typeof(global::System.String))) {
						return global::haxe.lang.Runtime.eq(((object) (@object) ), ((object) (pattern) ));
					}
					else {
						return false;
					}
					
				}
				
				
				default:
				{
					return false;
				}
				
			}
			
		}
		
		/// <summary>
		/// Merges patch into object in place, field by field, and the patch itself must be an
		/// anonymous object. A nested anonymous object is merged recursively when the target
		/// already has that field, and the target value must then be an anonymous object too, or it
		/// throws. In every other case the patch value replaces the field, so arrays are replaced
		/// whole and null overwrites. Example: patching {a: {b: 1, c: 2}} with {a: {b: 5}} leaves
		/// {a: {b: 5, c: 2}}. Fields handled before a throw keep their new values.
		/// </summary>
		public static void patchObject(object @object, object patch) {
			if (( ! (global::haxe.root.Type.enumEq<object>(((object) (global::haxe.root.Type.@typeof(((object) (patch) ))) ), ((object) (global::haxe.root.ValueType.TObject) ))) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(@"Patch should be an object", default(global::System.String)));
			}
			{
				int field_index = 0;
				global::haxe.root.Array<object> patch_fields = global::haxe.root.Reflect.fields(((object) (patch) ));
				while (( field_index < patch_fields.length )) {
					object field_item = patch_fields[field_index];
					++field_index;
					global::System.String fieldName = ((global::System.String) (field_item) );
					object patchField = ((object) (global::haxe.root.Reflect.field(patch, fieldName)) );
					if (( global::haxe.lang.Runtime.toInt(global::haxe.root.Type.@typeof(((object) (patchField) )).index) == 4 )) {
						if (((bool) (global::haxe.root.Reflect.hasField(@object, fieldName)) )) {
							object nestedObject = ((object) (global::haxe.root.Reflect.field(@object, fieldName)) );
							if (( ! (global::haxe.root.Type.enumEq<object>(((object) (global::haxe.root.Type.@typeof(((object) (nestedObject) ))) ), ((object) (global::haxe.root.ValueType.TObject) ))) )) {
								throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(@"Value you are trying to patch with an object must be an object as well", default(global::System.String)));
							}
							global::mimevel.Utils.patchObject(((object) (nestedObject) ), ((object) (patchField) ));
						}
						else {
							global::haxe.root.Reflect.setField(@object, fieldName, ((object) (patchField) ));
						}
						
					}
					else {
						global::haxe.root.Reflect.setField(@object, fieldName, ((object) (patchField) ));
					}
				}
			}
		}
		
		/// <summary>
		/// True for int and uint values and for anything Runtime.isInt accepts; a double counts
		/// only with no fractional part, so 3.0 is true and 3.5 false. NaN and infinities give NaN
		/// for % 1 and are false, as are strings and other non-numbers.
		/// </summary>
		public static bool isInteger(object value) {
			if (( ( ! (((bool) ((value is int) )) ) ) && ( ( ! (((bool) ((value is uint) )) ) ) && ( ! (global::haxe.lang.Runtime.isInt(((object) (value) ))) ) ) )) {
				if (((bool) (( ((bool) ((value is double) )) || ((bool) ((value is int) )) || ((bool) ((value is uint) )) )) )) {
					return ( ( global::haxe.lang.Runtime.toDouble(((object) (value) )) % 1 ) == 0 );
				}
				else {
					return false;
				}
				
			}
			else {
				return true;
			}
			
		}
		
		/// <summary>
		/// Throws unless number passes the same test as isInteger; the message says the value must
		/// be an integer and is prefixed by info and ". " when info is not null.
		/// </summary>
		public static void check_int(object number, global::System.String info) {
			if (( ( ! (((bool) ((number is int) )) ) ) && ( ( ! (((bool) ((number is uint) )) ) ) && ( ! (global::haxe.lang.Runtime.isInt(((object) (number) ))) ) ) )) {
				if (( ( ( ! (((bool) ((number is double) )) ) ) && ( ( ! (((bool) ((number is int) )) ) ) && ( ! (((bool) ((number is uint) )) ) ) ) ) || ( ( global::haxe.lang.Runtime.toDouble(((object) (number) )) % 1 ) != 0 ) )) {
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(( (( ! (global::System.String.Equals(info, default(global::System.String))) )) ? (global::haxe.lang.Runtime.concat(info, ". ")) : (@"") ), @"Значение должно быть целым числом."), default(global::System.String)));
				}
				
			}
			
		}
		
		/// <summary>
		/// Adds a lower bound of 1 to the integer test, so 0, -3 and 2.5 throw while 4.0 passes.
		/// The two tests throw different messages, so the message tells which rule failed.
		/// </summary>
		public static void check_int_positive(object number, global::System.String info) {
			if (( ( ! (((bool) ((number is int) )) ) ) && ( ( ! (((bool) ((number is uint) )) ) ) && ( ! (global::haxe.lang.Runtime.isInt(((object) (number) ))) ) ) )) {
				if (( ( ( ! (((bool) ((number is double) )) ) ) && ( ( ! (((bool) ((number is int) )) ) ) && ( ! (((bool) ((number is uint) )) ) ) ) ) || ( ( global::haxe.lang.Runtime.toDouble(((object) (number) )) % 1 ) != 0 ) )) {
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(( (( ! (global::System.String.Equals(info, default(global::System.String))) )) ? (global::haxe.lang.Runtime.concat(info, ". ")) : (@"") ), @"Значение должно быть натуральным числом."), default(global::System.String)));
				}
				
			}
			
			if (( global::haxe.lang.Runtime.compare(((object) (number) ), ((object) (1) )) < 0 )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(( (( ! (global::System.String.Equals(info, default(global::System.String))) )) ? (global::haxe.lang.Runtime.concat(info, ". ")) : (@"") ), @"Значение не может быть меньше 1."), default(global::System.String)));
			}
			
		}
		
		/// <summary>
		/// Same as check_int_positive, but with 0 allowed, so only negative or fractional values
		/// throw.
		/// </summary>
		public static void check_int_positive_or_0(object number, global::System.String info) {
			if (( ( ! (((bool) ((number is int) )) ) ) && ( ( ! (((bool) ((number is uint) )) ) ) && ( ! (global::haxe.lang.Runtime.isInt(((object) (number) ))) ) ) )) {
				if (( ( ( ! (((bool) ((number is double) )) ) ) && ( ( ! (((bool) ((number is int) )) ) ) && ( ! (((bool) ((number is uint) )) ) ) ) ) || ( ( global::haxe.lang.Runtime.toDouble(((object) (number) )) % 1 ) != 0 ) )) {
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(( (( ! (global::System.String.Equals(info, default(global::System.String))) )) ? (global::haxe.lang.Runtime.concat(info, ". ")) : (@"") ), @"Значение должно быть натуральным числом."), default(global::System.String)));
				}
				
			}
			
			if (( global::haxe.lang.Runtime.compare(((object) (number) ), ((object) (0) )) < 0 )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(( (( ! (global::System.String.Equals(info, default(global::System.String))) )) ? (global::haxe.lang.Runtime.concat(info, ". ")) : (@"") ), @"Значение не может быть меньше 0."), default(global::System.String)));
			}
			
		}
		
	}
	
}


namespace mimevel.commands {
	public class ActionPointOfEntryCommand : global::haxe.lang.HxObject {
		
		public ActionPointOfEntryCommand(global::haxe.lang.EmptyObject empty) {
		}
		
		public ActionPointOfEntryCommand() {
			global::mimevel.commands.ActionPointOfEntryCommand.__hx_ctor_mimevel_commands_ActionPointOfEntryCommand(this);
		}
		
		public static void __hx_ctor_mimevel_commands_ActionPointOfEntryCommand(global::mimevel.commands.ActionPointOfEntryCommand __hx_this) {
		}
		
		/// <summary>
		/// Runs one named command. The quest pre-action hook runs first, before any check, so it
		/// also fires for commands rejected below. A development-only command is refused unless the
		/// env info "env" equals development. The name must be registered in Executors, and a
		/// binding marked onlyInGuild needs guild membership, except for
		/// Guild_UseGuildServiceResultCommand. An executor class is preferred over an executor
		/// function, and a binding with neither throws with code executor_not_found. The
		/// post-action hook runs only when execution returns without throwing.
		/// </summary>
		public virtual void execute(global::System.String command_name, object args) {
			new global::mimevel.commands.PreactionQuestCommand().execute(command_name, ((object) (args) ));
			if (( global::mimevel.core.Executors.IsDevelopmentCommand(((global::System.String) (command_name) )) && ( ! (global::haxe.lang.Runtime.eq(((object) (global::haxe.root.globals.context.env.getInfo("env")) ), ((object) ("development") ))) ) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(@"Forbidden command ", ((global::System.String) (command_name) )), default(global::System.String)));
			}
			
			if (((bool) (global::mimevel.core.Executors.isRegistered(((global::System.String) (command_name) ))) )) {
				if (( ! (global::mimevel.core.Executors.isRegistered(((global::System.String) (command_name) ))) )) {
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"Для данного типа ", ((global::System.String) (command_name) )), @" не установлен исполнитель!"), @"guild_command_execution_not_in_guild"));
				}
				
				global::mimevel.core.ExecutorRecord binding = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, ((global::System.String) (command_name) ))) );
				if (( binding.onlyInGuild && ( ! (global::System.String.Equals(@"Guild_UseGuildServiceResultCommand", command_name)) && ( ! (global::haxe.root.globals.context.player.guild.isInGuild()) ) ) )) {
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"Попытка выполнения команды ", command_name), @" не в гильдии"), @"guild_command_execution_not_in_guild"));
				}
				
				if (( ! (global::haxe.lang.Runtime.typeEq(binding.executorClass, default(global::System.Type))) )) {
					global::mimevel.core.Executors.instance.getExecutor(((global::System.String) (command_name) )).execute(((object) (args) ));
					global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat(@"execute class ", ((global::System.String) (command_name) )));
				}
				else if (( binding.executorFunction != default(object) )) {
					global::haxe.root.Reflect.callMethod(default(object), ((object) (binding.executorFunction) ), new global::haxe.root.Array<object>(new object[]{((object) (args) )}));
					global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat(@"execute func ", ((global::System.String) (command_name) )));
				}
				else {
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"Для данного типа ", ((global::System.String) (command_name) )), @" некорректная запись!"), @"executor_not_found"));
				}
				
			}
			else {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(@"No executor for command ", ((global::System.String) (command_name) )), default(global::System.String)));
			}
			
			new global::mimevel.commands.PostactionQuestCommand().execute(command_name, ((object) (args) ));
		}
		
		/// <summary>
		/// Runs the pre-action quest hook alone, with no checks and no execution.
		/// </summary>
		public void preexecute(global::System.String command_name, object command_params) {
			new global::mimevel.commands.PreactionQuestCommand().execute(command_name, ((object) (command_params) ));
		}
		
		/// <summary>
		/// Runs the post-action quest hook alone, with no checks and no execution.
		/// </summary>
		public void postexecute(global::System.String command_name, object command_params) {
			new global::mimevel.commands.PostactionQuestCommand().execute(command_name, ((object) (command_params) ));
		}
		
		/// <summary>
		/// Dynamic reads of the three method names return closures bound to this instance.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 989057493:
				{
					return new global::haxe.lang.Closure(this, "postexecute", 989057493);
				}
				
				
				case 1829323890:
				{
					return new global::haxe.lang.Closure(this, "preexecute", 1829323890);
				}
				
				
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", 1275922997);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Dynamic calls take the command name and its arguments by position and return null.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			switch (hash) {
				case 989057493:
				{
					this.postexecute(global::haxe.lang.Runtime.toString(dynargs[0]), ((object) (dynargs[1]) ));
					break;
				}
				
				
				case 1829323890:
				{
					this.preexecute(global::haxe.lang.Runtime.toString(dynargs[0]), ((object) (dynargs[1]) ));
					break;
				}
				
				
				case 1275922997:
				{
					this.execute(global::haxe.lang.Runtime.toString(dynargs[0]), ((object) (dynargs[1]) ));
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
	
}


namespace mimevel.commands {
	/// <summary>
	/// Resets the stored token counters once the optional args.time has been checked.
	/// </summary>
	public class ClearNewTokensCounterCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object> {
		
		public ClearNewTokensCounterCommand(global::haxe.lang.EmptyObject empty) {
		}
		
		public ClearNewTokensCounterCommand() {
			global::mimevel.commands.ClearNewTokensCounterCommand.__hx_ctor_mimevel_commands_ClearNewTokensCounterCommand(((global::mimevel.commands.ClearNewTokensCounterCommand) (this) ));
		}
		
		public static void __hx_ctor_mimevel_commands_ClearNewTokensCounterCommand(global::mimevel.commands.ClearNewTokensCounterCommand __hx_this) {
		}
		
		/// <summary>
		/// The generic interface cast returns this same instance.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>() {
			return ((object) (this) );
		}
		
		/// <summary>
		/// Both checks run before any write, so a bad time leaves the two storage entries
		/// untouched. A time must be a double, int or uint, so a string such as "5" is rejected.
		/// When the checks pass, tokens.new_count becomes 0 and tokens.last_dragon_id an empty
		/// string.
		/// </summary>
		public virtual void execute(object args) {
			// time is optional; when present, the check after the type check requires it to be
			// greater than 0.
			bool has_time = ((bool) (global::haxe.root.Reflect.hasField(args, "time")) );
			bool not_number = false;
			if (has_time) {
				bool is_number = false;
				object time = ((object) (global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)) );
				is_number = ((bool) ((time is double) )) || ((bool) ((time is int) )) || ((bool) ((time is uint) ));
				not_number = ! (is_number);
			}
			
			if (( has_time && not_number )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(@"args.time: Значение должно быть числом", default(global::System.String)));
			}
			
			if (( has_time && global::haxe.lang.Runtime.compare(((object) (global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)) ), ((object) (0) )) <= 0 )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(@"args.time: Значение должно быть больше 0", default(global::System.String)));
			}
			
			global::haxe.root.globals.context.storage.set_property(@"tokens.new_count", ((object) (0) ));
			global::haxe.root.globals.context.storage.set_property(@"tokens.last_dragon_id", ((object) (@"") ));
		}
		
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", 1275922997);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			switch (hash) {
				case 1275922997:
				{
					// Only execute is reachable by dynamic call here, with args taken from the
					// first slot.
					this.execute(((object) (dynargs[0]) ));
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
	
}
