/*
 * Handles a command that buys one completion condition of a quest by paying the cost set for it in
 * defs. execute requires condition_id and quest_id as strings and accepts an optional time that
 * must be a number above 0. It then reads the condition's cost from defs, charges the player with
 * a reason naming the quest and condition, and finally marks the condition bought through the
 * quest module.
 */
namespace mimevel.commands.first_line {
	public class BuyQuestStateCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object> {
		
		/// <summary>
		/// Skips the static initialiser, which is empty in this class.
		/// </summary>
		public BuyQuestStateCommand(global::haxe.lang.EmptyObject empty) {
		}
		
		
		public BuyQuestStateCommand() {
			global::mimevel.commands.first_line.BuyQuestStateCommand.__hx_ctor_mimevel_commands_first_line_BuyQuestStateCommand(this);
		}
		
		
		public static void __hx_ctor_mimevel_commands_first_line_BuyQuestStateCommand(global::mimevel.commands.first_line.BuyQuestStateCommand __hx_this) {
		}
		
		
		public virtual object mimevel_core_ICommand_cast<T_c>() {
			return this;
		}
		
		
		/// <summary>
		/// Each failed check throws a wrapped haxe Error prefixed with the field path. The string
		/// checks use the C# is-string test, so a numeric id such as 5 is rejected.
		/// </summary>
		public virtual void execute(object args) {
			if ( ! (global::haxe.root.Reflect.hasField(args, "condition_id"))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("args.condition_id", ": Отсутствует обязательное поле : condition_id"), null));
			}
			
			if ( ! ((global::haxe.lang.Runtime.getField(args, "condition_id", (int) (1327512383), true) is string))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("args.condition_id", ": Значение должно быть строкой"), null));
			}
			
			if ( ! (global::haxe.root.Reflect.hasField(args, "quest_id"))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("args.quest_id", ": Отсутствует обязательное поле : quest_id"), null));
			}
			
			if ( ! ((global::haxe.lang.Runtime.getField(args, "quest_id", (int) (648609624), true) is string))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("args.quest_id", ": Значение должно быть строкой"), null));
			}
			
			// time is optional: if it is absent none of these checks run, and if present it must
			// be a double, int or uint above 0. It is not used after validation.
			bool tmp = global::haxe.root.Reflect.hasField(args, "time");
			bool tmp1 = false;
			if (tmp) {
				bool tmp2 = false;
				object tmp3 = global::haxe.lang.Runtime.getField(args, "time", (int) (1291635725), true);
				if (((tmp3 is double) || ((tmp3 is int) || (tmp3 is uint)))) {
					tmp2 = true;
				}
				
				tmp1 = ! (tmp2);
			}
			
			bool tmp4 = tmp && tmp1;
			if (tmp4) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("args.time", ": Значение должно быть числом"), null));
			}
			
			if (tmp && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", (int) (1291635725), true), 0) <= 0) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("args.time", ": Значение должно быть больше 0"), null));
			}
			
			// Cost comes from defs path quests.<quest_id>.complete.conditions.<condition_id>.cost
			// and is copied before use. For example, quest "q1" and condition "c2" read
			// quests.q1.complete.conditions.c2.cost.
			object cost = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"quests", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "quest_id", (int) (648609624), true)), "complete", "conditions", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "condition_id", (int) (1327512383), true)), "cost"})));
			// Charging comes before buy_condition, so if change_resource_balance throws, the
			// condition is not marked bought.
			global::haxe.root.globals.context.player.change_resource_balance(cost, false, global::mimevel.modules._Reason.Reason_Impl_.CreateBuyQuestState(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "quest_id", (int) (648609624), true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "condition_id", (int) (1327512383), true))), null, default(global::haxe.lang.Null<bool>));
			global::haxe.root.globals.context.quest.buy_condition(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "quest_id", (int) (648609624), true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "condition_id", (int) (1327512383), true)));
		}
		
		
		/// <summary>
		/// Dynamic lookup of execute returns a bound closure. Other names go to the base class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", (int) (1275922997));
				}
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Dynamic call passes the first argument to execute and returns null.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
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
			
			return null;
		}
		
		
	}
}
