/*
 * Runs the start-of-session command. It checks that args.time is a positive number and that the
 * player's social id matches the map location's social id. Then it either does first-time setup or
 * runs a chain of repairs and migrations on stored player data, and finally refreshes league,
 * tournament, monthly reward, guild and ad state. All state is reached through globals.context:
 * storage is read and written by dotted property paths, defs supplies definitions, and the player,
 * map and tokens services apply changes. The game_inited storage flag picks the branch, and the
 * same time value goes to every time-dependent step.
 */
namespace mimevel.commands.first_line{
    using System;
    
    /// <summary>
    /// Holds no fields of its own; every read and write goes through globals.context, so its effect
    /// depends on the storage and defs present when execute runs.
    /// </summary>
    public class SessionStartCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>{
        /// <summary>
        /// Does nothing and does not call the static initializer, unlike the parameterless
        /// constructor.
        /// </summary>
        public SessionStartCommand(global::haxe.lang.EmptyObject empty){
        }
        
        public SessionStartCommand(){
            // Delegates to the static initializer below, whose body is empty, so construction has
            // no side effects.
            global::mimevel.commands.first_line.SessionStartCommand.__hx_ctor_mimevel_commands_first_line_SessionStartCommand(this);
        }
        
        public static   void __hx_ctor_mimevel_commands_first_line_SessionStartCommand(global::mimevel.commands.first_line.SessionStartCommand __hx_this){
        }
        
        
        /// <summary>
        /// Satisfies the generic ICommand cast by returning this same instance whatever T_c is.
        /// </summary>
        public virtual  object mimevel_core_ICommand_cast<T_c>(){
            return this;
        }
        
        
        /// <summary>
        /// Order matters: the time checks and the home check throw before any storage write, so a
        /// rejected call leaves state untouched. Only then does game_inited choose first-time setup
        /// or the regular repair chain, and the shared refreshes run after either branch.
        /// </summary>
        public virtual  void execute(object args){
            bool hasTime = global::haxe.root.Reflect.hasField(args, "time");
            bool timeIsNotNumber = false;
            // A missing time field is not rejected here, nor by the comparison with 0 below, which
            // runs only when time is present.
            if (hasTime){
                bool isNumber = false;
                object timeValue = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                // Only double, int and uint count as numbers, so any other boxed numeric type, or
                // a numeric string such as "5", fails this test and throws below.
                isNumber = ( ( timeValue is double ) || ( ( timeValue is int ) || ( timeValue is uint ) ) );
                
                timeIsNotNumber = ! (isNumber);
            }
            
            // Throwing needs both conditions, because an absent time leaves timeIsNotNumber false.
            // Example: {time: "5"} throws here, while {time: 5} goes on to the range check.
            bool invalidTime = ( hasTime && timeIsNotNumber );
            if (invalidTime){
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", null));
            }
            
            // This runs after the type check and only when time is present, so the comparison only
            // sees numbers. Zero and negative values are rejected.
            if (hasTime && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0) <= 0){
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", null));
            }
            
