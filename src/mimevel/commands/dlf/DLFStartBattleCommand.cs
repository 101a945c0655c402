/*
 * Validates a dynamic args object, charges energy according to the battle type, creates the battle
 * and then sets up its opening battle log. execute checks the fields first and throws on the first
 * bad one, and it touches the global context (player, defs, storage) only after every check has
 * passed. custom_battle and the two tournament types each reduce energy in their own way before
 * createBattle runs, and any other type skips the energy step. After creation the battle is read
 * back by type, and a DLFTurnActionCommand helper writes the init log. Then either enemy skills
 * are applied or the player's lead log is written. __hx_getField and __hx_invokeField let the
 * runtime reach execute dynamically.
 */
using System;
namespace mimevel.commands.dlf {
	public class DLFStartBattleCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand<object> {
		/// <summary>
		/// Does no initialization, while the parameterless constructor goes through the static
		/// __hx_ctor helper, which is also empty here.
		/// </summary>
		public    DLFStartBattleCommand(global::haxe.lang.EmptyObject empty) {
		}
		
		
		public    DLFStartBattleCommand() {
			global::mimevel.commands.dlf.DLFStartBattleCommand.__hx_ctor_mimevel_commands_dlf_DLFStartBattleCommand(this);
		}
		
		
		public static    void __hx_ctor_mimevel_commands_dlf_DLFStartBattleCommand(global::mimevel.commands.dlf.DLFStartBattleCommand __hx_this) {
		}
		
		
		/// <summary>
		/// Returns this instance for any T_c, so a cast to ICommand with any type argument yields
		/// the same object.
		/// </summary>
		public virtual   object mimevel_core_ICommand_cast<T_c>() {
			return this;
		}
		
		
		/// <summary>
		/// Each check throws a HaxeException wrapping an Error. battle_type and field_type must be
		/// present strings, and enemy_ids need only be present. enemy_dragons and player_dragons
		/// must be strings when given, and time must be a number above 0 when given.
		/// </summary>
		public virtual   void execute(object args) {
			if ( ! ( global::haxe.root.Reflect.hasField ( args, "battle_type" ) ) ) {
				throw global::haxe.lang.HaxeException.wrap ( new global::haxe.root.Error ( "args.battle_type: Отсутствует обязательное поле : battle_type", ((string) ( null ) ) ) );
			}
			if ( ! ( global::haxe.lang.Runtime.getField ( args, "battle_type", 516906593, true ) is string ) ) {
				throw global::haxe.lang.HaxeException.wrap ( new global::haxe.root.Error ( "args.battle_type: Значение должно быть строкой", ((string) ( null ) ) ) );
			}
			// The check short-circuits on hasField, so an absent enemy_dragons passes and only a
			// present non-string value throws.
			if ( global::haxe.root.Reflect.hasField ( args, "enemy_dragons" )  &&  ! ( global::haxe.lang.Runtime.getField ( args, "enemy_dragons", 1540641481, true ) is string ) ) {
				throw global::haxe.lang.HaxeException.wrap ( new global::haxe.root.Error ( "args.enemy_dragons: Значение должно быть строкой", ((string) ( null ) ) ) );
			}
			// Only presence is checked here, and the value goes to createBattle as an array.
			if ( ! ( global::haxe.root.Reflect.hasField ( args, "enemy_ids" ) ) ) {
				throw global::haxe.lang.HaxeException.wrap ( new global::haxe.root.Error ( "args.enemy_ids: Отсутствует обязательное поле : enemy_ids", ((string) ( null ) ) ) );
			}
			if ( ! ( global::haxe.root.Reflect.hasField ( args, "field_type" ) ) ) {
				throw global::haxe.lang.HaxeException.wrap ( new global::haxe.root.Error ( "args.field_type: Отсутствует обязательное поле : field_type", ((string) ( null ) ) ) );
			}
			if ( ! ( global::haxe.lang.Runtime.getField ( args, "field_type", 980359071, true ) is string ) ) {
				throw global::haxe.lang.HaxeException.wrap ( new global::haxe.root.Error ( "args.field_type: Значение должно быть строкой", ((string) ( null ) ) ) );
			}
			if ( global::haxe.root.Reflect.hasField ( args, "player_dragons" )  &&  ! ( global::haxe.lang.Runtime.getField ( args, "player_dragons", 1671851234, true ) is string ) ) {
				throw global::haxe.lang.HaxeException.wrap ( new global::haxe.root.Error ( "args.player_dragons: Значение должно быть строкой", ((string) ( null ) ) ) );
			}
			if ( global::haxe.root.Reflect.hasField ( args, "time" ) ) {
				object time = global::haxe.lang.Runtime.getField ( args, "time", 1291635725, true );
				// Only double, int or uint pass, so a numeric string such as "5" is rejected.
				if ( ! ( time is double  ||  time is int  ||  time is uint ) ) {
					throw global::haxe.lang.HaxeException.wrap ( new global::haxe.root.Error ( "args.time: Значение должно быть числом", ((string) ( null ) ) ) );
				}
			}
			// The time check runs only when "time" is present, so a missing field passes as
			// optional.
			if ( global::haxe.root.Reflect.hasField ( args, "time" ) && global::haxe.lang.Runtime.compare ( global::haxe.lang.Runtime.getField ( args, "time", 1291635725, true ), ((object) ( 0 ) ) ) <= 0 ) {
				// Fires when compare returns 0 or less, so a time of exactly 0 is rejected along
				// with negatives, while 0.5 passes.
				throw global::haxe.lang.HaxeException.wrap ( new global::haxe.root.Error ( "args.time: Значение должно быть больше 0", ((string) ( null ) ) ) );
			}
			// The three battle_type strings choose the energy source: custom_battle reads
			// league_battle_energy_cost from defs under dlf/dlf_common. Types other than the three
			// named skip energy reduction but still create a battle.
			if ( string.Equals ( global::haxe.lang.Runtime.toString ( global::haxe.lang.Runtime.getField ( args, "battle_type", 516906593, true ) ), "custom_battle" ) ) {
				global::haxe.root.globals.context.player.reduce_energy ( global::haxe.lang.Runtime.toInt ( global::haxe.root.globals.context.defs.searchProperty ( new global::haxe.root.Array<object>(new object[]{"dlf", "dlf_common", "league_battle_energy_cost"}) ) ), global::haxe.lang.Runtime.toDouble ( global::haxe.lang.Runtime.getField ( args, "time", 1291635725, true ) ) ) ;
			}
			else if ( string.Equals ( global::haxe.lang.Runtime.toString ( global::haxe.lang.Runtime.getField ( args, "battle_type", 516906593, true ) ), "tournament_battle_simple" )  ||  string.Equals ( global::haxe.lang.Runtime.toString ( global::haxe.lang.Runtime.getField ( args, "battle_type", 516906593, true ) ), "tournament_battle_forced" ) ) {
				// The winning-streak check runs before energy is taken, and both calls receive the
				// same time value.
				global::haxe.root.globals.context.player.tournament.check_reset_winning_streak_count ( global::haxe.lang.Runtime.toDouble ( global::haxe.lang.Runtime.getField ( args, "time", 1291635725, true ) ) ) ;
				// tournament_battle_simple costs normal_attack_energy_cost and
				// tournament_battle_forced costs power_attack_energy_cost, both read from the
				// tournament config in storage.
				global::haxe.root.globals.context.player.reduce_energy ( string.Equals ( global::haxe.lang.Runtime.toString ( global::haxe.lang.Runtime.getField ( args, "battle_type", 516906593, true ) ), "tournament_battle_simple" ) ? global::haxe.lang.Runtime.toInt ( global::haxe.root.globals.context.storage.getProperty ( "player.tournament.config.normal_attack_energy_cost", true ) ) : global::haxe.lang.Runtime.toInt ( global::haxe.root.globals.context.storage.getProperty ( "player.tournament.config.power_attack_energy_cost", true ) ), global::haxe.lang.Runtime.toDouble ( global::haxe.lang.Runtime.getField ( args, "time", 1291635725, true ) ) ) ;
			}
			// This call comes after the energy step, so if reduce_energy throws, no battle is
			// created.
			global::haxe.root.globals.context.player.battles.createBattle ( global::haxe.lang.Runtime.toString ( global::haxe.lang.Runtime.getField ( args, "battle_type", 516906593, true ) ), global::haxe.lang.Runtime.toString ( global::haxe.lang.Runtime.getField ( args, "field_type", 980359071, true ) ), ((global::haxe.root.Array<object>) ( global::haxe.root.Array<object>.__hx_cast<object> ( ((global::haxe.root.Array) ( global::haxe.lang.Runtime.getField ( args, "enemy_ids", 878780289, true ) ) ) ) ) ), global::haxe.lang.Runtime.toString ( global::haxe.lang.Runtime.getField ( args, "player_dragons", 1671851234, true ) ), global::haxe.lang.Runtime.toString ( global::haxe.lang.Runtime.getField ( args, "enemy_dragons", 1540641481, true ) ), global::haxe.lang.Runtime.toDouble ( global::haxe.lang.Runtime.getField ( args, "time", 1291635725, true ) ) ) ;
			// The new battle is fetched back by type, and each lead is looked up in its dragons
			// map under the current player or enemy dragon id.
			object battle = global::mimevel.modules.DLFBattles.GetBattleByType ( global::haxe.lang.Runtime.toString ( global::haxe.lang.Runtime.getField ( args, "battle_type", 516906593, true ) ) );
			object your_lead = global::haxe.root.Reflect.field ( global::haxe.lang.Runtime.getField ( battle, "dragons", 1901682432, true ), global::haxe.lang.Runtime.toString ( global::haxe.lang.Runtime.getField ( battle, "cur_player_dragon_id", 479678728, true ) ) );
			object enemy_lead = global::haxe.root.Reflect.field ( global::haxe.lang.Runtime.getField ( battle, "dragons", 1901682432, true ), global::haxe.lang.Runtime.toString ( global::haxe.lang.Runtime.getField ( battle, "cur_enemy_dragon_id", 1321487825, true ) ) );
			// A fresh DLFTurnActionCommand serves only as a helper, and the init log is written
			// before the branch on who strikes first.
			global::mimevel.commands.dlf.DLFTurnActionCommand lead_apply_skills = new global::mimevel.commands.dlf.DLFTurnActionCommand();
			lead_apply_skills.generateInitBattleLogInfo ( battle ) ;
			// When the AI says the enemy strikes first for this type, enemy skills are applied and
			// execute returns, so the LOGINFO_YOUR_LEAD entry is not written.
			if ( global::haxe.root.globals.context.player.battles.ai.isFirstEnemyStrike ( global::haxe.lang.Runtime.toString ( global::haxe.lang.Runtime.getField ( args, "battle_type", 516906593, true ) ) ) ) {
				lead_apply_skills.applySkillsByEnemies ( battle ) ;
				return ;
			}
			lead_apply_skills.generateYourLeadLogInfo ( battle, "LOGINFO_YOUR_LEAD" ) ;
		}
		
		
		/// <summary>
		/// The single handled case returns a Closure bound to this instance's execute, and every
		/// other hash falls through to the base lookup.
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
		/// The handled case passes the first dynamic argument to execute and returns null because
		/// execute returns nothing, and other hashes go to the base.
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
