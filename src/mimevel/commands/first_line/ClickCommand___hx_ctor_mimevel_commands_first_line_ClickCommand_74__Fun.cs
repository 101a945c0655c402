/*
 * Wraps a one-argument callback that reads an item id and a time from its argument and passes them
 * to the forge's completeCraft.
 */
namespace mimevel.commands.first_line {
	public class ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_74__Fun : haxe.lang.Function {
		public static mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_74__Fun __hx_current;
		
		public ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_74__Fun() : base(1, 0) {}
		
		public override object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
			// When the dynamic slot is undefined, the numeric slot carries the argument instead.
			object args = (( __fn_dyn1 == global::haxe.lang.Runtime.undefined ) ? ((object) (__fn_float1)) : __fn_dyn1);
			// item_id is cast to int, dropping any fraction.
			global::haxe.root.globals.context.forge.completeCraft(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
			return null;
		}
	}
}