            // Compares the player's social_id with the map location's social id as strings;
            // session start throws unless they are equal, before either branch writes anything.
            if (! (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.social_id", true)), global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("map.options.location.map_social_id", true))))){
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Dont start session, when you are not at home!", null));
            }
            
            // game_inited is written by startFirstSession, so the first successful call takes the
            // first-session path and every later call takes the regular path.
            if (global::haxe.root.globals.context.storage.has_property("game_inited")){
                this.startRegularSession(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
            }
            else {
                this.startFirstSession(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
            }
            
            // These refreshes run after either branch, so they see the state that the start effect
            // or the repairs just produced.
            global::haxe.root.globals.context.player.updateLeagueDragonTeam();
            global::haxe.root.globals.context.player.tournament.updateDragonsTeamPower();
            // The monthly reward is rebuilt only when isObsoletedMonthReward reports it out of
            // date for this time; otherwise it stays as stored.
            if (global::haxe.root.globals.context.player.monthDailyRewards.isObsoletedMonthReward(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)))){
                global::haxe.root.globals.context.player.monthDailyRewards.recreateDailyReward(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
            }
            
            global::haxe.root.globals.context.player.guild.initializeGuildLocal();
            // Ads and tournament client setup both receive the same session time as the rest of
            // execute.
            global::haxe.root.globals.context.player.unityAds.initializeAdModels(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
            global::haxe.root.globals.context.player.tournament.clientInited(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
        }
        
        
        /// <summary>
        /// Sets game_inited before handling the start effect, so the flag is already stored when
        /// the effect runs. The effect is the start_game_effect definition applied at the session
        /// time, with its two optional arguments left at their defaults.
        /// </summary>
        public virtual  void startFirstSession(double time){
            global::haxe.root.globals.context.storage.set_property("game_inited", ((object) (true) ));
            global::haxe.root.globals.context.actionEffects.handle(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"start_game_effect"}))), time, default(global::haxe.root.Array<object>), default(global::haxe.lang.Null<int>));
        }
        
        
        /// <summary>
        /// Runs seven repair and migration steps in a fixed order, passing the session time to
        /// those that take one. Several of them (tournament enemies, battles, tournament format,
        /// tokens) return early when the data already has the shape they produce, so later sessions
        /// do not redo that work.
        /// </summary>
        public virtual  void startRegularSession(double time){
            this.addNewQuests(time);
            this.repairDragons(time);
            this.repairTournamentEnemies();
            this.rerandomRewardForRemovedRewardHack(time);
            this.repairBattles();
            this.migrateTournamentFormat(time);
            this.checkAndMigrateOnTokensVersion(time);
        }
        
        
        /// <summary>
        /// Grants quests listed under start_game_effect.give_access that the player has never had
        /// in any state. Example: with ids [a, get_facebook, b], where a is stored under
        /// quests.completed and player.has_first_time_facebook_reward exists, only [b] is granted.
        /// </summary>
        public virtual  void addNewQuests(double time){
            global::haxe.root.Array<object> questIds = ( (global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.CopyObject.copyObject<object>(( (global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"start_game_effect", "give_access"}))) ))) ))) ))) );
            // No give_access list in defs means there is nothing to grant.
            if (( questIds == default(global::haxe.root.Array<object>) )){
                return ;
            }
            
            global::haxe.root.Array<object> questsIdToGive = new global::haxe.root.Array<object>(new object[]{});
            int questIndex = 0;
            while (( questIndex < questIds.length )){
                string questId = global::haxe.lang.Runtime.toString(questIds[questIndex]);
                 ++ questIndex;
                // get_facebook is skipped once the first-time facebook reward property exists,
                // even if the quest itself has no stored state.
                if (((bool) (( string.Equals(questId, "get_facebook") && global::haxe.root.globals.context.storage.has_property("player.has_first_time_facebook_reward") )) )){
                    continue;
                }
                
                // A quest qualifies only if none of the five state prefixes (ready, accessible,
                // accepted, completed, done) has an entry for it; this is the negation of the
                // isQuestGiven test.
                if (( ( ( ( ( ! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("quests.ready.", questId))) ) && ! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("quests.accessible.", questId))) ) && ! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("quests.accepted.", questId))) ) && ! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("quests.completed.", questId))) ) && ! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("quests.done.", questId))) )){
                    questsIdToGive.push(questId);
                }
            }
            
            // A single effect carries the whole list in one field. It is sent only when the list
            // is non-empty, so a player who already has every quest triggers no effect.
            if (( questsIdToGive.length > 0 )){
                global::haxe.root.globals.context.actionEffects.handle(new global::haxe.lang.DynamicObject(new int[]{2108908946}, new object[]{questsIdToGive}, new int[]{}, new double[]{}), time, default(global::haxe.root.Array<object>), default(global::haxe.lang.Null<int>));
            }
        }
        
        
        /// <summary>
        /// True when the quest has an entry under any of the five state prefixes; the || chain
        /// stops at the first prefix found.
        /// </summary>
        public bool isQuestGiven(string questId){
            return ( ( ( ( global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("quests.ready.", questId)) || global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("quests.accessible.", questId)) ) || global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("quests.accepted.", questId)) ) || global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("quests.completed.", questId)) ) || global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("quests.done.", questId)) );
        }
        
        
        /// <summary>
        /// Walks every key of map.dragons in orderedKeys order. Each key is parsed to an int id for
        /// the skill slot and can_fight repairs, while the dragon object, looked up by the string
        /// key, goes to the feed cost repair.
        /// </summary>
        public virtual  void repairDragons(double time){
            object dragons = global::haxe.root.globals.context.storage.getProperty("map.dragons", false);
            int dragonIndex = 0;
            global::haxe.root.Array<object> dragonIds = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(dragons);
            while (( dragonIndex < dragonIds.length )){
                string dragonIdAsString = global::haxe.lang.Runtime.toString(dragonIds[dragonIndex]);
                 ++ dragonIndex;
                int dragonId = global::haxe.root.Std.parseInt(dragonIdAsString).value;
                global::haxe.root.globals.context.map.dragons.DLFActualizeSkillSlotsForDragon(dragonId);
                this.repairCanFightFlag(dragonId);
                this.repairFeedCost(global::haxe.root.Reflect.field(dragons, dragonIdAsString), time);
            }
        }
        
        
        public virtual  void repairCanFightFlag(int dragonId){
            // The stored dragon's type_id selects the definition entry map_items.<type_id>.
            string typeId = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(((object) (dragonId) ))), ".type_id"), true));
            // The flag is true only when the definition has a non-null can_fight that is true; a
            // missing definition or missing can_fight gives false. It is wrapped as a present
            // Null<bool>, so a concrete false is stored.
            global::haxe.lang.Null<bool> canFight = new global::haxe.lang.Null<bool>(( ( global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", typeId, "can_fight"})) != default(object) ) && global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", typeId, "can_fight"}))).value ), true);
            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(((object) (dragonId) ))), ".can_fight"), canFight.toDynamic());
        }
        
        
        /// <summary>
        /// Recomputes the feed cost only for dragons that have current_feed_cost at most 1. A
        /// missing field or a cost such as 3 returns here unchanged.
        /// </summary>
        public virtual  void repairFeedCost(object dragon, double time){
            if (( ! (global::haxe.root.Reflect.hasField(dragon, "current_feed_cost")) || global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(dragon, "current_feed_cost", 834379592, true), 1) > 0 )){
                return ;
            }
            
            // A cost of exactly 0 is left alone when the dragon's level equals the length of the
            // feed_table definition. Example: level 5 with a five-entry table keeps 0, level 3 is
            // updated, and a cost of 1 is always updated.
            if (( global::haxe.lang.Runtime.eq(global::haxe.lang.Runtime.getField(dragon, "current_feed_cost", 834379592, true), 0) && ( global::haxe.root.globals.context.map.dragons.get_level(dragon) == ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.root.CopyObject.copyObject<object>(((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"feed_table"}))) ))) ))) ))) ).length ) )){
                return ;
            }
            
            // updateDragonFeedCost receives the dragon's item_id, read through the float accessor
            // and truncated to int, not the map.dragons key.
            global::haxe.root.globals.context.map.dragons.updateDragonFeedCost(((int) (global::haxe.lang.Runtime.getField_f(dragon, "item_id", 1602280135, true)) ), time);
        }
        
        
        /// <summary>
        /// Converts player.tournament.model.enemies from an array into an object keyed by position
        /// strings. Example: [x, y] becomes {"0": x, "1": y}. A missing property, or one that is no
        /// longer an array, returns early, so running again leaves the converted object alone.
        /// </summary>
        public virtual  void repairTournamentEnemies(){
            if (! (global::haxe.root.globals.context.storage.has_property("player.tournament.model.enemies"))){
                return ;
            }
            
            object enemies = global::haxe.root.globals.context.storage.getProperty("player.tournament.model.enemies", true);
            if (! ((enemies is global::haxe.root.Array))){
                return ;
            }
            
            global::haxe.root.Array<object> enemiesArray = ( (global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (enemies) ))) );
            // A new object is built and written back whole, replacing the array rather than
            // editing it.
            object newEnemies = ((object) (new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})) );
            int enemyIndex = 0;
            {
                int i = 0;
                while (i < enemiesArray.length)
                {
                    object value = ( (object) (enemiesArray[i]) );
                    i = i + 1;
                    // Std.string of the running index gives the keys "0", "1", ... in array order.
                    global::haxe.root.Reflect.setField(newEnemies, global::haxe.root.Std.@string(enemyIndex), value);
                    enemyIndex++;
                }
            }
            
            global::haxe.root.globals.context.storage.set_property("player.tournament.model.enemies", newEnemies);
        }
        
        
        /// <summary>
        /// Finds spawned items of every type listed in the spawner definition's items whose stored
        /// reward_id is no longer a key of their type's reward_set. Each such item is re-rolled
        /// through the randon_reward_dragon_quest executor. Items without reward_id, or whose
        /// reward_id is still defined, are left unchanged.
        /// </summary>
        public virtual  void rerandomRewardForRemovedRewardHack(double time){
            global::haxe.root.Array<int> dragonQuestIds = new global::haxe.root.Array<int>(new int[]{});
            int typeIndex = 0;
            // Only the keys of spawner.items are used, as type names for getItemsByType; ids of
            // all types are gathered into one list before any executor runs.
            global::haxe.root.Array<object> questTypes = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.lang.Runtime.getField(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"spawner"}))), "items", 1108126720, true));
            while (( typeIndex < questTypes.length )){
                string quest_type = global::haxe.lang.Runtime.toString(questTypes[typeIndex]);
                 ++ typeIndex;
                int itemIndex = 0;
                global::haxe.root.Array<int> itemsOfType = global::haxe.root.globals.context.map.items.getItemsByType(quest_type);
                while (( itemIndex < itemsOfType.length )){
                    int item_id = itemsOfType[itemIndex];
                    ++ itemIndex;
                    dragonQuestIds.push(item_id);
                }
            }
            
            int questIndex = 0;
            while (( questIndex < dragonQuestIds.length )){
                int dragonQuestId = dragonQuestIds[questIndex];
                 ++ questIndex;
                object item = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (dragonQuestId) ))), true);
                object def = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true))})));
                // hasField on the item is checked first, so an item with no reward_id never
                // reaches the reward_set lookup.
                if (( global::haxe.root.Reflect.hasField(item, "reward_id") && ! (global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(def, "reward_set", 442556306, true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "reward_id", 59762155, true)))) )){
                    // The executor gets a boolean field set to true, plus time and item_id in the
                    // float slots, so the item id travels as a double.
                    object rewardArgs = ((object) (new global::haxe.lang.DynamicObject(new int[]{1038711693}, new object[]{true}, new int[]{1291635725, 1602280135}, new double[]{time, ((double) (dragonQuestId) )})) );
                    // Dispatch is done inline: an unregistered name throws, an onlyInGuild record
                    // throws when the player is not in a guild, a class executor is preferred over
                    // a function, and a record with neither throws. Any throw ends the loop, so
                    // later items are not processed in this call.
                    if (! (global::mimevel.core.Executors.isRegistered("randon_reward_dragon_quest"))){
                        throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", "randon_reward_dragon_quest"), " не установлен исполнитель!"), "guild_command_execution_not_in_guild"));
                    }
                    
                    global::mimevel.core.ExecutorRecord executorRecord = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, "randon_reward_dragon_quest")) );
                    if (executorRecord.onlyInGuild){
                        bool notInGuild = false;
                        notInGuild = ! (global::haxe.root.globals.context.player.guild.isInGuild());
                        if (notInGuild){
                            throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Попытка выполнения команды ", "randon_reward_dragon_quest"), " не в гильдии"), "guild_command_execution_not_in_guild"));
                        }
                    }
                    
                    // typeEq against null tests whether a class is set; a set class wins even when
                    // a function is also present.
                    if (! (global::haxe.lang.Runtime.typeEq(executorRecord.executorClass, default(object)))){
                        global::mimevel.core.Executors.instance.getExecutor("randon_reward_dragon_quest").execute(rewardArgs);
                        // The log line is written only after the executor returns, so an executor
                        // that throws leaves no log entry.
                        global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute class ", "randon_reward_dragon_quest"));
                    }
                    else if (( executorRecord.executorFunction != default(object) )){
                        // A function executor is called with no target object and rewardArgs as
                        // its only argument.
                        global::haxe.root.Reflect.callMethod(default(object), executorRecord.executorFunction, new global::haxe.root.Array<object>(new object[]{rewardArgs}));
                        global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute func ", "randon_reward_dragon_quest"));
                    }
                    else {
                        throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", "randon_reward_dragon_quest"), " некорректная запись!"), "executor_not_found"));
                    }
                    
                }
                
            }
            
        }
        
        
        /// <summary>
        /// Collapses player.battles into the two slots battleLeague and battleTournament. Every
        /// battle, including those two, loses its id field. Any other entry moves to
        /// battleTournament when its battle_type is tournament_battle_simple or
        /// tournament_battle_forced, and to battleLeague otherwise; its old key is then set to
        /// null.
        /// </summary>
        public virtual  void repairBattles(){
            if (! (global::haxe.root.globals.context.storage.has_property("player.battles"))){
                return ;
            }
            
            object battles = global::haxe.root.globals.context.storage.getProperty("player.battles", true);
            int battleIndex = 0;
            // Keys are taken once before the loop, so slots written during the loop are not
            // revisited. When two old entries map to the same slot, the one reached later is
            // written last.
            global::haxe.root.Array<object> battleNames = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(battles);
            while (( battleIndex < battleNames.length )){
                string battleName = global::haxe.lang.Runtime.toString(battleNames[battleIndex]);
                 ++ battleIndex;
                object battle = global::haxe.root.Reflect.field(battles, battleName);
                if (global::haxe.root.Reflect.hasField(battle, "id")){
                    global::haxe.root.Reflect.deleteField(battle, "id");
                }
                
                // The two target slots are only stripped of id; they are never moved or nulled.
                if (( string.Equals(battleName, "battleLeague") || string.Equals(battleName, "battleTournament") )){
                    continue;
                }
                
                if (( string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(battle, "battle_type", 516906593, true)), "tournament_battle_simple") || string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(battle, "battle_type", 516906593, true)), "tournament_battle_forced") )){
                    global::haxe.root.globals.context.storage.set_property("player.battles.battleTournament", battle);
                }
                else {
                    global::haxe.root.globals.context.storage.set_property("player.battles.battleLeague", battle);
                }
                
                // The old key is nulled only after the battle has been written to its slot.
                global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("player.battles.", battleName), default(object));
            }
            
        }
        
        
        /// <summary>
        /// Adds tournament_state to an older stored tournament model. It needs player.tournament
        /// plus both model and config, and it skips any model that already has tournament_state, so
        /// each model is converted at most once.
        /// </summary>
        public virtual  void migrateTournamentFormat(double time){
            if (( ! (global::haxe.root.globals.context.storage.has_property("player.tournament")) || ! (global::haxe.root.globals.context.storage.has_property("player.tournament.model")) || ! (global::haxe.root.globals.context.storage.has_property("player.tournament.config")) )){
                return ;
            }
            
            if (global::haxe.root.globals.context.storage.has_property("player.tournament.model.tournament_state")){
                return ;
            }
            
            object oldModel = global::haxe.root.globals.context.storage.getProperty("player.tournament.model", true);
            object config = global::haxe.root.globals.context.storage.getProperty("player.tournament.config", true);
            // deferredRewards must exist before calcTournamentState reads its length; a missing
            // list is created empty and so counts as no pending rewards.
            if (! (global::haxe.root.Reflect.hasField(oldModel, "deferredRewards"))){
                global::haxe.lang.Runtime.setField(oldModel, "deferredRewards", 1243332805, ((object) (new global::haxe.root.Array<object>(new object[]{})) ));
            }
            
            global::haxe.lang.Runtime.setField(oldModel, "tournament_state", 2091954171, ((object) (this.calcTournamentState(oldModel, config, time)) ));
            // The two old fields are dropped after the state is computed, and the edited model is
            // written back under the same path.
            global::haxe.root.Reflect.deleteField(oldModel, "tournament_completed");
            global::haxe.root.Reflect.deleteField(oldModel, "check_rank_reward");
            global::haxe.root.globals.context.storage.set_property("player.tournament.model", oldModel);
        }
        
        
        /// <summary>
        /// Derives a state name from the model, config and time, in priority order.
        /// rating_reward_given comes first: COMPLETED if deferredRewards is empty, otherwise
        /// REWARDS_AWARDED. Next, a player.level below config.min_users_level gives INACTIVE, with
        /// a missing level counting as 0. Only after that does time decide.
        /// </summary>
        public virtual  string calcTournamentState(object model, object config, double time){
            if (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(model, "rating_reward_given", 823360015, true))){
                if (global::haxe.lang.Runtime.eq(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(model, "deferredRewards", 1243332805, true), "length", 520590566, true), 0)){
                    return "COMPLETED";
                }
                
                return "REWARDS_AWARDED";
            }
            
            if (( global::haxe.lang.Runtime.compare(((object) (( global::haxe.root.globals.context.storage.has_property("player.level") ? global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true)) : 0 )) ), global::haxe.lang.Runtime.getField(config, "min_users_level", 1010345248, true)) < 0 )){
                return "INACTIVE";
            }
            
            // Example with start 1000, duration 500 and recalc 100: time 900 gives WAITING, 1200
            // gives ACTIVE, 1550 gives RECALCULATING, and 1600 or later gives COMPLETED or
            // REWARDS_AWARDED depending on the deferredRewards length.
            if (global::haxe.lang.Runtime.compare(((object) (time) ), global::haxe.lang.Runtime.getField(config, "tournament_start_date_ms", 804840420, true)) < 0){
                return "WAITING";
            }
            
            if (( global::haxe.lang.Runtime.compare(((object) (time) ), global::haxe.lang.Runtime.getField(config, "tournament_start_date_ms", 804840420, true)) >= 0 && global::haxe.lang.Runtime.compare(((object) (time) ), global::haxe.lang.Runtime.plus(global::haxe.lang.Runtime.getField(config, "tournament_start_date_ms", 804840420, true), global::haxe.lang.Runtime.getField(config, "tournament_duration_ms", 648558619, true))) < 0 )){
                return "ACTIVE";
            }
            
            if (( global::haxe.lang.Runtime.compare(((object) (time) ), global::haxe.lang.Runtime.plus(global::haxe.lang.Runtime.getField(config, "tournament_start_date_ms", 804840420, true), global::haxe.lang.Runtime.getField(config, "tournament_duration_ms", 648558619, true))) >= 0 && global::haxe.lang.Runtime.compare(((object) (time) ), global::haxe.lang.Runtime.plus(global::haxe.lang.Runtime.plus(global::haxe.lang.Runtime.getField(config, "tournament_start_date_ms", 804840420, true), global::haxe.lang.Runtime.getField(config, "tournament_duration_ms", 648558619, true)), global::haxe.lang.Runtime.getField(config, "rewards_recalc_duration_on_finish_ms", 1178374401, true))) < 0 )){
                return "RECALCULATING";
            }
            
            if (( global::haxe.lang.Runtime.compare(((object) (time) ), global::haxe.lang.Runtime.plus(global::haxe.lang.Runtime.plus(global::haxe.lang.Runtime.getField(config, "tournament_start_date_ms", 804840420, true), global::haxe.lang.Runtime.getField(config, "tournament_duration_ms", 648558619, true)), global::haxe.lang.Runtime.getField(config, "rewards_recalc_duration_on_finish_ms", 1178374401, true))) >= 0 )){
                if (global::haxe.lang.Runtime.eq(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(model, "deferredRewards", 1243332805, true), "length", 520590566, true), 0)){
                    return "COMPLETED";
                }
                
                return "REWARDS_AWARDED";
            }
            
            // Reached only when none of the time comparisons above held.
            return "INACTIVE";
        }
        
        
        /// <summary>
        /// Brings token grants in line with the dragon_tokens definitions. When the defs version is
        /// above the stored tokens_balance_version, that version is stored, and tokens with a
        /// stored version but no definition are purged. Each defined token is then checked against
        /// the player's dragons in its group: tokens with a stored version are synced both ways,
        /// and tokens without one are granted only during a migration.
        /// </summary>
        public virtual  void checkAndMigrateOnTokensVersion(double time){
            object tokensDefinitions = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dragon_tokens", "tokens", "tokens"})));
            object dragonTypeGroups = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dragon_tokens", "dragon_group"})));
            global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dragon_tokens", "token_conditions"}));
            // Without stored token versions an empty object is used, so the purge loop runs zero
            // times and every defined token takes the unversioned branch.
            object tokensVersions = ( global::haxe.root.globals.context.storage.has_property("tokens.tokens_versions") ? global::haxe.root.globals.context.storage.getProperty("tokens.tokens_versions", false) : ((object) (new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})) ) );
            global::haxe.root.Array<object> playerDragons = global::haxe.root.globals.context.tokens.getPlayerDragons();
            object tokensListState = global::haxe.root.globals.context.storage.getProperty("tokens.tokens_list", false);
            int newTokensVersion = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dragon_tokens", "tokens", "version"})));
            // Example: stored balance version 2 and defs version 3 make this true and store 3, so
            // the next session compares 3 with 3 and skips the migration-only parts.
            bool needMigration = newTokensVersion > this.getCurrentTokensStateVersion();
            if (needMigration){
                global::haxe.root.globals.context.storage.set_property("tokens.tokens_balance_version", ((object) (newTokensVersion) ));
            }
            
            if (needMigration){
                int versionIndex = 0;
                // For each token id with a stored version but no definition, the id is taken out
                // of every dragon's list and its version entry is cleared.
                global::haxe.root.Array<object> versionedTokenIds = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(tokensVersions);
                while (( versionIndex < versionedTokenIds.length )){
                    string tokenId = global::haxe.lang.Runtime.toString(versionedTokenIds[versionIndex]);
                     ++ versionIndex;
                    if (global::haxe.root.Reflect.hasField(tokensDefinitions, tokenId)){
                        continue;
                    }
                    else {
                        int listIndex = 0;
                        global::haxe.root.Array<object> listedDragons = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(tokensListState);
                        while (( listIndex < listedDragons.length )){
                            string dragon = global::haxe.lang.Runtime.toString(listedDragons[listIndex]);
                             ++ listIndex;
                            ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.Reflect.field(tokensListState, dragon)) ))) ).remove(tokenId);
                            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("tokens.tokens_list.", dragon), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.Reflect.field(tokensListState, dragon)) ))) ));
                        }
                        
                        global::haxe.root.Reflect.deleteField(tokensVersions, tokenId);
                        // The stored version entry is set to a null Null<int>, alongside the
                        // deleteField on the tokensVersions object above.
                        global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("tokens.tokens_versions.", tokenId), default(global::haxe.lang.Null<int>).toDynamic());
                    }
                }
                
            }
            
            int tokenIndex = 0;
            global::haxe.root.Array<object> definedTokenIds = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(tokensDefinitions);
            while (( tokenIndex < definedTokenIds.length )){
                string definedTokenId = global::haxe.lang.Runtime.toString(definedTokenIds[tokenIndex]);
                 ++ tokenIndex;
                // The token definition's dragonGroupID selects a group from dragon_group, and only
                // player dragons listed in that group's dragonsID are considered.
                object dragonGroupId = global::haxe.root.Reflect.field(dragonTypeGroups, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(tokensDefinitions, definedTokenId), "dragonGroupID", 391048967, true)));
                global::haxe.root.Array<object> dragonsInGroup = this.getPlayerDragonsByGroupId(dragonGroupId, playerDragons);
                if (((bool) (global::haxe.root.Reflect.hasField(tokensVersions, definedTokenId)) )){
                    // A stored version higher than the definition's version returns from the whole
                    // method, so tokens later in key order are not processed in this call.
                    // Example: stored 4 against defined 3 returns; stored 3 against 3 continues.
                    if (((bool) (( global::haxe.lang.Runtime.compare(global::haxe.root.Reflect.field(tokensVersions, definedTokenId), ((object) (((int) (global::haxe.lang.Runtime.getField_f(global::haxe.root.Reflect.field(tokensDefinitions, definedTokenId), "version", 2096228120, true)) )) )) > 0 )) )){
                        return ;
                    }
                    
                    // The definition's version is stored before the per-dragon sync, so an equal
                    // or lower stored version is raised to it.
                    global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("tokens.tokens_versions.", definedTokenId), ((object) (((int) (global::haxe.lang.Runtime.getField_f(global::haxe.root.Reflect.field(tokensDefinitions, definedTokenId), "version", 2096228120, true)) )) ));
                    int groupIndex = 0;
                    while (( groupIndex < dragonsInGroup.length )){
                        string groupDragon = global::haxe.lang.Runtime.toString(dragonsInGroup[groupIndex]);
                         ++ groupIndex;
                        // For versioned tokens, a dragon meeting all conditions gets the token if
                        // its list is missing or lacks it. A dragon failing them loses the token
                        // if its list contains it, so the token is not added twice.
                        if (((bool) (this.allTokenConditionsAreOk(groupDragon, definedTokenId)) )){
                            if (! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("tokens.tokens_list.", groupDragon))) || ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("tokens.tokens_list.", groupDragon), true)) ))) ).indexOf(definedTokenId, default(global::haxe.lang.Null<int>)) == -1){
                                global::haxe.root.globals.context.tokens.addTokensToPlayer(groupDragon, new global::haxe.root.Array<object>(new object[]{definedTokenId}), time);
                            }
                            
                        }
                        else if (((bool) (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("tokens.tokens_list.", groupDragon))) )){
                            if (((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("tokens.tokens_list.", groupDragon), true)) ))) ).indexOf(definedTokenId, default(global::haxe.lang.Null<int>)) != -1){
                                global::haxe.root.globals.context.tokens.removeTokensFromPlayer(groupDragon, new global::haxe.root.Array<object>(new object[]{definedTokenId}), time);
                            }
                            
                        }
                        
                    }
                    
                }
                else {
                    // Tokens with no stored version are handed out only during a migration;
                    // otherwise they are skipped entirely.
                    if (! (needMigration)){
                        continue;
                    }
                    
                    int candidateIndex = 0;
                    while (( candidateIndex < dragonsInGroup.length )){
                        string candidateDragon = global::haxe.lang.Runtime.toString(dragonsInGroup[candidateIndex]);
                         ++ candidateIndex;
                        // Each dragon in the group that meets all the token's conditions receives
                        // it.
                        if (! (this.allTokenConditionsAreOk(candidateDragon, definedTokenId))){
                            continue;
                        }
                        
                        global::haxe.root.globals.context.tokens.addTokensToPlayer(candidateDragon, new global::haxe.root.Array<object>(new object[]{definedTokenId}), time);
                    }
                    
                }
                
            }
            
        }
        
        
        /// <summary>
        /// Reads the token's conditionsID list, turns each id into its token_conditions definition
        /// through a shared function object, and lets the tokens service decide with an empty
        /// condition modifier.
        /// </summary>
        public virtual  bool allTokenConditionsAreOk(string dragonTypeId, string tokenId){
            global::haxe.root.Array<object> conditionIds = ( (global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dragon_tokens", "tokens", "tokens", tokenId})), "conditionsID", 1328499795, true)) ))) );
            global::mimevel.commands.first_line.SessionStartCommand_allTokenConditionsAreOk_563__Fun conditionLookup;
            // The lookup function holds no state, so one instance is cached in the static
            // __hx_current and reused on later calls.
            if (( global::mimevel.commands.first_line.SessionStartCommand_allTokenConditionsAreOk_563__Fun.__hx_current != null )){
                conditionLookup = global::mimevel.commands.first_line.SessionStartCommand_allTokenConditionsAreOk_563__Fun.__hx_current;
            }
            else {
                conditionLookup = new global::mimevel.commands.first_line.SessionStartCommand_allTokenConditionsAreOk_563__Fun();
                global::mimevel.commands.first_line.SessionStartCommand_allTokenConditionsAreOk_563__Fun.__hx_current = conditionLookup;
            }
            
            // map yields one condition definition per id, in conditionsID order.
            global::haxe.root.Array<object> checks = conditionIds.map<object>(conditionLookup);
            return global::haxe.root.globals.context.tokens.checkTokenConditions(dragonTypeId, checks, global::haxe.root.globals.context.tokens.getEmptyConditionCheckModifier());
        }
        
        
        /// <summary>
        /// Keeps the player dragons that appear in the group's dragonsID, in playerDragons order. A
        /// null group, or a group without dragonsID, yields an empty list. Example: player [a, b,
        /// c] with group [c, a] gives [a, c].
        /// </summary>
        public virtual  global::haxe.root.Array<object> getPlayerDragonsByGroupId(object groupDef, global::haxe.root.Array<object> playerDragons){
            global::haxe.root.Array<object> playerDragonGroup = new global::haxe.root.Array<object>(new object[]{});
            if (( ( groupDef == null ) || ( global::haxe.lang.Runtime.getField(groupDef, "dragonsID", 28270299, true) == null ) )){
                return playerDragonGroup;
            }
            
            int dragonIndex = 0;
            while (( dragonIndex < playerDragons.length )){
                string dragon = global::haxe.lang.Runtime.toString(playerDragons[dragonIndex]);
                 ++ dragonIndex;
                if (( ( (global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(groupDef, "dragonsID", 28270299, true)) ))) ).indexOf(dragon, default(global::haxe.lang.Null<int>)) != -1 )){
                    playerDragonGroup.push(dragon);
                }
                
            }
            
            return playerDragonGroup;
        }
        
        
        /// <summary>
        /// Returns 0 when no balance version is stored, so any defs version above 0 triggers a
        /// migration on the first run.
        /// </summary>
        public virtual  int getCurrentTokensStateVersion(){
            if (global::haxe.root.globals.context.storage.has_property("tokens.tokens_balance_version")){
                return global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("tokens.tokens_balance_version", true));
            }
            
            return 0;
        }
        
        
        /// <summary>
        /// Dynamic field lookup: each case matches a method's name hash and returns a Closure bound
        /// to this instance and that method. Unknown hashes fall through to the base class.
        /// </summary>
        public override   object __hx_getField(string @field, int hash, bool throwErrors, bool isCheck, bool handleProperties){
            switch (hash){
                case 924582564:
                {
                    return new global::haxe.lang.Closure(this, "getCurrentTokensStateVersion", 924582564);
                }
                
                
                case 1382259578:
                {
                    return new global::haxe.lang.Closure(this, "getPlayerDragonsByGroupId", 1382259578);
                }
                
                
                case 37740480:
                {
                    return new global::haxe.lang.Closure(this, "allTokenConditionsAreOk", 37740480);
                }
                
                
                case 1230481123:
                {
                    return new global::haxe.lang.Closure(this, "checkAndMigrateOnTokensVersion", 1230481123);
                }
                
                
                case 447388243:
                {
                    return new global::haxe.lang.Closure(this, "calcTournamentState", 447388243);
                }
                
                
                case 1624120843:
                {
                    return new global::haxe.lang.Closure(this, "migrateTournamentFormat", 1624120843);
                }
                
                
                case 1407210094:
                {
                    return new global::haxe.lang.Closure(this, "repairBattles", 1407210094);
                }
                
                
                case 29187596:
                {
                    return new global::haxe.lang.Closure(this, "rerandomRewardForRemovedRewardHack", 29187596);
                }
                
                
                case 1054430640:
                {
                    return new global::haxe.lang.Closure(this, "repairTournamentEnemies", 1054430640);
                }
                
                
                case 1253152568:
                {
                    return new global::haxe.lang.Closure(this, "repairFeedCost", 1253152568);
                }
                
                
                case 1917911129:
                {
                    return new global::haxe.lang.Closure(this, "repairCanFightFlag", 1917911129);
                }
                
                
                case 2045371699:
                {
                    return new global::haxe.lang.Closure(this, "repairDragons", 2045371699);
                }
                
                
                case 1660469957:
                {
                    return new global::haxe.lang.Closure(this, "isQuestGiven", 1660469957);
                }
                
                
                case 206882928:
                {
                    return new global::haxe.lang.Closure(this, "addNewQuests", 206882928);
                }
                
                
                case 241655900:
                {
                    return new global::haxe.lang.Closure(this, "startRegularSession", 241655900);
                }
                
                
                case 1510733960:
                {
                    return new global::haxe.lang.Closure(this, "startFirstSession", 1510733960);
                }
                
                
                case 1275922997:
                {
                    return new global::haxe.lang.Closure(this, "execute", 1275922997);
                }
                
                
                default:
                {
                    return base.__hx_getField(@field, hash, throwErrors, isCheck, handleProperties);
                }
                
            }
        }
        
        
        /// <summary>
        /// Dynamic invocation: converts each dynargs entry to the parameter's type and calls the
        /// matching method. Methods with results return them directly, while void methods break out
        /// of the switch. Unknown hashes go to the base class.
        /// </summary>
        public override   object __hx_invokeField(string @field, int hash, global::haxe.root.Array dynargs){
            switch (hash){
                case 924582564:
                {
                    return this.getCurrentTokensStateVersion();
                }
                
                
                case 1382259578:
                {
                    return this.getPlayerDragonsByGroupId(((object) (dynargs[0]) ), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ));
                }
                
                
                case 37740480:
                {
                    return this.allTokenConditionsAreOk(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]));
                }
                
                
                case 1230481123:
                {
                    this.checkAndMigrateOnTokensVersion(global::haxe.lang.Runtime.toDouble(dynargs[0]));
                    break;
                }
                
                
                case 447388243:
                {
                    return this.calcTournamentState(((object) (dynargs[0]) ), ((object) (dynargs[1]) ), global::haxe.lang.Runtime.toDouble(dynargs[2]));
                }
                
                
                case 1624120843:
                {
                    this.migrateTournamentFormat(global::haxe.lang.Runtime.toDouble(dynargs[0]));
                    break;
                }
                
                
                case 1407210094:
                {
                    this.repairBattles();
                    break;
                }
                
                
                case 29187596:
                {
                    this.rerandomRewardForRemovedRewardHack(global::haxe.lang.Runtime.toDouble(dynargs[0]));
                    break;
                }
                
                
                case 1054430640:
                {
                    this.repairTournamentEnemies();
                    break;
                }
                
                
                case 1253152568:
                {
                    this.repairFeedCost(((object) (dynargs[0]) ), global::haxe.lang.Runtime.toDouble(dynargs[1]));
                    break;
                }
                
                
                case 1917911129:
                {
                    this.repairCanFightFlag(global::haxe.lang.Runtime.toInt(dynargs[0]));
                    break;
                }
                
                
                case 2045371699:
                {
                    this.repairDragons(global::haxe.lang.Runtime.toDouble(dynargs[0]));
                    break;
                }
                
                
                case 1660469957:
                {
                    return this.isQuestGiven(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 206882928:
                {
                    this.addNewQuests(global::haxe.lang.Runtime.toDouble(dynargs[0]));
                    break;
                }
                
                
                case 241655900:
                {
                    this.startRegularSession(global::haxe.lang.Runtime.toDouble(dynargs[0]));
                    break;
                }
                
                
                case 1510733960:
                {
                    this.startFirstSession(global::haxe.lang.Runtime.toDouble(dynargs[0]));
                    break;
                }
                
                
                case 1275922997:
                {
                    this.execute(((object) (dynargs[0]) ));
                    break;
                }
                
                
                default:
                {
                    return base.__hx_invokeField(@field, hash, dynargs);
                }
                
            }
            
            // Void method cases reach here and return null.
            return default(object);
        }
        
    }
}
