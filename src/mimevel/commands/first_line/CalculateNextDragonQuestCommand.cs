/*
 * Keeps the dragon-quest obstacles on the map in step with the player's level, and when they are
 * all idle, picks one to activate and fires a reward event for it. The spawner config is copied
 * from defs once at construction into _spawner, and every helper reads it. Its items map, keyed by
 * type id, holds each type's weight and level range, and min_wait_time sets the lower bound of the
 * wait time. execute first syncs the obstacles, since syncing can add new idle ones that then
 * count towards activation. Next it checks whether activation is needed. If so, it picks an
 * obstacle by weight, moves it to state 4 with a random wait, runs the executor registered for the
 * reward type, and resets the obstacle's rerandom_count.
 */
namespace mimevel.commands.first_line {
	public class CalculateNextDragonQuestCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object> {
		
		/// <summary>
		/// This constructor skips the static initialiser, so _spawner stays unset and every method
		/// that reads it depends on the default constructor having been used.
		/// </summary>
		public CalculateNextDragonQuestCommand(global::haxe.lang.EmptyObject empty) {
		}
		
		
		public CalculateNextDragonQuestCommand() {
			global::mimevel.commands.first_line.CalculateNextDragonQuestCommand.__hx_ctor_mimevel_commands_first_line_CalculateNextDragonQuestCommand(this);
		}
		
		
		/// <summary>
		/// Copies the defs "spawner" entry, so later changes to defs do not reach this instance's
		/// _spawner.
		/// </summary>
		public static void __hx_ctor_mimevel_commands_first_line_CalculateNextDragonQuestCommand(global::mimevel.commands.first_line.CalculateNextDragonQuestCommand __hx_this) {
			__hx_this._spawner = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"spawner"})));
		}
		
		
		public virtual object mimevel_core_ICommand_cast<T_c>() {
			return this;
		}
		
		
		/// <summary>
		/// time is optional in this check: if present it must be a double, int or uint above 0.
		/// After the check it is converted to a double and passed as the current time everywhere
		/// below.
		/// </summary>
		public virtual void execute(object args) {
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
			
			// Syncing runs before the activation check, so obstacles created in this call start in
			// state 3 and are included when deciding whether to activate one.
			this.updateDragonQuestObstacles(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", (int) (1291635725), true)));
			if ( ! (this.obstacleActivationRequired())) {
				return ;
			}
			
			// calcNextObstacleId only falls back to 0 when nothing is chosen. Activation is
			// required only when at least one obstacle exists, so here the list it picks from is
			// not empty.
			int obstacle_item_id = this.calcNextObstacleId();
			int time = this.calcTimeBeforeIslandAppears(obstacle_item_id);
			// Moves the chosen obstacle to state 4, passing the current time, -1.0, and the
			// computed wait time as the state's timing values.
			global::haxe.root.globals.context.map.changeMapItemState(obstacle_item_id, 4, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", (int) (1291635725), true)), new global::haxe.lang.Null<double>(-1.0, true), new global::haxe.lang.Null<double>(((double) (time) ), true), default(global::haxe.lang.Null<bool>));
			string type = "randon_reward_dragon_quest";
			object event_params = default(object);
			global::haxe.lang.Null<double> time1 = global::haxe.lang.Null<object>.ofDynamic<double>(global::haxe.lang.Runtime.getField(args, "time", (int) (1291635725), true));
			// Event params carry the time and the chosen item_id, the latter stored as a double,
			// plus one boolean field set to true.
			event_params = new global::haxe.lang.DynamicObject(new int[]{1247875320, ((int) (1291635725) )}, new object[]{true, time1.toDynamic()}, new int[]{((int) (1602280135) )}, new double[]{((double) (obstacle_item_id) )});
			// The event type must have an executor registered, or an Error is thrown before
			// anything is run.
			if ( ! (global::mimevel.core.Executors.isRegistered(type))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", type), " не установлен исполнитель!"), "guild_command_execution_not_in_guild"));
			}
			
			global::mimevel.core.ExecutorRecord bind = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.@field(global::mimevel.core.Executors.instance.classBindings, type)) );
			// A binding marked onlyInGuild requires the player to be in a guild. The type named
			// Guild_UseGuildServiceResultCommand is exempt from this check.
			if ((bind.onlyInGuild && ! (string.Equals("Guild_UseGuildServiceResultCommand", type)))) {
				global::haxe.lang.Null<bool> tmp5 = new global::haxe.lang.Null<bool>(global::haxe.root.globals.context.player.guild.isInGuild(), true);
				if ( ! (tmp5.@value)) {
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Попытка выполнения команды ", type), " не в гильдии"), "guild_command_execution_not_in_guild"));
				}
				
			}
			
			// An executor class takes priority over an executor function. If the binding has
			// neither, an Error with code executor_not_found is thrown. In that case the state
			// change above has already been made, but rerandom_count is not reset.
			if ( ! (global::haxe.lang.Runtime.typeEq(bind.executorClass, default(object)))) {
				global::mimevel.core.Executors.instance.getExecutor(type).execute(event_params);
				global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute class ", type));
			}
			else if ((bind.executorFunction != default(object))) {
				global::haxe.root.Array<object> args1 = new global::haxe.root.Array<object>(new object[]{event_params});
				global::haxe.root.Reflect.callMethod(default(object), bind.executorFunction, args1);
				global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute func ", type));
			}
			else {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", type), " некорректная запись!"), "executor_not_found"));
			}
			
			// Reset after the event has run, on the chosen obstacle only.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(obstacle_item_id)), ".rerandom_count"), 0);
		}
		
		
		/// <summary>
		/// Wait time is min_wait_time + (duration of states[4] for the obstacle's type -
		/// min_wait_time) * random, with the random part truncated to an int. For example, min 100,
		/// duration 400 and random 0.5 give 100 + (int)(300 * 0.5) = 250. Index 4 matches the state
		/// the obstacle is moved to in execute.
		/// </summary>
		public virtual int calcTimeBeforeIslandAppears(int obstacleItemId) {
			string typeId = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(obstacleItemId)), ".type_id"), true));
			object tmp = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", typeId})));
			return ( ((int) (global::haxe.lang.Runtime.getField_f(this._spawner, "min_wait_time", (int) (264535338), true)) ) + ((int) (( ( global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(tmp, "states", (int) (100391234), true)) ))) )[4], "duration", (int) (344854356), true)) - ((int) (global::haxe.lang.Runtime.getField_f(this._spawner, "min_wait_time", (int) (264535338), true)) ) ) * global::haxe.root.globals.context.random.get_random() )) ) );
		}
		
		
		/// <summary>
		/// Two passes. The first pass marks each type that has an obstacle and is available at the
		/// player's level. It removes obstacles of unavailable types, but only those in state 3 and
		/// not waiting for a reward collect; others stay on the map. The second pass creates one
		/// obstacle for each available spawner type left unmarked.
		/// </summary>
		public virtual void updateDragonQuestObstacles(double time) {
			global::haxe.root.Array<int> dqObstaclesOnMap = this.getAllDragonQuestObstaclesOnMap();
			// Used as a set of type ids: a field named after a type id means that type already has
			// an available obstacle on the map.
			object existingTypeIDs = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			{
				int _g = 0;
				while (( _g < ((int) (dqObstaclesOnMap.length) ) )) {
					int obstacleItemID = dqObstaclesOnMap[_g];
						
					_g++;
					object item = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(obstacleItemID)), true);
					if (this.isAvailable(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", (int) (2027188096), true)))) {
						global::haxe.root.Reflect.setField(existingTypeIDs, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", (int) (2027188096), true)), true);
					}
					else {
						bool tmp = ( ((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(item, "state", (int) (67859985), true), "state_id", (int) (1602706569), true)) ) == 3 );
						global::haxe.lang.Null<bool> tmp1 = new global::haxe.lang.Null<bool>(( global::haxe.root.Reflect.hasField(item, "wait_for_reward_collect") && global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(item, "wait_for_reward_collect", (int) (2136349722), true)) ), true);
						// wait_for_reward_collect counts as true only when the field exists and
						// converts to true, so an absent field never blocks removal.
						if ((tmp && ! (tmp1.@value))) {
							this.removeDragonQuestObstacle(item);
						}
						
					}
					
				}
				
			}
			
			{
				int _g1 = 0;
				// Types are visited in spawner key order, which sets the order in which new item
				// ids are given out when several types are created in one call.
				global::haxe.root.Array<object> _g2 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.lang.Runtime.getField(this._spawner, "items", (int) (1108126720), true));
				while (( _g1 < ((int) (_g2.length) ) )) {
					string typeId = global::haxe.lang.Runtime.toString(_g2[_g1]);
						
					_g1++;
					// A type with several obstacles is marked only once, and existing duplicates
					// are left alone. Only missing types get a new obstacle.
					if (( global::haxe.root.Reflect.hasField(existingTypeIDs, typeId) || ! (this.isAvailable(typeId)) )) {
						continue;
					}
					
					this.createAndAddDragonQuestObstacle(typeId, time);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Builds a new map item document. Its coords are copied from defs
		/// map_items.&lt;type_id&gt;.base_coords, its id comes from increment_item_id, and its time
		/// and item_id are stored as doubles. The nested state has state_id 3, the given time and
		/// one field set to 0.
		/// </summary>
		public virtual void createAndAddDragonQuestObstacle(string type_id, double time) {
			object item = default(object);
			object coords = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", type_id, "base_coords"})));
			int item_id = global::haxe.root.globals.context.map.items.increment_item_id();
			item = new global::haxe.lang.DynamicObject(new int[]{((int) (67859985) ), ((int) (1216652318) ), ((int) (2027188096) )}, new object[]{new global::haxe.lang.DynamicObject(new int[]{((int) (348294151) )}, new object[]{0}, new int[]{((int) (486160665) ), ((int) (1602706569) )}, new double[]{((double) (time) ), ((double) (3) )}), coords, type_id}, new int[]{((int) (1291635725) ), ((int) (1602280135) )}, new double[]{((double) (time) ), ((double) (item_id) )});
			// The item document is written before its type index entry. The index entry
			// map.item_type_index.<type_id>.<item_id> = true is what getItemsByType would find for
			// this type.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(item_id)), item);
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.item_type_index.", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", (int) (2027188096), true))), "."), global::haxe.lang.Runtime.toString(item_id)), true);
		}
		
		
		/// <summary>
		/// Removes the type index entry first, then clears map.items.&lt;item_id&gt; by writing
		/// null. The index removal needs item_id and type_id, which it reads from the document
		/// before the document is cleared.
		/// </summary>
		public virtual void removeDragonQuestObstacle(object item) {
			global::haxe.root.globals.context.map.items.removeFromTypeIndex(((int) (global::haxe.lang.Runtime.getField_f(item, "item_id", (int) (1602280135), true)) ), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", (int) (2027188096), true)));
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int) (global::haxe.lang.Runtime.getField_f(item, "item_id", (int) (1602280135), true)) ))), default(object));
		}
		
		
		/// <summary>
		/// True only when at least one obstacle exists and every one is in state 3 with no pending
		/// reward collect. For example, two obstacles in states 3 and 4 give false, and so does one
		/// obstacle in state 3 with wait_for_reward_collect true.
		/// </summary>
		public virtual bool obstacleActivationRequired() {
			global::haxe.root.Array<int> dqObstaclesOnMap = this.getAllDragonQuestObstaclesOnMap();
			if (( dqObstaclesOnMap.length == 0 )) {
				return false;
			}
			
			{
				int _g = 0;
				while (( _g < ((int) (dqObstaclesOnMap.length) ) )) {
					int obstacleItemID = dqObstaclesOnMap[_g];
						
					_g++;
					object item = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(obstacleItemID)), true);
					global::haxe.lang.Null<bool> tmp = new global::haxe.lang.Null<bool>(( global::haxe.root.Reflect.hasField(item, "wait_for_reward_collect") && global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(item, "wait_for_reward_collect", (int) (2136349722), true)) ), true);
					if (tmp.@value) {
						return false;
					}
					
					if (( ((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(item, "state", (int) (67859985), true), "state_id", (int) (1602706569), true)) ) != 3 )) {
						return false;
					}
					
				}
				
			}
			
			return true;
		}
		
		
		/// <summary>
		/// Weighted random pick: each obstacle's weight is the spawner weight for its type, and a
		/// random value scaled by the total weight is matched against running sums. For example,
		/// weights 1 and 3 give a sum of 4. A random value of 0.5 scales to 2.0, and the running
		/// sums are 1, which fails, then 4, which matches, so the second obstacle is picked.
		/// </summary>
		public virtual int calcNextObstacleId() {
			global::haxe.root.Array<int> dqObstaclesOnMap = this.getAllDragonQuestObstaclesOnMap();
			global::haxe.root.Array<object> choices = new global::haxe.root.Array<object>(new object[]{});
			double weightSum = 0;
			{
				int _g = 0;
				while (( _g < ((int) (dqObstaclesOnMap.length) ) )) {
					int obstacleItemID = dqObstaclesOnMap[_g];
						
					_g++;
					object items = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(obstacleItemID)), true);
					int weight = ((int) (global::haxe.lang.Runtime.getField_f(global::haxe.root.Reflect.@field(global::haxe.lang.Runtime.getField(this._spawner, "items", (int) (1108126720), true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(items, "type_id", (int) (2027188096), true))), "weight", (int) (27685240), true)) );
					// Each entry stores the weight under "probability", which the second loop
					// reads back. It also stores the type_id and item_id.
					object entry = new global::haxe.lang.DynamicObject(new int[]{((int) (2027188096) )}, new object[]{global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(items, "type_id", (int) (2027188096), true))}, new int[]{((int) (198567605) ), ((int) (1602280135) )}, new double[]{((double) (weight) ), ((double) (((int) (global::haxe.lang.Runtime.getField_f(items, "item_id", (int) (1602280135), true)) )) )});
					choices.push(entry);
					weightSum += weight;
				}
				
			}
			
			double random = ((global::haxe.root.globals.context.random.get_random() * weightSum));
			double currentWeight = 0;
			{
				int _g = 0;
				while (( _g < ((int) (choices.length) ) )) {
					object entry = choices[_g];
						
					_g++;
					currentWeight = (currentWeight + global::haxe.lang.Runtime.getField_f(entry, "probability", (int) (198567605), true));
					if ((random <= currentWeight)) {
						return ((int) (global::haxe.lang.Runtime.getField_f(entry, "item_id", (int) (1602280135), true)) );
					}
					
				}
				
			}
			
			// Returned when no running sum reaches the scaled random value, such as when there are
			// no obstacles.
			return 0;
		}
		
		
		/// <summary>
		/// Collects item ids for every spawner type, type by type in spawner key order. The order
		/// of ids within one type is whatever getItemsByType returns. This order decides which
		/// running sums calcNextObstacleId checks first.
		/// </summary>
		public virtual global::haxe.root.Array<int> getAllDragonQuestObstaclesOnMap() {
			global::haxe.root.Array<int> list = new global::haxe.root.Array<int>(new int[]{});
			{
				int _g = 0;
				global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.lang.Runtime.getField(this._spawner, "items", (int) (1108126720), true));
				while (( _g < ((int) (_g1.length) ) )) {
					string typeID = global::haxe.lang.Runtime.toString(_g1[_g]);
						
					_g++;
					{
						int _g2 = 0;
						global::haxe.root.Array<int> _g3 = global::haxe.root.globals.context.map.items.getItemsByType(typeID);
						while (( _g2 < ((int) (_g3.length) ) )) {
							int itemID = _g3[_g2];
								
							_g2++;
							list.push(itemID);
						}
						
					}
					
				}
				
			}
			
			return list;
		}
		
		
		/// <summary>
		/// Available means min_available_level &lt;= level &lt;= max_available_level, inclusive at
		/// both ends. The level defaults to 0 when player.level is not stored. For example, a range
		/// of 5 to 10 with level 10 is available, but level 11 is not.
		/// </summary>
		public virtual bool isAvailable(string typeId) {
			object spawnObject = global::haxe.root.Reflect.@field(global::haxe.lang.Runtime.getField(this._spawner, "items", (int) (1108126720), true), typeId);
			int level = ( (global::haxe.root.globals.context.storage.has_property("player.level") ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) ));
			return (( global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(spawnObject, "min_available_level", (int) (1742916449), true)) ), level) <= 0 ) && ( global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(spawnObject, "max_available_level", (int) (1917421683), true)) ), level) >= 0 ));
		}
		
		
		/// <summary>
		/// Dynamic setters by name: both the numeric and the object variant assign straight to
		/// _spawner.
		/// </summary>
		public override double __hx_setField_f(string field, int hash, double value, bool handleProperties) {
			switch (hash) {
				case 1487901929:
				{
					this._spawner = value;
					return value;
				}
				
				default:
				{
					return base.__hx_setField_f(field, hash, value, handleProperties);
				}
				
			}
			
		}
		
		
		public override object __hx_setField(string field, int hash, object value, bool handleProperties) {
			switch (hash) {
				case 1487901929:
				{
					this._spawner = value;
					return value;
				}
				
				default:
				{
					return base.__hx_setField(field, hash, value, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Dynamic lookup: method names return closures bound to this instance, and _spawner
		/// returns its current value.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 1443106943:
				{
					return new global::haxe.lang.Closure(this, "isAvailable", (int) (1443106943));
				}
				
				case 1307102301:
				{
					return new global::haxe.lang.Closure(this, "getAllDragonQuestObstaclesOnMap", (int) (1307102301));
				}
				
				case 514759250:
				{
					return new global::haxe.lang.Closure(this, "calcNextObstacleId", (int) (514759250));
				}
				
				case 862435908:
				{
					return new global::haxe.lang.Closure(this, "obstacleActivationRequired", (int) (862435908));
				}
				
				case 109693018:
				{
					return new global::haxe.lang.Closure(this, "removeDragonQuestObstacle", (int) (109693018));
				}
				
				case 1910192696:
				{
					return new global::haxe.lang.Closure(this, "createAndAddDragonQuestObstacle", (int) (1910192696));
				}
				
				case 330486046:
				{
					return new global::haxe.lang.Closure(this, "updateDragonQuestObstacles", (int) (330486046));
				}
				
				case 1139264456:
				{
					return new global::haxe.lang.Closure(this, "calcTimeBeforeIslandAppears", (int) (1139264456));
				}
				
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", (int) (1275922997));
				}
				
				case 1487901929:
				{
					return this._spawner;
				}
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Numeric read of _spawner converts the stored object to a double.
		/// </summary>
		public override double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties) {
			switch (hash) {
				case 1487901929:
				{
					return global::haxe.lang.Runtime.toDouble(this._spawner);
				}
				
				default:
				{
					return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Dynamic calls convert their arguments to the expected types. The void methods break out
		/// of the switch and return null, and the others return their result.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			switch (hash) {
				case 1443106943:
				{
					return this.isAvailable(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				case 1307102301:
				{
					return this.getAllDragonQuestObstaclesOnMap();
				}
				
				case 514759250:
				{
					return this.calcNextObstacleId();
				}
				
				case 862435908:
				{
					return this.obstacleActivationRequired();
				}
				
				case 109693018:
				{
					this.removeDragonQuestObstacle(dynargs[0]);
					break;
				}
				
				case 1910192696:
				{
					this.createAndAddDragonQuestObstacle(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toDouble(dynargs[1]));
					break;
				}
				
				case 330486046:
				{
					this.updateDragonQuestObstacles(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				case 1139264456:
				{
					return this.calcTimeBeforeIslandAppears(global::haxe.lang.Runtime.toInt(dynargs[0]));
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
			
			return null;
		}
		
		
		/// <summary>
		/// Adds _spawner to the list of field names, then lets the base class add its own.
		/// </summary>
		public override void __hx_getFields(global::haxe.root.Array<object> baseArr) {
			baseArr.push("_spawner");
			{
				base.__hx_getFields(baseArr);
			}
			
		}
		
		
		/// <summary>
		/// Holds the copied spawner config shared by all the methods above. It is set by the
		/// default constructor or by a dynamic set.
		/// </summary>
		public object _spawner;
		
	}
}
