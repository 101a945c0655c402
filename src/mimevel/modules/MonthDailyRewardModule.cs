/*
 * Runs a month-long daily reward calendar kept in shared storage under player.month_daily_reward.
 * recreateDailyReward builds a list of at least MIN_REWARD_COUNT rewards from the daily_reward
 * definitions, choosing level tiers and resolving random packs up front; getReward later hands out
 * one entry per calendar day by advancing current_step. checkCanGetReward and
 * isObsoletedMonthReward decide readiness from the stored init_time and last_reward_day and from
 * the RewardDispatcher's capacity check. Random draws are weighted: reward packs by integer
 * chance, dragon packs by a per-dragon weight that is cut for dragons the player already owns.
 * Storage is the only state shared between calls, so when no calendar is stored getReward throws
 * from checkCorrectData.
 */
namespace mimevel.modules {
	public class MonthDailyRewardModule : haxe.lang.HxObject {
		/// <summary>
		/// Leaves the instance uninitialised, so rewardDispatcher stays null until assigned through
		/// __hx_setField.
		/// </summary>
		public MonthDailyRewardModule(haxe.lang.EmptyObject empty) {
		}
		
		/// <summary>
		/// Normal construction; creates the RewardDispatcher used for capacity checks and delivery.
		/// </summary>
		public MonthDailyRewardModule() {
			mimevel.modules.MonthDailyRewardModule.__hx_ctor_mimevel_modules_MonthDailyRewardModule(this);
		}
		
		/// <summary>
		/// Assigns the class constants once, before the type is first used.
		/// </summary>
		static MonthDailyRewardModule() {
			mimevel.modules.MonthDailyRewardModule.COUNT = "count";
			mimevel.modules.MonthDailyRewardModule.PARAMS = "params";
			mimevel.modules.MonthDailyRewardModule.REDUCE_CHANCE_FOR_DRAGON = 0.01;
			mimevel.modules.MonthDailyRewardModule.MIN_REWARD_COUNT = 31;
		}
		
		public static void __hx_ctor_mimevel_modules_MonthDailyRewardModule(mimevel.modules.MonthDailyRewardModule __hx_this) {
			{
				__hx_this.rewardDispatcher = new mimevel.modules.RewardDispatcher();
			}
		}
		
		/// <summary>
		/// Smallest number of entries recreateDailyReward puts in the calendar; shorter definition
		/// lists are padded up to it.
		/// </summary>
		public static int MIN_REWARD_COUNT;
		
		/// <summary>
		/// Multiplier applied to a dragon's weight in a dragon pack when the player already owns
		/// that dragon.
		/// </summary>
		public static double REDUCE_CHANCE_FOR_DRAGON;
		
		public static string COUNT;
		
		public static string PARAMS;
		
		/// <summary>
		/// Checks whether a reward fits and delivers it; created by the parameterless constructor.
		/// </summary>
		public mimevel.modules.RewardDispatcher rewardDispatcher;
		
		/// <summary>
		/// Hands out the reward at current_step for the given time and advances the calendar.
		/// Throws if the data is missing, the month is obsolete, or checkCanGetReward returns
		/// NotReady; a NoPlaceInWarehouse status does not stop it here.
		/// </summary>
		public virtual void getReward(double time) {
			this.checkCorrectData();
			if (this.isObsoletedMonthReward(time)) {
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error("Награда уже устарела", default(string)));
			}
			
			if (string.Equals(this.checkCanGetReward(time), "NotReady")) {
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error("Награда еще не готова", default(string)));
			}
			
