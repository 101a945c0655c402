/*
 * Validates a dragon item id, a perk id and an optional time, then passes all three to select_perk
 * on the map's dragon module. Nothing here touches storage or the balance directly; any effect of
 * the choice comes from select_perk.
 */
using System;
namespace mimevel.commands.first_line
{
	public class SelectPerkCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		public SelectPerkCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		public SelectPerkCommand()
		{
			global::mimevel.commands.first_line.SelectPerkCommand.__hx_ctor_mimevel_commands_first_line_SelectPerkCommand(this);
		}
		
		public static void __hx_ctor_mimevel_commands_first_line_SelectPerkCommand(global::mimevel.commands.first_line.SelectPerkCommand __hx_this)
		{
		}
		
		
		public virtual object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		/// <summary>
		/// Checks stop at the first failure, before select_perk runs. item_id must be present,
		/// whole and at least 1: 3 and 3.0 pass, while 3.5 and -1 fail. perk_id must be present and
		/// a string.
		/// </summary>
		public virtual void execute(object args)
		{
			if (( ! (((bool) (global::haxe.root.Reflect.hasField(args, "item_id")) )) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", null));
			}
			
			object itemIdValue = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
			// An int value skips the double path; only a non-int value is tested for being whole.
			bool itemIdIsInt = ( ( ( itemIdValue is int ) || ( itemIdValue is uint ) ) || global::haxe.lang.Runtime.isInt(itemIdValue) );
			bool itemIdNotWhole = false;
			if (( ! (itemIdIsInt) )) {
				object itemIdNumber = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
				bool itemIdIsNumber = ( ( itemIdNumber is double ) || ( ( itemIdNumber is int ) || ( itemIdNumber is uint ) ) );
				bool itemIdIsWhole = false;
				if (itemIdIsNumber) {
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
			
			if (( ! (((bool) (global::haxe.root.Reflect.hasField(args, "perk_id")) )) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.perk_id: Отсутствует обязательное поле : perk_id", null));
			}
			
			// Only the runtime type of perk_id is checked here, not its content.
			if ((! ((( (( global::haxe.lang.Runtime.getField(args, "perk_id", 2116013516, true) is string )) ))) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.perk_id: Значение должно быть строкой", null));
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
			
			// As in the other commands, this check runs only when time is present.
			if ((hasTime && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", null));
			}
			
			// item_id is read again and cast to int, perk_id is made a string and time is
			// converted to a double, in the order select_perk takes them.
			global::haxe.root.globals.context.map.dragons.select_perk(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "perk_id", 2116013516, true)), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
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
		/// Runs execute with the first dynamic argument and returns null; other hashes go to the
		/// base.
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
