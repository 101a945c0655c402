/*
 * Fast-forwards an account past the tutorial by completing the tutorial quests and making sure the
 * expected map items and dragons exist. execute validates the dynamic args object, then runs
 * completeQuests and five verify steps in a fixed order. Each verify step checks the map for an
 * item type and, if it is missing, drives other first_line commands and context services to create
 * and advance it. Later steps read items that earlier steps create, so the order in execute
 * matters. All state is shared through the global context (map, storage, quest, defs, player), not
 * through fields.
 */
namespace mimevel.commands.first_line {
	/// <summary>
	/// Has no fields; every call reads and writes the global context, so instances can be created
	/// per call.
	/// </summary>
	public class SkipTutorialCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object> {
		/// <summary>
		/// Takes an EmptyObject and leaves the instance uninitialised, skipping the static
		/// constructor body that the parameterless constructor runs.
		/// </summary>
		public SkipTutorialCommand(global::haxe.lang.EmptyObject empty) {
		}
		
		
		/// <summary>
		/// Delegates to the static constructor body below, which has nothing to initialise.
		/// </summary>
		public SkipTutorialCommand() {
			global::mimevel.commands.first_line.SkipTutorialCommand.__hx_ctor_mimevel_commands_first_line_SkipTutorialCommand(this);
		}
		
		
		public static void __hx_ctor_mimevel_commands_first_line_SkipTutorialCommand(global::mimevel.commands.first_line.SkipTutorialCommand __hx_this) {
		}
		
		
		/// <summary>
		/// Returns the same instance whatever T_c is, so the generic ICommand view is this object
		/// unchanged.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>() {
			return this;
		}
		
		
		/// <summary>
		/// Validates args in order: archipelago_id, earth_dragon_name and lava_dragon_name must
		/// exist and be strings, quests must exist, and time, if present, must be numeric and
		/// positive. The first failure throws a wrapped Error naming the field, and nothing in the
		/// game state is touched before all checks pass.
		/// </summary>
		public virtual void @execute(object args) {
			if (!(global::haxe.root.Reflect.hasField(args, "archipelago_id"))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.archipelago_id: Отсутствует обязательное поле : archipelago_id", default(global::System.String)));
			}
			
			// The presence check above runs first, so a missing field reports as missing rather
			// than as not a string.
			if (!((global::haxe.lang.Runtime.getField(args, "archipelago_id", 1064340661, true) is global::System.String))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.archipelago_id: Значение должно быть строкой", default(global::System.String)));
			}
			
			if (!(global::haxe.root.Reflect.hasField(args, "earth_dragon_name"))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.earth_dragon_name: Отсутствует обязательное поле : earth_dragon_name", default(global::System.String)));
			}
			
			if (!((global::haxe.lang.Runtime.getField(args, "earth_dragon_name", 1446362050, true) is global::System.String))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.earth_dragon_name: Значение должно быть строкой", default(global::System.String)));
			}
			
			if (!(global::haxe.root.Reflect.hasField(args, "lava_dragon_name"))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.lava_dragon_name: Отсутствует обязательное поле : lava_dragon_name", default(global::System.String)));
			}
			
			if (!((global::haxe.lang.Runtime.getField(args, "lava_dragon_name", 1937195544, true) is global::System.String))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.lava_dragon_name: Значение должно быть строкой", default(global::System.String)));
			}
			
			// Only presence is checked here; the value is cast to an array later in
			// completeQuests.
			if (!(global::haxe.root.Reflect.hasField(args, "quests"))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.quests: Отсутствует обязательное поле : quests", default(global::System.String)));
			}
			
			// Time is only type-checked and compared with 0 when present; every later step reads
			// it.
			bool hasTime = global::haxe.root.Reflect.hasField(args, "time");
			bool notNumber = false;
			if (hasTime) {
				bool isNumber = false;
				object timeValue = ( global::haxe.lang.Runtime.getField(args, "time", 1291635725, true) );
				// Only Double, Int32 and UInt32 values count as numbers; a string such as "5"
				// makes notNumber true and throws below.
				isNumber = (( timeValue is global::System.Double ) || ( timeValue is global::System.Int32 ) || ( timeValue is global::System.UInt32 ));
				notNumber = !( isNumber );
			}
			
			bool invalidTime = (hasTime && notNumber);
			if (invalidTime) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(global::System.String)));
			}
			
			// Compares against 0 as a double, so 0 and -1 both throw while 0.5 passes.
			if (( hasTime && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((global::System.Double) (0) )) <= 0 )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(global::System.String)));
			}
			
			// Quests are completed before any map work, so the quest effects and rewards are
			// applied before the verify steps run.
			this.completeQuests(args);
			// The habitat step runs before the earth dragon step because that step hatches into
			// the first earth_habitat, and both run before the level and lava steps, which index
			// the first earth_dragon.
			this.verifyEarthHabitatBuilt(((global::System.Double) (global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true))) ), ((global::System.String) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "archipelago_id", 1064340661, true))) ));
			this.verifyEarthDragonBought(((global::System.Double) (global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true))) ), ((global::System.String) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "earth_dragon_name", 1446362050, true))) ));
			this.verifyFarmBuilt(((global::System.Double) (global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true))) ), ((global::System.String) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "archipelago_id", 1064340661, true))) ));
			this.verifyEarthDragonLevel(((global::System.Double) (global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true))) ));
			this.verifyLavaDragonBred(((global::System.Double) (global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true))) ), ((global::System.String) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "lava_dragon_name", 1937195544, true))) ), ((global::System.String) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "archipelago_id", 1064340661, true))) ));
		}
		
		
		/// <summary>
		/// Marks each listed quest as done, applies its completion effects and resource rewards,
		/// and skips quests that are already completed or done, lack a tutorial field, or are
		/// achievements.
		/// </summary>
		public virtual void completeQuests(object args) {
			// Collects the names of quests the quest service reports as completed or done; a quest
			// found here is skipped below.
			global::haxe.root.Array<object> allQuests = new global::haxe.root.Array<object>(new object[]{});
			{
				int completedIndex = 0;
				global::haxe.root.Array<object> completedQuests = global::haxe.root.globals.context.quest.get_all_current_quests("completed");
				while (( completedIndex < completedQuests.length )) {
					string completedQuest = global::haxe.lang.Runtime.toString(completedQuests[completedIndex]);
					completedIndex = ( completedIndex + 1 );
					allQuests.push(completedQuest);
				}
				
			}
			
			{
				int doneIndex = 0;
				global::haxe.root.Array<object> doneQuests = global::haxe.root.globals.context.quest.get_all_current_quests("done");
				while (( doneIndex < doneQuests.length )) {
					string doneQuest = global::haxe.lang.Runtime.toString(doneQuests[doneIndex]);
					doneIndex = ( doneIndex + 1 );
					allQuests.push(doneQuest);
				}
				
			}
			
			// Treats args.quests as an array of quest names; entries are converted to strings as
			// they are read.
			global::haxe.root.Array<object> missionQuests = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(args, "quests", 1330633297, true)) ))) );
			// Appended so the farm quest is processed too; the tutorial check below exempts it by
			// name.
			missionQuests.push("build_farm_quest");
			{
				int missionIndex = 0;
				while (( missionIndex < missionQuests.length )) {
					string quest = global::haxe.lang.Runtime.toString(missionQuests[missionIndex]);
					missionIndex = ( missionIndex + 1 );
					{
						// Example: if "x" appears in the done list, indexOf returns its position,
						// not -1, and "x" is skipped.
						int ind = allQuests.indexOf(quest, default(global::haxe.lang.Null<int>));
						if (( ind != ( -1 ) )) {
							continue;
						}
						
					}
					
					// Looks up the quest definition at the path quests, then the quest name.
					object qDef = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"quests", quest}));
					bool hasTutorial = global::haxe.root.Reflect.hasField(qDef, "tutorial");
					// A quest without a tutorial field is skipped unless it is build_farm_quest.
					if (( ( ! ( hasTutorial ) ) && ( ! ( global::System.String.Equals(quest, "build_farm_quest") ) ) )) {
						continue;
					}
					
					if (global::haxe.root.Reflect.hasField(qDef, "achievement")) {
						continue;
					}
					
					// Clears the ready, accessible, accepted and completed entries for the quest
					// and sets done to true, then emits a quest_accepted event.
					global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("quests.ready.", quest), null);
					global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("quests.accessible.", quest), default(global::haxe.lang.Null<bool>).toDynamic());
					global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("quests.accepted.", quest), null);
					global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("quests.completed.", quest), default(global::haxe.lang.Null<bool>).toDynamic());
					global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("quests.done.", quest), true);
					global::haxe.root.globals.context.storage.set_event("quest_accepted", quest);
					// One reason object is shared by the effects and the resource reward so both
					// are attributed to collecting this quest's reward.
					global::haxe.root.Array<object> reason = global::mimevel.modules._Reason.Reason_Impl_.CreateCollectQuestReward(quest);
					// Reads complete.effects from the definition without checking it exists, and
					// passes time as a double.
					global::haxe.root.globals.context.actionEffects.handle(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(qDef, "complete", 2143813817, true), "effects", 776725698, true), ((global::System.Double) (global::haxe.lang.Runtime.getField_f(args, "time", 1291635725, true)) ), reason, default(global::haxe.lang.Null<int>));
					// Resources are granted only when the definition has rewards with a resources
					// field.
					if ((global::haxe.root.Reflect.hasField(qDef, "rewards") && global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(qDef, "rewards", 733865508, true), "resources"))) {
						global::haxe.root.globals.context.player.change_resource_balance(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(qDef, "rewards", 733865508, true), "resources", 967890917, true), true, reason, default(global::System.String), new global::haxe.lang.Null<bool>(true, true));
					}
					
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Ensures an earth_habitat exists and, if its state is 0, advances and clicks it.
		/// </summary>
		public virtual void verifyEarthHabitatBuilt(double time, string archipelago) {
			// When none exists, buys one at fixed map data on the given archipelago, so the index
			// below has an item to read.
			if (( global::haxe.root.globals.context.map.items.getItemsByType("earth_habitat").length == 0 )) {
				object habitatData = default(object);
				object data = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{120, 121}, new double[]{17, -20});
				habitatData = new global::haxe.lang.DynamicObject(new int[]{729106058, 1064340661, 1216652318, 2027188096}, new object[]{false, archipelago, data, "earth_habitat"}, new int[]{143015230, 1291635725}, new double[]{0, time});
				new global::mimevel.commands.first_line.BuyMapItemCommand().@execute(habitatData);
			}
			
			int habitat = global::haxe.root.globals.context.map.items.getItemsByType("earth_habitat")[0];
			// Reads map.items.<id>.state.state_id from storage; a value of 0 means the habitat has
			// not advanced past its first state.
			bool unbuilt = ( global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(habitat)), ".state.state_id"), true)) == 0 );
			if (unbuilt) {
				// The state is bought before the click, with the same time and item id.
				new global::mimevel.commands.first_line.BuyNextStateCommand().@execute(new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{1291635725, 1602280135}, new double[]{time, ((global::System.Double) (habitat) )}));
				new global::mimevel.commands.first_line.ClickCommand().@execute(new global::haxe.lang.DynamicObject(new int[]{1064340661}, new object[]{archipelago}, new int[]{1291635725, 1602280135}, new double[]{time, ((global::System.Double) (habitat) )}));
			}
			
		}
		
		
		/// <summary>
		/// When no earth_dragon exists, buys one egg, advances it, and hatches it into the first
		/// earth_habitat under the given name.
		/// </summary>
		public virtual void verifyEarthDragonBought(double time, string dragon_name) {
			if (( global::haxe.root.globals.context.map.items.getItemsByType("earth_dragon").length == 0 )) {
				new global::mimevel.commands.first_line.BuyEggCommand().@execute(new global::haxe.lang.DynamicObject(new int[]{2027188096}, new object[]{"earth_dragon"}, new int[]{82608086, 1291635725}, new double[]{((global::System.Double) (1) ), time}));
				// Read after BuyEggCommand so the newly bought egg is on the map.
				int dragon = global::haxe.root.globals.context.map.items.getItemsByType("earth_dragon")[0];
				new global::mimevel.commands.first_line.BuyNextStateCommand().@execute(new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{1291635725, 1602280135}, new double[]{time, ((global::System.Double) (dragon) )}));
				// Relies on verifyEarthHabitatBuilt having run first so an earth_habitat exists.
				int habitat = global::haxe.root.globals.context.map.items.getItemsByType("earth_habitat")[0];
				new global::mimevel.commands.first_line.HatchDragonCommand().@execute(new global::haxe.lang.DynamicObject(new int[]{1224700491}, new object[]{dragon_name}, new int[]{54727397, 1291635725, 1602280135}, new double[]{((global::System.Double) (habitat) ), time, ((global::System.Double) (dragon) )}));
			}
			
		}
		
		
		/// <summary>
		/// When no basic_farm exists, buys one at fixed map data, ticks it, plants mushrooms,
		/// advances the crop and clicks the farm.
		/// </summary>
		public virtual void verifyFarmBuilt(double time, string archipelago) {
			if (( global::haxe.root.globals.context.map.items.getItemsByType("basic_farm").length == 0 )) {
				object farmData = default(object);
				object data = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{120, 121}, new double[]{10, -3});
				farmData = new global::haxe.lang.DynamicObject(new int[]{729106058, 1064340661, 1216652318, 2027188096}, new object[]{false, archipelago, data, "basic_farm"}, new int[]{143015230, 1291635725}, new double[]{0, time});
				new global::mimevel.commands.first_line.BuyMapItemCommand().@execute(farmData);
				int farm = global::haxe.root.globals.context.map.items.getItemsByType("basic_farm")[0];
				// The farm is ticked before planting, and the crop is read back by type after
				// plantCrop.
				new global::mimevel.commands.first_line.TickMapItemCommand().@execute(new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{1291635725, 1602280135}, new double[]{time, ((global::System.Double) (farm) )}));
				global::haxe.root.globals.context.map.crops.plantCrop(farm, "mushrooms", time);
				int crop = global::haxe.root.globals.context.map.items.getItemsByType("mushrooms")[0];
				new global::mimevel.commands.first_line.BuyNextStateCommand().@execute(new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{1291635725, 1602280135}, new double[]{time, ((global::System.Double) (crop) )}));
				new global::mimevel.commands.first_line.ClickCommand().@execute(new global::haxe.lang.DynamicObject(new int[]{1064340661}, new object[]{archipelago}, new int[]{1291635725, 1602280135}, new double[]{time, ((global::System.Double) (farm) )}));
			}
			
		}
		
		
		/// <summary>
		/// Brings the first earth_dragon to level 3 and then selects the level_up perk.
		/// </summary>
		public virtual void verifyEarthDragonLevel(double time) {
			int dragon = global::haxe.root.globals.context.map.items.getItemsByType("earth_dragon")[0];
			// Fetches the dragon's record from the map.dragons storage object, keyed by the dragon
			// id as a string.
			object dragonData = global::haxe.root.Reflect.@field(global::haxe.root.globals.context.storage.getProperty("map.dragons", default(global::System.Boolean)), global::haxe.root.Std.@string(dragon));
			// Example: at level 1 the dragon gets a queued level_up perk and is levelled to 2, the
			// loop below feeds it until level 3, and the perk is selected.
			bool isFirstLevel = ( global::haxe.root.globals.context.map.dragons.get_level(dragonData) == 1 );
			if (isFirstLevel) {
				global::haxe.root.globals.context.map.dragons.addPerksToQueue(dragonData, new global::haxe.root.Array<object>(new object[]{"level_up"}));
				global::haxe.root.globals.context.map.dragons.levelUpDragon(dragonData, time);
			}
			
			bool belowTarget = ( global::haxe.root.globals.context.map.dragons.get_level(dragonData) < 3 );
			// Feeds repeatedly, rechecking the level after each feed; a dragon already at 3 or
			// above is not fed.
			while (belowTarget) {
				global::haxe.root.globals.context.map.dragons.feed_dragon(dragon, time);
				belowTarget = ( global::haxe.root.globals.context.map.dragons.get_level(dragonData) < 3 );
			}
			
			// A dragon above level 3 skips perk selection, as does one levelled past 3 by feeding.
			bool atTarget = ( global::haxe.root.globals.context.map.dragons.get_level(dragonData) == 3 );
			if (atTarget) {
				global::haxe.root.globals.context.map.dragons.select_perk(dragon, "level_up", time);
			}
			
		}
		
		
		/// <summary>
		/// When no lava_dragon exists, breeds the first earth_dragon with the first fire_dragon in
		/// the first breeding_cave, then advances and hatches the result.
		/// </summary>
		public virtual void verifyLavaDragonBred(double time, string dragon_name, string archipelago) {
			if (( global::haxe.root.globals.context.map.items.getItemsByType("lava_dragon").length == 0 )) {
				// Requires a breeding_cave, an earth_dragon and a fire_dragon already on the map,
				// since the first of each is read by index.
				int breeding_cave = global::haxe.root.globals.context.map.items.getItemsByType("breeding_cave")[0];
				int earth_dragon = global::haxe.root.globals.context.map.items.getItemsByType("earth_dragon")[0];
				int fire_dragon = global::haxe.root.globals.context.map.items.getItemsByType("fire_dragon")[0];
				global::haxe.root.globals.context.map.dragons.breed_dragon(breeding_cave, earth_dragon, fire_dragon, time);
				new global::mimevel.commands.first_line.BuyNextStateCommand().@execute(new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{1291635725, 1602280135}, new double[]{time, ((global::System.Double) (breeding_cave) )}));
				// Unlike the other clicks, this one adds a field set to true besides the
				// archipelago.
				new global::mimevel.commands.first_line.ClickCommand().@execute(new global::haxe.lang.DynamicObject(new int[]{378874014, 1064340661}, new object[]{(bool) true, archipelago}, new int[]{1291635725, 1602280135}, new double[]{time, ((global::System.Double) (breeding_cave) )}));
				int lava_dragon = global::haxe.root.globals.context.map.items.getItemsByType("lava_dragon")[0];
				new global::mimevel.commands.first_line.BuyNextStateCommand().@execute(new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{1291635725, 1602280135}, new double[]{time, ((global::System.Double) (lava_dragon) )}));
				// The new dragon is hatched into the first fire_habitat.
				int lair = global::haxe.root.globals.context.map.items.getItemsByType("fire_habitat")[0];
				new global::mimevel.commands.first_line.HatchDragonCommand().@execute(new global::haxe.lang.DynamicObject(new int[]{1224700491}, new object[]{dragon_name}, new int[]{54727397, 1291635725, 1602280135}, new double[]{((global::System.Double) (lair) ), time, ((global::System.Double) (lava_dragon) )}));
			}
			
		}
		
		
		/// <summary>
		/// Lets dynamic code fetch any of the seven methods by hash as a closure bound to this
		/// instance; other hashes go to the base class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 155527227:
				{
					return new global::haxe.lang.Closure(this, "verifyLavaDragonBred", 155527227);
				}
				
				
				case 1947611296:
				{
					return new global::haxe.lang.Closure(this, "verifyEarthDragonLevel", 1947611296);
				}
				
				
				case 2132294383:
				{
					return new global::haxe.lang.Closure(this, "verifyFarmBuilt", 2132294383);
				}
				
				
				case 1629280143:
				{
					return new global::haxe.lang.Closure(this, "verifyEarthDragonBought", 1629280143);
				}
				
				
				case 1438212936:
				{
					return new global::haxe.lang.Closure(this, "verifyEarthHabitatBuilt", 1438212936);
				}
				
				
				case 380575722:
				{
					return new global::haxe.lang.Closure(this, "completeQuests", 380575722);
				}
				
				
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", 1275922997);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Calls a method by hash, converting each dynamic argument to the double or string its
		/// signature needs.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			switch (hash) {
				case 155527227:
				{
					this.verifyLavaDragonBred(((global::System.Double) (global::haxe.lang.Runtime.toDouble(dynargs[0])) ), ((global::System.String) (global::haxe.lang.Runtime.toString(dynargs[1])) ), ((global::System.String) (global::haxe.lang.Runtime.toString(dynargs[2])) ));
					break;
				}
				
				
				case 1947611296:
				{
					this.verifyEarthDragonLevel(((global::System.Double) (global::haxe.lang.Runtime.toDouble(dynargs[0])) ));
					break;
				}
				
				
				case 2132294383:
				{
					this.verifyFarmBuilt(((global::System.Double) (global::haxe.lang.Runtime.toDouble(dynargs[0])) ), ((global::System.String) (global::haxe.lang.Runtime.toString(dynargs[1])) ));
					break;
				}
				
				
				case 1629280143:
				{
					this.verifyEarthDragonBought(((global::System.Double) (global::haxe.lang.Runtime.toDouble(dynargs[0])) ), ((global::System.String) (global::haxe.lang.Runtime.toString(dynargs[1])) ));
					break;
				}
				
				
				case 1438212936:
				{
					this.verifyEarthHabitatBuilt(((global::System.Double) (global::haxe.lang.Runtime.toDouble(dynargs[0])) ), ((global::System.String) (global::haxe.lang.Runtime.toString(dynargs[1])) ));
					break;
				}
				
				
				case 380575722:
				{
					this.completeQuests(dynargs[0]);
					break;
				}
				
				
				case 1275922997:
				{
					this.@execute(dynargs[0]);
					break;
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			// All seven methods return nothing, so a handled call returns null.
			return default(object);
		}
		
	}
}
