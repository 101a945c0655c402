/*
 * Holds shared string constants that other code reads by name instead of repeating the literals.
 * The static constructor assigns every value once, before the class is first used. The instance
 * constructors do nothing.
 */
using haxe.root;
using haxe.lang;

namespace mimevel.modules {
    /// <summary>
    /// Every member that carries data is static, so callers reach the strings through the type and
    /// never need an instance.
    /// </summary>
    public class Names : HxObject {
        public Names(EmptyObject empty) {
        }

        public Names() {
            __hx_ctor_mimevel_modules_Names(this);
        }

        public static void __hx_ctor_mimevel_modules_Names(Names __hx_this) {
        }

        /// <summary>
        /// Runs once, before the first access to any static field, so no reader can see these
        /// fields as null. Because the fields are public and not readonly, any caller can overwrite
        /// a value later, and every reader after that sees the new string.
        /// </summary>
        static Names() {
            global::mimevel.modules.Names.STRIKE_COUNT = "strike_count";
            global::mimevel.modules.Names.ONE_SHOT = "one_shot";
            // The stored values of this constant and NEW_RANK both begin with "dlf_", unlike their
            // field names. Code that compares against the literal must use the prefixed text.
            global::mimevel.modules.Names.LEAGUE_NEW_STAGE = "dlf_league_new_stage";
            global::mimevel.modules.Names.NEW_RANK = "dlf_dragon_new_rank";
            global::mimevel.modules.Names.TEAM_STRENGTH = "team_strength";
            global::mimevel.modules.Names.DRAGONS_TEAM_POWER = "dragons_team_power";
            global::mimevel.modules.Names.TEAM_POWER_LEAGUE = "team_power_league";
            global::mimevel.modules.Names.DAILY_REWARD = "daily_reward";
            global::mimevel.modules.Names.POST = "post";
            global::mimevel.modules.Names.GOLD = "gold";
            global::mimevel.modules.Names.FOOD = "food";
            global::mimevel.modules.Names.ENERGY = "energy";
            global::mimevel.modules.Names.CREATE = "create";
            global::mimevel.modules.Names.ACCEPT = "accept";
            global::mimevel.modules.Names.INVITE = "invite";
            global::mimevel.modules.Names.REQUEST = "request";
            global::mimevel.modules.Names.REFUSAL = "refusal";
            global::mimevel.modules.Names.SELF = "self";
            global::mimevel.modules.Names.KICK = "kick";
            // Begins with an underscore because it is appended to another name rather than used
            // alone. For example, appending it to INVITE gives "invite_notification".
            global::mimevel.modules.Names.NOTIFICATION_POSTFIX = "_notification";
            global::mimevel.modules.Names.NAME = "name";
            global::mimevel.modules.Names.HELP = "help";
        }
        
        public static string STRIKE_COUNT;
        
        public static string ONE_SHOT;
        
        public static string LEAGUE_NEW_STAGE;
        
        public static string NEW_RANK;
        
        public static string TEAM_STRENGTH;
        
        public static string DRAGONS_TEAM_POWER;
        
        public static string TEAM_POWER_LEAGUE;
        
        public static string DAILY_REWARD;
        
        public static string POST;
        
        public static string GOLD;
        
        public static string FOOD;
        
        public static string ENERGY;
        
        public static string CREATE;
        
        public static string ACCEPT;
        
        public static string INVITE;
        
        public static string REQUEST;
        
        public static string REFUSAL;
        
        public static string SELF;
        
        public static string KICK;
        
        public static string NOTIFICATION_POSTFIX;
        
        public static string NAME;
        
        public static string HELP;
    }
}
