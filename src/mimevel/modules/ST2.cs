/*
 * Names a fixed set of lowercase string codes as public static fields of ST2, all assigned once in
 * its static constructor. Other code reads these fields instead of repeating the literals, so the
 * value of each field, not its name, is what gets compared or stored. Several values differ in
 * spelling or wording from their field names, and one value is shared by two fields. Instances
 * carry no state: both constructors leave the object empty, and the static fields exist apart from
 * any instance.
 */
namespace mimevel.modules
{
    using haxe.lang;

    public class ST2 : global::haxe.lang.HxObject
    {
        /// <summary>
        /// Routes through the static __hx_ctor helper, whose body is empty, so a new ST2 holds
        /// nothing; the class is used only through its static fields.
        /// </summary>
        public ST2() => global::mimevel.modules.ST2.__hx_ctor_mimevel_modules_ST2(this);

        /// <summary>
        /// The runtime runs this once, before the first read of any static field or the first
        /// instance, so ordinary reads never see these fields null; because they are not readonly,
        /// later assignments elsewhere can still replace them.
        /// </summary>
        static ST2()
        {
            global::mimevel.modules.ST2.HATCH = "hatch_dragon";
            global::mimevel.modules.ST2.UPGRADE = "upgrade";
            global::mimevel.modules.ST2.FEED = "feed_dragon";
            global::mimevel.modules.ST2.SELL_DRAGON = "sell_dragon";
            global::mimevel.modules.ST2.SELL_OBJECT = "sell_object";
            global::mimevel.modules.ST2.SELL_ESSENCES = "sell_essences";
            // The stored value is "bild_building", not a form of the field name; any code matching
            // against this code must use these exact characters.
            global::mimevel.modules.ST2.COMPLETE_BUILD = "bild_building";
            global::mimevel.modules.ST2.GET_ISLAND = "get_island";
            // Likewise the value here is "gether_food"; match on the value, not the field name.
            global::mimevel.modules.ST2.PICK_UP_CROP = "gether_food";
            global::mimevel.modules.ST2.CLEAN_OBSTACLE = "clean_obstacle";
            global::mimevel.modules.ST2.BUILDINGS = "buildings";
            // COMPLETE_CLEAN_OBSTACLE gets the same string as CLEAN_OBSTACLE, so a string
            // comparison cannot tell the two apart, and a switch over these values can list
            // "clean_obstacle" only once.
            global::mimevel.modules.ST2.COMPLETE_CLEAN_OBSTACLE = "clean_obstacle";
            global::mimevel.modules.ST2.COMPLETE_CLEAN_DRAGON_OBSTACLE = "obstacle_dragon";
            global::mimevel.modules.ST2.DLF_TOURNAMENT_REWARD = "tournament_reward";
            global::mimevel.modules.ST2.DONAT = "donat";
            global::mimevel.modules.ST2.QUEST = "quest";
            global::mimevel.modules.ST2.ACHIEVEMENT = "achievement";
            // PLANT holds "grow_food", the same text as SpeedUpType.GROW_FOOD.
            global::mimevel.modules.ST2.PLANT = "grow_food";
            global::mimevel.modules.ST2.SPEED_UP = "speed_up";
            global::mimevel.modules.ST2.BUY_OBJECT = "buy_object";
            global::mimevel.modules.ST2.HIRE_DRAGON_OBSTACLE = "hire_dragon_obstacle";
            global::mimevel.modules.ST2.HIRE_DRAGON_BUILD = "hire_dragon_build";
            global::mimevel.modules.ST2.HIRE_DRAGON_QUEST = "hire_dragon_task";
            global::mimevel.modules.ST2.RESET_PERKS = "reset_perks";
            global::mimevel.modules.ST2.BUY_QUEST_STATE = "skip_quest_stage";
            global::mimevel.modules.ST2.BUY_ESSENCES = "buy_essences";
            global::mimevel.modules.ST2.RECOVER_ENERGY = "recover_energy";
            global::mimevel.modules.ST2.START_EVOLUTION = "evolve_dragon";
            global::mimevel.modules.ST2.FIGHT_LEARN_ABILITY = "fight_learn_ability";
            global::mimevel.modules.ST2.DLF_BUY_SUPER_SKILL = "fight_use_ultimate_ability";
            global::mimevel.modules.ST2.DLF_UNLOCK_DRAGON_SLOT = "fight_slot_unlock";
            // COLLECT_ESSENCES holds "spray_dragon", the same text as SpeedUpType.SPRAY_DRAGON.
            global::mimevel.modules.ST2.COLLECT_ESSENCES = "spray_dragon";
            global::mimevel.modules.ST2.LEAGUE_COMPLETE = "league";
            global::mimevel.modules.ST2.COLLECT_CASH = "gain_from_hab";
            // ST2.FIGHT_LEARN_ABILITY is "fight_learn_ability", while "fight_ability" sits here in
            // DLF_UPGRADE_SPELL and also in SpeedUpType.FIGHT_LEARN_ABILITY; same-named fields in
            // the two classes do not share values.
            global::mimevel.modules.ST2.DLF_UPGRADE_SPELL = "fight_ability";
            global::mimevel.modules.ST2.CHANGES = "changes";
            global::mimevel.modules.ST2.BUY_RESOURCE = "buy_resource";
            global::mimevel.modules.ST2.GIFTS = "gifts";
            global::mimevel.modules.ST2.REQ = "req";
            global::mimevel.modules.ST2.UNREQ = "unreq";
            global::mimevel.modules.ST2.SEND = "send";
            global::mimevel.modules.ST2.RECEIVE = "receive";
            global::mimevel.modules.ST2.DROP = "drop";
            global::mimevel.modules.ST2.PAY = "pay";
            global::mimevel.modules.ST2.FALL = "fall";
            global::mimevel.modules.ST2.TOKEN_GET = "get";
            global::mimevel.modules.ST2.TOKEN_LOSE = "lose";
            global::mimevel.modules.ST2.AD_WATCH = "ad_watch";
            global::mimevel.modules.ST2.CRAFT_AMULET = "craft_amulet";
            global::mimevel.modules.ST2.AUGMENT_ARMOR = "augment_armor";
            global::mimevel.modules.ST2.CRAFT_ARMOR = "craft_armor";
            global::mimevel.modules.ST2.REMOVE = "remove";
            global::mimevel.modules.ST2.EQUIP = "equip";
            global::mimevel.modules.ST2.USE = "use";
            global::mimevel.modules.ST2.SELL = "sell";
            global::mimevel.modules.ST2.PLACE = "place";
            global::mimevel.modules.ST2.ERROR = "error";
            global::mimevel.modules.ST2.GUILD = "guild";
            global::mimevel.modules.ST2.GUILD_HELP = "guild_help";
            global::mimevel.modules.ST2.REQUESTS = "requests";
            global::mimevel.modules.ST2.INVITE = "invite";
            global::mimevel.modules.ST2.INVITE_REQUEST = "invite_request";
            global::mimevel.modules.ST2.NEW = "new";
            global::mimevel.modules.ST2.EXIT = "exit";
            global::mimevel.modules.ST2.ENTER = "enter";
            global::mimevel.modules.ST2.ROLE = "role";
            global::mimevel.modules.ST2.TYPE = "type";
        }

