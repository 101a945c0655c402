/*
 * Result of a command time check with two cases: a shared Success value at index zero, or a
 * Failure built with its reason at index one; getTag maps the index to the case name.
 */
using global::System.Collections.Generic;
using global::haxe.root;

namespace mimevel.core._Context
{
	public class CommandTimeCheckResult : global::haxe.lang.ParamEnum
	{
		
		public CommandTimeCheckResult(int index, object[] p) : base(index, p)
		{
		}
		
		public static readonly string[] __hx_constructs = new string[]{"Success", "Failure"};
		
		public static readonly global::mimevel.core._Context.CommandTimeCheckResult Success = new global::mimevel.core._Context.CommandTimeCheckResult(0, null);
		
		public static global::mimevel.core._Context.CommandTimeCheckResult Failure(string reason)
		{
			return new global::mimevel.core._Context.CommandTimeCheckResult(1, new object[]{reason});
		}
		
		public override string getTag()
		{
			return global::mimevel.core._Context.CommandTimeCheckResult.__hx_constructs[this.index];
		}
		
	}
}
