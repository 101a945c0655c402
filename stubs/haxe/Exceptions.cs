// Stand-in for the Haxe C# target's runtime (haxe.lang.HaxeException, Exceptions): any Haxe value thrown
// travels inside a HaxeException.
using System;

namespace haxe.lang
{
	public class HaxeException : Exception
	{
		public object obj;

		public HaxeException(object obj) : base(Runtime.toString(obj) ?? "null")
		{
			this.obj = obj;
		}

		public static Exception wrap(object obj)
		{
			Exception e = obj as Exception;
			return e ?? new HaxeException(obj);
		}

		public override string ToString()
		{
			return "HaxeException(" + Message + ")\n" + StackTrace;
		}
	}

	public static class Exceptions
	{
		// The exception being handled, as the catch blocks of the Haxe-made C# record it.
		[ThreadStatic]
		public static Exception exception;
	}
}
