namespace haxe.root
{
	/// <summary>
	/// Holds the one running shared-logic context; the Context constructor sets it.
	/// </summary>
	public class globals : global::haxe.lang.HxObject
	{
		
		public globals(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public globals()
		{
		}
		
		public static global::mimevel.core.Context context;
		
	}
}
