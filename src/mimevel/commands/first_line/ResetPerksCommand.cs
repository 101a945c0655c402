/*
 * Validates a dragon id and an optional time, then charges the reset cost from
 * common_data/dragons/reset_perks_cost. It then asks the map's dragon module to reset that
 * dragon's perks at the given time. The dragon's type_id is read from map.dragons.<id> in storage
 * only to build the reason attached to the charge. The charge runs before reset_perks, so a
 * failure inside reset_perks is thrown after the balance call.
 */
using System;
namespace mimevel.commands.first_line
{
	public class ResetPerksCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		public ResetPerksCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		public ResetPerksCommand()
		{
			global::mimevel.commands.first_line.ResetPerksCommand.__hx_ctor_mimevel_commands_first_line_ResetPerksCommand(this);
		}
		
		public static void __hx_ctor_mimevel_commands_first_line_ResetPerksCommand(global::mimevel.commands.first_line.ResetPerksCommand __hx_this)
		{
		}
		
		
		public virtual object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		/// <summary>
		/// Validation matches the sibling commands: item_id must be present, whole and at least 1,
		/// and time, if given, must be a number above 0. The first failed check throws before any
		/// storage read.
		/// </summary>
		public virtual void execute(object args)
		{
			if (( ! (((bool) (global::haxe.root.Reflect.hasField(args, "item_id")) )) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", null));
			}
			
			object itemIdValue = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
			bool itemIdIsInt = ( ( ( itemIdValue is int ) || ( itemIdValue is uint ) ) || global::haxe.lang.Runtime.isInt(itemIdValue) );
			bool itemIdNotWhole = false;
			if (( ! (itemIdIsInt) )) {
				object itemIdNumber = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
				bool itemIdIsNumber = ( ( itemIdNumber is double ) || ( ( itemIdNumber is int ) || ( itemIdNumber is uint ) ) );
				bool itemIdIsWhole = false;
				if (itemIdIsNumber) {
					// % 1 is taken on the double value, so this check rejects a
					// fractional value.
					itemIdIsWhole = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true)) % 1 ) == 0 );
				}
				itemIdNotWhole = ( ! (( itemIdIsNumber && itemIdIsWhole )) );
			}
			if (( ( ! (itemIdIsInt) ) && itemIdNotWhole )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", null));
			}
			
			if ((global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), ((int) (0) )) <= 0)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", null));
			}
			
			bool hasTime = global::haxe.root.Reflect.hasField(args, "time");
			bool timeNotNumber = false;
			if (hasTime) {
				object timeValue = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				bool timeIsNumber = ( ( timeValue is double ) || ( ( timeValue is int ) || ( timeValue is uint ) ) );
				timeNotNumber = ( ! (timeIsNumber) );
			}
			if (( hasTime && timeNotNumber )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", null));
			}
			
			if ((hasTime && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", null));
			}
			
			// This reads from map.dragons, not map.items, so item_id here names a dragon entry.
			string type_id = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ))), ".type_id"), true));
			global::mimevel.modules.Dragons dragons = global::haxe.root.globals.context.map.dragons;
			// The def value is turned into an int with toInt, so reduce_real_balance gets an int
			// amount.
			int cost = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"common_data", "dragons", "reset_perks_cost"})));
			global::haxe.root.globals.context.player.reduce_real_balance(cost, global::mimevel.modules._Reason.Reason_Impl_.createResetPerks(type_id));
			// The id is read again and cast to int, the same value checked above, and time is
			// converted to a double.
			global::haxe.root.globals.context.map.dragons.reset_perks(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
		}
		
		
		/// <summary>
		/// Returns execute bound to this for its hash; other hashes use the base lookup.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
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
		
		
		/// <summary>
		/// Runs execute with the first dynamic argument and returns null; unmatched hashes go to
		/// the base.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash) {
				case 1275922997:
				{
					this.execute(dynargs[0]);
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