			// Runs before the rewards list is read, so the entry delivered carries a type equal to
			// its resolved def_type.
			this.convertRandomRewardType();
			int step = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.month_daily_reward.current_step", true));
			haxe.root.Array<object> rewards = (( haxe.root.Array<object>)(haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array)(global::haxe.root.globals.context.storage.getProperty("player.month_daily_reward.rewards", true))))) );
			int day = global::mimevel.modules.TimeHelperModule.getDay(time);
			// last_reward_day and the incremented step are written only after receiveReward
			// returns, so a throwing delivery leaves the same entry claimable; e.g. step 3
			// delivers rewards[3] and stores 4.
			global::haxe.root.globals.context.tracker.logDailyReward(rewards[step], step);
			this.receiveReward(rewards[step], time);
			global::haxe.root.globals.context.storage.set_property("player.month_daily_reward.last_reward_day", day);
			global::haxe.root.globals.context.storage.set_property("player.month_daily_reward.current_step", step + 1);
		}
		
		/// <summary>
		/// Overwrites the current entry's type with its def_type and writes the whole list back to
		/// storage, so a RandomReward or RandomDragonRewards entry takes the concrete type chosen
		/// when the calendar was built.
		/// </summary>
		public virtual void convertRandomRewardType() {
			this.checkCorrectData();
			int step = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.month_daily_reward.current_step", true));
			haxe.root.Array<object> rewards = (( haxe.root.Array<object>)(haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array)(global::haxe.root.globals.context.storage.getProperty("player.month_daily_reward.rewards", true))))) );
			global::haxe.lang.Runtime.setField(rewards[step], "type", 1292432058, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(rewards[step], "def_type", 137185972, true)));
			global::haxe.root.globals.context.storage.set_property("player.month_daily_reward.rewards", rewards);
		}
		
		/// <summary>
		/// Returns NotReady when the month is obsolete or a reward was already taken on this day,
		/// NoPlaceInWarehouse when the dispatcher refuses the current entry, otherwise Ready. The
		/// day is compared by equality with last_reward_day, so any other day passes.
		/// </summary>
		public virtual string checkCanGetReward(double time) {
			if (this.isObsoletedMonthReward(time)) {
				return "NotReady";
			}
			
			int lastReward = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.month_daily_reward.last_reward_day", true));
			if (global::mimevel.modules.TimeHelperModule.getDay(time) == lastReward) {
				return "NotReady";
			}
			
			int step = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.month_daily_reward.current_step", true));
			haxe.root.Array<object> rewards = (( haxe.root.Array<object>)(haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array)(global::haxe.root.globals.context.storage.getProperty("player.month_daily_reward.rewards", true))))) );
			object selectedReward = this.convertToRewardDataForDispatcher(rewards[step]);
			if ( ! (this.rewardDispatcher.checkCanReceiveReward(selectedReward)) ) {
				return "NoPlaceInWarehouse";
			}
			
			return "Ready";
		}
		
		/// <summary>
		/// Treats the calendar as expired when it is absent, when time is more than a fixed span
		/// past init_time, or when time falls in a different month than init_time according to
		/// TimeHelperModule.getMonth; any one of these is enough.
		/// </summary>
		public virtual bool isObsoletedMonthReward(double time) {
			if (( ! (global::haxe.root.globals.context.storage.has_property("player.month_daily_reward")) || ! (global::haxe.root.globals.context.storage.has_property("player.month_daily_reward.rewards")) )) {
				return true;
			}
			
			object monthDailyReward = global::haxe.root.globals.context.storage.getProperty("player.month_daily_reward", true);
			if (time - global::haxe.lang.Runtime.getField_f(monthDailyReward, "init_time", 141726428, true) > 2764800000.0) {
				return true;
			}
			
			int monthStart = global::mimevel.modules.TimeHelperModule.getMonth(global::haxe.lang.Runtime.getField_f(monthDailyReward, "init_time", 141726428, true));
			if (global::mimevel.modules.TimeHelperModule.getMonth(time) != monthStart) {
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Builds a fresh calendar stamped with time, one reward per entry of the
		/// daily_reward.daily_rewards definitions, each picked for the player's level and resolved
		/// by calculationReward, then writes it to storage and validates it.
		/// </summary>
		public virtual void recreateDailyReward(double time) {
			object monthDailyReward = default(object);
			haxe.root.Array<object> initRewards = new haxe.root.Array<object>(new object[]{});
			// New calendar object: empty rewards list, init_time set to time, current_step 0, and
			// one more numeric field set to -1.
			monthDailyReward = new haxe.lang.DynamicObject(new int[]{733865508}, new object[]{initRewards}, new int[]{141726428, 719933653, 860584018}, new double[]{time, -1, 0});
			object reward = default(object);
			object selectedDef = default(object);
			haxe.root.Array<object> defRewards = (( haxe.root.Array<object>)(haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array)(global::haxe.root.CopyObject.copyObject<object>((( haxe.root.Array<object>)(haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array)(global::haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"daily_reward", "daily_rewards"})))))) )))))) );
			{
				int _g = 0;
				while (( _g < defRewards.length )) {
					object defReward = defRewards[_g];
					 ++ _g;
					// Each definition entry is a map keyed by minimum level; the chosen tier
					// becomes reward data and its random parts are resolved now, so the outcome is
					// fixed for the month.
					selectedDef = this.selectRewardDefByLevel(defReward);
					reward = this.createRewardDataFromDef(selectedDef);
					this.calculationReward(reward);
					(( haxe.root.Array<object> )haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array)(global::haxe.lang.Runtime.getField(monthDailyReward, "rewards", 733865508, true))))).push(reward);
				}
				
			}
			
			// Pads with fresh rolls of the last selected definition; e.g. 28 definitions yield 3
			// extra entries for 31 in total, each resolved again so random results can differ.
			if (( defRewards.length < mimevel.modules.MonthDailyRewardModule.MIN_REWARD_COUNT )) {
				{
					int _g = defRewards.length;
					while (( _g < mimevel.modules.MonthDailyRewardModule.MIN_REWARD_COUNT )) {
						 ++ _g;
						reward = this.createRewardDataFromDef(selectedDef);
						this.calculationReward(reward);
						(( haxe.root.Array<object> )haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array)(global::haxe.lang.Runtime.getField(monthDailyReward, "rewards", 733865508, true))))).push(reward);
					}
					
				}
				
			}
			
			// The whole object is stored first, then current_step and init_time are also written
			// through their own property paths.
			global::haxe.root.globals.context.storage.set_property("player.month_daily_reward", monthDailyReward);
			global::haxe.root.globals.context.storage.set_property("player.month_daily_reward.current_step", ((int) (global::haxe.lang.Runtime.getField_f(monthDailyReward, "current_step", 860584018, true)) ));
			global::haxe.root.globals.context.storage.set_property("player.month_daily_reward.init_time", global::haxe.lang.Runtime.getField_f(monthDailyReward, "init_time", 141726428, true));
			// Throws if the stored data is unusable, so a bad definition set fails when the
			// calendar is created.
			this.checkCorrectData();
		}
		
		/// <summary>
		/// Converts the stored entry to the dispatcher's shape, tags it with the daily-reward
		/// reason and passes it to the dispatcher with the same time.
		/// </summary>
		public virtual void receiveReward(object reward, double time) {
			object rewardForDispatcher = this.convertToRewardDataForDispatcher(reward);
			haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array)(global::haxe.lang.Runtime.setField(rewardForDispatcher, "reason", 2090667972, ((object) (mimevel.modules._Reason.Reason_Impl_.CreateReceiveDailyReward()) )))));
			this.rewardDispatcher.receiveReward(rewardForDispatcher, time);
		}
		
		/// <summary>
		/// Builds the dispatcher's view of a calendar entry: def_name and count are copied, type is
		/// taken from def_type, and reason starts null for receiveReward to fill.
		/// </summary>
		public virtual object convertToRewardDataForDispatcher(object reward) {
			string rewardType = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(reward, "def_type", 137185972, true));
			string rewardName = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(reward, "def_name", 69454405, true));
			haxe.lang.Null<int> count = haxe.lang.Null<object>.ofDynamic<int>(global::haxe.lang.Runtime.getField(reward, "count", 1248019663, true));
			return new haxe.lang.DynamicObject(new int[]{69454405, 1248019663, 1292432058, 2090667972}, new object[]{rewardName, count.toDynamic(), rewardType, null}, new int[]{}, new double[]{});
		}
		
		/// <summary>
		/// Picks the tier whose key is the highest integer key not above player.level (0 when
		/// absent); if every key is above the level, the first key is used. E.g. keys 1, 5, 10 with
		/// level 7 give tier 5; level 0 gives tier 1.
		/// </summary>
		public virtual object selectRewardDefByLevel(object rewards) {
			int level = (global::haxe.root.globals.context.storage.has_property("player.level")) ? global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true)) : 0;
			haxe.root.Array<object> orderedKeys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedIntKeys<object, object>(rewards);
			int level_key = ((int) (global::haxe.root.Std.parseInt(global::haxe.lang.Runtime.toString(orderedKeys[0])).value) );
			{
				int _g = 0;
				while (( _g < orderedKeys.length )) {
					string key = global::haxe.lang.Runtime.toString(orderedKeys[_g]);
					 ++ _g;
					int forLevel = ((int) (global::haxe.root.Std.parseInt(key).value) );
					// Keys come in ascending order, so the first larger key ends the search.
					if (( forLevel > level )) {
						break;
					}
					
					level_key = forLevel;
				}
				
			}
			
			return global::haxe.root.Reflect.field(rewards, global::haxe.root.Std.@string(level_key));
		}
		
		/// <summary>
		/// Both type and def_type start as the definition's type; count defaults to 1 and is
		/// replaced by the definition's count when present.
		/// </summary>
		public virtual object createRewardDataFromDef(object rewardDef) {
			object reward = default(object);
			string rewardType = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(rewardDef, "type", 1292432058, true));
			string rewardDefType = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(rewardDef, "type", 1292432058, true));
			string rewardDefName = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(rewardDef, "def_name", 69454405, true));
			reward = new haxe.lang.DynamicObject(new int[]{69454405, 137185972, 1292432058}, new object[]{rewardDefName, rewardDefType, rewardType}, new int[]{1248019663}, new double[]{1.0});
			if (global::haxe.root.Reflect.hasField(rewardDef, "count")) {
				global::haxe.lang.Runtime.setField(reward, "count", 1248019663, global::haxe.lang.Runtime.getField(rewardDef, "count", 1248019663, true));
			}
			
			return reward;
		}
		
		/// <summary>
		/// Resolves random entries in place and returns the same object. RandomDragonRewards treats
		/// def_name as a dragon pack name and turns the entry into an Egg of the drawn dragon;
		/// RandomReward treats def_name as a random_rewards pack name and copies def_name, type
		/// (into def_type), count and params from the drawn item. The type field is left unchanged.
		/// </summary>
		public virtual object calculationReward(object reward) {
			switch (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(reward, "type", 1292432058, true))) {
				case "RandomDragonRewards":
				{
					global::haxe.lang.Runtime.setField(reward, "def_name", 69454405, ((object) (this.selectRandomDragon(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(reward, "def_name", 69454405, true)))) ));
					global::haxe.lang.Runtime.setField(reward, "def_type", 137185972, "Egg");
					break;
				}
				
				
				case "RandomReward":
				{
					object selectedReward = this.selectRandomReward(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(reward, "def_name", 69454405, true)));
					global::haxe.lang.Runtime.setField(reward, "def_name", 69454405, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(selectedReward, "def_name", 69454405, true)));
					global::haxe.lang.Runtime.setField(reward, "def_type", 137185972, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(selectedReward, "type", 1292432058, true)));
					if (global::haxe.root.Reflect.hasField(selectedReward, "count")) {
						global::haxe.lang.Runtime.setField(reward, "count", 1248019663, global::haxe.lang.Runtime.getField(selectedReward, "count", 1248019663, true));
					}
					
					if (global::haxe.root.Reflect.hasField(selectedReward, "params")) {
						global::haxe.lang.Runtime.setField(reward, "params", 1836776262, global::haxe.lang.Runtime.getField(selectedReward, "params", 1836776262, true));
					}
					
					break;
				}
				
				
				default:
				{
					break;
				}
				
			}
			
			// Guarantees a count for entries whose draw or definition supplied none.
			if (( ! (global::haxe.root.Reflect.hasField(reward, "count")) )) {
				global::haxe.lang.Runtime.setField(reward, "count", 1248019663, 1);
			}
			
			// A RandomReward draw can itself name a dragon pack; this second step turns it into an
			// Egg, so one nested level is handled.
			if (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(reward, "def_type", 137185972, true)), "RandomDragonRewards")) {
				this.calculationDragonSteckInRandomReward(reward);
			}
			
			return reward;
		}
		
		/// <summary>
		/// Replaces a RandomDragonRewards entry with an Egg of a dragon drawn from the pack named
		/// by def_name; throws for any other def_type and ensures count is set.
		/// </summary>
		public virtual void calculationDragonSteckInRandomReward(object reward) {
			string rewardDefType = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(reward, "def_type", 137185972, true));
			if (( ! (string.Equals(rewardDefType, "RandomDragonRewards")) )) {
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error(global::haxe.lang.Runtime.concat("Вложенная награда не RandomDragonRewards!-", ((string) (rewardDefType) )), default(string)));
			}
			
			global::haxe.lang.Runtime.setField(reward, "def_name", 69454405, ((object) (this.selectRandomDragon(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(reward, "def_name", 69454405, true)))) ));
			global::haxe.lang.Runtime.setField(reward, "def_type", 137185972, "Egg");
			if (( ! (global::haxe.root.Reflect.hasField(reward, "count")) )) {
				global::haxe.lang.Runtime.setField(reward, "count", 1248019663, 1);
			}
			
		}
		
		/// <summary>
		/// Weighted draw over a dragon pack: the weights are summed after owned dragons are scaled
		/// down, the target is get_random times that sum, and the first dragon whose running total
		/// reaches it wins. E.g. A 50 and B 50 with A owned become 0.5 and 50; random 0.3 gives
		/// target 15.15, which B reaches.
		/// </summary>
		public virtual string selectRandomDragon(string packName) {
			object pack = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"daily_reward", "dragon_rewards", packName})));
			haxe.root.Array<object> rewards = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, double>(pack);
			double sumChance = this.calculateSumChanceForRandomDragons(pack);
			double targetChance = global::haxe.root.globals.context.random.get_random() * sumChance;
			// The running total restarts from zero and uses the scaled weights that
			// calculateSumChanceForRandomDragons wrote into pack.
			sumChance = 0;
			{
				int _g = 0;
				while (( _g < rewards.length )) {
					string randDragon = global::haxe.lang.Runtime.toString(rewards[_g]);
					 ++ _g;
					sumChance += global::haxe.lang.Runtime.toDouble(global::haxe.root.Reflect.field(pack, randDragon));
					if (( targetChance <= sumChance )) {
						return randDragon;
					}
					
				}
				
			}
			
			// Reached only if the target exceeds every running total; falls back to the first key.
			return global::haxe.lang.Runtime.toString(rewards[0]);
		}
		
		/// <summary>
		/// Weighted draw over a list of reward items by their chance field, each truncated to an
		/// integer both in the sum and in the walk. E.g. chances 10 and 30 sum to 40; random 0.5
		/// gives target 20, reached by the second item's running total of 40.
		/// </summary>
		public virtual object selectRandomReward(string packName) {
			haxe.root.Array<object> pack = (( haxe.root.Array<object>)(haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array)(global::haxe.root.CopyObject.copyObject<object>((( haxe.root.Array<object>)(haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array)(global::haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"daily_reward", "random_rewards", packName})))))) )))))) );
			double sumChance = this.calculateSumChanceForRandomReward(pack);
			double targetChance = global::haxe.root.globals.context.random.get_random() * sumChance;
			sumChance = 0;
			{
				int _g = 0;
				while (( _g < pack.length )) {
					object reward = pack[_g];
					 ++ _g;
					sumChance += ((int) (global::haxe.lang.Runtime.getField_f(reward, "chance", 930254324, true)) );
					if (( targetChance <= sumChance )) {
						return reward;
					}
					
				}
				
			}
			
			// Fallback when no running total reaches the target.
			return pack[0];
		}
		
		/// <summary>
		/// Sums the pack's weights, first multiplying the weight of each dragon the player owns by
		/// REDUCE_CHANCE_FOR_DRAGON and storing it back into pack, so the caller's later walk sees
		/// the reduced values. E.g. a weight of 40 for an owned dragon becomes 0.4.
		/// </summary>
		public virtual double calculateSumChanceForRandomDragons(object pack) {
			double sumChance = ((double) (0) );
			haxe.root.Array<object> nekeys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, double>(pack);
			{
				int _g = 0;
				while (( _g < nekeys.length )) {
					string key = global::haxe.lang.Runtime.toString(nekeys[_g]);
					 ++ _g;
					if (this.isPlayerHasDragon(key)) {
						global::haxe.root.Reflect.setField(pack, key, ((object) ((haxe.lang.Null<object>.ofDynamic<double>(global::haxe.root.Reflect.field(pack, key)).value * mimevel.modules.MonthDailyRewardModule.REDUCE_CHANCE_FOR_DRAGON)) ));
					}
					
					sumChance += global::haxe.lang.Runtime.toDouble(global::haxe.root.Reflect.field(pack, key));
				}
				
			}
			
			return sumChance;
		}
		
		/// <summary>
		/// True when any entry under map.dragons has a type_id equal to the given dragon name; a
		/// linear scan on each call.
		/// </summary>
		public virtual bool isPlayerHasDragon(string dragon) {
			object dragons = global::haxe.root.globals.context.storage.getProperty("map.dragons", true);
			haxe.root.Array<object> dragonNames = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(dragons);
			{
				int _g = 0;
				while (( _g < dragonNames.length )) {
					string dragonName = global::haxe.lang.Runtime.toString(dragonNames[_g]);
					 ++ _g;
					if (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(dragons, dragonName), "type_id", 2027188096, true)), dragon)) {
						return true;
					}
					
				}
				
			}
			
			return false;
		}
		
		/// <summary>
		/// Sums each item's chance truncated to int, matching the truncation in
		/// selectRandomReward's walk.
		/// </summary>
		public virtual double calculateSumChanceForRandomReward(haxe.root.Array<object> pack) {
			double sumChance = ((double) (0) );
			{
				int _g = 0;
				while (( _g < pack.length )) {
					object reward = pack[_g];
					 ++ _g;
					sumChance += ((int) (global::haxe.lang.Runtime.getField_f(reward, "chance", 930254324, true)) );
				}
				
			}
			
			return sumChance;
		}
		
		/// <summary>
		/// Throws unless player.month_daily_reward and its rewards exist and current_step lies
		/// between 0 and the rewards length, both ends included.
		/// </summary>
		public virtual void checkCorrectData() {
			if (( ! (global::haxe.root.globals.context.storage.has_property("player.month_daily_reward")) )) {
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error("month_daily_reward not found", default(string)));
			}
			
			if (( ! (global::haxe.root.globals.context.storage.has_property("player.month_daily_reward.rewards")) )) {
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error("Список наград пуст", default(string)));
			}
			
			object monthDailyReward = global::haxe.root.globals.context.storage.getProperty("player.month_daily_reward", true);
			int step = ((int) (global::haxe.lang.Runtime.getField_f(monthDailyReward, "current_step", 860584018, true)) );
			if ((( step < 0 ) || ( step > (( haxe.root.Array<object> )haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array)(global::haxe.lang.Runtime.getField(monthDailyReward, "rewards", 733865508, true))))).length ) )) {
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error(global::haxe.lang.Runtime.concat("Некорректный индекс текущего шага ", global::haxe.lang.Runtime.toString(((object) (step) ))), default(string)));
			}
			
		}
		
		/// <summary>
		/// Dynamic field writes: only rewardDispatcher is handled here, matched by its hash; other
		/// names go to the base class.
		/// </summary>
		public override object __hx_setField(string field, int hash, object value, bool handleProperties) {
			{
				int __temp_hash299 = ((int) (hash) );
				if (( __temp_hash299 == 1443637750 )) {
					this.rewardDispatcher = ((mimevel.modules.RewardDispatcher) (value) );
					return value;
				}
				
			}
			
			return base.__hx_setField(field, hash, value, handleProperties);
		}
		
		/// <summary>
		/// Dynamic reads by hash: method names return a Closure bound to this instance,
		/// rewardDispatcher returns the field, and anything else goes to the base class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			{
				int __temp_hash300 = ((int) (hash) );
				if (( __temp_hash300 == 1210715084 )) {
					return new haxe.lang.Closure(this, "checkCorrectData", 1210715084);
				}
				 else if (( __temp_hash300 == 1251752674 )) {
					return new haxe.lang.Closure(this, "calculateSumChanceForRandomReward", 1251752674);
				}
				 else if (( __temp_hash300 == 490653858 )) {
					return new haxe.lang.Closure(this, "isPlayerHasDragon", 490653858);
				}
				 else if (( __temp_hash300 == 1135789101 )) {
					return new haxe.lang.Closure(this, "calculateSumChanceForRandomDragons", 1135789101);
				}
				 else if (( __temp_hash300 == 1275299566 )) {
					return new haxe.lang.Closure(this, "selectRandomReward", 1275299566);
				}
				 else if (( __temp_hash300 == 548658578 )) {
					return new haxe.lang.Closure(this, "selectRandomDragon", 548658578);
				}
				 else if (( __temp_hash300 == 2044715047 )) {
					return new haxe.lang.Closure(this, "calculationDragonSteckInRandomReward", 2044715047);
				}
				 else if (( __temp_hash300 == 1145315672 )) {
					return new haxe.lang.Closure(this, "calculationReward", 1145315672);
				}
				 else if (( __temp_hash300 == 938342310 )) {
					return new haxe.lang.Closure(this, "createRewardDataFromDef", 938342310);
				}
				 else if (( __temp_hash300 == 1095144531 )) {
					return new haxe.lang.Closure(this, "selectRewardDefByLevel", 1095144531);
				}
				 else if (( __temp_hash300 == 2079678569 )) {
					return new haxe.lang.Closure(this, "convertToRewardDataForDispatcher", 2079678569);
				}
				 else if (( __temp_hash300 == 1032715698 )) {
					return new haxe.lang.Closure(this, "receiveReward", 1032715698);
				}
				 else if (( __temp_hash300 == 345658745 )) {
					return new haxe.lang.Closure(this, "recreateDailyReward", 345658745);
				}
				 else if (( __temp_hash300 == 1993331566 )) {
					return new haxe.lang.Closure(this, "isObsoletedMonthReward", 1993331566);
				}
				 else if (( __temp_hash300 == 440401757 )) {
					return new haxe.lang.Closure(this, "checkCanGetReward", 440401757);
				}
				 else if (( __temp_hash300 == 1371092415 )) {
					return new haxe.lang.Closure(this, "convertRandomRewardType", 1371092415);
				}
				 else if (( __temp_hash300 == 124822693 )) {
					return new haxe.lang.Closure(this, "getReward", 124822693);
				}
				 else if (( __temp_hash300 == 1443637750 )) {
					return this.rewardDispatcher;
				}
				
			}
			
			return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
		}
		
		/// <summary>
		/// Dynamic calls by hash convert dynargs to the parameter types; void methods fall through
		/// to return null, and unknown hashes go to the base class.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, haxe.root.Array dynargs) {
			switch (hash) {
				case 1210715084:
				{
					this.checkCorrectData();
					break;
				}
				
				
				case 1251752674:
				{
					return this.calculateSumChanceForRandomReward(( (haxe.root.Array<object> )haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array)(dynargs[0])))) );
				}
				
				
				case 490653858:
				{
					return this.isPlayerHasDragon(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 1135789101:
				{
					return this.calculateSumChanceForRandomDragons(dynargs[0]);
				}
				
				
				case 1275299566:
				{
					return this.selectRandomReward(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 548658578:
				{
					return this.selectRandomDragon(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 2044715047:
				{
					this.calculationDragonSteckInRandomReward(dynargs[0]);
					break;
				}
				
				
				case 1145315672:
				{
					return this.calculationReward(dynargs[0]);
				}
				
				
				case 938342310:
				{
					return this.createRewardDataFromDef(dynargs[0]);
				}
				
				
				case 1095144531:
				{
					return this.selectRewardDefByLevel(dynargs[0]);
				}
				
				
				case 2079678569:
				{
					return this.convertToRewardDataForDispatcher(dynargs[0]);
				}
				
				
				case 1032715698:
				{
					this.receiveReward(dynargs[0], global::haxe.lang.Runtime.toDouble(dynargs[1]));
					break;
				}
				
				
				case 345658745:
				{
					this.recreateDailyReward(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				
				case 1993331566:
				{
					return this.isObsoletedMonthReward(global::haxe.lang.Runtime.toDouble(dynargs[0]));
				}
				
				
				case 440401757:
				{
					return this.checkCanGetReward(global::haxe.lang.Runtime.toDouble(dynargs[0]));
				}
				
				
				case 1371092415:
				{
					this.convertRandomRewardType();
					break;
				}
				
				
				case 124822693:
				{
					this.getReward(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			return default(object);
		}
		
		/// <summary>
		/// Adds rewardDispatcher, this class's only instance field, before the base class's fields.
		/// </summary>
		public override void __hx_getFields(haxe.root.Array<object> baseArr) {
			baseArr.push("rewardDispatcher");
			{
				base.__hx_getFields(baseArr);
			}
			
		}
		
	}
}
