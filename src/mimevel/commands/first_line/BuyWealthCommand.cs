/*
 * Handles a command that grants a product through PaymentService.giveProduct, and it runs only
 * when the environment info "env" equals "development". execute checks that currency and type_id
 * are strings and that time, if given, is a number above 0. It then applies the environment gate
 * and passes type_id, currency and time to the payment service.
 */
namespace mimevel.commands.first_line {
	public class BuyWealthCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object> {
		
		/// <summary>
		/// Skips the static initialiser, which is empty in this class.
		/// </summary>
		public BuyWealthCommand(global::haxe.lang.EmptyObject empty) {
		}
		
		
		public BuyWealthCommand() {
			global::mimevel.commands.first_line.BuyWealthCommand.__hx_ctor_mimevel_commands_first_line_BuyWealthCommand(this);
		}
		
		
		public static void __hx_ctor_mimevel_commands_first_line_BuyWealthCommand(global::mimevel.commands.first_line.BuyWealthCommand __hx_this) {
		}
		
		
		public virtual object mimevel_core_ICommand_cast<T_c>() {
			return this;
		}
		
		
		/// <summary>
		/// The check order matters to callers: field errors are raised before the environment gate,
		/// so bad args report a field error even outside development.
		/// </summary>
		public virtual void execute(object args) {
			if ( ! (global::haxe.root.Reflect.hasField(args, "currency"))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("args.currency", ": Отсутствует обязательное поле : currency"), null));
			}
			
			if ( ! ((global::haxe.lang.Runtime.getField(args, "currency", (int) (457508689), true) is string))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("args.currency", ": Значение должно быть строкой"), null));
			}
			
			// time is optional: if it is absent the number and positive checks are skipped, and if
			// present it must be a double, int or uint above 0.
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
			
			if ( ! (global::haxe.root.Reflect.hasField(args, "type_id"))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("args.type_id", ": Отсутствует обязательное поле : type_id"), null));
			}
			
			if ( ! ((global::haxe.lang.Runtime.getField(args, "type_id", (int) (2027188096), true) is string))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("args.type_id", ": Значение должно быть строкой"), null));
			}
			
			// Any env value other than "development", including a missing one that does not
			// compare equal, throws an Error with no field prefix.
			if ( ! (global::haxe.lang.Runtime.eq(global::haxe.root.globals.context.env.getInfo("env"), "development"))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("no cheaters allowed", null));
			}
			
			// time is converted to a double and handed on to the payment service as the third
			// argument.
			global::mimevel.commands.services.PaymentService.giveProduct(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "type_id", (int) (2027188096), true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "currency", (int) (457508689), true)), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", (int) (1291635725), true)));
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
