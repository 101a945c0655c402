/*
 * Moves stored player data from an older layout into the one the rest of the program reads. All
 * four static migrations work directly on the shared global storage and leave the class's
 * instances unused. migrateEssencesToResources moves a value into the player's resources.
 * migrateBattleTeamToPlayer rebuilds the battle team list from per-dragon flags and a first-dragon
 * key. migrateMagicLab folds several lab item types into one and derives a storage level from
 * them, and migrateItemStorage rewrites stored item records.
 */
namespace mimevel.modules {
	public class ArmorMigration : global::haxe.lang.HxObject {
		
		public ArmorMigration(global::haxe.lang.EmptyObject empty) {
			unchecked {
			}
			
			
		}
		
		
		public ArmorMigration() {
			unchecked {
				global::mimevel.modules.ArmorMigration.__hx_ctor_mimevel_modules_ArmorMigration(this);
			}
			
			
		}
		
		
		public static   void __hx_ctor_mimevel_modules_ArmorMigration(global::mimevel.modules.ArmorMigration __hx_this) {
			unchecked {
			}
			
			
		}
		
		
		/// <summary>
		/// Moves player.essences into the player's resources and then clears the key, so the amount
		/// ends up only in resources. When the key is absent nothing happens.
		/// </summary>
		public static   void migrateEssencesToResources() {
			unchecked {
				if (! (global::haxe.root.globals.context.storage.has_property("player.essences")) ) {
					return;
				}
				
				object essences = global::haxe.root.globals.context.storage.getProperty("player.essences", false);
				// The resource add runs before the key is cleared, so the stored amount is never
				// lost between the two writes.
				global::haxe.root.globals.context.player.resources.addResources(essences, default(global::haxe.root.Array<object>), default(object), ((global::haxe.lang.Null<bool>) (new global::haxe.lang.Null<bool>(false, true)) ));
				global::haxe.root.globals.context.storage.set_property("player.essences", null);
			}
		}
		
		
		/// <summary>
		/// Builds player.battle_team once: if that key already exists the whole migration is
		/// skipped, and the old per-dragon flags stay untouched.
		/// </summary>
		public static   void migrateBattleTeamToPlayer() {
			unchecked {
				if (global::haxe.root.globals.context.storage.has_property("player.battle_team")) {
					return;
				}
				
				global::haxe.root.Array<int> battleTeam = new global::haxe.root.Array<int>(new int[]{});
				// -1 marks "no leader"; with it, the skip test further down is not expected to
				// match any parsed dragon ID.
				int dragonLeaderID = -1;
				if (global::haxe.root.globals.context.storage.has_property("player.league.player_first_dragon_id")) {
					object v = global::haxe.root.globals.context.storage.getProperty("player.league.player_first_dragon_id", true);
					// The stored leader ID may be a string or a number, so both forms are turned
					// into an int before use.
					if ((v is string)) {
						dragonLeaderID = ((global::haxe.lang.Null<int>) (global::haxe.root.Std.parseInt(global::haxe.lang.Runtime.toString(v))) ).@value;
					}
					else {
						dragonLeaderID = global::haxe.lang.Runtime.toInt(v);
					}
					
					// The leader goes in first, so it leads the team ahead of the flagged dragons.
					battleTeam.push(dragonLeaderID);
					global::haxe.root.globals.context.storage.set_property("player.league.player_first_dragon_id", null);
				}
				
				object dragons = global::haxe.root.globals.context.storage.getProperty("map.dragons", false);
				{
					int _g = 0;
					global::haxe.root.Array<object> _g1 = ((global::haxe.root.Array<object>) (global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(dragons)) );
					while (( _g < _g1.length )) {
						string id = global::haxe.lang.Runtime.toString(( _g1[_g] ));
						_g++;
						object dragon = global::haxe.root.Reflect.@field(dragons, ((string) (id) ));
						// Only dragons that carry is_in_team are looked at. The flag is read, then
						// cleared at once, whatever its value.
						if (global::haxe.root.Reflect.hasField(dragon, "is_in_team")) {
							bool inTeam = global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(dragon, "is_in_team", 1682958818, false));
							global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.dragons.", id), ".is_in_team"), null);
							// The leader is skipped here so it is not added twice. Example: leader
							// "7", dragons 7 and 3 in the team and 5 not, gives [7, 3].
							if (( ((global::haxe.lang.Null<int>) (global::haxe.root.Std.parseInt(id)) ).@value == dragonLeaderID )) {
								continue;
							}
							
							if (inTeam) {
								battleTeam.push(((global::haxe.lang.Null<int>) (global::haxe.root.Std.parseInt(id)) ).@value);
							}
							
						}
						
					}
					
				}
				
				// An empty team is not written, so player.battle_team stays absent when no dragon
				// qualifies.
				if (( battleTeam.length > 0 )) {
					global::haxe.root.globals.context.storage.set_property("player.battle_team", ((global::haxe.root.Array<int>) (battleTeam) ));
				}
				
			}
		}
		
		
		/// <summary>
		/// Merges every lab item type into "magic_lab" and raises the resource storage level to
		/// match the highest lab type found.
		/// </summary>
		public static   void migrateMagicLab() {
			unchecked {
				// The position in this list is the level: magic_lab is 0 and magic_lab_5 is 4.
				global::haxe.root.Array<object> magicLabTypes = new global::haxe.root.Array<object>(new object[]{((string) ("magic_lab") ), ((string) ("magic_lab_2") ), ((string) ("magic_lab_3") ), ((string) ("magic_lab_4") ), ((string) ("magic_lab_5") )});
				int maxLabLevel = 0;
				object items = global::haxe.root.globals.context.storage.getProperty("map.items", false);
				{
					int _g = 0;
					global::haxe.root.Array<object> _g1 = ((global::haxe.root.Array<object>) (global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(items)) );
					while (( _g < _g1.length )) {
						string id = global::haxe.lang.Runtime.toString(( _g1[_g] ));
						_g++;
						object item = global::haxe.root.Reflect.@field(items, ((string) (id) ));
						string itemType = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true));
						int typeIndex = magicLabTypes.indexOf(itemType, default(global::haxe.lang.Null<int>));
						// Items that are not labs are left alone.
						if (( typeIndex == -1 )) {
							continue;
						}
						
						if (( typeIndex > maxLabLevel )) {
							maxLabLevel = typeIndex;
						}
						
						// Renames a lab's pending reward from essences to resources, writing the
						// new key before clearing the old one.
						if (( global::haxe.root.Reflect.hasField(item, "reward") && global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(item, "reward", 186260335, true), "essences") )) {
							global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", id), ".reward.resources"), global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(item, "reward", 186260335, true), "essences", 714040419, true));
							global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", id), ".reward.essences"), null);
						}
						
						// Base labs already have the right type. Every other lab type is rewritten
						// to magic_lab, taken out of its old type index and marked true in the
						// magic_lab index, so lookups by type stay consistent.
						if (( itemType != "magic_lab" )) {
							global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", id), ".type_id"), "magic_lab");
							global::haxe.root.globals.context.map.items.removeFromTypeIndex(((global::haxe.lang.Null<int>) (global::haxe.root.Std.parseInt(id)) ).@value, itemType);
							int itemId = ((global::haxe.lang.Null<int>) (global::haxe.root.Std.parseInt(id)) ).@value;
							global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.item_type_index.", "magic_lab"), "."), global::haxe.lang.Runtime.toString(itemId)), true);
						}
						
					}
					
				}
				
				// A missing storage level counts as 0. Example: a magic_lab_3 item gives
				// maxLabLevel 2, so a stored level of 1 becomes 2, while a stored level of 3 is
				// kept.
				global::haxe.lang.Null<int> storageLevel = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.storage.@get(new global::haxe.root.Array<object>(new object[]{((string) ("player") ), ((string) ("resource_storage_level") )})));
				if (( maxLabLevel > ( (storageLevel.hasValue) ? (storageLevel) : (new global::haxe.lang.Null<int>(0, true)) ).@value )) {
					global::haxe.root.globals.context.storage.set_property("player.resource_storage_level", ((object) (maxLabLevel) ));
				}
				
			}
		}
		
		
		/// <summary>
		/// Rewrites every record under player.item_storage.items: state_id is cleared where present
		/// and item_type is set to "map_item". Nothing happens when the key is absent.
		/// </summary>
		public static   void migrateItemStorage() {
			unchecked {
				if (! (global::haxe.root.globals.context.storage.has_property("player.item_storage.items")) ) {
					return;
				}
				
				object items = global::haxe.root.globals.context.storage.getProperty("player.item_storage.items", false);
				{
					int _g = 0;
					global::haxe.root.Array<object> _g1 = ((global::haxe.root.Array<object>) (global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(items)) );
					while (( _g < _g1.length )) {
						string id = global::haxe.lang.Runtime.toString(( _g1[_g] ));
						_g++;
						if (global::haxe.root.Reflect.hasField(global::haxe.root.Reflect.@field(items, ((string) (id) )), "state_id")) {
							global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("player.item_storage.items.", id), ".state_id"), null);
						}
						
						global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("player.item_storage.items.", id), ".item_type"), "map_item");
					}
					
				}
				
			}
		}
		
		
	}
}
