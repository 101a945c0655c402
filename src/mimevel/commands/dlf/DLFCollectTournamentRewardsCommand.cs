/*
 * Hands a tournament reward to the player, looking the reward id up in the tournament data stored
 * under player.tournament. execute validates rewardId and time and then tries
 * model.deferredRewards first. That list holds bare ids, so the full reward is fetched from
 * config.rewards. If the id is not there, execute looks in model.delayedRewards, which holds whole
 * reward objects. A reward that is found goes through applyReward, which sends each kind of reward
 * to a dedicated helper. It is then removed from both lists by removeReward. Only the deferred
 * path also reports the collection to the player's tournament object.
 */
using System;

namespace mimevel.commands.dlf {
	/// <summary>
	/// Stateless command: every method reads or writes through the global context and the
	/// tournament object passed along by execute.
	/// </summary>
	public class DLFCollectTournamentRewardsCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object> {
		public    DLFCollectTournamentRewardsCommand(global::haxe.lang.EmptyObject empty) {
		}
		
		
		public DLFCollectTournamentRewardsCommand() {
			global::mimevel.commands.dlf.DLFCollectTournamentRewardsCommand.__hx_ctor_mimevel_commands_dlf_DLFCollectTournamentRewardsCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_dlf_DLFCollectTournamentRewardsCommand(global::mimevel.commands.dlf.DLFCollectTournamentRewardsCommand __hx_this) {
		}
		
		
		public virtual object mimevel_core_ICommand_cast<T_c>() {
			return ((object) (this) );
		}
		
		
		/// <summary>
		/// All checks on args happen before any storage write. After that, reward application and
		/// removal write storage in sequence, so a throw midway leaves earlier writes in place.
		/// </summary>
		public virtual void execute(object args) {
			// rewardId is required and must be integral; it is compared against the id field of
			// reward objects.
			if ( ! (global::haxe.root.Reflect.hasField(args, "rewardId")) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.rewardId: Отсутствует обязательное поле : rewardId", default(string)));
			}
			
			object rewardIdValue = global::haxe.lang.Runtime.getField(args, "rewardId", ((int) (443241770) ), true);
			// Like SetLevelCommand, a non-integral double fails the whole-number check, which takes
			// % 1 on the double value, so the int casts below lose no fraction.
			bool tmp = ( ( ( rewardIdValue is int ) || ( rewardIdValue is uint ) ) || global::haxe.lang.Runtime.isInt(rewardIdValue) );
			bool cond = ( ! ( tmp ) );
			bool condResult = false;
			if ( cond ) {
				bool tmp1 = false;
				object rewardIdNumber = global::haxe.lang.Runtime.getField(args, "rewardId", ((int) (443241770) ), true);
				bool isNumber = ( ( rewardIdNumber is double ) || ( ( rewardIdNumber is int ) || ( rewardIdNumber is uint ) ) );
				bool isWholeResult = false;
				if ( isNumber ) {
					isWholeResult = ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "rewardId", ((int) (443241770) ), true)) % 1 == 0 );
				}
				
				tmp1 = isNumber && isWholeResult;
				condResult = ( ! ( tmp1 ) );
			}
			
			if ( cond && condResult ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.rewardId: Значение должно быть целым", default(string)));
			}
			
