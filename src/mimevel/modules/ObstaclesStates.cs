/*
 * Holds integer codes for obstacle states, assigned once in the static constructor: INITIAL 0,
 * CLEARING 1, READY 2. Instances carry no state of their own.
 */
namespace mimevel.modules {
	public sealed class ObstaclesStates : haxe.lang.HxObject {
		public ObstaclesStates(haxe.lang.EmptyObject empty) {
		}
		
		public ObstaclesStates() {
			mimevel.modules.ObstaclesStates.__hx_ctor_mimevel_modules_ObstaclesStates(this);
		}
		
		static ObstaclesStates() {
			mimevel.modules.ObstaclesStates.CLEARING = 1;
			mimevel.modules.ObstaclesStates.INITIAL = 0;
			mimevel.modules.ObstaclesStates.READY = 2;
		}
		
		public static void __hx_ctor_mimevel_modules_ObstaclesStates(mimevel.modules.ObstaclesStates __hx_this) {
		}
		
		public static int CLEARING;
		
		public static int INITIAL;
		
		public static int READY;
		
	}
}
