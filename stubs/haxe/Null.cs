// Stand-in for the Haxe C# target's runtime (haxe.lang.Null<T>): a nullable basic value (Null<Int> etc.).
namespace haxe.lang
{
	internal interface INullValue
	{
		object toDynamic();
	}

	public struct Null<T> : INullValue
	{
		public readonly T value;
		public readonly bool hasValue;

		public Null(T v, bool hasValue)
		{
			this.value = v;
			this.hasValue = hasValue;
		}

		public static Null<D> ofDynamic<D>(object obj)
		{
			if (obj == null)
				return new Null<D>(default(D), false);
			return new Null<D>(Runtime.genericCast<D>(obj), true);
		}

		public object toDynamic()
		{
			return hasValue ? value : null;
		}

		public override string ToString()
		{
			return hasValue ? Runtime.toString(value) : "null";
		}
	}
}
