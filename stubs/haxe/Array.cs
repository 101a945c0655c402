// Stand-in for the Haxe C# target's runtime (haxe.root.Array, Array<T>): the Haxe Array over a growing native
// array. Writing past the end grows it, reading past the end gives the default value.
using System;
using System.Text;
using haxe.lang;

namespace haxe.root
{
	public abstract class Array : HxObject
	{
		public int length;

		protected Array() : base(EmptyObject.EMPTY)
		{
		}

		public object this[int key]
		{
			get { return __getDynamic(key); }
			set { __setDynamic(key, value); }
		}

		public abstract object __getDynamic(int key);
		public abstract void __setDynamic(int key, object value);
		public abstract Array<T_c> __hx_castArray<T_c>();

		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			if (field == "length")
				return length;
			return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
		}
	}

	public sealed class Array<T> : Array, IGenericObject
	{
		public T[] __a;

		public Array(T[] native)
		{
			this.__a = native;
			this.length = native.Length;
		}

		public Array()
		{
			this.__a = new T[0];
		}

		public Array(EmptyObject empty)
		{
			this.__a = new T[0];
		}

		public static Array<T_c> __hx_cast<T_c>(Array me)
		{
			return me == null ? null : me.__hx_castArray<T_c>();
		}

		// The same array when the element type matches, else a converted copy (as the Haxe C# target does).
		public override Array<T_c> __hx_castArray<T_c>()
		{
			Array<T_c> same = this as Array<T_c>;
			if (same != null)
				return same;
			T_c[] native = new T_c[length];
			for (int i = 0; i < length; i++)
				native[i] = Runtime.genericCast<T_c>(__a[i]);
			return new Array<T_c>(native);
		}

		public new T this[int key]
		{
			get { return __get(key); }
			set { __set(key, value); }
		}

		public T __get(int idx)
		{
			return (uint) idx >= (uint) length ? default(T) : __a[idx];
		}

		public T __set(int idx, T v)
		{
			if (idx < 0)
				throw new IndexOutOfRangeException();
			if (idx >= __a.Length)
				Grow(idx + 1);
			if (idx >= length)
				length = idx + 1;
			__a[idx] = v;
			return v;
		}

		public override object __getDynamic(int key)
		{
			return __get(key);
		}

		public override void __setDynamic(int key, object value)
		{
			__set(key, Runtime.genericCast<T>(value));
		}

		void Grow(int min)
		{
			int size = System.Math.Max(min, System.Math.Max(4, __a.Length * 2));
			T[] bigger = new T[size];
			System.Array.Copy(__a, bigger, length);
			__a = bigger;
		}

		public int push(T x)
		{
			if (length >= __a.Length)
				Grow(length + 1);
			__a[length++] = x;
			return length;
		}

		public Null<T> pop()
		{
			if (length == 0)
				return new Null<T>(default(T), false);
			T v = __a[--length];
			__a[length] = default(T);
			return new Null<T>(v, true);
		}

		public Null<T> shift()
		{
			if (length == 0)
				return new Null<T>(default(T), false);
			T v = __a[0];
			length--;
			System.Array.Copy(__a, 1, __a, 0, length);
			__a[length] = default(T);
			return new Null<T>(v, true);
		}

		public void unshift(T x)
		{
			insert(0, x);
		}

		public void insert(int pos, T x)
		{
			if (pos < 0)
			{
				pos += length;
				if (pos < 0)
					pos = 0;
			}
			if (pos > length)
				pos = length;
			if (length >= __a.Length)
				Grow(length + 1);
			System.Array.Copy(__a, pos, __a, pos + 1, length - pos);
			__a[pos] = x;
			length++;
		}

		public int indexOf(T x, Null<int> fromIndex)
		{
			int i = fromIndex.hasValue ? fromIndex.value : 0;
			if (i < 0)
			{
				i += length;
				if (i < 0)
					i = 0;
			}
			for (; i < length; i++)
				if (Same(__a[i], x))
					return i;
			return -1;
		}

		public int lastIndexOf(T x, Null<int> fromIndex)
		{
			int i = fromIndex.hasValue ? fromIndex.value : length - 1;
			if (i >= length)
				i = length - 1;
			else if (i < 0)
				i += length;
			for (; i >= 0; i--)
				if (Same(__a[i], x))
					return i;
			return -1;
		}

		// Haxe == on array elements: values compare by value, objects by reference.
		static bool Same(T a, T b)
		{
			return Runtime.eq(a, b);
		}

		public bool remove(T x)
		{
			int i = indexOf(x, default(Null<int>));
			if (i < 0)
				return false;
			length--;
			System.Array.Copy(__a, i + 1, __a, i, length - i);
			__a[length] = default(T);
			return true;
		}

		public bool contains(T x)
		{
			return indexOf(x, default(Null<int>)) >= 0;
		}

		public Array<T> copy()
		{
			T[] native = new T[length];
			System.Array.Copy(__a, native, length);
			return new Array<T>(native);
		}

		public Array<T> concat(Array<T> a)
		{
			T[] native = new T[length + a.length];
			System.Array.Copy(__a, native, length);
			System.Array.Copy(a.__a, 0, native, length, a.length);
			return new Array<T>(native);
		}

		public Array<T> slice(int pos, Null<int> end)
		{
			if (pos < 0)
			{
				pos += length;
				if (pos < 0)
					pos = 0;
			}
			int e = end.hasValue ? end.value : length;
			if (e < 0)
				e += length;
			if (e > length)
				e = length;
			int n = e - pos;
			if (n <= 0)
				return new Array<T>();
			T[] native = new T[n];
			System.Array.Copy(__a, pos, native, 0, n);
			return new Array<T>(native);
		}

		public Array<T> splice(int pos, int len)
		{
			if (len < 0)
				return new Array<T>();
			if (pos < 0)
			{
				pos += length;
				if (pos < 0)
					pos = 0;
			}
			if (pos > length)
			{
				pos = 0;
				len = 0;
			}
			else if (pos + len > length)
				len = length - pos;
			T[] removed = new T[len];
			System.Array.Copy(__a, pos, removed, 0, len);
			System.Array.Copy(__a, pos + len, __a, pos, length - pos - len);
			for (int i = length - len; i < length; i++)
				__a[i] = default(T);
			length -= len;
			return new Array<T>(removed);
		}

		public void reverse()
		{
			System.Array.Reverse(__a, 0, length);
		}

		// f(a, b) is negative, zero or positive. The sort is stable, like Haxe's.
		public void sort(haxe.lang.Function f)
		{
			T[] sorted = new T[length];
			System.Array.Copy(__a, sorted, length);
			int[] order = new int[length];
			for (int i = 0; i < length; i++)
				order[i] = i;
			System.Array.Sort(order, (x, y) =>
			{
				int c = System.Math.Sign(Runtime.toDouble(f.__hx_invoke2_o(0.0, sorted[x], 0.0, sorted[y])));
				return c != 0 ? c : x.CompareTo(y);
			});
			for (int i = 0; i < length; i++)
				__a[i] = sorted[order[i]];
		}

		public Array<S> map<S>(haxe.lang.Function f)
		{
			S[] native = new S[length];
			for (int i = 0; i < length; i++)
				native[i] = Runtime.genericCast<S>(f.__hx_invoke1_o(0.0, __a[i]));
			return new Array<S>(native);
		}

		public Array<T> filter(haxe.lang.Function f)
		{
			Array<T> result = new Array<T>();
			for (int i = 0; i < length; i++)
				if (Runtime.toBool(f.__hx_invoke1_o(0.0, __a[i])))
					result.push(__a[i]);
			return result;
		}

		public string join(string sep)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < length; i++)
			{
				if (i > 0)
					sb.Append(sep);
				sb.Append(Std.@string(__a[i]));
			}
			return sb.ToString();
		}

		public override object __hx_invokeField(string field, int hash, Array dynargs)
		{
			// Finds the method by its name through reflection and ignores hash. The Haxe C#
			// target's generated code dispatches on that hash.
			object[] args = Runtime.ArgsOf(dynargs);
			return Runtime.InvokeMethod(GetType(), this, field, args);
		}

		public override string ToString()
		{
			return "[" + join(",") + "]";
		}
	}
}
