/*
 * Holds string keys that name temporary quest values: current and spent money, food and real
 * currency, plus a key for all essences. The keys are static fields assigned once in the static
 * constructor, and the class has no instance state.
 */
namespace mimevel.modules {
	
	public sealed class QuestTempValues : haxe.lang.HxObject {
		
		public QuestTempValues(haxe.lang.EmptyObject empty)  {
		}
		
		
		public QuestTempValues()  {
			global::mimevel.modules.QuestTempValues.__hx_ctor_mimevel_modules_QuestTempValues(this);
		}
		
		
		public static   string MONEY;
		
		public static   string FOOD;
		
		public static   string REAL;
		
		public static   string SPENT_MONEY;
		
		public static   string SPENT_FOOD;
		
		public static   string SPENT_REAL;
		
		public static   string ESSENCES;
		
		static QuestTempValues() {
			global::mimevel.modules.QuestTempValues.MONEY = "money";
			global::mimevel.modules.QuestTempValues.FOOD = "food";
			global::mimevel.modules.QuestTempValues.REAL = "real";
			global::mimevel.modules.QuestTempValues.SPENT_MONEY = "spent_money";
			global::mimevel.modules.QuestTempValues.SPENT_FOOD = "spent_food";
			global::mimevel.modules.QuestTempValues.SPENT_REAL = "spent_real";
			// ESSENCES is the only constant whose string differs from the lower-case form of its
			// field name.
			global::mimevel.modules.QuestTempValues.ESSENCES = "all_essences";
		}
		
		
		public static   void __hx_ctor_mimevel_modules_QuestTempValues(global::mimevel.modules.QuestTempValues __hx_this) {
		}
		
		
	}
	
}