			// Optional time must be numeric and greater than zero. The same value later becomes
			// the time stamp for created dragons and for rewardCollected.
			bool cond1 = global::haxe.root.Reflect.hasField(args, "time");
			bool condResult1 = false;
			if ( cond1 ) {
				bool isNumber = false;
				object tmp2 = global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true);
				isNumber = ( ( ( tmp2 is double ) || ( tmp2 is int ) ) || ( tmp2 is uint ) );
				condResult1 = ( ! ( isNumber ) );
			}
			
			bool cond2 = ( cond1 && condResult1 );
			if ( cond2 ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
			}
			
			if ( cond1 && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true), ((object) (0) )) <= 0 ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
			}
			
			// The tournament object is read once and passed to every helper, so all helpers look
			// at the same model and config.
			object tournament = global::haxe.root.globals.context.storage.getProperty("player.tournament", true);
			// Deferred path: the id is in model.deferredRewards, so the reward definition comes
			// from config.rewards. getTournamentRewardById throws if config has no match.
			if (this.isInDeferredRewards(((int) (global::haxe.lang.Runtime.getField_f(args, "rewardId", ((int) (443241770) ), true)) ), tournament)) {
				object reward = this.getTournamentRewardById(((int) (global::haxe.lang.Runtime.getField_f(args, "rewardId", ((int) (443241770) ), true)) ), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(tournament, "config", ((int) (1204967106) ), true), "rewards", ((int) (733865508) ), true))) )) ));
				this.applyReward(reward, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true)), default(string));
				this.removeReward(reward, tournament);
				// Only deferred rewards are reported to the tournament module; the delayed path
				// below skips this call.
				global::haxe.root.globals.context.player.tournament.rewardCollected(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true)));
			}
			else {
				// Fallback path: looks for a stored reward object with this id in
				// model.delayedRewards; the result is null when none matches.
				object reward1 = this.getFromDelayed(((int) (global::haxe.lang.Runtime.getField_f(args, "rewardId", ((int) (443241770) ), true)) ), tournament);
				// A delayed reward is applied and then dropped from both stored lists.
				if (( reward1 != null )) {
					this.applyReward(reward1, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true)), default(string));
					this.removeReward(reward1, tournament);
				}
				else if (( ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(tournament, "model", ((int) (207102889) ), true), "deferredRewards", ((int) (1243332805) ), true))) )) ).indexOf(((int) (global::haxe.lang.Runtime.getField_f(args, "rewardId", ((int) (443241770) ), true)) ), default(global::haxe.lang.Null<int>)) == -1 )) {
					// Reached only after the id was not found in deferredRewards, so an id found
					// in neither list ends here with an error.
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("DeferredRewards dont contain reward with id ", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "rewardId", ((int) (443241770) ), true)) )) ))), default(string)));
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Linear search returning the first reward whose integer id equals rewardId. If two
		/// rewards share an id, the later ones are never returned.
		/// </summary>
		public virtual object getTournamentRewardById(int rewardId, global::haxe.root.Array<object> rewards) {
			{
				int _g_current = 0;
				while (( _g_current < rewards.length )) {
					object reward = rewards[_g_current];
					_g_current++;
					if (( ((int) (global::haxe.lang.Runtime.getField_f(reward, "id", ((int) (23515) ), true)) ) == rewardId )) {
						return reward;
					}
					
				}
			}
			
			// An empty list, or one with no matching id, throws instead of returning null.
			throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Unknown tournament reward requested to be applied.", default(string)));
		}
		
		
		/// <summary>
		/// Walks the field names of reward.rewards in the order Reflect.fields returns them and
		/// applies each known kind. A reward holding energy and map_items changes both. The name
		/// argument is not read.
		/// </summary>
		public virtual void applyReward(object reward, double time, string name) {
			object reward_info = global::haxe.lang.Runtime.getField(reward, "rewards", ((int) (733865508) ), true);
			{
				int _g_current = 0;
				global::haxe.root.Array<object> _g_array = global::haxe.root.Reflect.fields(reward_info);
				while (( _g_current < _g_array.length )) {
					string field = global::haxe.lang.Runtime.toString(_g_array[_g_current]);
					_g_current++;
					switch (field) {
						// battle_points_bonus is recognised but grants nothing here.
						case "battle_points_bonus":
						{
							break;
						}
						
						
						case "buffed_dragons":
						{
							// buffed_dragons is read as a list of integer ids into the dlf
							// dragon_buffs definitions.
							this.applyDragonsReward(((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(reward_info, "buffed_dragons", ((int) (1626847091) ), true))) )) ), reward, time);
							break;
						}
						
						
						case "energy":
						{
							// Only a positive energy value is applied; zero or negative values are
							// ignored.
							if (( global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(reward_info, "energy", ((int) (2067310792) ), true), ((object) (0) )) > 0 )) {
								int energy_to_add = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(reward_info, "energy", ((int) (2067310792) ), true));
								// Missing player.energy counts as 0. Example: stored 12 plus
								// reward 5 gives 17.
								int new_energy = ((int) (((((global::haxe.root.globals.context.storage.has_property("player.energy")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.energy", true))) : (((int) (0) )))) + energy_to_add)) );
								// Validates that the new total is zero or more before it is
								// stored.
								Utils.check_int_positive_or_0(((object) (new_energy) ), "Энергия игрока");
								if (global::haxe.root.globals.context.storage.has_property("player.energy")) {
									global::haxe.root.globals.context.storage.getProperty("player.energy", true);
								}
								
								// Overwrites player.energy with the summed value.
								global::haxe.root.globals.context.storage.set_property("player.energy", new_energy);
							}
							
							break;
						}
						
						
						case "forge_items":
						{
							// The whole forge_items list is handed over together with the reward,
							// which is used for the log reason.
							this.applyForgeReward(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(reward_info, "forge_items", ((int) (1369518056) ), true))) )) ), reward);
							break;
						}
						
						
						case "map_items":
						{
							{
								int _g_current1 = 0;
								// Each map_items entry is a type string and becomes one stored
								// item, so a list with the same type twice gives two items.
								global::haxe.root.Array<object> _g_array1 = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(reward_info, "map_items", ((int) (1816058589) ), true))) )) );
								while (( _g_current1 < _g_array1.length )) {
									string type = global::haxe.lang.Runtime.toString(_g_array1[_g_current1]);
									_g_current1++;
									// Each item gets a fresh key from incremenId, for example
									// player.item_storage.items.<id>, holding item_type "map_item"
									// and type_id set to the type.
									global::haxe.root.globals.context.storage.set_property((global::haxe.lang.Runtime.concat("player.item_storage.items.", global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.player.itemsStorage.incremenId()))), new global::haxe.lang.DynamicObject(new int[]{((int) (1826096294) ), ((int) (2027188096) )}, new object[]{"map_item", ((object) (type) )}, new int[]{}, new double[]{}));
								}
							}
							
							break;
						}
						
						
						case "resources":
						{
							// Passes the resources value itself. applyResourcesReward then looks
							// for a nested resources field inside it.
							this.applyResourcesReward(global::haxe.lang.Runtime.getField(reward_info, "resources", ((int) (967890917) ), true), reward);
							break;
						}
						
						
						// Unknown reward kinds are skipped without error.
						default:
						{
							break;
						}
						
					}
					
				}
			}
			
		}
		
		
		/// <summary>
		/// Adds a resource reward to the player. If a nested resources part would not fit in free
		/// storage, that part is converted to its sell cost first.
		/// </summary>
		public virtual void applyResourcesReward(object resources, object reward) {
			// Free space is capacity minus the count of currently held resources. Example:
			// capacity 100, holding 90 and receiving 15 gives 10 < 15, so the nested part is sold.
			if (( ( global::haxe.lang.Runtime.getField(resources, "resources", ((int) (967890917) ), true) != null ) && ( ( global::haxe.root.globals.context.player.resources.getResourceStorageCapacity() - global::haxe.root.globals.context.player.resources.calculateResourceCount(global::haxe.root.globals.context.player.resources.getResources()) ) < global::haxe.root.globals.context.player.resources.calculateResourceCount(global::haxe.lang.Runtime.getField(resources, "resources", ((int) (967890917) ), true)) ) )) {
				// Credits the sell cost of the nested resources instead of the resources
				// themselves, tagged with a tournament reward reason.
				global::haxe.root.globals.context.player.change_resource_balance(global::haxe.root.globals.context.player.resources.calculateResourceSellCost(global::haxe.lang.Runtime.getField(resources, "resources", ((int) (967890917) ), true)), true, global::mimevel.modules._Reason.Reason_Impl_.createTournamentReward(reward), null, new global::haxe.lang.Null<bool>(true, true));
				// Clears the nested field so the credit below does not add the same resources
				// again.
				global::haxe.lang.Runtime.setField(resources, "resources", ((int) (967890917) ), default(object));
			}
			
			// Always credits the remaining resources object, whether or not the nested part was
			// sold.
			global::haxe.root.globals.context.player.change_resource_balance(resources, true, global::mimevel.modules._Reason.Reason_Impl_.createTournamentReward(reward), null, new global::haxe.lang.Null<bool>(true, true));
		}
		
		
		/// <summary>
		/// Each forge item either goes straight to the forge or, when the map has no forge, into
		/// the player's item storage. The tracker calls below run once per call, not once per item.
		/// </summary>
		public virtual void applyForgeReward(global::haxe.root.Array<object> forge, object reward) {
			{
				int _g_current = 0;
				while (( _g_current < forge.length )) {
					object forge_item = forge[_g_current];
					_g_current++;
					// A forge on the map means the item is created through the forge module with
					// the third argument false.
					if (global::haxe.root.globals.context.map.items.hasMapItemOfType("forge")) {
						global::haxe.root.globals.context.forge.createForgeItem(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(forge_item, "item_type", ((int) (1826096294) ), true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(forge_item, "type_id", ((int) (2027188096) ), true)), new global::haxe.lang.Null<bool>(false, true));
					}
					else {
						string type_id = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(forge_item, "type_id", ((int) (2027188096) ), true));
						// Without a forge, the forge item type is converted to a stored item type
						// before it is saved.
						string type = global::mimevel._StateTypes.StoredItemType_Impl_.fromForgeItemType(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(forge_item, "item_type", ((int) (1826096294) ), true)));
						// Stored with the same item_type and type_id layout as map_items rewards,
						// under a fresh incremenId key.
						global::haxe.root.globals.context.storage.set_property((global::haxe.lang.Runtime.concat("player.item_storage.items.", global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.player.itemsStorage.incremenId()))), new global::haxe.lang.DynamicObject(new int[]{((int) (1826096294) ), ((int) (2027188096) )}, new object[]{type, ((object) (type_id) )}, new int[]{}, new double[]{}));
					}
					
				}
			}
			
			// Logs one tournament_reward resource entry and one simple event describing the forge
			// list, even when the list is empty.
			global::haxe.root.Array<object> log_reason = global::mimevel.modules._Reason.Reason_Impl_.createTournamentReward(reward);
			global::haxe.root.globals.context.tracker.logResource("tournament_reward", 1, log_reason);
			global::haxe.root.Array<object> data = global::mimevel.modules._Reason.Reason_Impl_.createTournamentForgeReward(forge);
			global::haxe.root.globals.context.tracker.simpleLogEvent(1, data);
		}
		
		
		/// <summary>
		/// Creates one buffed dragon per id, using time as the creation and buff time.
		/// </summary>
		public virtual void applyDragonsReward(global::haxe.root.Array<int> dragons, object reward, double time) {
			{
				int _g_current = 0;
				while (( _g_current < dragons.length )) {
					int id = dragons[_g_current];
					_g_current++;
					// The buff definition is looked up by the id converted to a string, for
					// example id 4 reads key "4" of dlf dragon_buffs.
					object data = global::haxe.root.Reflect.@field(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "dragon_buffs"}))), global::haxe.root.Std.@string(((object) (id) )));
					// The dragon type comes from the buff definition, and the returned uid links
					// the buff and the stored item.
					int uid = global::haxe.root.globals.context.map.dragons.createDragon(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(data, "dragon_type_id", ((int) (352585236) ), true)), time, global::mimevel.modules._Reason.Reason_Impl_.createTournamentReward(reward));
					// The buff is applied only after the dragon exists, because it needs the uid.
					global::haxe.root.globals.context.map.dragons.applyBuffToDragon(uid, data, time);
					global::mimevel.modules.PlayerItemStorage _this = global::haxe.root.globals.context.player.itemsStorage;
					string item_id = global::haxe.root.Std.@string(((object) (uid) ));
					// Stores an item_type "buffed_dragon" entry whose type_id is the dragon uid as
					// a string.
					global::haxe.root.globals.context.storage.set_property((global::haxe.lang.Runtime.concat("player.item_storage.items.", global::haxe.lang.Runtime.toString(_this.incremenId()))), new global::haxe.lang.DynamicObject(new int[]{((int) (1826096294) ), ((int) (2027188096) )}, new object[]{"buffed_dragon", ((object) (item_id) )}, new int[]{}, new double[]{}));
				}
			}
			
		}
		
		
		/// <summary>
		/// Drops the reward id from both tournament lists and writes back only the lists that
		/// actually changed.
		/// </summary>
		public virtual void removeReward(object reward, object tournament) {
			global::haxe.root.Array<int> deferred_rewards = ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(tournament, "model", ((int) (207102889) ), true), "deferredRewards", ((int) (1243332805) ), true))) )) );
			// Array.remove drops only the first matching id. Storage is written only when
			// something was removed, so a null or empty list is left alone.
			if (( ( ( deferred_rewards != null ) && ( deferred_rewards.length > 0 ) ) && deferred_rewards.@remove(((int) (global::haxe.lang.Runtime.getField_f(reward, "id", ((int) (23515) ), true)) )) )) {
				global::haxe.root.globals.context.storage.set_property("player.tournament.model.deferredRewards", deferred_rewards);
			}
			
			// Delayed rewards are objects, so the list is rebuilt instead of removed from in
			// place.
			if (this.isInDelayedRewards(((int) (global::haxe.lang.Runtime.getField_f(reward, "id", ((int) (23515) ), true)) ), tournament)) {
				global::haxe.root.Array<object> delayed_rewards = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(tournament, "model", ((int) (207102889) ), true), "delayedRewards", ((int) (249802658) ), true))) )) );
				global::haxe.root.Array<object> new_delayed_rewards = new global::haxe.root.Array<object>(new object[]{});
				int _g = 0;
				int _g1 = delayed_rewards.length;
				// Copies every entry whose id differs, which also drops any duplicates of the
				// collected id.
				while (( _g < _g1 )) {
					int i = _g++;
					if (( ((int) (global::haxe.lang.Runtime.getField_f(delayed_rewards[i], "id", ((int) (23515) ), true)) ) != ((int) (global::haxe.lang.Runtime.getField_f(reward, "id", ((int) (23515) ), true)) ) )) {
						new_delayed_rewards.push(delayed_rewards[i]);
					}
					
				}
				
				// The filtered list replaces the stored delayedRewards as a whole.
				global::haxe.root.globals.context.storage.set_property("player.tournament.model.delayedRewards", new_delayed_rewards);
			}
			
		}
		
		
		/// <summary>
		/// Returns true on the first entry whose id matches. A null or empty list yields false.
		/// </summary>
		public virtual bool isInDelayedRewards(int rewardId, object tournament) {
			global::haxe.root.Array<object> delayed_rewards = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(tournament, "model", ((int) (207102889) ), true), "delayedRewards", ((int) (249802658) ), true))) )) );
			if (( ( delayed_rewards != null ) && ( delayed_rewards.length > 0 ) )) {
				int _g = 0;
				int _g1 = delayed_rewards.length;
				while (( _g < _g1 )) {
					if (( ((int) (global::haxe.lang.Runtime.getField_f(delayed_rewards[_g++], "id", ((int) (23515) ), true)) ) == rewardId )) {
						return true;
					}
					
				}
				
			}
			
			return false;
		}
		
		
		/// <summary>
		/// True when deferredRewards contains the id anywhere.
		/// </summary>
		public virtual bool isInDeferredRewards(int rewardId, object tournament) {
			if (( ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(tournament, "model", ((int) (207102889) ), true), "deferredRewards", ((int) (1243332805) ), true))) )) ).indexOf(rewardId, default(global::haxe.lang.Null<int>)) == -1 )) {
				return false;
			}
			
			return true;
		}
		
		
		/// <summary>
		/// Same scan as isInDelayedRewards, but returns the matching reward object instead of a
		/// flag.
		/// </summary>
		public virtual object getFromDelayed(int rewardId, object tournament) {
			global::haxe.root.Array<object> delayed_rewards = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(tournament, "model", ((int) (207102889) ), true), "delayedRewards", ((int) (249802658) ), true))) )) );
			if (( ( delayed_rewards != null ) && ( delayed_rewards.length > 0 ) )) {
				int _g = 0;
				int _g1 = delayed_rewards.length;
				while (( _g < _g1 )) {
					object reward = delayed_rewards[_g++];
					if (( ((int) (global::haxe.lang.Runtime.getField_f(reward, "id", ((int) (23515) ), true)) ) == rewardId )) {
						return reward;
					}
					
				}
				
			}
			
			// Null means no match, and execute uses that to choose between applying a reward and
			// the error path.
			return default(object);
		}
		
		
		/// <summary>
		/// Dynamic field lookup by name hash: each known method comes back as a Closure bound to
		/// this instance, and other hashes go to the base class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 806161762:
				{
					return new global::haxe.lang.Closure(((global::mimevel.commands.dlf.DLFCollectTournamentRewardsCommand) (this) ), "getFromDelayed", 806161762);
				}
				
				
				case 1847718678:
				{
					return new global::haxe.lang.Closure(((global::mimevel.commands.dlf.DLFCollectTournamentRewardsCommand) (this) ), "isInDeferredRewards", 1847718678);
				}
				
				
				case 1754788465:
				{
					return new global::haxe.lang.Closure(((global::mimevel.commands.dlf.DLFCollectTournamentRewardsCommand) (this) ), "isInDelayedRewards", 1754788465);
				}
				
				
				case 2051520211:
				{
					return new global::haxe.lang.Closure(((global::mimevel.commands.dlf.DLFCollectTournamentRewardsCommand) (this) ), "removeReward", 2051520211);
				}
				
				
				case 1048095809:
				{
					return new global::haxe.lang.Closure(((global::mimevel.commands.dlf.DLFCollectTournamentRewardsCommand) (this) ), "applyDragonsReward", 1048095809);
				}
				
				
				case 191371624:
				{
					return new global::haxe.lang.Closure(((global::mimevel.commands.dlf.DLFCollectTournamentRewardsCommand) (this) ), "applyForgeReward", 191371624);
				}
				
				
				case 1770893158:
				{
					return new global::haxe.lang.Closure(((global::mimevel.commands.dlf.DLFCollectTournamentRewardsCommand) (this) ), "applyResourcesReward", 1770893158);
				}
				
				
				case 1192549245:
				{
					return new global::haxe.lang.Closure(((global::mimevel.commands.dlf.DLFCollectTournamentRewardsCommand) (this) ), "applyReward", 1192549245);
				}
				
				
				case 548020128:
				{
					return new global::haxe.lang.Closure(((global::mimevel.commands.dlf.DLFCollectTournamentRewardsCommand) (this) ), "getTournamentRewardById", 548020128);
				}
				
				
				case 1275922997:
				{
					return new global::haxe.lang.Closure(((global::mimevel.commands.dlf.DLFCollectTournamentRewardsCommand) (this) ), "execute", 1275922997);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Dynamic dispatch by name hash: integer arguments go through Runtime.toInt and arrays are
		/// cast before the typed method runs.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			switch (hash) {
				case 806161762:
				{
					return this.getFromDelayed(((int) (global::haxe.lang.Runtime.toInt(dynargs[0])) ), dynargs[1]);
				}
				
				
				case 1847718678:
				{
					return this.isInDeferredRewards(((int) (global::haxe.lang.Runtime.toInt(dynargs[0])) ), dynargs[1]);
				}
				
				
				case 1754788465:
				{
					return this.isInDelayedRewards(((int) (global::haxe.lang.Runtime.toInt(dynargs[0])) ), dynargs[1]);
				}
				
				
				case 2051520211:
				{
					this.removeReward(dynargs[0], dynargs[1]);
					break;
				}
				
				
				case 1048095809:
				{
					this.applyDragonsReward(((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (dynargs[0])) )) ), dynargs[1], global::haxe.lang.Runtime.toDouble(dynargs[2]));
					break;
				}
				
				
				case 191371624:
				{
					this.applyForgeReward(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[0])) )) ), dynargs[1]);
					break;
				}
				
				
				case 1770893158:
				{
					this.applyResourcesReward(dynargs[0], dynargs[1]);
					break;
				}
				
				
				case 1192549245:
				{
					this.applyReward(dynargs[0], global::haxe.lang.Runtime.toDouble(dynargs[1]), global::haxe.lang.Runtime.toString(dynargs[2]));
					break;
				}
				
				
				case 548020128:
				{
					return this.getTournamentRewardById(((int) (global::haxe.lang.Runtime.toInt(dynargs[0])) ), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1])) )) ));
				}
				
				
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
			
			// Void methods reach this line, so dynamic callers get null from them.
			return null;
		}
		
		
	}
}
