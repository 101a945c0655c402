/*
 * Defines four parameterless directions, Up, Right, Down and Left, with indices 0 to 3 in that
 * order.
 */
using System;
using haxe.lang;
namespace mimevel
{
	public class SpiralDirection : haxe.lang.Enum
	{
		public SpiralDirection(int index) : base(index)
		{
		}
		
		
		public static readonly string[] __hx_constructs = new string[]{"Up", "Right", "Down", "Left"};
		
		/// <summary>
		/// Each direction is one shared instance, and getTag reads __hx_constructs by its index, so
		/// the two orders must agree.
		/// </summary>
		public static readonly global::mimevel.SpiralDirection Up = new global::mimevel.SpiralDirection(0);
		
		public static readonly global::mimevel.SpiralDirection Right = new global::mimevel.SpiralDirection(1);
		
		public static readonly global::mimevel.SpiralDirection Down = new global::mimevel.SpiralDirection(2);
		
		public static readonly global::mimevel.SpiralDirection Left = new global::mimevel.SpiralDirection(3);
		
		public override   string getTag()
		{
			return global::mimevel.SpiralDirection.__hx_constructs[this.index];
		}
		
	}
}
