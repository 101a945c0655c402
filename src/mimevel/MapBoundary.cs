/*
 * Defines a tagged value with four cases: Top and Bottom each carry a y coordinate, and Left and
 * Right each carry an x coordinate. The coordinate is the single parameter, stored beside an index
 * from 0 to 3.
 */
using haxe.lang;
namespace mimevel
{
	public class MapBoundary : haxe.lang.ParamEnum
	{
		public MapBoundary(int index, object[] @params) : base(index, @params)
		{
		}
		
		
		/// <summary>
		/// getTag reads this array by index, so its order must match the indices the four factory
		/// methods pass.
		/// </summary>
		public static readonly string[] __hx_constructs = new string[]{"Top", "Bottom", "Left", "Right"};
		
		public static   global::mimevel.MapBoundary Top(int y)
		{
			return new global::mimevel.MapBoundary(0, new object[]{y});
		}
		
		
		public static   global::mimevel.MapBoundary Bottom(int y)
		{
			return new global::mimevel.MapBoundary(1, new object[]{y});
		}
		
		
		public static   global::mimevel.MapBoundary Left(int x)
		{
			return new global::mimevel.MapBoundary(2, new object[]{x});
		}
		
		
		public static   global::mimevel.MapBoundary Right(int x)
		{
			return new global::mimevel.MapBoundary(3, new object[]{x});
		}
		
		
		public override   string getTag()
		{
			return global::mimevel.MapBoundary.__hx_constructs[this.index];
		}
		
	}
}
