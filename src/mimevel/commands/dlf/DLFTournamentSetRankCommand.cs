/*
 * Validates an integer rank and an optional positive time, then checks that the tournament, its
 * model and its config exist in storage. The rank is written to player.tournament.model.rank only
 * when has_rank_reward reads false. All checks run before the single storage write, so a failure
 * changes nothing.
 */
using System;
namespace mimevel.commands.dlf {
	public class DLFTournamentSetRankCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand<object> {
		public    DLFTournamentSetRankCommand(global::haxe.lang.EmptyObject empty) {
		}
		
		
		public    DLFTournamentSetRankCommand() {
			global::mimevel.commands.dlf.DLFTournamentSetRankCommand.__hx_ctor_mimevel_commands_dlf_DLFTournamentSetRankCommand(this);
		}
		
		
		public static    void __hx_ctor_mimevel_commands_dlf_DLFTournamentSetRankCommand(global::mimevel.commands.dlf.DLFTournamentSetRankCommand __hx_this) {
		}
		
		
		/// <summary>
		/// Returns this instance whatever T_c is.
		/// </summary>
		public virtual   object mimevel_core_ICommand_cast<T_c>() {
			return this;
		}
		
		
		public virtual   void execute(object args) {
			if ( ! ( global::haxe.root.Reflect.hasField ( args, "rank" ) ) ) {
				throw global::haxe.lang.HaxeException.wrap ( new global::haxe.root.Error ( "args.rank: Отсутствует обязательное поле : rank", ((string) ( null ) ) ) );
			}
			// A rank of 2.5 fails both tests, since it is not an integer and 2.5 % 1 is 0.5, so it
			// throws, and a string such as "3" fails as well.
			object rank = global::haxe.lang.Runtime.getField ( args, "rank", 1269058988, true );
			// A value passes if it is an int or uint, or if the runtime treats it as an integer;
			// otherwise a double is accepted only when toDouble(...) % 1 is 0, so the final
			// check rejects fractions.
			if ( ( ! ( rank is int  ||  rank is uint  ||  global::haxe.lang.Runtime.isInt ( rank ) ) )  &&  ( ! ( ( rank is double  ||  rank is int  ||  rank is uint )  &&  global::haxe.lang.Runtime.toDouble ( global::haxe.lang.Runtime.getField ( args, "rank", 1269058988, true ) ) % 1 == 0 ) ) ) {
				throw global::haxe.lang.HaxeException.wrap ( new global::haxe.root.Error ( "args.rank: Значение должно быть целым", ((string) ( null ) ) ) );
			}
			if ( global::haxe.root.Reflect.hasField ( args, "time" ) ) {
				object time = global::haxe.lang.Runtime.getField ( args, "time", 1291635725, true );
				if ( ! ( time is double  ||  time is int  ||  time is uint ) ) {
					throw global::haxe.lang.HaxeException.wrap ( new global::haxe.root.Error ( "args.time: Значение должно быть числом", ((string) ( null ) ) ) );
				}
			}
			// As in the battle command, "time" is compared with 0 only when present, as the type
			// check above treats it as optional.
			if ( global::haxe.root.Reflect.hasField ( args, "time" ) && global::haxe.lang.Runtime.compare ( global::haxe.lang.Runtime.getField ( args, "time", 1291635725, true ), ((object) ( 0 ) ) ) <= 0 ) {
				// A time of 0 or less throws here, and a missing time skips this check.
				throw global::haxe.lang.HaxeException.wrap ( new global::haxe.root.Error ( "args.time: Значение должно быть больше 0", ((string) ( null ) ) ) );
			}
			// Paths are checked from parent to child, so the error names the first missing level.
			// config must exist even though only the model is written.
			if ( ! ( global::haxe.root.globals.context.storage.has_property ( "player.tournament" ) ) ) {
				throw global::haxe.lang.HaxeException.wrap ( new global::haxe.root.Error ( "Tournament doesn\'t exist", ((string) ( null ) ) ) );
			}
			if ( ! ( global::haxe.root.globals.context.storage.has_property ( "player.tournament.model" ) ) ) {
				throw global::haxe.lang.HaxeException.wrap ( new global::haxe.root.Error ( "Tournament.model doesn\'t exist", ((string) ( null ) ) ) );
			}
			if ( ! ( global::haxe.root.globals.context.storage.has_property ( "player.tournament.config" ) ) ) {
				throw global::haxe.lang.HaxeException.wrap ( new global::haxe.root.Error ( "Tournament.config doesn\'t exist", ((string) ( null ) ) ) );
			}
			// When has_rank_reward is truthy, the rank is left unchanged and no error is raised.
			if ( ! ( global::haxe.lang.Runtime.toBool ( global::haxe.root.globals.context.storage.getProperty ( "player.tournament.model.has_rank_reward", true ) ) ) ) {
				// The rank is cast to int when stored; a double that passed the check above
				// is whole, e.g. 3.0 becomes 3.
				global::haxe.root.globals.context.storage.set_property ( "player.tournament.model.rank", ((object) ( ((int) ( global::haxe.lang.Runtime.getField_f ( args, "rank", 1269058988, true ) ) ) ) ) ) ;
			}
		}
		
		
		/// <summary>
		/// The single handled case returns a Closure over execute, and other hashes go to the base
		/// lookup.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", 1275922997);
				}
				
				
			}
			return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
		}
		
		
		/// <summary>
		/// The handled case calls execute with the first dynamic argument and returns null, and
		/// other hashes go to the base.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			switch (hash) {
				case 1275922997:
				{
					this.execute(dynargs[0]);
					return null;
				}
				
				
			}
			return base.__hx_invokeField(field, hash, dynargs);
		}
		
		
	}
}
