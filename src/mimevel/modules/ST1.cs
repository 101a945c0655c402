/*
 * Holds shared string constants used as names for actions and resource changes. The static
 * constructor sets all of them once, before the class is first used. The instance constructors do
 * nothing, so the values are read through the type.
 */
using haxe.root;
using haxe.lang;

namespace mimevel.modules {
    public class ST1 : HxObject {
        public ST1(EmptyObject empty) {
        }

        public ST1() {
            __hx_ctor_mimevel_modules_ST1(this);
        }

        public static void __hx_ctor_mimevel_modules_ST1(ST1 __hx_this) {
        }

        /// <summary>
        /// Runs before the first access to any of these fields, so readers never see null. The
        /// fields are public and not readonly, so any caller can replace a value later, and every
        /// reader after that sees the change.
        /// </summary>
        static ST1() {
            global::mimevel.modules.ST1.FIGHT_STRIKE = "fight_strike";
            global::mimevel.modules.ST1.RECEIVE_EXP = "receive_exp";
            global::mimevel.modules.ST1.RECEIVE_CRYSTALS = "receive_crystals";
            global::mimevel.modules.ST1.RECEIVE_GOLD = "receive_gold";
            global::mimevel.modules.ST1.RECEIVE_FOOD = "receive_food";
            // This value and SPEND_ESSENCE end with an underscore, unlike the other receive and
            // spend names. A caller can append a further part to them to form a complete name.
            global::mimevel.modules.ST1.RECEIVE_ESSENCE = "receive_essence_";
            global::mimevel.modules.ST1.RECEIVE_ENEGRGY = "receive_energy";
            global::mimevel.modules.ST1.SPEND_CRYSTALS = "spend_crystals";
            global::mimevel.modules.ST1.SPEND_GOLD = "spend_gold";
            global::mimevel.modules.ST1.SPEND_FOOD = "spend_food";
            global::mimevel.modules.ST1.SPEND_ESSENCE = "spend_essence_";
            global::mimevel.modules.ST1.SPEND_ENERGY = "spend_energy";
            global::mimevel.modules.ST1.LEAGUE = "league";
            global::mimevel.modules.ST1.GIFT_REQUEST = "gift_request";
            global::mimevel.modules.ST1.SERVER_LOGIC = "server_logic";
            global::mimevel.modules.ST1.LEAGUE_CHANGE = "league_change";
            global::mimevel.modules.ST1.CLOW = "clow";
            // The only value here that starts with a capital letter. Ordinary string comparison is
            // case-sensitive, so "book" would not match it.
            global::mimevel.modules.ST1.BOOK = "Book";
            global::mimevel.modules.ST1.GET_DRAGON = "get_dragon";
            global::mimevel.modules.ST1.GUILD = "guild";
        }
        
        public static string FIGHT_STRIKE;
        
        public static string RECEIVE_EXP;
        
        public static string RECEIVE_CRYSTALS;
        
        public static string RECEIVE_GOLD;
        
        public static string RECEIVE_FOOD;
        
        public static string RECEIVE_ESSENCE;
        
        public static string RECEIVE_ENEGRGY;
        
        public static string SPEND_CRYSTALS;
        
        public static string SPEND_GOLD;
        
        public static string SPEND_FOOD;
        
        public static string SPEND_ESSENCE;
        
        public static string SPEND_ENERGY;
        
        public static string LEAGUE;
        
        public static string GIFT_REQUEST;
        
        public static string SERVER_LOGIC;
        
        public static string LEAGUE_CHANGE;
        
        public static string CLOW;
        
        public static string BOOK;
        
        public static string GET_DRAGON;
        
        public static string GUILD;
    }
}