        /// <summary>
        /// Per-instance setup placed in this helper runs for new ST2() but not for the EmptyObject
        /// constructor, which never calls it.
        /// </summary>
        public static void __hx_ctor_mimevel_modules_ST2(global::mimevel.modules.ST2 __hx_this)
        {
        }

        /// <summary>
        /// Each field is public, static and writable, so one assignment anywhere changes the code
        /// seen by every reader in the process.
        /// </summary>
        public static string HATCH;

        public static string UPGRADE;

        public static string FEED;

        public static string SELL_DRAGON;

        public static string SELL_OBJECT;

        public static string SELL_ESSENCES;

        public static string COMPLETE_BUILD;

        public static string GET_ISLAND;

        public static string PICK_UP_CROP;

        public static string CLEAN_OBSTACLE;

        public static string BUILDINGS;

        public static string COMPLETE_CLEAN_OBSTACLE;

        public static string COMPLETE_CLEAN_DRAGON_OBSTACLE;

        public static string DLF_TOURNAMENT_REWARD;

        public static string DONAT;

        public static string QUEST;

        public static string ACHIEVEMENT;

        public static string PLANT;

        public static string SPEED_UP;

        public static string BUY_OBJECT;

        public static string HIRE_DRAGON_OBSTACLE;

        public static string HIRE_DRAGON_BUILD;

        public static string HIRE_DRAGON_QUEST;

        public static string RESET_PERKS;

        public static string BUY_QUEST_STATE;

        public static string BUY_ESSENCES;

        public static string RECOVER_ENERGY;

        public static string START_EVOLUTION;

        public static string FIGHT_LEARN_ABILITY;

        public static string DLF_BUY_SUPER_SKILL;

        public static string DLF_UNLOCK_DRAGON_SLOT;

        public static string COLLECT_ESSENCES;

        public static string LEAGUE_COMPLETE;

        public static string COLLECT_CASH;

        public static string DLF_UPGRADE_SPELL;

        public static string CHANGES;

        public static string BUY_RESOURCE;

        public static string GIFTS;

        public static string REQ;

        public static string UNREQ;

        public static string SEND;

        public static string RECEIVE;

        public static string DROP;

        public static string PAY;

        public static string FALL;

        public static string TOKEN_GET;

        public static string TOKEN_LOSE;

        public static string AD_WATCH;

        public static string CRAFT_AMULET;

        public static string AUGMENT_ARMOR;

        public static string CRAFT_ARMOR;

        public static string REMOVE;

        public static string EQUIP;

        public static string USE;

        public static string SELL;

        public static string PLACE;

        public static string ERROR;

        public static string GUILD;

        public static string GUILD_HELP;

        public static string REQUESTS;

        public static string INVITE;

        public static string INVITE_REQUEST;

        public static string NEW;

        public static string EXIT;

        public static string ENTER;

        public static string ROLE;

        public static string TYPE;

        /// <summary>
        /// Takes the haxe EmptyObject marker and skips __hx_ctor entirely, producing a bare
        /// instance.
        /// </summary>
        public ST2(global::haxe.lang.EmptyObject empty)
        {
        }
    }
}
