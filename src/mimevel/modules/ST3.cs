/*
 * Holds eight lowercase string codes as public static ST3 fields, set by the static constructor
 * before any first use; ST3 objects carry no state, since both constructors leave them empty.
 */
namespace mimevel.modules
{
    using haxe.lang;

    public class ST3 : global::haxe.lang.HxObject
    {
        public ST3() => global::mimevel.modules.ST3.__hx_ctor_mimevel_modules_ST3(this);

        static ST3()
        {
            global::mimevel.modules.ST3.ESSENCES = "essences";
            // DRAGONS holds the same text as the "dragons" item kind that SpeedUpType.getType
            // switches on.
            global::mimevel.modules.ST3.DRAGONS = "dragons";
            global::mimevel.modules.ST3.ARMORS = "armors";
            global::mimevel.modules.ST3.AMULETS = "amulets";
            global::mimevel.modules.ST3.REAL = "real";
            global::mimevel.modules.ST3.ASK = "ask";
            global::mimevel.modules.ST3.GIFT = "gift";
            global::mimevel.modules.ST3.COOLDOWN = "cooldown";
        }

        public static void __hx_ctor_mimevel_modules_ST3(global::mimevel.modules.ST3 __hx_this)
        {
        }

        public static string ESSENCES;

        public static string DRAGONS;

        public static string ARMORS;

        public static string AMULETS;

        public static string REAL;

        public static string ASK;

        public static string GIFT;

        public static string COOLDOWN;

        public ST3(global::haxe.lang.EmptyObject empty)
        {
        }
    }
}
