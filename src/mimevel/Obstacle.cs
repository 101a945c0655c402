/*
 * Defines a tagged value with three cases: an island boundary wrapping a MapBoundary, a
 * parameterless Sky, and a map object wrapping an untyped rectangle value.
 */
using haxe.lang;
namespace mimevel
{
	public class Obstacle : haxe.lang.ParamEnum
	{
		public Obstacle(int index, object[] @params) : base(index, @params)
		{
		}
		
		
		public static readonly string[] __hx_constructs = new string[]{"IslandBoundary", "Sky", "MapObject"};
		
		/// <summary>
		/// Sky has no parameters, so one shared instance with index 1 serves every use.
		/// </summary>
		public static readonly global::mimevel.Obstacle Sky = new global::mimevel.Obstacle(1, null);
		
		public static   global::mimevel.Obstacle IslandBoundary(global::mimevel.MapBoundary boundary)
		{
			return new global::mimevel.Obstacle(0, new object[]{boundary});
		}
		
		
		public static   global::mimevel.Obstacle MapObject(object rect)
		{
			return new global::mimevel.Obstacle(2, new object[]{rect});
		}
		
		
		public override   string getTag()
		{
			return global::mimevel.Obstacle.__hx_constructs[this.index];
		}
		
	}
}
