/*
 * Handles a click on a map item. execute first checks the fields of the argument object. When
 * can_help is true, it hands the whole object to the collect_friend executor. Otherwise it finds
 * the clicked item's definition and current state, and calls the handler whose name is stored in
 * that state's on_click.method. Handlers live in the methods table, which the constructor fills
 * with eleven function objects kept in static per-class slots, so constructions share them. Five
 * of the nested handlers forward args to a named executor from the Executors registry after
 * registration and guild checks, and two call map upgrade and crop picking directly.
 */
using System;


#pragma warning disable 109


namespace mimevel.commands.first_line {
	public partial class ClickCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand<object> {
		/// <summary>
		/// Skips all setup, so methods stays null and the on_click route in execute has no table to
		/// look names up in. It stays that way until something assigns methods, for example through
		/// __hx_setField.
		/// </summary>
		public ClickCommand(global::haxe.lang.EmptyObject empty) {
		}
		
		
		/// <summary>
		/// Delegates to the static builder, so the methods table exists before any call to execute
		/// can reach the on_click route.
		/// </summary>
		public ClickCommand() {
			global::mimevel.commands.first_line.ClickCommand.__hx_ctor_mimevel_commands_first_line_ClickCommand(this);
		}
		
		
		/// <summary>
		/// Builds the handler table for one instance. Each handler class keeps one instance in its
		/// static __hx_current; the builder reuses whatever that slot holds and creates and stores
		/// an instance only when it is null. The table built at the end then reads every handler
		/// from those same slots.
		/// </summary>
		public static void __hx_ctor_mimevel_commands_first_line_ClickCommand(global::mimevel.commands.first_line.ClickCommand __hx_this) {
			// The same check-then-create pattern repeats for each handler class below. Without the
			// store into __hx_current, the table at the end would read null for that handler and
			// an on_click naming it would find nothing to invoke.
			global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_28__Fun collectCached = default(global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_28__Fun);
			if (( global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_28__Fun.__hx_current != null )) {
				collectCached = global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_28__Fun.__hx_current;
			}
			else {
				collectCached = new global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_28__Fun();
				global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_28__Fun.__hx_current = collectCached;
			}
			global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_28__Fun collect = collectCached;
			global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_33__Fun completeCleanCached = default(global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_33__Fun);
			if (( global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_33__Fun.__hx_current != null )) {
				completeCleanCached = global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_33__Fun.__hx_current;
			}
			else {
				completeCleanCached = new global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_33__Fun();
				global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_33__Fun.__hx_current = completeCleanCached;
			}
			global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_33__Fun completeClean = completeCleanCached;
			global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_38__Fun completeDragonQuestCached = default(global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_38__Fun);
			if (( global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_38__Fun.__hx_current != null )) {
				completeDragonQuestCached = global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_38__Fun.__hx_current;
			}
			else {
				completeDragonQuestCached = new global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_38__Fun();
				global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_38__Fun.__hx_current = completeDragonQuestCached;
			}
			global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_38__Fun completeDragonQuest = completeDragonQuestCached;
			global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_43__Fun completeCleanDragonCached = default(global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_43__Fun);
			if (( global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_43__Fun.__hx_current != null )) {
				completeCleanDragonCached = global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_43__Fun.__hx_current;
			}
			else {
				completeCleanDragonCached = new global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_43__Fun();
				global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_43__Fun.__hx_current = completeCleanDragonCached;
			}
			global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_43__Fun completeCleanDragon = completeCleanDragonCached;
			// The upgrade handler is cached like the rest, although its body calls the map
			// directly instead of going through the Executors registry.
			global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_48__Fun completeUpgradeCached = default(global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_48__Fun);
			if (( global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_48__Fun.__hx_current != null )) {
				completeUpgradeCached = global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_48__Fun.__hx_current;
			}
			else {
				completeUpgradeCached = new global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_48__Fun();
				global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_48__Fun.__hx_current = completeUpgradeCached;
			}
			global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_48__Fun completeUpgrade = completeUpgradeCached;
			global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_53__Fun completeBuildCached = default(global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_53__Fun);
			if (( global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_53__Fun.__hx_current != null )) {
				completeBuildCached = global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_53__Fun.__hx_current;
			}
			else {
				completeBuildCached = new global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_53__Fun();
				global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_53__Fun.__hx_current = completeBuildCached;
			}
			global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_53__Fun completeBuild = completeBuildCached;
			// Last of the nested handler classes; the crop handler also bypasses the registry and
			// calls the map itself.
			global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_58__Fun pickCropCached = default(global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_58__Fun);
			if (( global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_58__Fun.__hx_current != null )) {
				pickCropCached = global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_58__Fun.__hx_current;
			}
			else {
				pickCropCached = new global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_58__Fun();
				global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_58__Fun.__hx_current = pickCropCached;
			}
			global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_58__Fun pickCrop = pickCropCached;
			// These four handler types sit at namespace level rather than nested in ClickCommand,
			// as the single underscore in their names shows. They are cached through their own
			// __hx_current slots in exactly the same way.
			global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_63__Fun fun63Cached = default(global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_63__Fun);
			if (( global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_63__Fun.__hx_current != null )) {
				fun63Cached = global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_63__Fun.__hx_current;
			}
			else {
				fun63Cached = new global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_63__Fun();
				global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_63__Fun.__hx_current = fun63Cached;
			}
			global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_63__Fun fun63 = fun63Cached;
			global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_68__Fun fun68Cached = default(global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_68__Fun);
			if (( global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_68__Fun.__hx_current != null )) {
				fun68Cached = global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_68__Fun.__hx_current;
			}
			else {
				fun68Cached = new global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_68__Fun();
				global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_68__Fun.__hx_current = fun68Cached;
			}
			global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_68__Fun fun68 = fun68Cached;
			global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_74__Fun fun74Cached = default(global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_74__Fun);
			if (( global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_74__Fun.__hx_current != null )) {
				fun74Cached = global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_74__Fun.__hx_current;
			}
			else {
				fun74Cached = new global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_74__Fun();
				global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_74__Fun.__hx_current = fun74Cached;
			}
			global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_74__Fun fun74 = fun74Cached;
			global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_79__Fun fun79Cached = default(global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_79__Fun);
			if (( global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_79__Fun.__hx_current != null )) {
				fun79Cached = global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_79__Fun.__hx_current;
			}
			else {
				fun79Cached = new global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_79__Fun();
				global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_79__Fun.__hx_current = fun79Cached;
			}
			global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_79__Fun fun79 = fun79Cached;
			// Pairs each field hash in the first array with the handler at the same index in the
			// second, so an insertion must go into both arrays at matching positions. The hash
			// array is kept in ascending order. The two empty arrays give the table no unboxed int
			// or float fields.
			__hx_this.methods = new global::haxe.lang.DynamicObject(new int[]{287532270, 354873302, 654141436, 1235022824, 1284315087, 1460505155, 1526844762, 1721748648, 2000613540, 2109222920, 2111645685}, new object[]{global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_58__Fun.__hx_current, global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_48__Fun.__hx_current, global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_38__Fun.__hx_current, global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_53__Fun.__hx_current, global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_43__Fun.__hx_current, global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_33__Fun.__hx_current, global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_74__Fun.__hx_current, global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_28__Fun.__hx_current, global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_79__Fun.__hx_current, global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_63__Fun.__hx_current, global::mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_68__Fun.__hx_current}, new int[]{}, new double[]{});
		}
		
		
		/// <summary>
		/// Returns this object unchanged for every type argument; no conversion or copy is made.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>() {
			return this;
		}
		
		
		/// <summary>
		/// Validation runs first and in full: any failing check throws before any executor, storage
		/// read or handler runs, so a bad click leaves game state untouched. After the checks,
		/// exactly one of two routes runs: the can_help executor route, or the item's on_click
		/// handler.
		/// </summary>
		public virtual void execute(object args) {
			// archipelago_id is required and must be a string; this method reads it for validation
			// only and passes it on inside args.
			if ((!global::haxe.root.Reflect.hasField(args, "archipelago_id"))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.archipelago_id: Отсутствует обязательное поле : archipelago_id", default(string)));
			}
			
			if ((!( (global::haxe.lang.Runtime.getField(args, "archipelago_id", 1064340661, true) is string) ))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.archipelago_id: Значение должно быть строкой", default(string)));
			}
			
			// can_help is optional: an absent field passes. A present non-boolean value, such as
			// the string "true", throws.
			if (( global::haxe.root.Reflect.hasField(args, "can_help") && (!( (global::haxe.lang.Runtime.getField(args, "can_help", 1401036944, true) is bool) )) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.can_help: Значение должно быть булевым", default(string)));
			}
			
			// item_id is required; the presence test comes before the type tests so a missing
			// field gets its own message.
			if ((!global::haxe.root.Reflect.hasField(args, "item_id"))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", default(string)));
			}
			
			// Accepts item_id as an integer when it is boxed as int or uint, or when the runtime's
			// own integer test accepts it. For example, a boxed 12 passes here and the fallback
			// below is skipped.
			bool isInt = false;
			object itemIdValue = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
			isInt = ( ( ( itemIdValue is int ) || ( itemIdValue is uint ) ) || global::haxe.lang.Runtime.isInt(itemIdValue) );
			bool notInt = (!isInt);
			bool notWholeNumber = false;
			// Fallback for values not accepted as integers: a numeric value still counts when it
			// has no fractional part. For example, 12.0 gives 12.0 % 1 == 0 and passes, 12.5 gives
			// 0.5 and fails, and the string "12" is not numeric and fails.
			if (notInt) {
				bool isNumber = false;
				object itemIdNumber = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
				isNumber = ( ( itemIdNumber is double ) || ( ( itemIdNumber is int ) || ( itemIdNumber is uint ) ) );
				bool isWhole = false;
				if (isNumber) {
					// The field is read again and converted to double, so an int or uint that
					// reached this branch also goes through the remainder test.
					isWhole = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true)) % 1 ) == 0 );
				}
				
				bool isWholeNumber = ( isNumber && isWhole );
				notWholeNumber = (!isWholeNumber);
			}
			
			// Throws only when both the integer test and the whole-number test fail.
			bool invalidItemId = ( notInt && notWholeNumber );
			if (invalidItemId) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", default(string)));
			}
			
			// Reads item_id as a double and truncates it to int before comparing, so 0 and -3
			// throw while 7 and 7.0 both become 7 and pass. Later uses of item_id apply the same
			// int cast.
			if (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) <= 0)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", default(string)));
			}
			
			// skip_tutorial is optional and, when present, must be boolean; nothing else in this
			// method reads it.
			if (( global::haxe.root.Reflect.hasField(args, "skip_tutorial") && (!( (global::haxe.lang.Runtime.getField(args, "skip_tutorial", 378874014, true) is bool) )) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.skip_tutorial: Значение должно быть булевым", default(string)));
			}
			
			// time is optional, but a present value must be a boxed double, int or uint. For
			// example, the string "30" throws here, while 30 and 30.5 pass to the sign check
			// below.
			bool hasTime = global::haxe.root.Reflect.hasField(args, "time");
			bool timeNotNumber = false;
			if (hasTime) {
				bool timeIsNumber = false;
				object timeValue = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				timeIsNumber = ( ( timeValue is double ) || ( ( timeValue is int ) || ( timeValue is uint ) ) );
				timeNotNumber = (!timeIsNumber);
			}
			
			bool invalidTime = ( hasTime && timeNotNumber );
			if (invalidTime) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
			}
			
			// This check runs only when "time" is present, matching the earlier check that treats
			// it as optional.
			if ((hasTime && (int) (global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ( (int) (0) ))) <= 0)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
			}
			
			// When can_help reads as true, the click is treated as helping and dispatched to the
			// collect_friend executor with the full args. The return at the end of this block
			// means the item's own on_click handler is not run as well.
			if (global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.lang.Runtime.getField(args, "can_help", 1401036944, true)).@value) {
				string executorType = "collect_friend";
				// The executor must be registered before its record is read; otherwise this throws
				// naming the type.
				if ((!global::mimevel.core.Executors.isRegistered(executorType))) {
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", executorType), " не установлен исполнитель!"), "guild_command_execution_not_in_guild"));
				}
				
				// The record comes from the registry's classBindings, keyed by the executor type
				// string.
				global::mimevel.core.ExecutorRecord record = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, executorType)) );
				// Because executorType is always collect_friend here, the comparison with the
				// fixed command name never matches. So the player must be in a guild whenever the
				// record's onlyInGuild flag is set.
				if (( record.onlyInGuild && (!string.Equals("Guild_UseGuildServiceResultCommand", executorType)) )) {
					if ((!global::haxe.root.globals.context.player.guild.isInGuild())) {
						throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Попытка выполнения команды ", executorType), " не в гильдии"), "guild_command_execution_not_in_guild"));
					}
					
				}
				
				// A bound executor class takes precedence over a bound function. When both are
				// set, only the class instance's execute runs.
				if ((!global::haxe.lang.Runtime.typeEq(record.executorClass, default(global::haxe.lang.Class)))) {
					global::mimevel.core.Executors.instance.getExecutor(executorType).execute(args);
					// The log line is written only after the executor returns, so an exception
					// thrown by the executor skips it.
					global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute class ", executorType));
				}
				else if ((record.executorFunction != default(global::haxe.lang.Function))) {
					// The function route wraps args in a one-element array and calls the function
					// with a null receiver, so the function gets the same object the class route
					// would.
					global::haxe.root.Array<object> callArgs = new global::haxe.root.Array<object>(new object[]{args});
					global::haxe.root.Reflect.callMethod(((object) (default(global::haxe.lang.DynamicObject)) ), record.executorFunction, callArgs);
					global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute func ", executorType));
				}
				else {
					// A registered record with neither a class nor a function is rejected with the
					// executor_not_found code.
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", executorType), " некорректная запись!"), "executor_not_found"));
				}
				
				// Ends the can_help route before any storage or definition lookup.
				return;
			}
			
			// Reads the clicked item's stored data from a path built from the truncated item_id.
			// For example, item_id 42 reads "map.items.42".
			object item = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ))), false);
			// Looks up the item's definition under map_items by its type_id converted to a string.
			// For example, type_id 301 searches ["map_items", "301"].
			object itemDef = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true))}));
			// The definition's states array is indexed by the item's current state.state_id,
			// truncated to int. The on_click entry of that state decides what a click does, so
			// state 0 and state 2 of the same item can call different handlers.
			object onClick = global::haxe.lang.Runtime.getField(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(itemDef, "states", 100391234, true)) ))) )[((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(item, "state", 67859985, true), "state_id", 1602706569, true)) )], "on_click", 1868449256, true);
			// A state without on_click makes the click do nothing. Otherwise on_click.method is
			// looked up by name in the methods table and invoked with 0.0 in the float slot and
			// args in the object slot, so the handler's own argument selection picks args.
			if ((onClick != default(object))) {
				((global::haxe.lang.Function) (global::haxe.root.Reflect.field(((object) (this.methods) ), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(onClick, "method", 156956385, true)))) ).__hx_invoke1_o(0.0, args);
			}
			
		}
		
		
		/// <summary>
		/// The one field this class handles is methods: a double written to it is stored boxed in
		/// place of the table. Every other hash is passed to the base class.
		/// </summary>
		public override double __hx_setField_f(string @field, int hash, double value, bool handleProperties) {
			#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
			switch (hash) {
				case 641535602: {
					this.methods = value;
					return value;
				}
			}
			
			#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
			return base.__hx_setField_f(@field, hash, value, handleProperties);
		}
		
		
		/// <summary>
		/// Dynamic writes can replace the whole methods table; later on_click dispatches in execute
		/// then look names up in the new object.
		/// </summary>
		public override object __hx_setField(string @field, int hash, object value, bool handleProperties) {
			#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
			switch (hash) {
				case 641535602: {
					this.methods = value;
					return value;
				}
			}
			
			#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
			return base.__hx_setField(@field, hash, value, handleProperties);
		}
		
		
		/// <summary>
		/// Dynamic reads of execute return a new Closure bound to this instance on each read, and
		/// reads of methods return the table itself. Anything else falls back to the base class.
		/// </summary>
		public override object __hx_getField(string @field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
			switch (hash) {
				case 1275922997: {
					return new global::haxe.lang.Closure(this, "execute", 1275922997);
				}
				
				case 641535602: {
					return this.methods;
				}
				
				default: {
					return base.__hx_getField(@field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
		}
		
		
		/// <summary>
		/// A numeric read of methods converts the table through the runtime's double conversion
		/// rather than failing here.
		/// </summary>
		public override double __hx_getField_f(string @field, int hash, bool throwErrors, bool handleProperties) {
			#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
			switch (hash) {
				case 641535602: {
					return global::haxe.lang.Runtime.toDouble(this.methods);
				}
			}
			
			#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
			return base.__hx_getField_f(@field, hash, throwErrors, handleProperties);
		}
		
		
		/// <summary>
		/// Dynamic calls to execute pass only the first element of the argument array. Because
		/// execute returns nothing, the call yields null after the break.
		/// </summary>
		public override object __hx_invokeField(string @field, int hash, global::haxe.root.Array dynargs) {
			#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
			switch (hash) {
				case 1275922997: {
					this.execute(dynargs[0]);
					break;
				}
				
				default: {
					return base.__hx_invokeField(@field, hash, dynargs);
				}
				
			}
			
			#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
			return default(object);
		}
		
		
		/// <summary>
		/// Reports methods as a field of this class before the base class adds its own names.
		/// </summary>
		public override void __hx_getFields(global::haxe.root.Array<object> baseArr) {
			#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
			baseArr.push("methods");
			#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
			base.__hx_getFields(baseArr);
		}
		
		
		/// <summary>
		/// Per-instance handler table keyed by field hash. The table object belongs to this
		/// instance, but the handler objects in it come from the shared static slots.
		/// </summary>
		public object methods;
		
		/// <summary>
		/// Handler that forwards args to the collect executor, with the same registration, guild
		/// and class-before-function rules as the can_help route in execute.
		/// </summary>
		public class ___hx_ctor_mimevel_commands_first_line_ClickCommand_28__Fun : global::haxe.lang.Function {
			public    ___hx_ctor_mimevel_commands_first_line_ClickCommand_28__Fun() : base(1, 0) {
			}
			
			
			/// <summary>
			/// Shared slot read and filled by the ClickCommand builder; it holds at most one
			/// instance of this handler at a time.
			/// </summary>
			public static global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_28__Fun __hx_current;
			
			public override object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
				// The runtime passes a number in the float slot and marks the object slot
				// undefined when the argument is numeric. Only then is the float taken as args;
				// calls from execute always supply the object slot.
				object args = ( ( __fn_dyn1 == global::haxe.lang.Runtime.undefined ) ? ((object) (__fn_float1) ) : ((object) (__fn_dyn1) ) );
				#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
				// An unregistered collect type throws before classBindings is touched.
				if ((!global::mimevel.core.Executors.isRegistered("collect"))) {
					#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", "collect"), " не установлен исполнитель!"), "guild_command_execution_not_in_guild"));
				}
				
				#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
				global::mimevel.core.ExecutorRecord record = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, "collect")) );
				#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
				// The guild requirement applies only when the record sets onlyInGuild; otherwise
				// players outside a guild may collect too.
				if (record.onlyInGuild) {
					#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
					bool notInGuild = default(bool);
					#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
					notInGuild = (!global::haxe.root.globals.context.player.guild.isInGuild());
					#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
					if (notInGuild) {
						#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
						throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Попытка выполнения команды ", "collect"), " не в гильдии"), "guild_command_execution_not_in_guild"));
					}
					
				}
				
				#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
				// As in execute, a bound class wins over a bound function, and the log follows the
				// executor call.
				if ((!global::haxe.lang.Runtime.typeEq(record.executorClass, default(global::haxe.lang.Class)))) {
					#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
					global::mimevel.core.Executors.instance.getExecutor("collect").execute(args);
					#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
					global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute class ", "collect"));
				}
				else if ((record.executorFunction != default(global::haxe.lang.Function))) {
					#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
					global::haxe.root.Reflect.callMethod(((object) (default(global::haxe.lang.DynamicObject)) ), record.executorFunction, new global::haxe.root.Array<object>(new object[]{args}));
					#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
					global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute func ", "collect"));
				}
				else {
					#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
					// Neither a class nor a function on the record ends in the executor_not_found
					// error.
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", "collect"), " некорректная запись!"), "executor_not_found"));
				}
				
				#line 28 "src/mimevel/commands/first_line/ClickCommand.hx"
				// Returns null on success; failures surface only as thrown exceptions.
				return default(object);
			}
			
		}
		
		
		/// <summary>
		/// Same dispatch as the collect handler, applied to the complete_clean executor type.
		/// </summary>
		public class ___hx_ctor_mimevel_commands_first_line_ClickCommand_33__Fun : global::haxe.lang.Function {
			public    ___hx_ctor_mimevel_commands_first_line_ClickCommand_33__Fun() : base(1, 0) {
			}
			
			
			public static global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_33__Fun __hx_current;
			
			public override object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
				// The float slot is used only for numeric calls; execute's dispatch fills the
				// object slot.
				object args = ( ( __fn_dyn1 == global::haxe.lang.Runtime.undefined ) ? ((object) (__fn_float1) ) : ((object) (__fn_dyn1) ) );
				#line 33 "src/mimevel/commands/first_line/ClickCommand.hx"
				if ((!global::mimevel.core.Executors.isRegistered("complete_clean"))) {
					#line 33 "src/mimevel/commands/first_line/ClickCommand.hx"
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", "complete_clean"), " не установлен исполнитель!"), "guild_command_execution_not_in_guild"));
				}
				
				#line 33 "src/mimevel/commands/first_line/ClickCommand.hx"
				global::mimevel.core.ExecutorRecord record = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, "complete_clean")) );
				#line 33 "src/mimevel/commands/first_line/ClickCommand.hx"
				// Guild membership is checked only for records flagged onlyInGuild.
				if (record.onlyInGuild) {
					#line 33 "src/mimevel/commands/first_line/ClickCommand.hx"
					bool notInGuild = default(bool);
					#line 33 "src/mimevel/commands/first_line/ClickCommand.hx"
					notInGuild = (!global::haxe.root.globals.context.player.guild.isInGuild());
					#line 33 "src/mimevel/commands/first_line/ClickCommand.hx"
					if (notInGuild) {
						#line 33 "src/mimevel/commands/first_line/ClickCommand.hx"
						throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Попытка выполнения команды ", "complete_clean"), " не в гильдии"), "guild_command_execution_not_in_guild"));
					}
					
				}
				
				#line 33 "src/mimevel/commands/first_line/ClickCommand.hx"
				// Class binding first, function binding second, error last; this order matches
				// every other executor handler in this class.
				if ((!global::haxe.lang.Runtime.typeEq(record.executorClass, default(global::haxe.lang.Class)))) {
					#line 33 "src/mimevel/commands/first_line/ClickCommand.hx"
					global::mimevel.core.Executors.instance.getExecutor("complete_clean").execute(args);
					#line 33 "src/mimevel/commands/first_line/ClickCommand.hx"
					global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute class ", "complete_clean"));
				}
				else if ((record.executorFunction != default(global::haxe.lang.Function))) {
					#line 33 "src/mimevel/commands/first_line/ClickCommand.hx"
					global::haxe.root.Reflect.callMethod(((object) (default(global::haxe.lang.DynamicObject)) ), record.executorFunction, new global::haxe.root.Array<object>(new object[]{args}));
					#line 33 "src/mimevel/commands/first_line/ClickCommand.hx"
					global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute func ", "complete_clean"));
				}
				else {
					#line 33 "src/mimevel/commands/first_line/ClickCommand.hx"
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", "complete_clean"), " некорректная запись!"), "executor_not_found"));
				}
				
				#line 33 "src/mimevel/commands/first_line/ClickCommand.hx"
				return default(object);
			}
			
		}
		
		
		/// <summary>
		/// Same dispatch as the collect handler, applied to the complete_dragon_quest executor
		/// type.
		/// </summary>
		public class ___hx_ctor_mimevel_commands_first_line_ClickCommand_38__Fun : global::haxe.lang.Function {
			public    ___hx_ctor_mimevel_commands_first_line_ClickCommand_38__Fun() : base(1, 0) {
			}
			
			
			public static global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_38__Fun __hx_current;
			
			public override object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
				object args = ( ( __fn_dyn1 == global::haxe.lang.Runtime.undefined ) ? ((object) (__fn_float1) ) : ((object) (__fn_dyn1) ) );
				#line 38 "src/mimevel/commands/first_line/ClickCommand.hx"
				if ((!global::mimevel.core.Executors.isRegistered("complete_dragon_quest"))) {
					#line 38 "src/mimevel/commands/first_line/ClickCommand.hx"
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", "complete_dragon_quest"), " не установлен исполнитель!"), "guild_command_execution_not_in_guild"));
				}
				
				#line 38 "src/mimevel/commands/first_line/ClickCommand.hx"
				global::mimevel.core.ExecutorRecord record = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, "complete_dragon_quest")) );
				#line 38 "src/mimevel/commands/first_line/ClickCommand.hx"
				// The player's guild state is read only when onlyInGuild is set.
				if (record.onlyInGuild) {
					#line 38 "src/mimevel/commands/first_line/ClickCommand.hx"
					bool notInGuild = default(bool);
					#line 38 "src/mimevel/commands/first_line/ClickCommand.hx"
					notInGuild = (!global::haxe.root.globals.context.player.guild.isInGuild());
					#line 38 "src/mimevel/commands/first_line/ClickCommand.hx"
					if (notInGuild) {
						#line 38 "src/mimevel/commands/first_line/ClickCommand.hx"
						throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Попытка выполнения команды ", "complete_dragon_quest"), " не в гильдии"), "guild_command_execution_not_in_guild"));
					}
					
				}
				
				#line 38 "src/mimevel/commands/first_line/ClickCommand.hx"
				// Class binding is tried before function binding, and the log follows a successful
				// call.
				if ((!global::haxe.lang.Runtime.typeEq(record.executorClass, default(global::haxe.lang.Class)))) {
					#line 38 "src/mimevel/commands/first_line/ClickCommand.hx"
					global::mimevel.core.Executors.instance.getExecutor("complete_dragon_quest").execute(args);
					#line 38 "src/mimevel/commands/first_line/ClickCommand.hx"
					global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute class ", "complete_dragon_quest"));
				}
				else if ((record.executorFunction != default(global::haxe.lang.Function))) {
					#line 38 "src/mimevel/commands/first_line/ClickCommand.hx"
					global::haxe.root.Reflect.callMethod(((object) (default(global::haxe.lang.DynamicObject)) ), record.executorFunction, new global::haxe.root.Array<object>(new object[]{args}));
					#line 38 "src/mimevel/commands/first_line/ClickCommand.hx"
					global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute func ", "complete_dragon_quest"));
				}
				else {
					#line 38 "src/mimevel/commands/first_line/ClickCommand.hx"
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", "complete_dragon_quest"), " некорректная запись!"), "executor_not_found"));
				}
				
				#line 38 "src/mimevel/commands/first_line/ClickCommand.hx"
				return default(object);
			}
			
		}
		
		
		/// <summary>
		/// Same dispatch as the collect handler, applied to the complete_clean_dragon executor
		/// type.
		/// </summary>
		public class ___hx_ctor_mimevel_commands_first_line_ClickCommand_43__Fun : global::haxe.lang.Function {
			public    ___hx_ctor_mimevel_commands_first_line_ClickCommand_43__Fun() : base(1, 0) {
			}
			
			
			public static global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_43__Fun __hx_current;
			
			public override object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
				object args = ( ( __fn_dyn1 == global::haxe.lang.Runtime.undefined ) ? ((object) (__fn_float1) ) : ((object) (__fn_dyn1) ) );
				#line 43 "src/mimevel/commands/first_line/ClickCommand.hx"
				if ((!global::mimevel.core.Executors.isRegistered("complete_clean_dragon"))) {
					#line 43 "src/mimevel/commands/first_line/ClickCommand.hx"
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", "complete_clean_dragon"), " не установлен исполнитель!"), "guild_command_execution_not_in_guild"));
				}
				
				#line 43 "src/mimevel/commands/first_line/ClickCommand.hx"
				global::mimevel.core.ExecutorRecord record = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, "complete_clean_dragon")) );
				#line 43 "src/mimevel/commands/first_line/ClickCommand.hx"
				// Guild membership is checked only for records flagged onlyInGuild.
				if (record.onlyInGuild) {
					#line 43 "src/mimevel/commands/first_line/ClickCommand.hx"
					bool notInGuild = default(bool);
					#line 43 "src/mimevel/commands/first_line/ClickCommand.hx"
					notInGuild = (!global::haxe.root.globals.context.player.guild.isInGuild());
					#line 43 "src/mimevel/commands/first_line/ClickCommand.hx"
					if (notInGuild) {
						#line 43 "src/mimevel/commands/first_line/ClickCommand.hx"
						throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Попытка выполнения команды ", "complete_clean_dragon"), " не в гильдии"), "guild_command_execution_not_in_guild"));
					}
					
				}
				
				#line 43 "src/mimevel/commands/first_line/ClickCommand.hx"
				// Class binding is tried before function binding; a record with neither ends in
				// the error below.
				if ((!global::haxe.lang.Runtime.typeEq(record.executorClass, default(global::haxe.lang.Class)))) {
					#line 43 "src/mimevel/commands/first_line/ClickCommand.hx"
					global::mimevel.core.Executors.instance.getExecutor("complete_clean_dragon").execute(args);
					#line 43 "src/mimevel/commands/first_line/ClickCommand.hx"
					global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute class ", "complete_clean_dragon"));
				}
				else if ((record.executorFunction != default(global::haxe.lang.Function))) {
					#line 43 "src/mimevel/commands/first_line/ClickCommand.hx"
					global::haxe.root.Reflect.callMethod(((object) (default(global::haxe.lang.DynamicObject)) ), record.executorFunction, new global::haxe.root.Array<object>(new object[]{args}));
					#line 43 "src/mimevel/commands/first_line/ClickCommand.hx"
					global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute func ", "complete_clean_dragon"));
				}
				else {
					#line 43 "src/mimevel/commands/first_line/ClickCommand.hx"
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", "complete_clean_dragon"), " некорректная запись!"), "executor_not_found"));
				}
				
				#line 43 "src/mimevel/commands/first_line/ClickCommand.hx"
				return default(object);
			}
			
		}
		
		
		/// <summary>
		/// Handler that finishes an item upgrade directly on the map; it does no registry or guild
		/// checks.
		/// </summary>
		public class ___hx_ctor_mimevel_commands_first_line_ClickCommand_48__Fun : global::haxe.lang.Function {
			public    ___hx_ctor_mimevel_commands_first_line_ClickCommand_48__Fun() : base(1, 0) {
			}
			
			
			public static global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_48__Fun __hx_current;
			
			public override object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
				object args = ( ( __fn_dyn1 == global::haxe.lang.Runtime.undefined ) ? ((object) (__fn_float1) ) : ((object) (__fn_dyn1) ) );
				#line 48 "src/mimevel/commands/first_line/ClickCommand.hx"
				// item_id is truncated to int and time is converted to double. When reached from
				// execute, item_id is already a positive whole number, but time was checked only
				// if present.
				global::haxe.root.globals.context.map.items.completeItemUpgrade(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
				#line 48 "src/mimevel/commands/first_line/ClickCommand.hx"
				return default(object);
			}
			
		}
		
		
		/// <summary>
		/// Same dispatch as the collect handler, applied to the complete_build executor type.
		/// </summary>
		public class ___hx_ctor_mimevel_commands_first_line_ClickCommand_53__Fun : global::haxe.lang.Function {
			public    ___hx_ctor_mimevel_commands_first_line_ClickCommand_53__Fun() : base(1, 0) {
			}
			
			
			public static global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_53__Fun __hx_current;
			
			public override object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
				object args = ( ( __fn_dyn1 == global::haxe.lang.Runtime.undefined ) ? ((object) (__fn_float1) ) : ((object) (__fn_dyn1) ) );
				#line 53 "src/mimevel/commands/first_line/ClickCommand.hx"
				if ((!global::mimevel.core.Executors.isRegistered("complete_build"))) {
					#line 53 "src/mimevel/commands/first_line/ClickCommand.hx"
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", "complete_build"), " не установлен исполнитель!"), "guild_command_execution_not_in_guild"));
				}
				
				#line 53 "src/mimevel/commands/first_line/ClickCommand.hx"
				global::mimevel.core.ExecutorRecord record = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, "complete_build")) );
				#line 53 "src/mimevel/commands/first_line/ClickCommand.hx"
				// Guild membership is checked only for records flagged onlyInGuild.
				if (record.onlyInGuild) {
					#line 53 "src/mimevel/commands/first_line/ClickCommand.hx"
					bool notInGuild = default(bool);
					#line 53 "src/mimevel/commands/first_line/ClickCommand.hx"
					notInGuild = (!global::haxe.root.globals.context.player.guild.isInGuild());
					#line 53 "src/mimevel/commands/first_line/ClickCommand.hx"
					if (notInGuild) {
						#line 53 "src/mimevel/commands/first_line/ClickCommand.hx"
						throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Попытка выполнения команды ", "complete_build"), " не в гильдии"), "guild_command_execution_not_in_guild"));
					}
					
				}
				
				#line 53 "src/mimevel/commands/first_line/ClickCommand.hx"
				// Class binding is tried before function binding, and the log follows a successful
				// call.
				if ((!global::haxe.lang.Runtime.typeEq(record.executorClass, default(global::haxe.lang.Class)))) {
					#line 53 "src/mimevel/commands/first_line/ClickCommand.hx"
					global::mimevel.core.Executors.instance.getExecutor("complete_build").execute(args);
					#line 53 "src/mimevel/commands/first_line/ClickCommand.hx"
					global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute class ", "complete_build"));
				}
				else if ((record.executorFunction != default(global::haxe.lang.Function))) {
					#line 53 "src/mimevel/commands/first_line/ClickCommand.hx"
					global::haxe.root.Reflect.callMethod(((object) (default(global::haxe.lang.DynamicObject)) ), record.executorFunction, new global::haxe.root.Array<object>(new object[]{args}));
					#line 53 "src/mimevel/commands/first_line/ClickCommand.hx"
					global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute func ", "complete_build"));
				}
				else {
					#line 53 "src/mimevel/commands/first_line/ClickCommand.hx"
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", "complete_build"), " некорректная запись!"), "executor_not_found"));
				}
				
				#line 53 "src/mimevel/commands/first_line/ClickCommand.hx"
				return default(object);
			}
			
		}
		
		
		/// <summary>
		/// Handler that picks a crop directly through the map's crops object, again without
		/// registry or guild checks.
		/// </summary>
		public class ___hx_ctor_mimevel_commands_first_line_ClickCommand_58__Fun : global::haxe.lang.Function {
			public    ___hx_ctor_mimevel_commands_first_line_ClickCommand_58__Fun() : base(1, 0) {
			}
			
			
			public static global::mimevel.commands.first_line.ClickCommand.___hx_ctor_mimevel_commands_first_line_ClickCommand_58__Fun __hx_current;
			
			public override object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
				object args = ( ( __fn_dyn1 == global::haxe.lang.Runtime.undefined ) ? ((object) (__fn_float1) ) : ((object) (__fn_dyn1) ) );
				#line 58 "src/mimevel/commands/first_line/ClickCommand.hx"
				// Uses the same conversions as the upgrade handler: item_id becomes an int and
				// time a double. For example, item_id 7.0 and time 120 become pickCrop(7, 120.0).
				global::haxe.root.globals.context.map.crops.pickCrop(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
				#line 58 "src/mimevel/commands/first_line/ClickCommand.hx"
				return default(object);
			}
			
		}
		
	}
}
