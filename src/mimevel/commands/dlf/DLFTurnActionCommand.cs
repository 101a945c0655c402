/*
 * Runs one turn of a dragon battle from a loosely typed argument object. execute checks the
 * arguments, loads the battle by its type, raises its turn counter and branches on command_state
 * to swap the player's dragon, cast a skill, cast a paid super skill or let the enemy act. The
 * branches share helpers that apply skill damage, amulet healing and blocking, replace dead
 * dragons, decide and record the end of the battle, and append records to the battle log through
 * the shared battles module. After the branch, cooldowns tick down except on super-skill turns,
 * and the counter is written back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace mimevel.commands.dlf
{
    /// <summary>
    /// Implements the command interface over dynamic runtime objects. The class has no instance
    /// fields, so all battle state lives in the battle object passed between methods and in the
    /// global context, and each helper reads the battle's dragons map afresh.
    /// </summary>
    public class DLFTurnActionCommand : haxe.lang.HxObject, haxe.lang.IHxObject, haxe.lang.IGenericObject, mimevel.core.ICommand, mimevel.core.ICommand<object>
    {
        private static System.Collections.Generic.Dictionary<string, int> cyi;

        /// <summary>
        /// Takes the runtime's empty marker and does no initialization, unlike the parameterless
        /// constructor below.
        /// </summary>
        public DLFTurnActionCommand(haxe.lang.EmptyObject empty)
        {
        }

        /// <summary>
        /// Routes construction through the static helper, which has an empty body for this class,
        /// so a new instance needs no setup before execute.
        /// </summary>
        public DLFTurnActionCommand()
        {
            unchecked
            {
                mimevel.commands.dlf.DLFTurnActionCommand.__hx_ctor_mimevel_commands_dlf_DLFTurnActionCommand(this);
            }
        }

        public static void __hx_ctor_mimevel_commands_dlf_DLFTurnActionCommand(mimevel.commands.dlf.DLFTurnActionCommand __hx_this)
        {
        }

        /// <summary>
        /// Returns this instance whatever T_c is, so this generic cast never converts or checks
        /// against the type argument.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>()
        {
            return (mimevel.commands.dlf.DLFTurnActionCommand)(this);
        }

        /// <summary>
        /// Validation comes first and throws before any battle is touched: battle_type,
        /// new_dragonId and skill_id must be present strings, and command_state must be a present
        /// integer. time is optional but must be a positive number if present. Every branch then
        /// works on the same battle object o, so the order of helper calls decides which records
        /// appear in the log and whether the battle has ended before the enemy acts.
        /// </summary>
        public virtual void execute(object args)
        {
            unchecked
            {
                // Each required field is tested for presence with hasField before its type is
                // checked, so an absent field and a field of the wrong type raise different
                // errors; in both cases a wrapped Error is thrown and nothing further runs.
                if (!(haxe.root.Reflect.hasField(args, "battle_type")))
                {
                    throw haxe.lang.HaxeException.wrap((new haxe.root.Error("args.battle_type: Отсутствует обязательное поле : battle_type", default(string))));
                }
                if (!(((global::haxe.lang.Runtime.getField(args, "battle_type", 516906593, true)) is string)))
                {
                    throw haxe.lang.HaxeException.wrap((new haxe.root.Error("args.battle_type: Значение должно быть строкой", default(string))));
                }
                if (!(haxe.root.Reflect.hasField(args, "command_state")))
                {
                    throw haxe.lang.HaxeException.wrap((new haxe.root.Error("args.command_state: Отсутствует обязательное поле : command_state", default(string))));
                }
                bool a = default(bool);
                object b = haxe.lang.Runtime.getField(args, "command_state", 2035595485, true);
                // command_state passes at once if it is an int or uint, or if the runtime's isInt
                // accepts it; only otherwise is the double test below consulted. Worked cases: 3
                // passes here, 3.0 is then accepted below because it has no fraction, and 3.5
                // fails both tests and throws.
                a = ((((b) is int) || ((b) is uint)) || (haxe.lang.Runtime.isInt(b)));
                bool c = ((bool)(!(a)));
                bool d = default(bool);
                if (c)
                {
                    bool e = default(bool);
                    object f = haxe.lang.Runtime.getField(args, "command_state", 2035595485, true);
                    e = ((((f) is double) || (((f) is int) || ((f) is uint))));
                    bool g = default(bool);
                    if (e)
                    {
                        // Only reached when command_state is not an int; a double passes only if
                        // it leaves no remainder mod 1, that is, when it has no fractional part.
                        g = ((global::haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(args, "command_state", 2035595485, true)) % 1) == 0);
                    }
                    bool h = ((bool)(e && g));
                    d = ((bool)(!(h)));
                }
                // i is true only when command_state is neither accepted as an integer nor a double
                // with no fractional part, which is the single case that throws the integer error.
                bool i = ((bool)(c && d));
                if (i)
                {
                    throw haxe.lang.HaxeException.wrap((new haxe.root.Error("args.command_state: Значение должно быть целым", default(string))));
                }
                if (!(haxe.root.Reflect.hasField(args, "new_dragonId")))
                {
                    throw haxe.lang.HaxeException.wrap((new haxe.root.Error("args.new_dragonId: Отсутствует обязательное поле : new_dragonId", default(string))));
                }
                if (!(((global::haxe.lang.Runtime.getField(args, "new_dragonId", 2131670989, true)) is string)))
                {
                    throw haxe.lang.HaxeException.wrap((new haxe.root.Error("args.new_dragonId: Значение должно быть строкой", default(string))));
                }
                if (!(haxe.root.Reflect.hasField(args, "skill_id")))
                {
                    throw haxe.lang.HaxeException.wrap((new haxe.root.Error("args.skill_id: Отсутствует обязательное поле : skill_id", default(string))));
                }
                if (!(((global::haxe.lang.Runtime.getField(args, "skill_id", 93121801, true)) is string)))
                {
                    throw haxe.lang.HaxeException.wrap((new haxe.root.Error("args.skill_id: Значение должно быть строкой", default(string))));
                }
                // j records whether time exists; k is set only when it exists and is not a double,
                // int or uint, so a missing time never reaches the type error.
                bool j = haxe.root.Reflect.hasField(args, "time");
                bool k = default(bool);
                if (j)
                {
                    bool l = default(bool);
                    object m = haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                    l = ((((m) is double) || (((m) is int) || ((m) is uint))));
                    k = ((bool)(!(l)));
                }
                bool n = ((bool)(j && k));
                if (n)
                {
                    throw haxe.lang.HaxeException.wrap((new haxe.root.Error("args.time: Значение должно быть числом", default(string))));
                }
                // This runs only when "time" is present, so the field stays optional here, as in the
                // type check above.
                if ((j && (global::haxe.lang.Runtime.compare(haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0)) <= 0))
                {
                    throw haxe.lang.HaxeException.wrap((new haxe.root.Error("args.time: Значение должно быть больше 0", default(string))));
                }
                // Looks up the battle by the validated battle_type. Any status other than 1 makes
                // the command return silently with no counter change. checkEndBattle sets status
                // to 2 or 3, so every command sent after the battle has ended does nothing.
                object o = mimevel.modules.DLFBattles.GetBattleByType(global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(args, "battle_type", 516906593, true)));
                if ((((int)(global::haxe.lang.Runtime.getField_f(o, "status", 100394802, true))) != 1))
                {
                    return;
                }
                object p = o;
                // Increments the battle's turns_counter in place before dispatch, e.g. 4 becomes
                // 5, storing it as a double and reading it back through an int cast. The value
                // reaches the battles module only through setCurrBattleTurnsCounter, which runs at
                // the end of execute or on the early path in case 1, so paths that return before
                // those calls leave the change on the battle object alone.
                int q = (int)(global::haxe.lang.Runtime.getField_f(p, "turns_counter", 1145401555, true));
                haxe.lang.Runtime.setField_f(p, "turns_counter", 1145401555, ((double)((q + 1))));
                int r = q;
                // command_state has been checked to be integral, so this cast keeps its value,
                // e.g. 2.0 becomes 2. Values outside 1 to 4 match no case and go straight to the
                // cooldown tick and counter write-back below.
                int s = (int)(global::haxe.lang.Runtime.getField_f(args, "command_state", 2035595485, true));
                switch (s)
                {
                    // Case 1 swaps the player's current dragon for new_dragonId. Choosing the
                    // dragon already in play returns at once, before validation or any log record,
                    // and skips the cooldown tick and the counter write-back.
                    case 1:
                    {
                        if (string.Equals(global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(args, "new_dragonId", 2131670989, true)), global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(o, "cur_player_dragon_id", 479678728, true))))
                        {
                            return;
                        }
                        // t records whether the outgoing dragon is dead. It must be read now,
                        // because setCurrPlayerDragon_id below points cur_player_dragon_id at the
                        // new dragon.
                        bool t = ((global::haxe.lang.Runtime.compare(((int)(global::haxe.lang.Runtime.getField_f(haxe.root.Reflect.field(haxe.lang.Runtime.getField(o, "dragons", 1901682432, true), global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(o, "cur_player_dragon_id", 479678728, true))), "cur_hp", 1054432167, true))), 0)) <= 0);
                        // Throws if either id is empty, either dragon is missing from the dragons
                        // map, or the new dragon has no HP left. It runs before the swap and
                        // before the log records, so a rejected change leaves the current dragon
                        // and the log as they were.
                        this.checkChangeDragonEnable(o, global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(args, "new_dragonId", 2131670989, true)));
                        object u = default(object);
                        string v = global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(o, "cur_player_dragon_id", 479678728, true));
                        string w = global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(args, "new_dragonId", 2131670989, true));
                        // Holds the new and old dragon ids, as read back two lines below. v is
                        // captured here because the swap on the next line overwrites
                        // cur_player_dragon_id.
                        u = new haxe.lang.DynamicObject(new int[]{769839592, 794646767}, new object[]{w, v}, new int[] {}, new double[] {});
                        haxe.root.globals.context.player.battles.setCurrPlayerDragon_id(o, global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(args, "new_dragonId", 2131670989, true)));
                        // A player swap produces two records: a LOGINFO_PLAYER_CHANGE_DRAGON info
                        // entry and a CHANGE_DRAGON entry carrying the same pair of ids.
                        this.generateChangeDragonLogInfo(o, "LOGINFO_PLAYER_CHANGE_DRAGON", global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(u, "new_dragon_id", 769839592, true)), global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(u, "old_dragon_id", 794646767, true)));
                        haxe.root.globals.context.player.battles.addNewRecordToBattleLog(o, "CHANGE_DRAGON", u);
                        // Replacing a dead dragon is free. The player keeps the lead, and if the
                        // counter is above zero it is taken back by one and written back, e.g. 5
                        // returns to 4. The early return that follows also skips the cooldown
                        // tick.
                        if (t)
                        {
                            this.generateYourLeadLogInfo(o, "LOGINFO_YOUR_LEAD");
                            if (((global::haxe.lang.Runtime.compare((int)(global::haxe.lang.Runtime.getField_f(o, "turns_counter", 1145401555, true)), 0)) > 0))
                            {
                                object x = o;
                                int y = (int)(global::haxe.lang.Runtime.getField_f(x, "turns_counter", 1145401555, true));
                                haxe.lang.Runtime.setField_f(x, "turns_counter", 1145401555, ((double)((y - 1))));
                                int z = y;
                                haxe.root.globals.context.player.battles.setCurrBattleTurnsCounter(o, (int)(global::haxe.lang.Runtime.getField_f(o, "turns_counter", 1145401555, true)));
                                return;
                            }
                        }
                        else
                        {
                            // Swapping out a living dragon costs the turn, so the enemy replies at
                            // once and the normal end-of-turn steps follow.
                            this.applySkillsByEnemies(o);
                        }
                        break;
                    }
                    
                    
                    // Case 2 is an ordinary skill turn. Both current dragon ids must be non-empty,
                    // and a dead current player dragon is refused with an error rather than
                    // replaced, so the player has to send case 1 first.
                    case 2:
                    {
                        if ((string.Equals(global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(o, "cur_enemy_dragon_id", 1321487825, true)), string.Empty) || string.Equals(global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(o, "cur_player_dragon_id", 479678728, true)), string.Empty)))
                        {
                            throw haxe.lang.HaxeException.wrap((new haxe.root.Error("Current dragons field in Battle is empty", default(string))));
                        }
                        bool ac = ((global::haxe.lang.Runtime.compare(((int)(global::haxe.lang.Runtime.getField_f(haxe.root.Reflect.field(haxe.lang.Runtime.getField(o, "dragons", 1901682432, true), global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(o, "cur_player_dragon_id", 479678728, true))), "cur_hp", 1054432167, true))), 0)) <= 0);
                        if (ac)
                        {
                            throw haxe.lang.HaxeException.wrap((new haxe.root.Error("no cheaters allowed", default(string))));
                        }
                        // skill_id "0" asks for an automatic turn. checkNeedPlayerChangeDragon
                        // returns false for a living dragon, so the AI picks and casts the
                        // player's skill and then the enemy answers. A true result would instead
                        // bring in a live dragon and hand the lead back without any attack.
                        if (string.Equals(global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(args, "skill_id", 93121801, true)), "0"))
                        {
                            if (this.checkNeedPlayerChangeDragon(o))
                            {
                                this.generateYourLeadLogInfo(o, "LOGINFO_YOUR_LEAD");
                            }
                            else
                            {
                                this.applySkillsByPlayer(o);
                                this.applySkillsByEnemies(o);
                            }
                        }
                        else
                        {
                            // Any other skill_id is parsed as an int and cast by the current
                            // player dragon at the current enemy dragon. applySkill throws if the
                            // skill is unknown or its cooldown is not 0, which stops the turn
                            // before the enemy acts.
                            this.applySkill(o, (global::haxe.root.Std.parseInt(global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(args, "skill_id", 93121801, true)))).@value, global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(o, "cur_player_dragon_id", 479678728, true)), global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(o, "cur_enemy_dragon_id", 1321487825, true)));
                            this.applySkillsByEnemies(o);
                        }
                        break;
                    }
                    
                    
                    // Case 3 casts a super skill, taking skill_id as the super skill's id. The
                    // same guards as case 2 apply, and then applySuperSkill charges the player's
                    // real balance and applies the effect.
                    case 3:
                    {
                        if ((string.Equals(global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(o, "cur_enemy_dragon_id", 1321487825, true)), string.Empty) || string.Equals(global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(o, "cur_player_dragon_id", 479678728, true)), string.Empty)))
                        {
                            throw haxe.lang.HaxeException.wrap((new haxe.root.Error("Current dragons field in Battle is empty", default(string))));
                        }
                        bool ai = ((global::haxe.lang.Runtime.compare(((int)(global::haxe.lang.Runtime.getField_f(haxe.root.Reflect.field(haxe.lang.Runtime.getField(o, "dragons", 1901682432, true), global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(o, "cur_player_dragon_id", 479678728, true))), "cur_hp", 1054432167, true))), 0)) <= 0);
                        if (ai)
                        {
                            throw haxe.lang.HaxeException.wrap((new haxe.root.Error("no cheaters allowed", default(string))));
                        }
                        this.applySuperSkill(o, (global::haxe.root.Std.parseInt(global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(args, "skill_id", 93121801, true)))).@value, global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(o, "cur_player_dragon_id", 479678728, true)), global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(o, "cur_enemy_dragon_id", 1321487825, true)));
                        {
                            // After the cast, every key of the battle's super_skills_cooldown map
                            // is set to 1, which locks all super skills and not only the one just
                            // cast. Keys are stored as strings and parsed back to ints. The
                            // end-of-turn tick is skipped for case 3, because updateSkillsCooldown
                            // would reset these values to 0 in the same turn.
                            int am = default(int);
                            am = 0;
                            haxe.root.Array<object> ap = default(haxe.root.Array<object>);
                            ap = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(haxe.lang.Runtime.getField(o, "super_skills_cooldown", 1934154500, true));
                            while ((am < ((int) (ap.length))))
                            {
                                string @as = default(string);
                                @as = global::haxe.lang.Runtime.toString(ap[am]);
                                am++;
                                haxe.root.globals.context.player.battles.setSuperSkillCooldown(o, (global::haxe.root.Std.parseInt(@as)).@value, 1);
                            }
                        }
                        // A super skill can end the battle. In that case the strike is logged with
                        // the current counter and the method returns before the counter
                        // write-back. Otherwise a dead enemy dragon is replaced and the player
                        // keeps the lead, because the enemy does not act after a super skill.
                        if (this.checkEndBattle(o))
                        {
                            this.tryLogStrikeInFight(o, (int)(global::haxe.lang.Runtime.getField_f(o, "turns_counter", 1145401555, true)));
                            return;
                        }
                        else
                        {
                            this.checkNeedEnemyChangeDragon(o);
                            this.generateYourLeadLogInfo(o, "LOGINFO_YOUR_LEAD");
                        }
                        break;
                    }
                    
                    
                    // Case 4 lets the enemy act with no player action, followed by the usual
                    // cooldown tick and counter write-back.
                    case 4:
                    {
                        this.applySkillsByEnemies(o);
                        break;
                    }
                    
                    
                }
                // Ordinary skill cooldowns tick down once on every turn that is not a super-skill
                // turn, and all super skill cooldowns return to 0; see updateSkillsCooldown.
                if ((((int)(global::haxe.lang.Runtime.getField_f(args, "command_state", 2035595485, true))) != 3))
                {
                    this.updateSkillsCooldown(o);
                }
                // tryLogStrikeInFight reports to the tracker only if the battle has ended. After
                // that, the counter held on the battle object is pushed to the battles module.
                this.tryLogStrikeInFight(o, (int)(global::haxe.lang.Runtime.getField_f(o, "turns_counter", 1145401555, true)));
                haxe.root.globals.context.player.battles.setCurrBattleTurnsCounter(o, (int)(global::haxe.lang.Runtime.getField_f(o, "turns_counter", 1145401555, true)));
            }
        }

        /// <summary>
        /// Uses isBattleEnded, which has no side effects, rather than checkEndBattle. Calling it
        /// after the end has been recorded therefore adds no further END_BATTLE record or status
        /// write.
        /// </summary>
        public virtual void tryLogStrikeInFight(object battle, int turnCounter)
        {
            unchecked
            {
                if (this.isBattleEnded(battle))
                {
                    haxe.root.globals.context.tracker.logStrikeInFight(turnCounter);
                }
            }
        }

        /// <summary>
        /// True when the current player dragon's cur_hp is 0 or less. It looks the dragon up in the
        /// dragons map by cur_player_dragon_id, the same expression execute writes out inline in
        /// cases 1 to 3.
        /// </summary>
        public bool isCurrentDragonDeath(object current_battle)
        {
            unchecked
            {
                return ((global::haxe.lang.Runtime.compare(((int)(global::haxe.lang.Runtime.getField_f(haxe.root.Reflect.field(haxe.lang.Runtime.getField(current_battle, "dragons", 1901682432, true), global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_player_dragon_id", 479678728, true))), "cur_hp", 1054432167, true))), 0)) <= 0);
            }
        }

        /// <summary>
        /// True when new_dragonId equals the current player dragon's id, which is the condition on
        /// which case 1 of execute returns early.
        /// </summary>
        public bool isTryChangeToOldDragon(object current_battle, string new_dragonId)
        {
            unchecked
            {
                return string.Equals(new_dragonId, global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_player_dragon_id", 479678728, true)));
            }
        }

        /// <summary>
        /// Returns nothing, and finishing without an exception means the change is allowed. The
        /// checks run in this order: empty current id, empty new id, either dragon absent from the
        /// dragons map, then the new dragon's cur_hp at 0 or less. Each error text names both ids.
        /// </summary>
        public virtual void checkChangeDragonEnable(object current_battle, string new_dragonId)
        {
            unchecked
            {
                if (string.Equals(global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_player_dragon_id", 479678728, true)), string.Empty))
                {
                    throw haxe.lang.HaxeException.wrap((new haxe.root.Error("Current player dragon in Buttle is empty", default(string))));
                }
                if (string.Equals(new_dragonId, string.Empty))
                {
                    throw haxe.lang.HaxeException.wrap((new haxe.root.Error("new dragon is empty", default(string))));
                }
                object a = haxe.root.Reflect.field(haxe.lang.Runtime.getField(current_battle, "dragons", 1901682432, true), new_dragonId);
                object b = haxe.root.Reflect.field(haxe.lang.Runtime.getField(current_battle, "dragons", 1901682432, true), global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_player_dragon_id", 479678728, true)));
                // A missing entry for either id throws here, before cur_hp is read from the new
                // dragon.
                if (((a == null) || ((object) (b) == null)))
                {
                    throw haxe.lang.HaxeException.wrap((new haxe.root.Error((((("No Dragons in selected dragon team - change dragons is not available " + haxe.lang.Runtime.concat(global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_player_dragon_id", 479678728, true)), " "))) + global::haxe.lang.Runtime.toString(new_dragonId))), default(string))));
                }
                if (((global::haxe.lang.Runtime.compare((int)(global::haxe.lang.Runtime.getField_f(a, "cur_hp", 1054432167, true)), 0)) <= 0))
                {
                    throw haxe.lang.HaxeException.wrap((new haxe.root.Error((((("New dragon in death state - change dragons is not available " + haxe.lang.Runtime.concat(global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_player_dragon_id", 479678728, true)), " "))) + global::haxe.lang.Runtime.toString(new_dragonId))), default(string))));
                }
            }
        }

        /// <summary>
        /// Returns false and changes nothing while the current player dragon has HP above 0.
        /// Otherwise it asks the battles module for the first living dragon, passing the dead one's
        /// id, and throws if the result is null. A found dragon becomes current and is logged with
        /// the same two records as a manual swap in execute, and true is returned.
        /// </summary>
        public virtual bool checkNeedPlayerChangeDragon(object current_battle)
        {
            unchecked
            {
                if (((global::haxe.lang.Runtime.compare(((int)(global::haxe.lang.Runtime.getField_f(haxe.root.Reflect.field(haxe.lang.Runtime.getField(current_battle, "dragons", 1901682432, true), global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_player_dragon_id", 479678728, true))), "cur_hp", 1054432167, true))), 0)) > 0))
                {
                    return false;
                }
                string a = haxe.root.globals.context.player.battles.getFirstAliveDragonInTeam(current_battle, global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_player_dragon_id", 479678728, true)));
                // string.Equals with null is true only when a is null itself; an empty string is
                // not treated as missing here.
                if (string.Equals(a, (string)null))
                {
                    throw haxe.lang.HaxeException.wrap((new haxe.root.Error("All players dragons in death state", default(string))));
                }
                object b = default(object);
                string c = global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_player_dragon_id", 479678728, true));
                b = new haxe.lang.DynamicObject(new int[]{769839592, 794646767}, new object[]{a, c}, new int[] {}, new double[] {});
                haxe.root.globals.context.player.battles.setCurrPlayerDragon_id(current_battle, a);
                this.generateChangeDragonLogInfo(current_battle, "LOGINFO_PLAYER_CHANGE_DRAGON", global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(b, "new_dragon_id", 769839592, true)), global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(b, "old_dragon_id", 794646767, true)));
                haxe.root.globals.context.player.battles.addNewRecordToBattleLog(current_battle, "CHANGE_DRAGON", b);
                return true;
            }
        }

        /// <summary>
        /// Mirrors checkNeedPlayerChangeDragon for cur_enemy_dragon_id. It replaces a dead enemy
        /// dragon with the first living one through setCurrEnemyDragonId and logs it as
        /// LOGINFO_ENEMY_CHANGE_DRAGON. It throws when no living enemy dragon is found, and the
        /// callers in this class run checkEndBattle before calling it.
        /// </summary>
        public virtual bool checkNeedEnemyChangeDragon(object current_battle)
        {
            unchecked
            {
                if (((global::haxe.lang.Runtime.compare(((int)(global::haxe.lang.Runtime.getField_f(haxe.root.Reflect.field(haxe.lang.Runtime.getField(current_battle, "dragons", 1901682432, true), global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_enemy_dragon_id", 1321487825, true))), "cur_hp", 1054432167, true))), 0)) > 0))
                {
                    return false;
                }
                string a = haxe.root.globals.context.player.battles.getFirstAliveDragonInTeam(current_battle, global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_enemy_dragon_id", 1321487825, true)));
                if (string.Equals(a, (string)null))
                {
                    throw haxe.lang.HaxeException.wrap((new haxe.root.Error("All enemy dragons in death state", default(string))));
                }
                object b = default(object);
                string c = global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_enemy_dragon_id", 1321487825, true));
                b = new haxe.lang.DynamicObject(new int[]{769839592, 794646767}, new object[]{a, c}, new int[] {}, new double[] {});
                haxe.root.globals.context.player.battles.setCurrEnemyDragonId(current_battle, a);
                this.generateChangeDragonLogInfo(current_battle, "LOGINFO_ENEMY_CHANGE_DRAGON", global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(b, "new_dragon_id", 769839592, true)), global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(b, "old_dragon_id", 794646767, true)));
                haxe.root.globals.context.player.battles.addNewRecordToBattleLog(current_battle, "CHANGE_DRAGON", b);
                return true;
            }
        }

        /// <summary>
        /// Counts the player's living dragons, using the player's social id read from storage, and
        /// asks whether every enemy dragon is dead. It returns true when the player has a living
        /// dragon and all enemies are dead, or when the player has none and some enemy lives, which
        /// are the two cases checkEndBattle acts on. Worked case: a count of 0 with all enemies
        /// dead gives false.
        /// </summary>
        public virtual bool isBattleEnded(object current_battle)
        {
            unchecked
            {
                string a = global::haxe.lang.Runtime.toString(haxe.root.globals.context.storage.getProperty("player.social_id", true));
                bool b = haxe.root.globals.context.player.battles.areAllEnemyDragonsDead(current_battle);
                int c = haxe.root.globals.context.player.battles.getAliveDragonCount(current_battle, a);
                if (((((int) (c)) <= 0) || !(b)))
                {
                    if (((int) (c)) <= 0)
                    {
                        return !(b);
                    }
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Runs the same test as isBattleEnded, but also records the end. It adds the last dead
        /// dragon's removal as a CHANGE_DRAGON with an empty new id, writes the status on the
        /// battle object and in storage, then adds an END_BATTLE record carrying that status.
        /// Status 3 is written when all enemies are dead and the player still has a dragon, status
        /// 2 when the player has none and an enemy lives. Each call that returns true writes all of
        /// these.
        /// </summary>
        public virtual bool checkEndBattle(object current_battle)
        {
            unchecked
            {
                string a = global::haxe.lang.Runtime.toString(haxe.root.globals.context.storage.getProperty("player.social_id", true));
                bool b = haxe.root.globals.context.player.battles.areAllEnemyDragonsDead(current_battle);
                int c = haxe.root.globals.context.player.battles.getAliveDragonCount(current_battle, a);
                if (((((int) (c)) > 0) && b))
                {
                    // Passes the current enemy dragon as the one that leaves the field, since this
                    // branch is reached only with every enemy dragon dead.
                    this.disappereanceLastDeathDragon(current_battle, global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_enemy_dragon_id", 1321487825, true)));
                    int d = 3;
                    string e = global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "battle_type", 516906593, true));
                    haxe.lang.Runtime.setField_f(current_battle, "status", 100394802, ((double)(d)));
                    // The storage key uses battleLeague for the custom_battle and fake_battle
                    // types and battleTournament for any other type, e.g.
                    // player.battles.battleLeague.status.
                    haxe.root.globals.context.storage.set_property("player.battles." + (((string.Equals(e, "custom_battle") || string.Equals(e, "fake_battle")) ? "battleLeague" : "battleTournament")) + ".status" + "", d);
                    haxe.root.globals.context.player.battles.addNewRecordToBattleLog(current_battle, "END_BATTLE", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{653380249}, new double[]{((double)(3))}));
                    return true;
                }
                if (((((int) (c)) <= 0) && !(b)))
                {
                    this.disappereanceLastDeathDragon(current_battle, global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_player_dragon_id", 479678728, true)));
                    int f = 2;
                    string g = global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "battle_type", 516906593, true));
                    haxe.lang.Runtime.setField_f(current_battle, "status", 100394802, ((double)(f)));
                    haxe.root.globals.context.storage.set_property("player.battles." + (((string.Equals(g, "custom_battle") || string.Equals(g, "fake_battle")) ? "battleLeague" : "battleTournament")) + ".status" + "", f);
                    haxe.root.globals.context.player.battles.addNewRecordToBattleLog(current_battle, "END_BATTLE", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{653380249}, new double[]{((double)(2))}));
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Checks for a finished battle first, so no skill is cast once the battle has ended. The
        /// AI chooses the skill with true as its flag argument, where the enemy side below passes
        /// false. The player's current dragon then casts the skill at the current enemy dragon.
        /// </summary>
        public virtual void applySkillsByPlayer(object current_battle)
        {
            unchecked
            {
                if (this.checkEndBattle(current_battle))
                {
                    return;
                }
                this.applySkill(current_battle, haxe.root.globals.context.player.battles.ai.getUsingSkill(current_battle, ((haxe.lang.Null<bool>)(new haxe.lang.Null<bool>(true, true)))), global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_player_dragon_id", 479678728, true)), global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_enemy_dragon_id", 1321487825, true)));
            }
        }

        /// <summary>
        /// One enemy reply, in this order: stop if the battle has ended, replace a dead enemy
        /// dragon, log the enemy lead, let the AI pick a skill with its flag false and cast it from
        /// the enemy dragon at the player dragon, then hand the lead back unless that attack ended
        /// the battle. The end check has to come before checkNeedEnemyChangeDragon, which throws
        /// when no enemy dragon is alive.
        /// </summary>
        public virtual void applySkillsByEnemies(object current_battle)
        {
            unchecked
            {
                if (this.checkEndBattle(current_battle))
                {
                    return;
                }
                this.checkNeedEnemyChangeDragon(current_battle);
                this.generateYourLeadLogInfo(current_battle, "LOGINFO_ENEMY_LEAD");
                haxe.root.Reflect.field(haxe.lang.Runtime.getField(current_battle, "dragons", 1901682432, true), global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_enemy_dragon_id", 1321487825, true)));
                this.applySkill(current_battle, haxe.root.globals.context.player.battles.ai.getUsingSkill(current_battle, ((haxe.lang.Null<bool>)(new haxe.lang.Null<bool>(false, true)))), global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_enemy_dragon_id", 1321487825, true)), global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_player_dragon_id", 479678728, true)));
                if (!(this.checkEndBattle(current_battle)))
                {
                    this.generateYourLeadLogInfo(current_battle, "LOGINFO_YOUR_LEAD");
                }
            }
        }

        public virtual void generateInitBattleLogInfo(object current_battle)
        {
            unchecked
            {
                // Adds a LOGINFO_INIT_BATTLE record with a null payload.
                haxe.root.globals.context.player.battles.addNewRecordToBattleLog(current_battle, "LOGINFO_INIT_BATTLE", default(object));
            }
        }

        /// <summary>
        /// Appends a record with no payload whose type is the given string. execute and the helpers
        /// pass LOGINFO_YOUR_LEAD or LOGINFO_ENEMY_LEAD to mark whose move comes next.
        /// </summary>
        public virtual void generateYourLeadLogInfo(object current_battle, string command_info_type)
        {
            unchecked
            {
                haxe.root.globals.context.player.battles.addNewRecordToBattleLog(current_battle, command_info_type, default(object));
            }
        }

        /// <summary>
        /// The skill id is converted to a string and stored under skill_id, the same form in which
        /// skill ids arrive in execute's arguments.
        /// </summary>
        public virtual void generateCastSuperSkillLogInfo(object current_battle, int skill_id)
        {
            unchecked
            {
                object a = default(object);
                string b = global::haxe.root.Std.@string(((object)(skill_id)));
                a = new haxe.lang.DynamicObject(new int[]{93121801}, new object[]{b}, new int[] {}, new double[] {});
                haxe.root.globals.context.player.battles.addNewRecordToBattleLog(current_battle, "LOGINFO_PLAYER_CAST_SUPERSKILL", a);
            }
        }

        /// <summary>
        /// The payload is the pair of new and old dragon ids, the same shape that execute and the
        /// dragon-change helpers build by hand.
        /// </summary>
        public virtual void generateChangeDragonLogInfo(object current_battle, string command_info_type, string new_dragon_id, string old_dragon_id)
        {
            unchecked
            {
                haxe.root.globals.context.player.battles.addNewRecordToBattleLog(current_battle, command_info_type, new haxe.lang.DynamicObject(new int[]{769839592, 794646767}, new object[]{new_dragon_id, old_dragon_id}, new int[] {}, new double[] {}));
            }
        }

        /// <summary>
        /// Builds the payload for a spell record: the caster id, the skill id converted to a string
        /// and the target id as strings, with the damage and the element coefficient as doubles.
        /// </summary>
        public virtual void generateApplySkillLogInfo(object current_battle, string command_info_type, int skill_id, string casting_dragon_id, string target_dragon_id, int skill_damage, double element_coef)
        {
            unchecked
            {
                object a = default(object);
                string b = global::haxe.root.Std.@string(((object)(skill_id)));
                a = new haxe.lang.DynamicObject(new int[]{27282887, 93121801, 1765779273}, new object[]{casting_dragon_id, b, target_dragon_id}, new int[]{501518447, 1103409677}, new double[]{((double)(skill_damage)), element_coef});
                haxe.root.globals.context.player.battles.addNewRecordToBattleLog(current_battle, command_info_type, a);
            }
        }

        /// <summary>
        /// Records the dead dragon leaving the field as a CHANGE_DRAGON whose new id is empty, so
        /// the log shows no replacement.
        /// </summary>
        public virtual void disappereanceLastDeathDragon(object current_battle, string last_death_dragonId)
        {
            unchecked
            {
                haxe.root.globals.context.player.battles.addNewRecordToBattleLog(current_battle, "CHANGE_DRAGON", new haxe.lang.DynamicObject(new int[]{769839592, 794646767}, new object[]{string.Empty, last_death_dragonId}, new int[] {}, new double[] {}));
            }
        }

        /// <summary>
        /// Casts one ordinary skill from the source dragon at the target dragon. The skill must
        /// exist and be off cooldown, and it is then put on cooldown before the amulet steps, so a
        /// blocked hit still costs the cooldown. The caster may heal from its amulets, and the
        /// target may block and take no damage. Otherwise the AI's damage is subtracted, kills are
        /// counted and two log records are written.
        /// </summary>
        public virtual void applySkill(object battle, int skillId, string sourceDragonId, string targetDragonId)
        {
            unchecked
            {
                // The skill definition is copied from the defs tree at dlf, skills, id before use;
                // a null result throws.
                object a = global::haxe.root.CopyObject.copyObject<object>(haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dlf", "skills", global::haxe.root.Std.@string(((object)(skillId)))})));

                if (((object) (a) == null))
                {
                    throw haxe.lang.HaxeException.wrap((new haxe.root.Error((("Skill with " + global::haxe.lang.Runtime.toString(skillId)) + " not found"), default(string))));
                }
                object b = haxe.root.Reflect.field(haxe.lang.Runtime.getField(battle, "dragons", 1901682432, true), sourceDragonId);
                object c = haxe.root.Reflect.field(haxe.lang.Runtime.getField(battle, "dragons", 1901682432, true), targetDragonId);
                // Reads the caster's selected_skill_ids entry for this id, and any coolDown other
                // than 0 throws. checkSkillCooldown makes the same test.
                if ((((int)(global::haxe.lang.Runtime.getField_f(haxe.root.Reflect.field(haxe.lang.Runtime.getField(haxe.root.Reflect.field(haxe.lang.Runtime.getField(battle, "dragons", 1901682432, true), sourceDragonId), "selected_skill_ids", 431669542, true), global::haxe.root.Std.@string(((object)(skillId)))), "coolDown", 1685813195, true))) != 0))
                {
                    throw haxe.lang.HaxeException.wrap((new haxe.root.Error((("Skill with " + global::haxe.lang.Runtime.toString(skillId)) + " cooldown is not 0"), default(string))));
                }
                this.setSkillOnCooldown(battle, skillId, sourceDragonId);
                haxe.root.Array<object> d = haxe.root.globals.context.map.dragons.armors.amulets.extractAmulets(b);
                haxe.root.Array<object> e = haxe.root.globals.context.map.dragons.armors.amulets.extractAmulets(c);
                // Healing is tried only while the caster is below max_hp. The heal is max_hp times
                // the amulet factor, truncated, and the resulting HP is capped at max_hp. With
                // max_hp 200, a factor of 0.1 and cur_hp 190, the heal is 20 and HP ends at 200,
                // not 210. The heal record carries the caster id, the heal amount and the new HP.
                if (((global::haxe.lang.Runtime.compare((int)(global::haxe.lang.Runtime.getField_f(b, "cur_hp", 1054432167, true)), (int)(global::haxe.lang.Runtime.getField_f(b, "max_hp", 1046390019, true)))) < 0))
                {
                    double f = haxe.root.globals.context.map.dragons.armors.amulets.applyAttackHealing(d);
                    if (((f) > (0)))
                    {
                        int g = (int)(((int)(((int)(global::haxe.lang.Runtime.getField_f(b, "max_hp", 1046390019, true))) * f)));
                        int h = (int)(((int)(global::haxe.lang.Runtime.getField_f(b, "cur_hp", 1054432167, true))) + g);
                        if (((global::haxe.lang.Runtime.compare(h, (int)(global::haxe.lang.Runtime.getField_f(b, "max_hp", 1046390019, true)))) > 0))
                        {
                            h = (int)(global::haxe.lang.Runtime.getField_f(b, "max_hp", 1046390019, true));
                        }
                        haxe.root.globals.context.player.battles.setDragonHP(battle, global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(b, "id", 23515, true)), h);
                        object i = default(object);
                        string j = global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(b, "id", 23515, true));
                        i = new haxe.lang.DynamicObject(new int[]{27282887}, new object[]{j}, new int[]{486605824, 1907039431}, new double[]{((double)(g)), ((double)(h))});
                        haxe.root.globals.context.player.battles.addNewRecordToBattleLog(battle, "LOGINFO_AMULET_HEAL", i);
                    }
                }
                // The block chance comes from the target's amulets. When the random draw falls
                // below it, an ACTION record with a true flag and an empty change list is logged
                // and the method returns, so no damage, kill count or spell record follows.
                double k = haxe.root.globals.context.map.dragons.armors.amulets.calculateBlockChance(e);
                if (((haxe.root.globals.context.random.get_random()) < k))
                {
                    object l = default(object);
                    string m = global::haxe.root.Std.@string(((object)(skillId)));
                    l = new haxe.lang.DynamicObject(new int[]{1157528300, 1576385482, 1765779273, 1867381910}, new object[]{true, new haxe.root.Array<object>(new object[]{}), targetDragonId, m}, new int[] {}, new double[] {});
                    haxe.root.globals.context.player.battles.addNewRecordToBattleLog(battle, "ACTION", l);
                    return;
                }
                // The object returned by calculateDamage supplies damage, multiplier and critical
                // below. The target's new HP is floored at 0 before it is stored, e.g. 30 HP minus
                // 50 damage stores 0.
                object n = haxe.root.globals.context.player.battles.ai.calculateDamage(a, b, c, battle);
                int o = (int)(global::haxe.lang.Runtime.getField_f(c, "cur_hp", 1054432167, true));
                int p = (int)(((int)(global::haxe.lang.Runtime.getField_f(c, "cur_hp", 1054432167, true))) - ((int)(global::haxe.lang.Runtime.getField_f(n, "damage", 501518447, true))));
                if (((p) < (0)))
                {
                    p = 0;
                }
                haxe.root.globals.context.player.battles.setDragonHP(battle, global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(c, "id", 23515, true)), p);
                // checkEnemyKilled runs after the HP write and counts a kill for the caster when
                // the target is at 0 or below. tryLogOneShotDefeat then compares the HP before the
                // hit, o, with max_hp.
                this.tryLogOneShotDefeat(this.checkEnemyKilled(battle, sourceDragonId, targetDragonId), o, c);
                this.generateApplySkillLogInfo(battle, "LOGINFO_SPELL_ATTACK", skillId, sourceDragonId, targetDragonId, (int)(global::haxe.lang.Runtime.getField_f(n, "damage", 501518447, true)), global::haxe.lang.Runtime.getField_f(n, "multiplier", 18409345, true));
                string q = global::haxe.root.Std.@string(((object)(skillId)));
                object r = default(object);
                object s = default(object);
                // t is o minus damage without the floor applied to p, so in the ACTION record 30
                // HP and 50 damage show as -20 while 0 was stored.
                int t = (int)(((int)(o)) - ((int)(global::haxe.lang.Runtime.getField_f(n, "damage", 501518447, true))));
                double u = global::haxe.lang.Runtime.getField_f(n, "multiplier", 18409345, true);
                bool v = global::haxe.lang.Runtime.toBool(haxe.lang.Runtime.getField(n, "critical", 783813791, true));
                // The change entry holds the critical flag, the label HP, the HP before the hit, t
                // and the multiplier. It is wrapped in a one-item list together with the target id
                // and the skill id.
                s = new haxe.lang.DynamicObject(new int[]{783813791, 1495068285}, new object[]{v, "HP"}, new int[]{66508441, 918298386, 1105343920}, new double[]{((double)(((int)(o)))), ((double)(t)), u});
                haxe.root.Array<object> w = new haxe.root.Array<object>(new object[]{s});

                r = new haxe.lang.DynamicObject(new int[]{1576385482, 1765779273, 1867381910}, new object[]{w, targetDragonId, q}, new int[] {}, new double[] {});
                haxe.root.globals.context.player.battles.addNewRecordToBattleLog(battle, "ACTION", r);
            }
        }

        /// <summary>
        /// True when the dragon's entry for this skill id in selected_skill_ids has coolDown 0.
        /// applySkill makes the same test inline and throws instead of returning false.
        /// </summary>
        public bool checkSkillCooldown(object battle, int skillId, string dragonId)
        {
            unchecked
            {
                return (((int)(global::haxe.lang.Runtime.getField_f(haxe.root.Reflect.field(haxe.lang.Runtime.getField(haxe.root.Reflect.field(haxe.lang.Runtime.getField(battle, "dragons", 1901682432, true), dragonId), "selected_skill_ids", 431669542, true), global::haxe.root.Std.@string(((object)(skillId)))), "coolDown", 1685813195, true))) == 0);
            }
        }

        /// <summary>
        /// Reads CoolDown from the skill's definition and adds 1 when it is above 0. execute ticks
        /// every cooldown down once at the end of the same turn, so a defined CoolDown of 2 is
        /// stored as 3 and reads 2 after the turn. A CoolDown of 0 stays 0, and the skill can be
        /// used again next turn.
        /// </summary>
        public virtual void setSkillOnCooldown(object battle, int skillId, string dragonId)
        {
            unchecked
            {
                haxe.lang.Null<int> a = haxe.lang.Null<object>.ofDynamic<int>(haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dlf", "skills", global::haxe.root.Std.@string(((object)(skillId))), "CoolDown"})));
                if (((a).@value > 0))
                {
                    a = new haxe.lang.Null<int>(((int)((a).@value + 1)), true);
                }
                haxe.root.globals.context.player.battles.setSkillCooldown(battle, dragonId, skillId, (a).@value);
            }
        }

        /// <summary>
        /// Walks every dragon in the battle's dragons map, which holds both the player's and the
        /// enemy's current dragons, and every skill in each dragon's selected_skill_ids. Each
        /// positive coolDown is lowered by one, and every value is written back, zeros included.
        /// Then every super skill cooldown is set to 0, which is why execute skips this method on
        /// super-skill turns.
        /// </summary>
        public virtual void updateSkillsCooldown(object battle)
        {
            unchecked
            {
                {
                    int a = default(int);
                    a = 0;
                    haxe.root.Array<object> b = default(haxe.root.Array<object>);
                    b = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(haxe.lang.Runtime.getField(battle, "dragons", 1901682432, true));
                    while ((a < ((int) (b.length))))
                    {
                        string c = default(string);
                        c = global::haxe.lang.Runtime.toString(b[a]);
                        a++;
                        object d = haxe.root.Reflect.field(haxe.lang.Runtime.getField(battle, "dragons", 1901682432, true), c);
                        {
                            int e = default(int);
                            e = 0;
                            haxe.root.Array<object> f = default(haxe.root.Array<object>);
                            f = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(haxe.lang.Runtime.getField(d, "selected_skill_ids", 431669542, true));
                            while ((e < ((int) (f.length))))
                            {
                                string g = default(string);
                                g = global::haxe.lang.Runtime.toString(f[e]);
                                e++;
                                int h = (int)(global::haxe.lang.Runtime.getField_f(haxe.root.Reflect.field(haxe.lang.Runtime.getField(d, "selected_skill_ids", 431669542, true), g), "coolDown", 1685813195, true));
                                if (((h) > (0)))
                                {
                                    h--;
                                }
                                // Skill keys are strings in the map and are parsed back to ints
                                // for the battles module.
                                haxe.root.globals.context.player.battles.setSkillCooldown(battle, c, (global::haxe.root.Std.parseInt(g)).@value, h);
                            }
                        }
                    }
                }
                {
                    int i = default(int);
                    i = 0;
                    haxe.root.Array<object> j = default(haxe.root.Array<object>);
                    j = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(haxe.lang.Runtime.getField(battle, "super_skills_cooldown", 1934154500, true));
                    while ((i < ((int) (j.length))))
                    {
                        string k = default(string);
                        k = global::haxe.lang.Runtime.toString(j[i]);
                        i++;
                        haxe.root.globals.context.player.battles.setSuperSkillCooldown(battle, (global::haxe.root.Std.parseInt(k)).@value, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the super skill definition from dlf, super_skills, id and throws if it is absent.
        /// CostRealBalance is deducted, with a reason built from SkillName and the caster, before
        /// the Effect switch. An Effect that matches neither case is still paid for and changes
        /// nothing else.
        /// </summary>
        public virtual void applySuperSkill(object battle, int skillId, string sourceDragonId, string targetDragonId)
        {
            unchecked
            {
                object a = global::haxe.root.CopyObject.copyObject<object>(haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dlf", "super_skills", global::haxe.root.Std.@string(((object)(skillId)))})));

                if (((object) (a) == null))
                {
                    throw haxe.lang.HaxeException.wrap((new haxe.root.Error((("Skill with " + global::haxe.lang.Runtime.toString(skillId)) + " not found"), default(string))));
                }
                haxe.root.globals.context.player.reduce_real_balance(((int)(global::haxe.lang.Runtime.getField_f(a, "CostRealBalance", 729242609, true))), mimevel.modules._Reason.Reason_Impl_.DLFBuySuperSkill(global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(a, "SkillName", 1817358428, true)), sourceDragonId));
                switch (global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(a, "Effect", 355978929, true)))
                {
                    case "DOUBLE_DAMAGE_TO_ENEMY":
                    {
                        this.applyDoubleDamage(battle, skillId, a, sourceDragonId, targetDragonId);
                        break;
                    }
                    
                    
                    case "MY_CUR_DRAGON_ALL_HP_REGEN":
                    {
                        this.applyRegenerateSuperSkill(battle, skillId, a, sourceDragonId);
                        break;
                    }
                    
                    
                }
            }
        }

        /// <summary>
        /// Restores half of max_hp, using integer division, and caps the result at max_hp. cur_hp
        /// 30 with max_hp 101 gives 30 + 50 = 80, and cur_hp 90 gives 140, capped to 101. It logs
        /// the cast record, then an ACTION record on the caster itself with the HP before, the HP
        /// after and a multiplier of 0.
        /// </summary>
        public virtual void applyRegenerateSuperSkill(object battle, int skillId, object skillDef, string dragonId)
        {
            unchecked
            {
                object a = haxe.root.Reflect.field(haxe.lang.Runtime.getField(battle, "dragons", 1901682432, true), dragonId);
                int b = (int)(global::haxe.lang.Runtime.getField_f(a, "cur_hp", 1054432167, true));
                int c = (int)(global::haxe.lang.Runtime.getField_f(a, "max_hp", 1046390019, true));
                int d = (int)(((int)(b)) + ((int)(((int)(c)) / 2)));
                if (((d) > (c)))
                {
                    d = c;
                }
                haxe.root.globals.context.player.battles.setDragonHP(battle, global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(a, "id", 23515, true)), d);
                this.generateCastSuperSkillLogInfo(battle, skillId);
                object e = default(object);
                string f = global::haxe.root.Std.@string(((object)(skillId)));
                haxe.root.Array<object> g = new haxe.root.Array<object>(new object[]{new haxe.lang.DynamicObject(new int[]{1495068285}, new object[]{"HP"}, new int[]{66508441, 918298386, 1105343920}, new double[]{((double)(b)), ((double)(d)), 0})});

                e = new haxe.lang.DynamicObject(new int[]{1576385482, 1765779273, 1867381910}, new object[]{g, dragonId, f}, new int[] {}, new double[] {});
                haxe.root.globals.context.player.battles.addNewRecordToBattleLog(battle, "ACTION", e);
            }
        }

        /// <summary>
        /// Sets one super skill's cooldown to its defined CoolDown exactly, without the +1 that
        /// setSkillOnCooldown adds for ordinary skills.
        /// </summary>
        public virtual void setSuperSkillCooldown(object current_battle, int applyedSkillId)
        {
            unchecked
            {
                haxe.lang.Null<int> a = haxe.lang.Null<object>.ofDynamic<int>(haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dlf", "super_skills", global::haxe.root.Std.@string(((object)(applyedSkillId))), "CoolDown"})));
                haxe.root.globals.context.player.battles.setSuperSkillCooldown(current_battle, applyedSkillId, (a).@value);
            }
        }

        /// <summary>
        /// Damage comes from the caster's strongest ordinary skill. Each selected skill's
        /// definition is loaded by its id field, and its base damage is computed from the caster's
        /// definition id, level and rang. The highest value is kept, or 0 if the caster has no
        /// selected skills. That base passes through the usual damage modifiers, and then both
        /// damage and multiplier are doubled.
        /// </summary>
        public virtual void applyDoubleDamage(object battle, int skill_id, object skill_info, string casting_dragon_id, string target_dragon_id)
        {
            unchecked
            {
                object a = haxe.root.Reflect.field(haxe.lang.Runtime.getField(battle, "dragons", 1901682432, true), casting_dragon_id);
                object b = haxe.root.Reflect.field(haxe.lang.Runtime.getField(battle, "dragons", 1901682432, true), target_dragon_id);
                double c = global::System.Convert.ToDouble(0);
                {
                    int d = default(int);
                    d = 0;
                    haxe.root.Array<object> e = default(haxe.root.Array<object>);
                    e = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(haxe.lang.Runtime.getField(a, "selected_skill_ids", 431669542, true));
                    while ((d < ((int) (e.length))))
                    {
                        string f = default(string);
                        f = global::haxe.lang.Runtime.toString(e[d]);
                        d++;
                        int g = (int)(global::haxe.lang.Runtime.getField_f(haxe.root.Reflect.field(haxe.lang.Runtime.getField(a, "selected_skill_ids", 431669542, true), f), "id", 23515, true));
                        object h = global::haxe.root.CopyObject.copyObject<object>(haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dlf", "skills", global::haxe.root.Std.@string(((object)(g)))})));
                        double i = haxe.root.globals.context.player.battles.ai.calculateBaseSkillDamage(global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(a, "dragon_definition_id", 224712667, true)), h, (int)(global::haxe.lang.Runtime.getField_f(a, "level", 1919096196, true)), (int)(global::haxe.lang.Runtime.getField_f(a, "rang", 1269058984, true)));
                        if (((i) > (c)))
                        {
                            c = i;
                        }
                    }
                }
                object j = haxe.root.globals.context.player.battles.ai.applyDamageModifiers(c, a, b, battle, default(haxe.lang.Null<int>));
                // The doubled damage is truncated to an int: 27.6 doubles to 55.2 and becomes 55.
                int k = (int)(global::haxe.lang.Runtime.getField_f(j, "damage", 501518447, true) * 2);
                double l = ((double)(global::haxe.lang.Runtime.getField_f(j, "multiplier", 18409345, true))) * 2;
                int m = (int)(global::haxe.lang.Runtime.getField_f(b, "cur_hp", 1054432167, true));
                // The stored HP is floored at 0. With 100 HP and 110 damage it stores 0, while the
                // ACTION record below shows m - k, which is -10.
                int n = (int)(global::System.Convert.ToInt32(global::System.Math.Max(((int)((m)) - (k)), ((double)(0)))));
                haxe.root.globals.context.player.battles.setDragonHP(battle, global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(b, "id", 23515, true)), n);
                this.tryLogOneShotDefeat(this.checkEnemyKilled(battle, casting_dragon_id, target_dragon_id), m, b);
                this.generateCastSuperSkillLogInfo(battle, skill_id);
                object o = default(object);
                string p = global::haxe.root.Std.@string(((object)(skill_id)));
                haxe.root.Array<object> q = new haxe.root.Array<object>(new object[]{new haxe.lang.DynamicObject(new int[]{1495068285}, new object[]{"HP"}, new int[]{66508441, 918298386, 1105343920}, new double[]{((double)(m)), ((double)(((int)(m)) - (k))), l})});

                o = new haxe.lang.DynamicObject(new int[]{1576385482, 1765779273, 1867381910}, new object[]{q, target_dragon_id, p}, new int[] {}, new double[] {});
                haxe.root.globals.context.player.battles.addNewRecordToBattleLog(battle, "ACTION", o);
            }
        }

        /// <summary>
        /// Tracks a one-shot defeat only when the hit killed the target and its HP just before the
        /// hit equalled max_hp. A dragon at its full 150 HP dropped to 0 in one blow is tracked; a
        /// kill from 149 HP is not.
        /// </summary>
        public virtual void tryLogOneShotDefeat(bool isDefeat, int prevHp, object dragon)
        {
            unchecked
            {
                if (!(isDefeat))
                {
                    return;
                }
                if (prevHp == (int)(global::haxe.lang.Runtime.getField_f(dragon, "max_hp", 1046390019, true)))
                {
                    haxe.root.globals.context.tracker.logOneShotDefeat();
                }
            }
        }

        /// <summary>
        /// Returns false while the target has HP above 0. Otherwise it adds one to the caster's
        /// killed_dragons through setKilledDragons and returns true. Each call on a dead target
        /// adds another kill.
        /// </summary>
        public virtual bool checkEnemyKilled(object current_battle, string casting_dragon_id, string target_dragon_id)
        {
            unchecked
            {
                object a = haxe.lang.Runtime.getField(current_battle, "dragons", 1901682432, true);
                if (((global::haxe.lang.Runtime.compare((int)(global::haxe.lang.Runtime.getField_f(haxe.root.Reflect.field(a, target_dragon_id), "cur_hp", 1054432167, true)), 0)) > 0))
                {
                    return false;
                }
                object b = haxe.root.Reflect.field(a, casting_dragon_id);
                haxe.root.globals.context.player.battles.setKilledDragons(current_battle, global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(b, "id", 23515, true)), ((int)((int)(global::haxe.lang.Runtime.getField_f(b, "killed_dragons", 62707966, true)) + 1)));
                return true;
            }
        }

        /// <summary>
        /// Dynamic field lookup. Each known method hash returns a Closure bound to this instance
        /// and that method's name, so runtime code can take the method as a value. Hashes not
        /// listed fall back to the base class.
        /// </summary>
        public override object __hx_getField(string @field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
        {
            unchecked
            {
                switch (hash)
                {
                    case 562752509:
                    {
                        return new haxe.lang.Closure(this, "checkEnemyKilled", 562752509);
                    }

                    
                    case 1467852490:
                    {
                        return new haxe.lang.Closure(this, "tryLogOneShotDefeat", 1467852490);
                    }

                    
                    case 1612353774:
                    {
                        return new haxe.lang.Closure(this, "applyDoubleDamage", 1612353774);
                    }

                    
                    case 1362764835:
                    {
                        return new haxe.lang.Closure(this, "setSuperSkillCooldown", 1362764835);
                    }

                    
                    case 1988224684:
                    {
                        return new haxe.lang.Closure(this, "applyRegenerateSuperSkill", 1988224684);
                    }

                    
                    case 499426596:
                    {
                        return new haxe.lang.Closure(this, "applySuperSkill", 499426596);
                    }

                    
                    case 678239094:
                    {
                        return new haxe.lang.Closure(this, "updateSkillsCooldown", 678239094);
                    }

                    
                    case 1602521945:
                    {
                        return new haxe.lang.Closure(this, "setSkillOnCooldown", 1602521945);
                    }

                    
                    case 1169158260:
                    {
                        return new haxe.lang.Closure(this, "checkSkillCooldown", 1169158260);
                    }

                    
                    case 695210307:
                    {
                        return new haxe.lang.Closure(this, "applySkill", 695210307);
                    }

                    
                    case 1189844893:
                    {
                        return new haxe.lang.Closure(this, "disappereanceLastDeathDragon", 1189844893);
                    }

                    
                    case 623334682:
                    {
                        return new haxe.lang.Closure(this, "generateApplySkillLogInfo", 623334682);
                    }

                    
                    case 51437434:
                    {
                        return new haxe.lang.Closure(this, "generateChangeDragonLogInfo", 51437434);
                    }

                    
                    case 500968552:
                    {
                        return new haxe.lang.Closure(this, "generateCastSuperSkillLogInfo", 500968552);
                    }

                    
                    case 1663030318:
                    {
                        return new haxe.lang.Closure(this, "generateYourLeadLogInfo", 1663030318);
                    }

                    
                    case 128951445:
                    {
                        return new haxe.lang.Closure(this, "generateInitBattleLogInfo", 128951445);
                    }

                    
                    case 1101909919:
                    {
                        return new haxe.lang.Closure(this, "applySkillsByEnemies", 1101909919);
                    }

                    
                    case 57230984:
                    {
                        return new haxe.lang.Closure(this, "applySkillsByPlayer", 57230984);
                    }

                    
                    case 2088108427:
                    {
                        return new haxe.lang.Closure(this, "checkEndBattle", 2088108427);
                    }

                    
                    case 729897176:
                    {
                        return new haxe.lang.Closure(this, "isBattleEnded", 729897176);
                    }

                    
                    case 494834413:
                    {
                        return new haxe.lang.Closure(this, "checkNeedEnemyChangeDragon", 494834413);
                    }

                    
                    case 600439170:
                    {
                        return new haxe.lang.Closure(this, "checkNeedPlayerChangeDragon", 600439170);
                    }

                    
                    case 1747433838:
                    {
                        return new haxe.lang.Closure(this, "checkChangeDragonEnable", 1747433838);
                    }

                    
                    case 1613316830:
                    {
                        return new haxe.lang.Closure(this, "isTryChangeToOldDragon", 1613316830);
                    }

                    
                    case 1165086450:
                    {
                        return new haxe.lang.Closure(this, "isCurrentDragonDeath", 1165086450);
                    }

                    
                    case 1056775120:
                    {
                        return new haxe.lang.Closure(this, "tryLogStrikeInFight", 1056775120);
                    }

                    
                    case 1275922997:
                    {
                        return new haxe.lang.Closure(this, "execute", 1275922997);
                    }

                    
                    default:
                    {
                        return base.__hx_getField(@field, hash, throwErrors, isCheck, handleProperties);
                    }
                    
                }
            }
        }

        /// <summary>
        /// Dynamic call by hash. Each entry of dynargs is converted to the parameter's type with
        /// the runtime converters before the method is called. Methods returning bool return their
        /// result directly, while void methods break out of the switch and the method returns null.
        /// Hashes not listed go to the base class.
        /// </summary>
        public override object __hx_invokeField(string @field, int hash, haxe.root.Array dynargs)
        {
            unchecked
            {
                switch (hash)
                {
                    case 562752509:
                    {
                        return this.checkEnemyKilled(dynargs[0], global::haxe.lang.Runtime.toString(dynargs[1]), global::haxe.lang.Runtime.toString(dynargs[2]));
                    }

                    
                    case 1467852490:
                    {
                        this.tryLogOneShotDefeat(global::haxe.lang.Runtime.toBool(dynargs[0]), global::haxe.lang.Runtime.toInt(dynargs[1]), dynargs[2]);
                        break;
                    }

                    
                    case 1612353774:
                    {
                        this.applyDoubleDamage(dynargs[0], global::haxe.lang.Runtime.toInt(dynargs[1]), dynargs[2], global::haxe.lang.Runtime.toString(dynargs[3]), global::haxe.lang.Runtime.toString(dynargs[4]));
                        break;
                    }

                    
                    case 1362764835:
                    {
                        this.setSuperSkillCooldown(dynargs[0], global::haxe.lang.Runtime.toInt(dynargs[1]));
                        break;
                    }

                    
                    case 1988224684:
                    {
                        this.applyRegenerateSuperSkill(dynargs[0], global::haxe.lang.Runtime.toInt(dynargs[1]), dynargs[2], global::haxe.lang.Runtime.toString(dynargs[3]));
                        break;
                    }

                    
                    case 499426596:
                    {
                        this.applySuperSkill(dynargs[0], global::haxe.lang.Runtime.toInt(dynargs[1]), global::haxe.lang.Runtime.toString(dynargs[2]), global::haxe.lang.Runtime.toString(dynargs[3]));
                        break;
                    }

                    
                    case 678239094:
                    {
                        this.updateSkillsCooldown(dynargs[0]);
                        break;
                    }

                    
                    case 1602521945:
                    {
                        this.setSkillOnCooldown(dynargs[0], global::haxe.lang.Runtime.toInt(dynargs[1]), global::haxe.lang.Runtime.toString(dynargs[2]));
                        break;
                    }

                    
                    case 1169158260:
                    {
                        return this.checkSkillCooldown(dynargs[0], global::haxe.lang.Runtime.toInt(dynargs[1]), global::haxe.lang.Runtime.toString(dynargs[2]));
                    }

                    
                    case 695210307:
                    {
                        this.applySkill(dynargs[0], global::haxe.lang.Runtime.toInt(dynargs[1]), global::haxe.lang.Runtime.toString(dynargs[2]), global::haxe.lang.Runtime.toString(dynargs[3]));
                        break;
                    }

                    
                    case 1189844893:
                    {
                        this.disappereanceLastDeathDragon(dynargs[0], global::haxe.lang.Runtime.toString(dynargs[1]));
                        break;
                    }

                    
                    case 623334682:
                    {
                        this.generateApplySkillLogInfo(dynargs[0], global::haxe.lang.Runtime.toString(dynargs[1]), global::haxe.lang.Runtime.toInt(dynargs[2]), global::haxe.lang.Runtime.toString(dynargs[3]), global::haxe.lang.Runtime.toString(dynargs[4]), global::haxe.lang.Runtime.toInt(dynargs[5]), global::haxe.lang.Runtime.toDouble(dynargs[6]));
                        break;
                    }

                    
                    case 51437434:
                    {
                        this.generateChangeDragonLogInfo(dynargs[0], global::haxe.lang.Runtime.toString(dynargs[1]), global::haxe.lang.Runtime.toString(dynargs[2]), global::haxe.lang.Runtime.toString(dynargs[3]));
                        break;
                    }

                    
                    case 500968552:
                    {
                        this.generateCastSuperSkillLogInfo(dynargs[0], global::haxe.lang.Runtime.toInt(dynargs[1]));
                        break;
                    }

                    
                    case 1663030318:
                    {
                        this.generateYourLeadLogInfo(dynargs[0], global::haxe.lang.Runtime.toString(dynargs[1]));
                        break;
                    }

                    
                    case 128951445:
                    {
                        this.generateInitBattleLogInfo(dynargs[0]);
                        break;
                    }

                    
                    case 1101909919:
                    {
                        this.applySkillsByEnemies(dynargs[0]);
                        break;
                    }

                    
                    case 57230984:
                    {
                        this.applySkillsByPlayer(dynargs[0]);
                        break;
                    }

                    
                    case 2088108427:
                    {
                        return this.checkEndBattle(dynargs[0]);
                    }

                    
                    case 729897176:
                    {
                        return this.isBattleEnded(dynargs[0]);
                    }

                    
                    case 494834413:
                    {
                        return this.checkNeedEnemyChangeDragon(dynargs[0]);
                    }

                    
                    case 600439170:
                    {
                        return this.checkNeedPlayerChangeDragon(dynargs[0]);
                    }

                    
                    case 1747433838:
                    {
                        this.checkChangeDragonEnable(dynargs[0], global::haxe.lang.Runtime.toString(dynargs[1]));
                        break;
                    }

                    
                    case 1613316830:
                    {
                        return this.isTryChangeToOldDragon(dynargs[0], global::haxe.lang.Runtime.toString(dynargs[1]));
                    }

                    
                    case 1165086450:
                    {
                        return this.isCurrentDragonDeath(dynargs[0]);
                    }

                    
                    case 1056775120:
                    {
                        this.tryLogStrikeInFight(dynargs[0], global::haxe.lang.Runtime.toInt(dynargs[1]));
                        break;
                    }

                    
                    case 1275922997:
                    {
                        this.execute(dynargs[0]);
                        break;
                    }

                    
                    default:
                    {
                        return base.__hx_invokeField(@field, hash, dynargs);
                    }
                    
                }
                // Reached only by the void cases, which break out of the switch.
                return null;
            }
        }
    }
}
