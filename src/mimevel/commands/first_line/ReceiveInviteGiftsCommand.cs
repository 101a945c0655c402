/*
 * Grants pending invite gifts using only an optional time from the args object. execute rejects a
 * present time that is not a double, int or uint, or that is not above 0. It then passes time as a
 * double to inviteGifts.receiveGifts on the global context. The dynamic runtime reaches execute
 * through __hx_getField and __hx_invokeField.
 */
using System;
using mimevel.core;
using haxe.lang;
namespace mimevel.commands.first_line{
	public class ReceiveInviteGiftsCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>{
		/// <summary>
		/// Allocates without the construction body, which is empty.
		/// </summary>
		public ReceiveInviteGiftsCommand(global::haxe.lang.EmptyObject empty){
		}
		
		public ReceiveInviteGiftsCommand(){
			global::mimevel.commands.first_line.ReceiveInviteGiftsCommand.__hx_ctor_mimevel_commands_first_line_ReceiveInviteGiftsCommand(this);
		}
		
		public static   void __hx_ctor_mimevel_commands_first_line_ReceiveInviteGiftsCommand(global::mimevel.commands.first_line.ReceiveInviteGiftsCommand __hx_this){
		}
		
		
		/// <summary>
		/// Any T_c gives back this instance.
		/// </summary>
		public virtual   object mimevel_core_ICommand_cast<T_c>(){
			return this;
		}
		
		
		/// <summary>
		/// No field is required, so an args without time passes every check and goes straight to
		/// receiveGifts.
		/// </summary>
		public virtual   void execute(object args){
			{
				bool hasTime = global::haxe.root.Reflect.hasField(args, "time");
				bool timeIsNotNumber = false;
				if (hasTime){
					object timeValue = global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true);
					// Only double, int and uint count as numbers; a numeric string like "10"
					// throws "value must be a number".
					timeIsNotNumber = ( ! (( timeValue is double ) || ( ( timeValue is int ) || ( timeValue is uint ) )) );
				}
				
				if (( hasTime && timeIsNotNumber )){
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null) )));
				}
			}
			// Example: a time of 0 or -5 throws, while 0.5 passes.
			if (( global::haxe.root.Reflect.hasField(args, "time") && global::haxe.lang.Runtime.compare(((object) (global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true)) ), ((object) (((int) (0) ))) ) <= 0 )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null) )));
			}
			global::haxe.root.globals.context.inviteGifts.receiveGifts(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true)));
		}
		
		
		/// <summary>
		/// The execute key returns a bound Closure; other lookups go to the base object.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties){
			switch (hash){
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", ((int) (1275922997) ));
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Invokes execute with dynargs[0] and returns null; other fields use the base
		/// implementation.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs){
			switch (hash){
				case 1275922997:
				{
					this.execute(((object) (dynargs[0]) ));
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
